// Stand-in for the engine's (UnityEngine) drawing: renderers, sprites, textures, materials, the
// camera, particles, text meshes and gizmos. Nothing is drawn; each keeps the state the game reads
// back. Renderers get OnBecameVisible/OnBecameInvisible against the main camera's view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds whatever the game sets on renderers, sprites, materials, particles and the camera, so
    /// that it can be read back. The camera is treated as orthographic, and Camera.UpdateVisibility
    /// tests each renderer's box against its view.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public int sortingOrder;
        [NonSerialized] internal bool visible;

        /// <summary>The world box the renderer covers: a unit square at the object, scaled.</summary>
        internal Bounds bounds
        {
            get
            {
                // The engine's bounds follow the sprite or mesh. This box is always a unit square
                // times the scale, with zero depth.
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
        public int frontSortingOrder;
        public int backSortingOrder;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public int renderQueue { get; set; } = 2000;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Texture2D : Object
    {
        private Color[] pixels = new Color[0];

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        /// <summary>
        /// Does nothing, while the engine uploads the pixels to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 textureRectOffset => Vector2.zero;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;

        /// <summary>pivot is relative (0..1) here and kept in pixels, as the engine does.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name };
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Cloth : Component
    {
        public void ClearTransformMotion() { }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
        public Font font;
        public float lineSpacing = 1;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Runtime.Find<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        private Vector2 HalfSize => new Vector2(orthographicSize * pixelWidth / pixelHeight, orthographicSize);

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * HalfSize.x, c.y + (p.y - 0.5f) * 2 * HalfSize.y, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * HalfSize.x) + 0.5f, (p.y - c.y) / (2 * HalfSize.y) + 0.5f, p.z - c.z);
        }

        internal bool Sees(Bounds b)
        {
            Vector3 c = transform.position;
            Vector2 h = HalfSize;
            return b.max.x >= c.x - h.x && b.min.x <= c.x + h.x && b.max.y >= c.y - h.y && b.min.y <= c.y + h.y;
        }

        /// <summary>Sends OnBecameVisible/OnBecameInvisible when a renderer enters or leaves the main camera's view.</summary>
        internal static void UpdateVisibility()
        {
            Camera camera = main;
            foreach (Renderer r in Runtime.Find<Renderer>(false).ToList())
            {
                bool visible = camera && r.enabled && camera.Sees(r.bounds);
                if (visible == r.visible) continue;
                r.visible = visible;
                Runtime.SendToObject(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private int maxParticles = 1000;
        [NonSerialized] internal bool playing;

        public MainModule main => new MainModule(this);
        public void Play() => playing = true;
        public void Clear() { }

        public void Stop()
        {
            if (!playing) return;
            playing = false;
            // The engine sends OnParticleSystemStopped only when the stop action is set to
            // callback, and only after the particles have died. Here, any Stop of a playing system
            // sends it at once.
            Runtime.SendToObject(gameObject, "OnParticleSystemStopped", null);
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Renderer
    {
    }
}

namespace UnityEngine.Windows
{
    /// <summary>The namespace holds the engine's Windows-only helpers; the game imports it and uses none.</summary>
    internal static class WindowsOnly
    {
    }
}
