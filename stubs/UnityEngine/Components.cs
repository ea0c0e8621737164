// Stand-in for the engine's built-in components and assets: Camera, Renderer, Material, Shader,
// textures, audio and TextMesh. Part of the plain engine stand-in in stubs/UnityEngine: nothing is
// drawn (Graphics.DrawTexture only records the texture for the host's `screen`) and no sound is
// played; each keeps the state the scripts set and read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main =>
            Engine.ActiveObjects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Aspect => (float)Screen.width / Screen.height;
        float HalfHeight => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = new Quaternion(-transform.rotation.x, -transform.rotation.y, -transform.rotation.z, transform.rotation.w) * (position - transform.position);
            float depth = local.z;
            if (depth == 0) depth = 1e-5f;
            return new Vector3(0.5f + local.x / (depth * HalfHeight * Aspect) * 0.5f, 0.5f + local.y / (depth * HalfHeight) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = (position.x / Screen.width - 0.5f) * 2f, vy = (position.y / Screen.height - 0.5f) * 2f;
            Vector3 local = new Vector3(vx * position.z * HalfHeight * Aspect, vy * position.z * HalfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with the requested name, unlike Unity, where a name that
        /// matches no shader gives null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader) => name = shader?.name ?? string.Empty;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
    }

    public class Renderer : Component
    {
        Material shared;
        /// <summary>Seen by a camera at the last frame (the engine sends OnBecameInvisible when that ends).</summary>
        internal bool visible;

        public Material material { get => shared ??= new Material(null); set => shared = value; }
        /// <summary>
        /// A box the size of the transform's world scale, centred on its position, unlike Unity,
        /// where a renderer's bounds enclose what it draws in world space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from a PNG's header; the placeholders are blank images.
        internal static Texture2D FromPng(string name, byte[] png)
        {
            int Read(int at) => (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
            return new Texture2D(Read(16), Read(20)) { name = name };
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Nothing in this class acts on it, so isPlaying stays false until Play is called, whereas
        /// Unity starts the clip on awake when this is true.
        /// </summary>
        public bool playOnAwake = true;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played, for the host to show.</summary>
        internal AudioClip lastPlayed;

        public void Play()
        {
            // Only Stop clears isPlaying here, unlike Unity, where it also turns false by itself
            // once the clip has finished.
            isPlaying = true;
            lastPlayed = clip;
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
        /// <summary>
        /// Both overloads do nothing here, whereas Unity creates a temporary object at the position
        /// to play the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    /// <summary>Keeps its playing state and settings; it emits nothing, as nothing is drawn.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public float rotation { get; set; }
        }

        internal Particle[] particles = new Particle[0];

        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; } = true;
        public float startRotation { get; set; }
        public float startSize { get; set; } = 1f;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;

        public int GetParticles(Particle[] buffer)
        {
            int n = System.Math.Min(buffer.Length, particles.Length);
            System.Array.Copy(particles, buffer, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles = new Particle[size];
            System.Array.Copy(buffer, particles, size);
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public static class Graphics
    {
        // Drawn with the default tint (grey, alpha 0.5) unless a color is given; recorded for `screen`.
        public static void DrawTexture(Rect screenRect, Texture texture) => GUI.RecordTexture(texture, screenRect, 0.5f);
        /// <summary>
        /// The material is ignored here, as are the borders in the overloads below, while Unity
        /// draws with the material it is given.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) => GUI.RecordTexture(texture, screenRect, 0.5f);
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) => GUI.RecordTexture(texture, screenRect, 0.5f, sourceRect.width);
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) => GUI.RecordTexture(texture, screenRect, color.a, sourceRect.width);
    }
}
