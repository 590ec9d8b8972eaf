// Small builders for the objects a scene file would hold: plain objects, UI texts, blank art
// and sound.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Kit
    {
        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static GameObject Ui(string name, GameObject parent, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.AddComponent<RectTransform>();
            return go;
        }

        public static TextMeshProUGUI Tmp(string name, GameObject parent, string text = "", bool active = true)
        {
            TextMeshProUGUI tmp = Ui(name, parent, active).AddComponent<TextMeshProUGUI>();
            tmp.text = text;
            return tmp;
        }

        public static Text Text(string name, GameObject parent, string text = "", bool active = true)
        {
            Text label = Ui(name, parent, active).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A blank clip, named so a test can tell which one played.</summary>
        public static AudioClip Clip(string name)
        {
            return new AudioClip { name = name, length = 1f };
        }

        /// <summary>Blank art of the given size.</summary>
        public static Texture2D Tex(string name, int width = 4, int height = 4)
        {
            return new Texture2D(width, height) { name = name };
        }
    }
}
