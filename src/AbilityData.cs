/*
 * Holds the authored settings of one ability as a Unity component, such as cooldown, unlock cost,
 * charges, cast mode, hotkeys and combos per input platform, and use sounds. It also combines
 * answers from the BaseScriptData components on the same GameObject: casting is allowed only if
 * every script allows it, and the hit range is the largest any script reports.
 */
using System.Linq;
using UnityEngine;
using AlsaRa;
using AlsaRa.Server;

public class AbilityData : WorldObjectData {
	[AbstractStorageField ]public float Cooldown = 1f;
	[AbstractStorageField ]public int UnlockCost = 100;
	[AbstractStorageField ]public int Charges = 1;
	public Texture2D Icon;
	[AbstractStorageField ]public SuperAbilityCastMethodId CastMethod;
	[AbstractStorageField ]public SuperAbilityCastTarget CastTarget;
	[AbstractStorageField ]public bool IsInstant;
	[AbstractStorageField ]public bool StopMovementForInstantSpells;
	[AbstractStorageField ]public bool IsChanneling;
	[AbstractStorageField ]public bool StopChannelingOnKeyUp;
	[AbstractStorageField ]public bool TriggersByHavingButtonDown;
	[AbstractStorageField ]public bool HasSpecialComboButtonWhenChanneling;
	[AbstractStorageField ]public bool CanMoveWhileChanneling;
	[AbstractStorageField ]public float MovePenalty;
	[AbstractStorageField ]public AbilityGroupId Group;
	[AbstractStorageField ]public bool UsesCharges;
	[AbstractStorageField ]public bool IgnoreStunState;
	[AbstractStorageField ]public bool IgnoreHurtState;
	public int MaxLevelToUpgrade = 3;
	public string UseSpecificAnimation;
	public float CastAnimationSpeed = 1f;
	public EquipmentClass RequiresEquipment;
	public AbilityData[] RequiredAbilities;
	public int EnergySlotCost = 1;
	public HotkeyId[] TriggersWithHotkeyHistory_Xbox;
	public HotkeyId[] TriggersWithHotkeyHistory_PS4;
	public HotkeyId[] TriggersWithHotkeyHistory_Switch;
	public HotkeyId[] TriggersWithHotkeyHistory_Keyboard;
	public HotkeyId[] TriggersWithHotkeyHistory_ControllerForPC;
	public bool MustHoldLeftTriggerForGamepads;
	public bool MustHoldRightTriggerForGamepads;
	public HotkeyId TriggersWithHotkeyForXbox;
	public HotkeyId TriggersWithHotkeyForPS4;
	public HotkeyId TriggersWithHotkeyForSwitch;
	public HotkeyId TriggersWithHotkey_Keyboard;
	public HotkeyId TriggersWithHotkey_ControllerForPC;
	public ComboHotkeyId TriggersAsCombo;
	public ComboHotkeyId AlternativeTriggersAsCombo;
	public bool UseGeneralActionSoundOnUse;
	public AudioClip[] UseRandomAudioClipOnUse;
	public int MinimumLevelRequiredToUnlock;

	/// <summary>
	/// Replaces the base version, which returns null, so the assigned Icon texture is exposed.
	/// </summary>
	public override Texture2D GetIcon() { return Icon; }

	/// <summary>
	/// Returns true when the GameObject has no BaseScriptData components; otherwise it stops at the
	/// first script that refuses this creature.
	/// </summary>
	public bool CanBeCastedAtAll( Creature creature ) {
		var allScripts = GetComponents<BaseScriptData>();

		foreach ( var script in allScripts )
			if ( !script.CanBeCastedAtAll( creature ) )
				return false;

		return true;
	}

	public float GetMaxHitRange() {
		var allScripts = GetComponents<BaseScriptData>();
		// Starting at 0 means no scripts give a range of 0 and negative script ranges are lifted
		// to 0; scripts reporting 2.5 and 4 give 4.
		float range = 0;
		
		for ( int n = 0; n < allScripts.Length; n ++ )
			range = Mathf.Max( range, allScripts[ n ].GetMaxHitRangeToEnemy() );

		return range;
	}
}
