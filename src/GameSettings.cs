/*
 * Keeps the player's options in one SettingsData object, which is loaded in Awake from a binary
 * file in the persistent data folder and written back only when Save is called. Load fills missing
 * keyboard or gamepad bindings with defaults and pushes the texture and vsync values into
 * QualitySettings. It then makes sure an EighthActionButton key exists. The lookup methods scan
 * the Hotkeys or GamepadKeys lists in order and return the first match, or a sentinel value when
 * nothing matches. ConvertHotkeyToGamepadButton is the exception: it ignores the stored bindings
 * and uses a fixed table.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
public class GameSettings : SingletonMonoBehaviour<GameSettings>
{
    [HideInInspector]
    public SettingsData Options;


    [Serializable]
    public class SettingsData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public float MusicVolume
        {
            get
            {
                return MusicVolumeStep / 10.0f;
            }
        }

        [AbstractStorageField]
        public float SoundVolume
        {

            get
            {
                return SoundVolumeStep / 10.0f;
            }
        }
        [AbstractStorageField]
        public float FootstepsVolume
        {
            get
            {
                return FootstepsVolumeStep / 10.0f;
            }
        }
        [AbstractStorageField]
        public float Ambient
        {
            get
            {
                return AmbientStep / 10.0f;
            }
        }

        [AbstractStorageField]
        public int TextureQuality;

        /// <summary>
        /// The volume properties above are computed from these steps. Each step starts at 10, which
        /// is full volume after the /10 mapping.
        /// </summary>
        [AbstractStorageField]
        public float MusicVolumeStep = 10;
        [AbstractStorageField]
        public float SoundVolumeStep = 10;
        [AbstractStorageField]
        public float FootstepsVolumeStep = 10;
        [AbstractStorageField]
        public float AmbientStep = 10;
        [AbstractStorageField]
        public float JoystickDeadZoneThreshold = 0.3f;
        [AbstractStorageField]
        public int VSyncCount = 1;

        [AbstractStorageField]
        public List<HotkeyData> Hotkeys = new List<HotkeyData>();
        [AbstractStorageField]
        public List<GamepadKeyData> GamepadKeys = new List<GamepadKeyData>();

        [NonSerialized]
        public TextLanguageId ActiveLanguage;
    }


    public class HotkeyData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public HotkeyId ActionId;
        [AbstractStorageField]
        public KeyCode KeyboardKey;
        [AbstractStorageField]
        public KeyCode SecondaryKey;
    }


    public class GamepadKeyData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public HotkeyId ActionId;
        [AbstractStorageField]
        public GamepadButtonId Key;
    }

    protected override void Awake()
    {
        base.Awake();

        // Loading in Awake means Options is filled before any Start method in the scene runs.
        Load();
    }

    public void Load()
    {
        // On first launch there is no file, so defaults are built and saved at once. Later
        // launches read the file instead.
        if (File.Exists(GetSaveFilePath()))
        {
            var data = File.ReadAllBytes(GetSaveFilePath());
            // AbstractStorage.Load rebuilds the stored object, and the cast recovers it as
            // SettingsData.
            Options = AbstractStorage.Load(data) as SettingsData;
        }
        else
        {
            Options = new SettingsData();
            SetDefaultHotkeys();
            SetDefaultGamepad();
            // Saving here writes the fresh defaults so the file exists on the next launch. The
            // refill branches below do not save.
            Save();
        }

        // Covers a file that loaded but holds no bindings. The refilled defaults stay in memory
        // only until Save is called.
        if (Options.Hotkeys.Count == 0)
        {
            SetDefaultHotkeys();
        }

        if (Options.GamepadKeys.Count == 0)
        {
            SetDefaultGamepad();
        }

        // These are applied on every Load, so calling Load again re-applies the stored quality
        // values.
        QualitySettings.masterTextureLimit = Options.TextureQuality;
        QualitySettings.vSyncCount = Options.VSyncCount;
        // This runs last so it sees the final Hotkeys list, whether that list was loaded or
        // defaulted.
        VerifyKeysForPatch();
    }

    public void Save()
    {
        AbstractStorage data = new AbstractStorage(Options);
        data.Save(GetSaveFilePath());
    }

    public static string GetSaveFilePath()
    {
        string savePath = "optionSettings.bin";

        // Application.persistentDataPath is Unity's per-user, per-platform data folder, so the
        // file sits there under the name "optionSettings.bin".
        savePath = Path.Combine(Application.persistentDataPath, savePath);
        return savePath;
    }

    public void VerifyKeysForPatch()
    {
        // If the list has no EighthActionButton binding, one is added. Q is used if no binding
        // uses Q as primary or secondary key; otherwise E is used under the same test; if both are
        // taken, nothing is added. For example, a list that binds Q to another action but leaves E
        // free gets EighthActionButton on E. The change is not saved here.
        bool hasEighthActionButton = false;
        bool bUseQ = true;
        bool bUseE = true;
        for (int i = 0; i < Options.Hotkeys.Count; ++i)
        {
            if (Options.Hotkeys[i].ActionId == HotkeyId.EighthActionButton)
            {
                hasEighthActionButton = true;
            }
            if (Options.Hotkeys[i].KeyboardKey == KeyCode.Q || Options.Hotkeys[i].SecondaryKey == KeyCode.Q)
            {
                bUseQ = false;
            }
            if (Options.Hotkeys[i].KeyboardKey == KeyCode.E || Options.Hotkeys[i].SecondaryKey == KeyCode.E)
            {
                bUseE = false;
            }
        }

        if (!hasEighthActionButton)
        {
            if (bUseQ)
            {
                Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.EighthActionButton, KeyboardKey = KeyCode.Q });
            }
            else if (bUseE)
            {
                Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.EighthActionButton, KeyboardKey = KeyCode.E });
            }
        }

    }

    public void SetDefaultHotkeys()
    {
        // Clearing first makes repeat calls replace the list rather than append to it. The list
        // ends with 14 bindings in the order below.
        Options.Hotkeys.Clear();
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.MoveUp,
            KeyboardKey = KeyCode.W,
            SecondaryKey = KeyCode.UpArrow
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.MoveRight,
            KeyboardKey = KeyCode.D,
            SecondaryKey = KeyCode.RightArrow
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.MoveDown,
            KeyboardKey = KeyCode.S,
            SecondaryKey = KeyCode.DownArrow
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.MoveLeft,
            KeyboardKey = KeyCode.A,
            SecondaryKey = KeyCode.LeftArrow
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.MainActionButton,
            KeyboardKey = KeyCode.J,
            SecondaryKey = KeyCode.Return
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.SecondaryActionButton,
            KeyboardKey = KeyCode.K
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.ThirdActionButton,
            KeyboardKey = KeyCode.I
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.FourthActionButton,
            KeyboardKey = KeyCode.L
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.SeventhActionButton,
            KeyboardKey = KeyCode.Space
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.SixthActionButton,
            KeyboardKey = KeyCode.H
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.FifthActionButton,
            KeyboardKey = KeyCode.LeftShift,
            SecondaryKey = KeyCode.RightShift
        });
        // Because the defaults include this entry, VerifyKeysForPatch adds nothing to a default
        // list.
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.EighthActionButton,
            KeyboardKey = KeyCode.Q
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.Menu,
            KeyboardKey = KeyCode.Escape
        });
        Options.Hotkeys.Add(new HotkeyData
        {
            ActionId = HotkeyId.Delete,
            KeyboardKey = KeyCode.Delete
        });
    }

    public void SetDefaultGamepad()
    {
        // Eight bindings. Menu, Select and the move actions get no pad entry, so
        // GetGamepadButtonForHotkey returns Unknown for them.
        Options.GamepadKeys.Clear();

        Options.GamepadKeys.Add(new GamepadKeyData
        {
            ActionId = HotkeyId.MainActionButton,
            Key = GamepadButtonId.A_or_CROSS
        });
        Options.GamepadKeys.Add(new GamepadKeyData
        {
            ActionId = HotkeyId.SecondaryActionButton,
            Key = GamepadButtonId.B_or_CIRCLE
        });
        Options.GamepadKeys.Add(new GamepadKeyData
        {
            ActionId = HotkeyId.ThirdActionButton,
            Key = GamepadButtonId.X_or_SQUARE
        });
        Options.GamepadKeys.Add(new GamepadKeyData
        {
            ActionId = HotkeyId.FourthActionButton,
            Key = GamepadButtonId.Y_or_TRIANGLE
        });
        Options.GamepadKeys.Add(new GamepadKeyData
        {
            ActionId = HotkeyId.FifthActionButton,
            Key = GamepadButtonId.LEFTBUMPER
        });
        Options.GamepadKeys.Add(new GamepadKeyData
        {
            ActionId = HotkeyId.SeventhActionButton,
            Key = GamepadButtonId.RIGHTBUMPER
        });
        Options.GamepadKeys.Add(new GamepadKeyData
        {
            ActionId = HotkeyId.SixthActionButton,
            Key = GamepadButtonId.LeftTriggerButton_or_ZL
        });
        Options.GamepadKeys.Add(new GamepadKeyData
        {
            ActionId = HotkeyId.EighthActionButton,
            Key = GamepadButtonId.RightTriggerButton_or_ZR
        });
    }

    public HotkeyId GetGamepadHotkeyFromButton(GamepadButtonId buttonPressed)
    {
        // Returns the action of the first binding whose button matches. HotkeyId.Count means no
        // binding was found, so callers must check for it rather than use it as an action.
        for (int i = 0; i < Options.GamepadKeys.Count; ++i)
        {
            if (buttonPressed == Options.GamepadKeys[i].Key)
            {
                return Options.GamepadKeys[i].ActionId;
            }
        }

        return HotkeyId.Count;
    }

    public GamepadButtonId ConvertHotkeyToGamepadButton(HotkeyId id)
    {
        // A fixed table that does not read Options, so rebinding GamepadKeys does not change its
        // answer. It matches SetDefaultGamepad, except that Menu also maps to B_or_CIRCLE. Any
        // other id gives Unknown.
        if (id == HotkeyId.MainActionButton)
        {
            return GamepadButtonId.A_or_CROSS;
        }
        else if (id == HotkeyId.SecondaryActionButton || id == HotkeyId.Menu)
        {
            return GamepadButtonId.B_or_CIRCLE;
        }
        else if (id == HotkeyId.ThirdActionButton)
        {
            return GamepadButtonId.X_or_SQUARE;
        }
        else if (id == HotkeyId.FourthActionButton)
        {
            return GamepadButtonId.Y_or_TRIANGLE;
        }
        else if (id == HotkeyId.FifthActionButton)
        {
            return GamepadButtonId.LEFTBUMPER;
        }
        else if (id == HotkeyId.SeventhActionButton)
        {
            return GamepadButtonId.RIGHTBUMPER;
        }
        else if (id == HotkeyId.SixthActionButton)
        {
            return GamepadButtonId.LeftTriggerButton_or_ZL;
        }
        else if (id == HotkeyId.EighthActionButton)
        {
            return GamepadButtonId.RightTriggerButton_or_ZR;
        }

        return GamepadButtonId.Unknown;
    }

    public GamepadButtonId GetGamepadButtonForHotkey(HotkeyId id)
    {
        // The stored-binding counterpart of ConvertHotkeyToGamepadButton: returns the first
        // matching entry, or Unknown.
        for (int i = 0; i < Options.GamepadKeys.Count; ++i)
        {
            if (id == Options.GamepadKeys[i].ActionId)
            {
                return Options.GamepadKeys[i].Key;
            }
        }
        return GamepadButtonId.Unknown;
    }

    public KeyCode GetActionKey(HotkeyId id)
    {
        // Returns only the primary KeyboardKey of the first matching entry, never the
        // SecondaryKey. Returns KeyCode.None when the action has no binding.
        for (int i = 0; i < Options.Hotkeys.Count; ++i)
        {
            if (id == Options.Hotkeys[i].ActionId)
            {
                return Options.Hotkeys[i].KeyboardKey;
            }
        }
        return KeyCode.None;
    }

    public string GetActionKeyText(HotkeyId id)
    {
        // Passes the KeyCode enum name, such as "LeftShift", or "None" for an unbound action, to
        // Helper.AddSpaceAfterCapitalLetter for display.
        return Helper.AddSpaceAfterCapitalLetter(GetActionKey(id).ToString());
    }
}
