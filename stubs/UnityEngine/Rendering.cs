// Stand-in for the Unity engine: textures, sprites, materials, shaders, cameras, renderers and
// audio. They hold data only; nothing is drawn or heard.
using System;
using System.Collections.Generic;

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
            // Unity's getter copies the shared material for this renderer on first read; here the
            // same instance is returned.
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

    /// <summary>
    /// Remembers what it plays, its volume and whether it loops, and the one-shots played (for
    /// the host to take).
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();
        [NonSerialized] private bool playing;

        public bool isPlaying
        {
            // A non-looping clip never ends by itself here, unlike Unity; only Stop clears it.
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
            oneShots.Add(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // volumeScale is ignored, while Unity scales the volume by it.
            oneShots.Add(clip);
        }
    }
}
