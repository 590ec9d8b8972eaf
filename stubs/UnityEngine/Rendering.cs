// Stand-in for the Unity engine: textures, sprites, materials, shaders, cameras, renderers and
// audio. They hold data only; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public enum TextureFormat
    {
        RGBA32
    }

    /// <summary>A blank texture of the given size.</summary>
    public class Texture2D : Texture
    {
        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
            format = textureFormat;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>Nothing is drawn.</summary>
        public void Render()
        {
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material = new Material(null);

        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Remembers what it plays, its volume and whether it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] public AudioClip lastOneShot;
        [NonSerialized] private bool playing;

        public bool isPlaying
        {
            get { return playing && clip != null; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShot = clip;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Shadow : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
    }
}

namespace TMPro
{
    // Stand-in for TextMesh Pro: a text holder.
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}

namespace Spine
{
    // Stand-in for the Spine runtime: attachments, and an animation state that remembers what
    // was set.
    public class Attachment
    {
        public string Name;

        public Attachment(string name)
        {
            Name = name;
        }
    }

    public class TrackEntry
    {
        public string Animation;
        public bool Loop;
    }

    public class AnimationState
    {
        public TrackEntry Current;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Current = new TrackEntry { Animation = animationName, Loop = loop };
            return Current;
        }
    }
}

namespace Spine.Unity
{
    // Stand-in for Spine's Unity component: remembers the animation set and its time scale.
    public class SkeletonAnimation : UnityEngine.Behaviour
    {
        public float timeScale = 1f;
        [System.NonSerialized] public Spine.AnimationState state = new Spine.AnimationState();
    }
}

namespace HighlightingSystem
{
    // Stand-in for the highlighting package: the settings the game sets, nothing drawn.
    public class Highlighter : UnityEngine.Behaviour
    {
        public bool seeThrough;
        public bool occluder;
    }
}
