// Stand-in for the Unity engine's player loop, which Unity runs and the example and tests drive:
// Frame() is one frame of 1/30 s. Also time, input, saved preferences, logging and randomness.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextPressed = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wakeTime;
            public int startFrame;
            public bool done;

            public void Step()
            {
                done = !routine.MoveNext();
                startFrame = frame;
                wakeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            }
        }

        /// <summary>One frame: time advances, pending Start calls, Update, due coroutines, visibility, destroyed objects removed.</summary>
        public static void Frame()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            pressed.UnionWith(nextPressed);
            nextPressed.Clear();
            Behaviour[] live = Object.FindObjectsOfType<Behaviour>();
            foreach (Behaviour b in live.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (Behaviour b in live.Where(b => b.started && Runs(b)))
            {
                b.Send("Update");
            }
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    r.done = true;
                else if (frame > r.startFrame && Time.time + 0.0001f >= r.wakeTime)
                    r.Step();
            }
            routines.RemoveAll(r => r.done);
            Camera camera = Camera.main;
            foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>())
            {
                bool seen = camera && camera.Sees(renderer.transform.position);
                if (seen != renderer.isVisible)
                {
                    renderer.isVisible = seen;
                    foreach (Component c in renderer.gameObject.components.ToList())
                        c.Send(seen ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
            pressed.Clear();
            foreach (Object o in doomed.ToList())
            {
                Kill(o);
            }
            doomed.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>An empty scene at time 0 with no saved preferences.</summary>
        public static void Clear()
        {
            foreach (GameObject g in objects.ToList())
            {
                Kill(g);
            }
            routines.Clear();
            doomed.Clear();
            nextPressed.Clear();
            frame = 0;
            Time.time = 0;
            PlayerPrefs.DeleteAll();
            AI.NavMesh.baked = default(AI.NavMeshTriangulation);
        }

        /// <summary>The key is pressed down during the next frame.</summary>
        public static void Press(KeyCode key)
        {
            nextPressed.Add(key);
        }

        static bool Runs(Behaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (GameObject h in g.Hierarchy())
                {
                    h.destroyed = true;
                    h.components.ForEach(c => c.destroyed = true);
                    objects.Remove(h);
                }
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (Component c in g.components.ToList())
            {
                if (on)
                    c.Wake();
                else if (c.awoken && c is Behaviour b && b.enabled)
                    c.Send("OnDisable");
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject, on);
            }
        }

        /// <summary>
        /// Copies the object and its children; fields that point into the copied hierarchy (also inside
        /// lists, arrays and [Serializable] classes) point at the copies. The copy is active.
        /// </summary>
        internal static GameObject Copy(GameObject original, Transform parent, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyObject(original, map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
                }
            }
            copy.name = original.name + "(Clone)";
            copy.SetActive(false);
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The copy always ends active here, even when the original is inactive; Unity's
            // Instantiate keeps the original's active state.
            copy.SetActive(true);
            return copy;
        }

        static GameObject CopyObject(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = (GameObject)memberwiseClone.Invoke(original, null);
            map[original] = copy;
            copy.components = original.components.Select(c => (Component)memberwiseClone.Invoke(c, null)).ToList();
            for (int i = 0; i < copy.components.Count; i++)
            {
                map[original.components[i]] = copy.components[i];
                copy.components[i].awoken = copy.components[i].started = false;
            }
            copy.transform.children = original.transform.children.Select(c => CopyObject(c.gameObject, map).transform).ToList();
            objects.Add(copy);
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            Type type = value.GetType();
            if (value is IList list && (type.IsArray || type.IsGenericType))
            {
                IList copy = type.IsArray ? Array.CreateInstance(type.GetElementType(), list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    if (type.IsArray)
                        copy[i] = Remap(list[i], map);
                    else
                        copy.Add(Remap(list[i], map));
                }
                return copy;
            }
            if (!(value is Object) && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = memberwiseClone.Invoke(value, null);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(copy), map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts exactly 1/30 s here, so Run(1) is 30 frames; Unity's deltaTime is the
        /// measured length of each frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30; } }
    }

    /// <summary>
    /// Only two keys exist here; Unity's KeyCode has one member per key.
    /// </summary>
    public enum KeyCode { None, I }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.pressed.Contains(key);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity's PlayerPrefs keep the values on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here, whereas Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                } while (v.magnitude > 1 || v.magnitude < 0.001f);
                return v.normalized;
            }
        }
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class QualitySettings
    {
        public static AnisotropicFiltering anisotropicFiltering;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 here, which sets the aspect in
        /// Camera.WorldToViewportPoint; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>The stand-in loads only the play scene, the first in the build.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}
