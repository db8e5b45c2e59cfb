// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): a plain frame loop over
// game objects with Unity's message order, not a rebuild of the engine. Engine is the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destroys at once and always takes the whole GameObject, even when given a component.
        /// Unity removes only the given component, and only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj as GameObject ?? ((Component)obj).gameObject);
        /// <summary>
        /// Accepts only a GameObject: a component fails the cast here, unlike Unity, which keeps
        /// the component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, persistent;
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => this && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.loading) Engine.Awaken(this);
            return c;
        }

        /// <summary>
        /// Sends OnDisable and runs pending Awake calls but never OnEnable, unlike Unity, which
        /// calls OnEnable on each behaviour that becomes active.
        /// </summary>
        public void SetActive(bool value)
        {
            var wasActive = activeInHierarchy;
            var subtree = Engine.ActiveSubtree(this).ToList();
            activeSelf = value;
            if (wasActive && !value) Engine.Send(subtree, "OnDisable");
            if (!wasActive && activeInHierarchy && !Engine.loading) Engine.Awaken(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public bool isActiveAndEnabled => gameObject.activeInHierarchy;
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        private Vector3 localAngles;

        /// <summary>
        /// Adds only the parent's position, ignoring its rotation and scale, unlike Unity, where a
        /// child's position turns and scales with its parent.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 localEulerAngles
        {
            get => localAngles;
            set => localAngles = new Vector3(Repeat(value.x), Repeat(value.y), Repeat(value.z));
        }

        /// <summary>
        /// Parent and child angles are summed axis by axis, not composed as rotations as Unity
        /// does.
        /// </summary>
        public Vector3 eulerAngles
        {
            get => parent == null ? localAngles : parent.eulerAngles + localAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        static float Repeat(float a) => (a % 360 + 360) % 360;

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d == Vector3.zero) return;
            var yaw = MathF.Atan2(d.x, d.z) * 180 / MathF.PI;
            var pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI;
            eulerAngles = new Vector3(pitch, yaw, 0);
        }

        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            var m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
    }

    public class ParticleSystem : Component
    {
        private Color colour = Color.white;
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { system = this };

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public Color color { get => system.colour; set => system.colour = value; }
        }
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public class Camera : Component { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Every frame lasts exactly 0.02 s times timeScale, whereas Unity measures each real
        /// frame's time.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class PlayerPrefs
    {
        private const string File = "PlayerPrefs.txt";
        private static Dictionary<string, int> values;

        /// <summary>
        /// Values live in PlayerPrefs.txt in the working directory as key=value lines, and each
        /// SetInt rewrites the file. Unity writes them on quit or on PlayerPrefs.Save.
        /// </summary>
        private static Dictionary<string, int> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Returns the set value unsmoothed and 0 for any unset name, unlike Unity, which smooths
        /// keyboard axes and throws for an axis not defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    public static class Application
    {
        public static string identifier => "com.company.taxi";
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
        public static void Quit() => Environment.Exit(0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone, allowSceneActivation = true;
        internal int scene;
    }

    /// <summary>The host's part: the objects, the scenes' builders and the frame loop.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static Action[] scenes;
        internal static bool loading;
        internal static AsyncOperation pending;
        private static readonly List<IEnumerator> routines = new List<IEnumerator>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame()
        {
            Time.frameCount++;
            if (pending != null && pending.allowSceneActivation) Load();
            else if (pending != null) pending.progress = 0.9f;
            foreach (var b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine && routine.MoveNext()) routines.Add(routine);
            }
            foreach (var b in Behaviours().Where(b => b.started && b.isActiveAndEnabled)) Call(b, "Update");
            // Start coroutines advance one step per frame after all Update calls, whatever they
            // yield, unlike Unity, which honours waits such as WaitForSeconds.
            routines.ToList().ForEach(r => { if (!r.MoveNext()) routines.Remove(r); });
        }

        private static void Load()
        {
            var operation = pending;
            pending = null;
            foreach (var root in objects.Where(o => !o.persistent && o.transform.parent == null).ToList()) Destroy(root);
            loading = true;
            scenes[operation.scene]();
            loading = false;
            objects.ToList().ForEach(Awaken);
            operation.progress = 1;
            operation.isDone = true;
        }

        private static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static IEnumerable<GameObject> ActiveSubtree(GameObject go) => Subtree(go).Where(o => o.activeInHierarchy);

        internal static void Awaken(GameObject go)
        {
            foreach (var b in ActiveSubtree(go).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.awoken || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        internal static void Send(IEnumerable<GameObject> gameObjects, string message)
        {
            foreach (var b in gameObjects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList()) Call(b, message);
        }

        internal static void Destroy(GameObject go)
        {
            if (!go) return;
            var all = Subtree(go).ToList();
            Send(ActiveSubtree(go).ToList(), "OnDisable");
            all.ForEach(o => o.destroyed = true);
            Send(all, "OnDestroy");
            objects.RemoveAll(all.Contains);
            go.transform.parent?.children.Remove(go.transform);
        }

        private static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Subtree(c.gameObject)));

        private static object Call(MonoBehaviour b, string message)
        {
            if (b.destroyed) return null;
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.pending = new AsyncOperation { scene = sceneBuildIndex };
    }
}
