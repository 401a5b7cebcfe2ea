// Stand-in for the Unity engine, written from this project's calls: Camera (perspective maths), renderers,
// materials, textures, sprites, RenderSettings and ParticleSystem. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjectsInOrder())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (Component c in go.components) if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                return null;
            }
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Direction in camera space (z = 1) through a screen point.
        Vector3 LocalDir(float sx, float sy)
        {
            float nx = sx / pixelWidth * 2f - 1f, ny = sy / pixelHeight * 2f - 1f;
            return new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = transform.rotation * LocalDir(position.x, position.y);
            return new Ray(transform.position + d * nearClipPlane, d);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + transform.rotation * (LocalDir(position.x, position.y) * position.z);

        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(l.z) < 1e-6f) return new Vector3(0f, 0f, l.z);
            float nx = l.x / (l.z * TanHalf * aspect), ny = l.y / (l.z * TanHalf);
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, l.z);
        }

        /// <summary>
        /// Render has an empty body in this stub, so nothing is drawn and targetTexture receives no
        /// pixels, unlike Unity, which renders the camera's view on the spot.
        /// </summary>
        public void Render() { }

        internal static Vector3 WorldToScreenOfMain(Vector3 p)
        {
            Camera cam = main;
            return cam != null ? cam.WorldToScreenPoint(p) : Vector3.zero;
        }
    }

    public class Renderer : Component
    {
        Material m_Shared, m_Instance;
        public Material sharedMaterial
        {
            get => m_Shared ?? (m_Shared = new Material(Shader.Find("Standard")) { name = "Default-Material" });
            set { m_Shared = value; m_Instance = null; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find always returns a new Shader carrying the given name, even for names that match no
        /// shader, unlike Unity, which returns null when the shader is not found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public Material(Shader shader) { this.shader = shader; }
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
        }
        /// <summary>
        /// ReadPixels and Apply do nothing in this stub, so the texture never gets pixel data,
        /// unlike Unity, which copies pixels from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Sprite : Object
    {
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        Color m_StartColor = new Color(1f, 1f, 1f, 1f);
        float m_Rate = 10f;

        public bool playOnAwake = true;
        public bool isPlaying => m_Playing && !destroyed && gameObject.activeInHierarchy;
        public Color startColor { get => m_StartColor; set => m_StartColor = value; }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>
        /// Play starts only this system, unlike Unity, whose Play also starts child particle
        /// systems by default.
        /// </summary>
        public void Play() { if (gameObject.activeInHierarchy) m_Playing = true; }
        public void Stop() => m_Playing = false;

        internal override void OnEngineEnable() { if (playOnAwake) m_Playing = true; }
        internal override void OnEngineDisable() => m_Playing = false;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public Color startColor { get => ps.m_StartColor; set => ps.m_StartColor = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public float rateOverTime { get => ps.m_Rate; set => ps.m_Rate = value; }
        }
    }
}
