// Stand-in for the Unity engine (UnityEngine), which can't run here: a plain frame loop with
// only the members that the game's scripts and the start call, behaving as Unity does for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// True for any non-null object here; in Unity a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        // A copy with its children; fields that point into the original point into the copy.
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(map);
            foreach (var (from, to) in map)
            {
                // Only public fields are copied, so private state such as Behaviour's on starts
                // fresh, and a disabled component comes back enabled; Unity clones the enabled
                // state.
                foreach (FieldInfo field in from is Component ? from.GetType().GetFields() : new FieldInfo[0])
                {
                    object value = field.GetValue(from);
                    field.SetValue(to, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                }
            }
            if (copy.activeSelf)
                Engine.Toggle(copy, true);
            return copy;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) => Engine.objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            // Of the listed types, only RectTransform is used, to choose the transform; Unity also
            // adds every other listed component.
            transform = (Transform)Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Engine.Toggle(this, value);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Searches inactive children too, unlike Unity's default, which skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// With no receiver nothing happens; Unity's default SendMessage logs an error when no
        /// component has the method.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                m.Call(method, value);
        }

        /// <summary>
        /// Matches the name only; Unity's Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(name, transform.GetType()) { tag = tag, activeSelf = activeSelf };
            map[this] = g;
            map[transform] = g.transform;
            foreach (Component c in components.Skip(1))
                map[c] = g.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform t in transform.children)
                t.gameObject.Copy(map).transform.SetParent(g.transform, false);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Adds parent positions only; Unity also applies the parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                bool was = isActiveAndEnabled;
                on = value;
                if (this is MonoBehaviour m && m.awoken && was != isActiveAndEnabled)
                    m.Call(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a method by name, as Unity calls messages, invokes and coroutines.
        internal object Call(string method, object value = null)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo m))
                methods[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = m?.GetParameters().Length > 0 ? new[] { value } : null;
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);

        public void InvokeRepeating(string method, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invoked { owner = this, method = method, time = Time.time + time, repeat = repeatRate });

        public void StartCoroutine(string method)
        {
            IEnumerator routine = (IEnumerator)Call(method);
            if (routine.MoveNext())
                Engine.routines.Add((this, routine));
        }
    }

    // The frame loop that Unity runs: the start and the tests run seconds of frames at a fixed step.
    public static class Engine
    {
        internal class Invoked
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invoked> invokes = new List<Invoked>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly HashSet<(SphereCollider, CapsuleCollider)> pairs = new HashSet<(SphereCollider, CapsuleCollider)>();
        public static bool quit { get; internal set; }

        public static void Run(float seconds, float step = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--)
                Frame(step);
        }

        static void Frame(float step)
        {
            Time.deltaTime = step;
            Time.time += step;
            SceneManagement.SceneManager.Advance();
            foreach (MonoBehaviour m in Live<MonoBehaviour>())
            {
                if (!m.started && m.isActiveAndEnabled)
                {
                    m.started = true;
                    m.Call("Start");
                }
            }
            Triggers();
            foreach (MonoBehaviour m in Live<MonoBehaviour>())
            {
                if (m.started && m.isActiveAndEnabled)
                    m.Call("Update");
            }
            foreach (Invoked i in invokes.ToArray().Where(i => i.time <= Time.time))
            {
                if (i.repeat > 0)
                    i.time += i.repeat;
                else
                    invokes.Remove(i);
                i.owner.Call(i.method);
            }
            foreach (var r in routines.ToArray())
            {
                // Each routine resumes every frame whatever it yields, unlike Unity, which waits
                // on a yielded instruction such as WaitForSeconds.
                if (!r.routine.MoveNext())
                    routines.Remove(r);
            }
            foreach (AI.NavMeshAgent agent in Live<AI.NavMeshAgent>())
                agent.Move(step);
            foreach (Animator animator in Live<Animator>())
                animator.Advance(step);
        }

        static List<T> Live<T>() where T : Behaviour
        {
            return Object.FindObjectsOfType<T>().Where(b => b.enabled).ToList();
        }

        // Awake (once) and OnEnable when an object comes on, OnDisable when it goes off, children too.
        internal static void Toggle(GameObject g, bool on)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => on || m.awoken).ToArray())
            {
                if (!m.awoken)
                {
                    m.awoken = true;
                    m.Call("Awake");
                }
                if (m.enabled)
                    m.Call(on ? "OnEnable" : "OnDisable");
            }
            if (!on)
                routines.RemoveAll(r => r.owner.gameObject == g);
            foreach (Transform t in g.transform.children.ToArray().Where(t => t.gameObject.activeSelf))
                Toggle(t.gameObject, on);
        }

        // A trigger's object hears of an enabled body of another object that comes within its radius
        // or leaves it; a pair whose collider went off is dropped with no message.
        static void Triggers()
        {
            pairs.RemoveWhere(p => !p.Item1.isActiveAndEnabled || !p.Item2.isActiveAndEnabled);
            List<CapsuleCollider> bodies = Live<CapsuleCollider>();
            foreach (SphereCollider sphere in Live<SphereCollider>())
            {
                foreach (CapsuleCollider body in bodies.Where(b => b.gameObject != sphere.gameObject))
                {
                    if (!sphere.isActiveAndEnabled || !body.isActiveAndEnabled)
                        continue;
                    bool inside = Vector3.Distance(sphere.transform.position, body.transform.position) <= sphere.radius;
                    if (inside && pairs.Add((sphere, body)))
                        sphere.gameObject.SendMessage("OnTriggerEnter", body);
                    else if (!inside && pairs.Remove((sphere, body)))
                        sphere.gameObject.SendMessage("OnTriggerExit", body);
                }
            }
        }

        internal static void Clear()
        {
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            pairs.Clear();
            quit = false;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed 0 makes every run repeat; Unity seeds randomly at start.
        /// </summary>
        static System.Random random = new System.Random(0);

        public static void InitState(int seed) => random = new System.Random(seed);

        public static float value => (float)random.NextDouble();

        /// <summary>
        /// max is never reached here; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + value * (max - min);

        public static int Range(int min, int max) => random.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = random.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(random.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }

    // Typed keys kept in memory; a missing key, or one saved as another type, gives the default.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> keys = new Dictionary<string, object>();

        public static bool HasKey(string key) => keys.ContainsKey(key);
        public static void SetInt(string key, int value) => keys[key] = value;
        public static void SetFloat(string key, float value) => keys[key] = value;
        public static void SetString(string key, string value) => keys[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void DeleteAll() => keys.Clear();

        static T Get<T>(string key, T defaultValue) => keys.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;

        /// <summary>
        /// fullscreen is ignored here; Unity applies the mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class HideInInspector : Attribute
    {
    }
}
