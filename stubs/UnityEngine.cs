/*
 * Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts and the
 * example host call. Objects, components and the frame loop (Awake, Start, FixedUpdate, Update,
 * coroutines, Invoke, Destroy at the end of the frame, scene loads) run by reflection; physics is
 * contacts that the host reports plus bodies moving by their velocity. PlayerPrefs live in memory,
 * Resources are the text files copied under Resources/ beside the build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal virtual bool Gone => false;

        public static bool operator ==(Object a, Object b) => (object)a == null || a.Gone ? (object)b == null || b.Gone : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name;

        /// <summary>
        /// Only GameObjects are destroyed here, at the end of the frame; destroying a component
        /// does nothing, whereas Unity removes it.
        /// </summary>
        public static void Destroy(Object obj) { if (obj is GameObject g) Engine.dying.Add(g); }
        public static void DontDestroyOnLoad(Object target) => Engine.Root((GameObject)target).kept = true;
        /// <summary>
        /// Rotation is ignored and the original must be a GameObject, unlike Unity, which also
        /// accepts a component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Copy((GameObject)original, position);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, dead, kept, prefab;
        internal override bool Gone => dead;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public GameObject gameObject => this;
        public bool active { get => activeSelf; set => SetActive(value); }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Activating wakes scripts that never had Awake, but no OnEnable or OnDisable is ever
        /// called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; if (value) Engine.Wake(this); }
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        internal Component Add(Component c) { c.gameObject = this; components.Add(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => transform.All().Where(t => t.gameObject.activeInHierarchy).Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null);
        /// <summary>
        /// A tag never defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Gone => gameObject == null;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void Invoke(string methodName, float time) => Engine.Run(this, Later(methodName, time));
        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1), eulerAngles;
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position
        {
            // World position is the parent's position plus the local one: parent scale and
            // rotation are ignored, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }
        /// <summary>
        /// Moves along the parent's axes regardless of rotation, whereas Unity's default uses the
        /// object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) => localPosition += translation;
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
        public Transform GetChild(int index) => children[index];
        internal IEnumerable<Transform> All() => new[] { this }.Concat(children.ToList().SelectMany(c => c.All()));
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 down => new Vector3(0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Exact comparison, whereas Unity's Vector3 == treats vectors within a tiny distance as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => max <= min ? min : min + (float)random.NextDouble() * (max - min);
        public static int RandomRange(int min, int max) => Range(min, max);
        public static float RandomRange(float min, float max) => Range(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.05 seconds per frame, 20 frames a game second, where Unity's deltaTime follows
        /// the real frame time.
        /// </summary>
        public static float deltaTime = 0.05f, time;
    }

    public static class Debug
    {
        /// <summary>
        /// Logs go to standard error, keeping standard output for the host's Show text.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Object Load(string path)
        {
            var file = Path.Combine(root, path + ".txt");
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }
        public static T[] LoadAll<T>(string path) where T : Object =>
            Directory.GetFiles(Path.Combine(root, path), "*.txt").Select(f => Load(Path.GetRelativePath(root, f)[..^4])).OfType<T>().ToArray();
    }

    public enum RuntimePlatform { WindowsEditor, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string bundleIdentifier = "com.company.bricks";
        public static string dataPath = AppContext.BaseDirectory;
        public static string openedURL;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void OpenURL(string url) => openedURL = url;
    }

    public enum KeyCode { Space }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static List<KeyCode> keysDown = new List<KeyCode>();
        public static List<Touch> touches = new List<Touch>();
        public static float horizontal;
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld, mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// The button number is ignored; every button reads the same host-set flags.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonUp(int button) => mouseUp;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        /// <summary>
        /// An orthographic view without rotation: the screen centre (540, 960) maps to the camera's
        /// own position, and x spans about 2.81 units each way for size 5 on this screen.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x / Screen.width - 0.5f) * 2 * orthographicSize * Screen.width / Screen.height,
            (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        // Contacts come from the host, so ignoring collisions between layers changes nothing here.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
    }

    public static class LayerMask
    {
        static List<string> layers = new List<string> { "Default" };
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets the next free index instead of -1 as in Unity.
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        // What it was asked to play: the clip's name, marked when it played silent.
        public List<string> played = new List<string>();
        public void PlayOneShot(AudioClip clip) => played.Add(mute ? clip.name + " (muted)" : clip.name);
    }

    // The host's side of the engine: building scenes, running frames, reporting contacts.
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        internal static string loading;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> dying = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, float due, float since)> routines = new List<(MonoBehaviour, IEnumerator, float, float)>();
        static bool building;

        public static void Begin(string scene)
        {
            foreach (var g in objects) g.dead = true;
            objects.Clear();
            dying.Clear();
            routines.Clear();
            PlayerPrefs.DeleteAll();
            Input.keysDown.Clear();
            Input.touches.Clear();
            Input.horizontal = 0;
            Time.time = 0;
            loading = null;
            Build(scene);
        }

        public static IEnumerable<GameObject> Scene() => objects.Where(g => !g.dead && !Root(g).prefab).ToList();
        public static void Prefab(GameObject g) => g.prefab = true;
        internal static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        static void Build(string scene)
        {
            sceneName = scene;
            building = true;
            scenes[scene]();
            building = false;
            foreach (var g in Scene()) if (g.transform.parent == null) Wake(g);
        }

        internal static void Wake(GameObject g)
        {
            if (building || Root(g).prefab || !g.activeInHierarchy) return;
            foreach (var t in g.transform.All())
                if (t.gameObject.activeInHierarchy)
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
                    {
                        b.awake = true;
                        Call(b, "Awake");
                    }
        }

        static bool Runs(MonoBehaviour b) => !b.Gone && b.enabled && b.gameObject.activeInHierarchy && !Root(b.gameObject).prefab;

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var live = Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awake).ToList();
            foreach (var b in live.Where(b => !b.started).ToList())
                if (Runs(b)) { b.started = true; Call(b, "Start"); }
            live = live.Where(b => b.started).ToList();
            // FixedUpdate runs exactly once per frame, before bodies move and before Update, where
            // Unity may run it zero or several times.
            foreach (var b in live) if (Runs(b)) Call(b, "FixedUpdate");
            foreach (var g in Scene())
            {
                var body = g.GetComponent<Rigidbody2D>();
                if (body != null && !body.isKinematic && g.activeInHierarchy) g.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            foreach (var b in live) if (Runs(b)) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner.Gone || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                // A routine waits out its WaitForSeconds in game time and never resumes in the
                // frame it yielded.
                if (r.due > Time.time + 1e-4f || r.since == Time.time) continue;
                routines.Remove(r);
                Run(r.owner, r.routine);
            }
            foreach (var g in dying)
                foreach (var t in g.transform.All()) t.gameObject.dead = true;
            foreach (var g in dying) g.transform.parent?.children.Remove(g.transform);
            dying.Clear();
            objects.RemoveAll(g => g.dead);
            if (loading == null) return;
            // A scene load keeps only objects whose root was marked by DontDestroyOnLoad, after
            // this frame's destroys.
            foreach (var g in objects) if (!Root(g).kept) g.dead = true;
            objects.RemoveAll(g => g.dead);
            var scene = loading;
            loading = null;
            Build(scene);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0), Time.time));
        }

        // A script's exception is logged and the frame goes on, as in Unity.
        internal static void Call(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        // The host's physics: a and b touch.
        public static void Touch(GameObject a, GameObject b)
        {
            // Contacts reach both objects at once whether or not they have colliders or bodies,
            // and a Collision2D carries only the other object.
            bool trigger = a.GetComponent<Collider2D>()?.isTrigger == true || b.GetComponent<Collider2D>()?.isTrigger == true;
            Send(a, b, trigger);
            Send(b, a, trigger);
        }

        static void Send(GameObject to, GameObject other, bool trigger)
        {
            foreach (var b in to.components.OfType<MonoBehaviour>().ToList())
                if (trigger) Call(b, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
                else Call(b, "OnCollisionEnter2D", new Collision2D { gameObject = other });
        }

        internal static GameObject Copy(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, map);
            copy.transform.position = position;
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                        if (v is UnityEvent e) f.SetValue(c, e.Copy(map));
                    }
            Wake(copy);
            return copy;
        }

        // Scripts keep their public fields, as Unity keeps what it serializes; engine parts keep all.
        static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name + "(Clone)") { tag = g.tag, activeSelf = g.activeSelf };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localScale = g.transform.localScale;
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                var flags = BindingFlags.Instance | BindingFlags.Public | (c is MonoBehaviour ? 0 : BindingFlags.NonPublic);
                foreach (var f in c.GetType().GetFields(flags)) f.SetValue(n, f.GetValue(c));
                map[c] = copy.Add(n);
            }
            foreach (var child in g.transform.children.ToList())
            {
                var childCopy = Clone(child.gameObject, map);
                childCopy.name = child.gameObject.name;
                childCopy.transform.SetParent(copy.transform);
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.loading = sceneName;
    }
}
