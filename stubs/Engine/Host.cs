// Stand-in for the engine's runtime (UnityEngine): the frame loop that starts, ticks and destroys
// components, scene loading, time and input. The Host class is the engine's side: a program or a
// test makes prefabs, registers scene builders, loads a scene, runs frames and works the input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static string pendingScene;
        static float fixedTime;

        /// <summary>The game time one frame covers before Time.timeScale.</summary>
        public static float frameStep = 1f / 60f;
        /// <summary>Lines the engine would print to its console.</summary>
        public static readonly List<string> log = new List<string>();
        internal static void Log(string line) => log.Add(line);

        /// <summary>Forgets every object, scene, setting and input: a new start of the engine.</summary>
        public static void Reset()
        {
            all.Clear(); pendingDestroy.Clear(); coroutines.Clear(); started.Clear(); touching.Clear();
            scenes.Clear(); sceneOrder.Clear(); log.Clear();
            pendingScene = null; fixedTime = 0;
            SceneManager.active = new Scene("", -1);
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Random.InitState(0); Application.isQuitting = false;
            AkSoundEngine.calls.Clear();
            Screen.SetResolution(1920, 1080, true); QualitySettings.vSyncCount = 1;
        }

        /// <summary>An object outside the scene, to be copied by Instantiate; its children are made with it.</summary>
        public static GameObject MakePrefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>A blank white square sprite: the placeholder for missing art.</summary>
        public static Sprite BlankSprite(int size = 64)
        {
            var tex = new Texture2D(size, size);
            tex.SetPixels(Enumerable.Repeat(Color.white, size * size).ToArray());
            return Sprite.Create(tex, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), 100);
        }

        /// <summary>The build index of a scene is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }
        internal static string SceneName(int index) => sceneOrder[index];
        internal static void RequestLoad(string name) => pendingScene = name;

        /// <summary>Loads a scene now, as the engine does at the end of the frame that asked for it.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException($"Scene '{name}' is not registered");
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.persistent).ToList()) Destroy(g);
            SceneManager.active = new Scene(name, sceneOrder.IndexOf(name));
            build();
            foreach (GameObject g in SceneObjects().Where(g => g.transform.root.gameObject.persistent).ToList())
                foreach (Component c in g.components.ToList())
                    if (Messages.Has(c, "OnLevelWasLoaded")) Messages.Invoke(c, "OnLevelWasLoaded", SceneManager.active.buildIndex);
        }

        internal static IEnumerable<GameObject> SceneObjects() =>
            all.Where(g => !g.destroyed && !g.transform.root.gameObject.prefab).ToList();

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>One frame: Start for what is new, FixedUpdate at fixed steps, Update, coroutines, collisions, then the destroys and a scene load.</summary>
        public static void Frame()
        {
            // deltaTime is the fixed frameStep times timeScale, not the measured time between
            // frames as in Unity, so a run with the same inputs repeats exactly.
            Time.deltaTime = frameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = SceneObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(Live).ToList();
            foreach (MonoBehaviour c in live.Where(c => !started.Contains(c)))
                if (Live(c) && started.Add(c)) Messages.Invoke(c, "Start", null);
            fixedTime += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                // Time.deltaTime keeps the frame's value during these calls, unlike Unity, where
                // it returns fixedDeltaTime inside FixedUpdate.
                foreach (MonoBehaviour c in live) if (Live(c)) Messages.Invoke(c, "FixedUpdate", null);
            }
            foreach (MonoBehaviour c in live) if (Live(c) && started.Contains(c)) Messages.Invoke(c, "Update", null);
            foreach (Coroutine co in coroutines.ToList()) if (!co.Step()) coroutines.Remove(co);
            // Contacts are checked once per frame, after Update and the coroutines, and only
            // between circle colliders; Unity reports them from its fixed-step physics, before
            // Update.
            Collide();
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in batch) Destroy(o);
            }
            Input.EndFrame();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        /// <summary>Runs frames that cover this much game time at the current time scale.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-6f;) { Frame(); t += Time.deltaTime > 0 ? Time.deltaTime : frameStep; }
        }

        static void Destroy(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) Destroy(child.gameObject);
                foreach (Component c in g.components.ToList()) Destroy(c);
                g.transform.parentT?.children.Remove(g.transform);
                g.destroyed = true;
                all.Remove(g);
            }
            else if (o is Component c)
            {
                // OnDestroy goes only to components that have had Start here; Unity also sends it
                // to ones that were active but never started.
                if (c is MonoBehaviour && started.Remove(c)) Messages.Invoke(c, "OnDestroy", null);
                c.destroyed = true;
            }
        }

        // OnCollisionEnter2D when two enabled circle colliders of different hierarchies start to touch.
        static void Collide()
        {
            var colliders = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<CircleCollider2D>().Where(c => c.enabled && !c.destroyed).ToList();
            // What depends on one collider is worked out once per frame, not once per pair.
            int n = colliders.Count;
            var receives = new bool[n];
            var roots = new Transform[n];
            var centers = new Vector2[n];
            var radii = new float[n];
            for (int i = 0; i < n; i++)
            {
                receives[i] = Receives(colliders[i]);
                roots[i] = colliders[i].transform.root;
                centers[i] = colliders[i].center;
                radii[i] = colliders[i].worldRadius;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (!(receives[i] || receives[j]) || roots[i] == roots[j] || !CircleCollider2D.Overlaps(centers[i], radii[i], centers[j], radii[j])) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a, b);
                    Send(b, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Receives(Collider2D c) => c.gameObject.components.Any(m => m is MonoBehaviour && Messages.Has(m, "OnCollisionEnter2D"));

        static void Send(Collider2D self, Collider2D other)
        {
            if (self.destroyed || other.destroyed) return;
            var collision = new Collision2D { collider = other };
            foreach (Component c in self.gameObject.components.ToList())
                if (c is MonoBehaviour && !c.destroyed) Messages.Invoke(c, "OnCollisionEnter2D", collision);
        }

        /// <summary>Down on the next frame, up on the one after.</summary>
        public static void Press(KeyCode key) { Input.Hold(key); Frame(); Input.Release(key); }
        public static void Hold(KeyCode key) => Input.Hold(key);
        public static void Release(KeyCode key) => Input.Release(key);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }

        internal static void Hold(KeyCode k) { if (held.Add(k)) down.Add(k); }
        internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); EndFrame(); axes.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis never set reads as 0 here; Unity throws an ArgumentException for an axis not
        /// defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        /// <summary>
        /// Gives the same unsmoothed value as GetAxis; in Unity, GetAxis smooths keyboard input and
        /// only GetAxisRaw returns it raw.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    /// <summary>Saved settings, kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("", -1);
        public static Scene GetActiveScene() => active;
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(Host.SceneName(sceneBuildIndex));
    }
}
