// Stand-ins for the engine's built-in components and services (UnityEngine): renderers, textures and
// sprites, 2D colliders and queries, camera, screen, cursor and the rest. Nothing is drawn: each
// keeps the state the game sets so that it can be read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { ARGB32 = 5 }
    public enum CursorMode { Auto, ForceSoftware }
    public enum CursorLockMode { None, Locked, Confined }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; }
        public int anisoLevel { get; set; }
    }

    /// <summary>A texture with a real pixel array, row by row from the bottom left.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        // A new texture is transparent white, which the game reads as empty.
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            pixels = Enumerable.Repeat(new Color(1, 1, 1, 0), width * height).ToArray();
        }
        /// <summary>
        /// The format and mip chain arguments are ignored here, while Unity allocates the texture
        /// in that format, with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }
        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
        }
        /// <summary>
        /// Apply does nothing in this stub; in Unity it uploads the changed pixels to the GPU, and
        /// SetPixels shows on screen only after it.
        /// </summary>
        public void Apply() { }
    }

    /// <summary>A video that plays for duration seconds of game time.</summary>
    public class MovieTexture : Texture
    {
        /// <summary>
        /// Here duration is a settable field that defaults to one second, while Unity's
        /// MovieTexture reads it from the clip.
        /// </summary>
        public float duration = 1;
        float startTime = float.NegativeInfinity;
        public void Play() => startTime = Time.time;
        public void Stop() => startTime = float.NegativeInfinity;
        public bool isPlaying => Time.time - startTime < duration;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        /// <summary>
        /// Create ignores pivot and pixelsPerUnit here, and textureRect is always rect, unlike
        /// Unity, where a packed sprite's textureRect can differ from its rect.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect };
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public bool useWorldSpace { get; set; } = true;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>The enabled camera of the object tagged MainCamera.</summary>
        public static Camera main => Host.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        /// <summary>An orthographic camera: the ray starts at the world point under the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // Only an orthographic projection is modelled and the camera's rotation is ignored,
            // while Unity's ScreenPointToRay also handles perspective and rotated cameras.
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 p = transform.position + new Vector3((pos.x - Screen.width / 2f) * unit, (pos.y - Screen.height / 2f) * unit, 0);
            return new Ray(p, Vector3.forward);
        }
    }

    public struct LayerMask
    {
        public int value;
        // The project's layers; "Bomb" holds the Unleash bombs.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Bomb", "Player", "Ennemy" };
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal Vector2 center => transform.position;
        internal float worldRadius => radius * Math.Abs(transform.lossyScale.x);
        internal bool Overlaps(Vector2 point, float r) => Overlaps(center, worldRadius, point, r);
        /// <summary>The same test from a centre and world radius worked out beforehand.</summary>
        internal static bool Overlaps(Vector2 center, float worldRadius, Vector2 point, float r) => (center - point).magnitude <= worldRadius + r;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only circle colliders are ever found, so a PolygonCollider2D never shows up in these
        /// queries, unlike Unity.
        /// </summary>
        static IEnumerable<CircleCollider2D> Colliders(int layerMask) =>
            Host.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g.components).OfType<CircleCollider2D>().Where(c => c.enabled && !c.destroyed);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders(layerMask).Where(c => c.Overlaps(point, radius)).ToArray<Collider2D>();

        /// <summary>
        /// Distance and direction are ignored and only the ray's origin is tested, while Unity
        /// returns the first collider along the ray.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance) =>
            new RaycastHit2D { collider = Colliders(-1).FirstOrDefault(c => c.Overlaps(ray.origin, 0)) };
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        public static Resolution[] resolutions = { R(800, 600), R(1024, 768), R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080) };
        static Resolution R(int w, int h) => new Resolution { width = w, height = h };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        public static Texture2D texture { get; private set; }
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) => texture = tex;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Application
    {
        /// <summary>Set once the game asks to quit; the host ends the run.</summary>
        public static bool isQuitting { get; internal set; }
        public static void Quit() => isQuitting = true;
    }
}
