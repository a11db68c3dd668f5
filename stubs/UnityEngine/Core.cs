// Stand-in for the game engine's core (UnityEngine): objects, components, their life cycle,
// coroutines, frames of simulated time and scene loads. It is not the engine: it holds what the
// game's scripts use, and one static entry, Engine, that the host and the tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Missing(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (Missing(a) || Missing(b)) return Missing(a) && Missing(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Missing(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.doomed.Add((obj, Time.time + t)); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.transform.root.gameObject.kept = true;
        }
        /// <summary>
        /// Only a GameObject can be copied here: passing a component makes the cast throw an
        /// InvalidCastException, while Unity clones that component's GameObject and returns the
        /// copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }
        public GameObject() : this("New Game Object") { }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            Attach(c);
            if (activeInHierarchy && Engine.holding == 0 && c is MonoBehaviour m) Engine.Awaken(m);
            return c;
        }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> before = Tree().Where(g => g.activeInHierarchy).ToList();
            active = value;
            if (value) { if (Engine.holding == 0) Engine.Wake(this); }
            else Engine.Sleep(before);
        }

        /// <summary>
        /// A method name that no component defines is skipped silently here, while Unity's default
        /// option requires a receiver and logs an error when none is found.
        /// </summary>
        public void BroadcastMessage(string methodName)
        {
            foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>(false)) Engine.Call(m, methodName);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        /// <summary>The engine's own work for a built-in component, once a frame while it is active.</summary>
        internal virtual void Tick() { }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour m && m.awoken && go.activeInHierarchy) Engine.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// The coroutine starts even when its object is inactive, and its first step runs at once;
        /// Unity refuses to start it on an inactive object and logs an error instead.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { body = routine, owner = this };
            routines.Add(c);
            Engine.routines.Add(c);
            Engine.Resume(c);
            return c;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator body;
        internal MonoBehaviour owner;
        internal bool done;
        internal int frame;
        internal float until;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The one entry of the stand-in's own: the host and the tests run frames and stretches of
    /// game time with it, quit, and start afresh.
    /// </summary>
    public static class Engine
    {
        /// <summary>Simulated seconds in one frame, before Time.timeScale.</summary>
        public static float Step = 0.02f;
        /// <summary>The build settings: scene names by build index.</summary>
        public static string[] Scenes = new string[0];
        /// <summary>Exceptions that scripts threw; the engine logs them and goes on, as the real one does.</summary>
        public static int Exceptions;
        public static bool HasQuit;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static int holding;
        internal static int pendingScene = -1;
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>A template outside the scene: it never wakes and is never found; Instantiate copies it in.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

        /// <summary>Live objects of the open scenes, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.transform.root.gameObject.prefab); } }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.unscaledTime += Step;
            foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>())
                if (!m.started && m.enabled && m.go.activeInHierarchy) { m.started = true; Call(m, "Start"); }
            Physics.Step();
            foreach (Component c in Live())
            {
                if (!c.go.activeInHierarchy || c.destroyed) continue;
                if (c is MonoBehaviour m) { if (m.started && m.enabled) Call(m, "Update"); }
                else c.Tick();
            }
            foreach (Coroutine r in routines.ToArray())
                if (!r.done && r.owner.go.activeInHierarchy && Time.frameCount >= r.frame && Time.time >= r.until) Resume(r);
            routines.RemoveAll(r => r.done);
            foreach ((Object obj, float at) d in doomed.ToArray())
                if (d.at <= Time.time) { doomed.Remove(d); Kill(d.obj); }
            if (pendingScene >= 0) LoadPending();
        }

        /// <summary>Lets that many simulated seconds pass, in frames, whatever the time scale.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step) && !HasQuit; i++) Frame();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>().Where(m => m.awoken)) Call(m, "OnApplicationPause", true);
            foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>().Where(m => m.awoken)) Call(m, "OnApplicationQuit");
            PlayerPrefs.Save();
            HasQuit = true;
        }

        /// <summary>
        /// A fresh start: no objects, and every static field of the game and of this stand-in as at
        /// launch (their static initialisers run again; saved PlayerPrefs are read back from file).
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition || t.Name.Contains('<')) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
                // Reflection will not run a type initializer twice; its code pointer will.
                if (t.TypeInitializer != null) unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
            }
        }

        static Component[] Live() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray(); }

        internal static void Call(MonoBehaviour m, string method, params object[] args)
        {
            (Type, string, int) key = (m.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                for (Type t = m.GetType(); info == null && t != null; t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                methods[key] = info;
            }
            if (info == null) return;
            try { info.Invoke(m, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Exceptions++;
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Resume(Coroutine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { r.done = true; r.owner.routines.Remove(r); return; }
            r.frame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, a nested Coroutine or IEnumerator
            // included, waits just one frame here, while Unity waits for a yielded coroutine to
            // finish.
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static void Awaken(MonoBehaviour m)
        {
            m.awoken = true;
            Call(m, "Awake");
            if (m.enabled && !m.destroyed && m.go.activeInHierarchy) Call(m, "OnEnable");
        }

        /// <summary>Wakes what has just become active in the tree, or enables what slept.</summary>
        internal static void Wake(GameObject root)
        {
            foreach (GameObject g in root.Tree().ToArray())
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!g.activeInHierarchy || m.destroyed) continue;
                    if (!m.awoken) Awaken(m);
                    else if (m.enabled) Call(m, "OnEnable");
                }
        }

        internal static void Sleep(IEnumerable<GameObject> tree)
        {
            foreach (GameObject g in tree)
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (m.awoken && m.enabled) Call(m, "OnDisable");
                    m.StopAllCoroutines();
                }
        }

        static void WakeAll()
        {
            foreach (GameObject g in objects.ToArray())
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                    if (g.activeInHierarchy && !m.awoken && !m.destroyed) Awaken(m);
        }

        internal static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                List<GameObject> tree = g.Tree().ToList();
                Sleep(tree.Where(x => x.activeInHierarchy));
                g.transform.parent?.children.Remove(g.transform);
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    foreach (Component c in x.components) c.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { if (mb.awoken && mb.enabled && c.go.activeInHierarchy) Call(mb, "OnDisable"); mb.StopAllCoroutines(); }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void LoadPending()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToArray()) Kill(g);
            Time.timeSinceLevelLoad = 0;
            SceneManager.active = index;
            holding++;
            try { SceneManager.Loaded(index); }
            finally { holding--; }
            WakeAll();
        }

        /// <summary>
        /// Copies an object with its children and components; references into the copied tree point
        /// at the copies. The copy joins the scene and wakes.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            holding++;
            GameObject copy = CopyTree(original, null, map, made);
            copy.name += "(Clone)";
            foreach (Component c in made)
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            holding--;
            if (copy.activeInHierarchy && holding == 0) Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRot = source.transform.localRot;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and unserialized ones included,
                // while Unity's Instantiate copies only serialized fields and leaves the others at
                // their initial values.
                Component twin = (Component)c.Copy();
                if (twin is MonoBehaviour m) { m.awoken = false; m.started = false; m.routines = new List<Coroutine>(); }
                g.Attach(twin);
                map[c] = twin;
                made.Add(twin);
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, g.transform, map, made);
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object twin) ? twin : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList b = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) b.Add(Remap(item, map));
                return b;
            }
            return value;
        }
    }
}
