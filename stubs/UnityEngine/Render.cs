// Stand-in for the Unity engine: rendering, animation and audio types. They hold their values and
// draw, animate or sound nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for an unknown name; this stub makes and keeps a
            // shader under any name.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { name = source.name; shader = source.shader; color = source.color; floats = new Dictionary<string, float>(source.floats); }
        public void SetFloat(string property, float value) => floats[property] = value;
        /// <summary>
        /// Only "_Color" is kept here, and any other colour property is dropped. Unity sets
        /// whatever property is named.
        /// </summary>
        public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
        bool own;
        /// <summary>As in Unity, the first read gives this renderer a copy of its shared material.</summary>
        public Material material
        {
            get { if (!own && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); own = true; } return sharedMaterial; }
            set { sharedMaterial = value; own = true; }
        }
    }

    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
        public LightShadows shadows;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (var go in Loop.objects)
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>A plain pinhole projection: pixels from the bottom left, z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Math.Abs(v.z) < 1e-4f ? 1e-4f : v.z;
            return new Vector3(Screen.width / 2f + v.x / z * f, Screen.height / 2f + v.y / z * f, v.z);
        }
    }

    public class AnimationClip : Object { public float length = 1; }

    /// <summary>Records the clip asked for; nothing moves.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public string playing { get; private set; }
        public bool isPlaying => playing != null;
        public bool Play() { playing = clip != null ? clip.name : ""; return true; }
        public bool Play(string animation) { playing = animation; return true; }
        public void CrossFade(string animation) => playing = animation;
        public void Stop() => playing = null;
    }

    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public class ParticleSystem : Component { }
    public class Halo : Behaviour { }

    public class Texture : Object { public int width { get; protected set; } public int height { get; protected set; } }

    public class Texture2D : Texture
    {
        byte[] data = new byte[0];
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Keeps the bytes and reads the size from a PNG header.</summary>
        public bool LoadImage(byte[] bytes)
        {
            data = bytes ?? new byte[0];
            // Unity decodes PNG and JPG pixels here. This stub keeps the raw bytes, accepts only a
            // PNG signature, and reads width and height from the big-endian IHDR fields.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
        /// <summary>
        /// Returns the bytes given to LoadImage, or none, rather than encoding the texture's pixels
        /// as Unity does.
        /// </summary>
        public byte[] EncodeToPNG() => data;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name };
    }

    public class Canvas : Behaviour { public bool overrideSorting; public int sortingOrder; }
    public class CanvasGroup : Behaviour { public float alpha = 1; }
}
