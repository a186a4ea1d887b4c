// Headless stand-in for Unity's object model (UnityEngine): objects, components, transforms,
// messages, coroutines and the frame loop that a host steps. Written from the scripts' calls; it
// is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;
        public virtual string name { get { return objName; } set { objName = value; } }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), ba = Alive(b);
            if (!aa || !ba) return !aa && !ba;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Instantiate(original, Vector3.zero, Quaternion.identity, false); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, true); }

        static Object Instantiate(Object original, Vector3 position, Quaternion rotation, bool place)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
            else if (src.transform.parent != null) { copy.transform.position = src.transform.position; copy.transform.rotation = src.transform.rotation; }
            copy.name = src.name + "(Clone)";
            if (!World.loading) World.Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer; go.active = src.active;
            map[src] = go; map[src.transform] = go.transform;
            var t = go.transform;
            t.par = parent;
            if (parent != null) parent.kids.Add(t);
            t.lp = src.transform.lp; t.lr = src.transform.lr; t.ls = src.transform.ls;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (var k in src.transform.kids) CloneTree(k.gameObject, t, map);
            return go;
        }

        /// <summary>
        /// Copies every instance field except those marked [NonSerialized], private ones included.
        /// Unity copies only public and [SerializeField] fields. So here a clone carries over
        /// private runtime state, while in Unity such fields start from their initializers.
        /// </summary>
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object m;
            if (v is Object o) return map.TryGetValue(o, out m) ? m : o;
            if (v is Array a)
            {
                var b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }

        public static void Destroy(Object o) { if (Alive(o) && !World.doomed.Contains(o)) World.doomed.Add(o); }

        /// <summary>
        /// Unity ignores DontDestroyOnLoad on an object that has a parent and logs a warning. This
        /// stub instead climbs to the topmost parent and keeps that whole tree.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? ((Component)o).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool active = true, prefab, persistent;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            World.objects.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; comps.Add(c); }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !prefab && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activation only sends Awake to components not yet awoken, and deactivation sends
        /// nothing. Unity also sends OnEnable and OnDisable here.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value && activeInHierarchy && !World.loading) World.Wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy && !World.loading) World.Wake(this);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component[] GetComponentsInChildren(Type type)
        {
            var found = new List<Component>();
            Collect(this, type, found);
            return found.ToArray();
        }
        static void Collect(GameObject go, Type type, List<Component> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.comps) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (var k in go.transform.kids) Collect(k.gameObject, type, found);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>
        /// A message that no component defines is silently dropped. Unity's SendMessage, with its
        /// default options, logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in comps.ToArray()) World.Send(c, methodName, value);
        }

        /// <summary>
        /// Compares only the whole name. Unity's Find also accepts a path such as a parent's name,
        /// a slash and a child's name, which can never match here.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in World.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that no object uses gives an empty array. Unity throws when the tag is not defined
        /// in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return World.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.collider; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Light light { get { return gameObject.light; } }
        public Camera camera { get { return gameObject.camera; } }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        /// <summary>
        /// Setting enabled only flips the flag. Unity also sends OnEnable or OnDisable, which this
        /// stub never sends anywhere.
        /// </summary>
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal Vector3 lp = Vector3.zero, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent
        {
            get { return par; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (par != null) par.kids.Remove(this);
                par = value;
                if (par != null) par.kids.Add(this);
                position = p; rotation = r;
                Vector3 ps = par == null ? Vector3.one : par.lossyScale;
                ls = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }

        public void Rotate(float x, float y, float z) { lr = lr * Quaternion.Euler(x, y, z); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 point)
        {
            if (point != position) rotation = Quaternion.LookRotation(point - position, Vector3.up);
        }

        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
    }

    /// <summary>The host's side of the stand-in: the scene list, the frame, and what happened.</summary>
    public static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        internal static int pendingLevel = -1;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Scene builders by level index, used by Application.LoadLevel.</summary>
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        /// <summary>Sounds, external calls, levels loaded and quit, in order, until the host clears it.</summary>
        public static List<string> events = new List<string>();
        /// <summary>Exceptions thrown by scripts, which Unity would log and go on.</summary>
        public static List<string> errors = new List<string>();
        public static List<GuiCall> gui = new List<GuiCall>();
        public static bool quit;
        public static int frame;

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        /// <summary>Back to an empty world, as at start-up.</summary>
        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); coroutines.Clear(); events.Clear(); errors.Clear(); gui.Clear();
            scenes.Clear(); sceneNames.Clear();
            quit = false; frame = 0; pendingLevel = -1; loading = false;
            Time.Reset(); Input.Reset(); GUI.Reset(); Physics.Reset(); PlayerPrefs.Reset();
            Screen.width = 1280; Screen.height = 800;
            Application.Reset(); AudioListener.volume = 1; QualitySettings.SetQualityLevel(3, true);
            Random.InitState(0);
        }

        /// <summary>Marks an object and its children as a prefab: held by fields, not in the scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform k in go.transform) Prefab(k.gameObject);
            return go;
        }

        /// <summary>Builds scene `level` at once, after destroying every object not kept by DontDestroyOnLoad.</summary>
        public static void LoadLevel(int level)
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.persistent) Kill(go);
            coroutines.RemoveAll(c => !Object.Alive(c.owner));
            Physics.Reset();
            Application.loadedLevel = level;
            string name;
            Application.loadedLevelName = sceneNames.TryGetValue(level, out name) ? name : "level_" + level;
            events.Add("level loaded: " + level + " " + Application.loadedLevelName);
            loading = true;
            try { scenes[level](); } finally { loading = false; }
            foreach (var go in objects.ToArray()) if (go.activeInHierarchy) WakeOne(go);
        }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            WakeOne(go);
            foreach (Transform k in go.transform) Wake(k.gameObject);
        }
        static void WakeOne(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (!c.awoken && !c.destroyed && go.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
        }

        /// <summary>One frame of 0.02 s at time scale 1, in the order shared/ENGINE.md gives.</summary>
        public static void Step()
        {
            frame++;
            Time.Advance();
            Input.BeginFrame();
            foreach (var b in Behaviours())
                if (!b.started && b.enabled && Live(b) && !doomed.Contains(b) && !doomed.Contains(b.gameObject)) { b.started = true; Send(b, "Start"); }
            Physics.Step();
            foreach (var b in Behaviours()) if (b.started && b.enabled && Live(b)) Send(b, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                // Only a destroyed owner ends a coroutine here, so a coroutine keeps running after
                // its object is deactivated. Unity stops it then.
                if (!Object.Alive(c.owner) || c.owner.gameObject.destroyed) { c.done = true; continue; }
                if (c.frame < frame && Time.now >= c.until - 1e-6) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Camera>() != null)
                    foreach (var c in go.comps.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && Live(c)) Send(c, "OnPreCull");
            gui.Clear();
            // OnGUI runs once per behaviour per frame. Unity calls it several times a frame, at
            // least once for layout and once for repaint.
            foreach (var b in Behaviours())
                if (b.started && b.enabled && Live(b)) { GUI.BeginCall(); Send(b, "OnGUI"); }
            Flush();
            if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadLevel(l); }
        }

        static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.comps) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static void Flush()
        {
            var list = doomed.ToArray();
            doomed.Clear();
            foreach (var o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject) Kill((GameObject)o);
                else if (o is Transform) continue;
                else { o.destroyed = true; ((Component)o).gameObject.comps.Remove((Component)o); }
            }
        }

        static void Kill(GameObject go)
        {
            foreach (var k in go.transform.kids.ToArray()) Kill(k.gameObject);
            if (go.transform.par != null) go.transform.par.kids.Remove(go.transform);
            go.destroyed = true;
            foreach (var c in go.comps) c.destroyed = true;
            objects.Remove(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Report(c.owner, e); c.done = true; return; }
            // Any yielded value other than WaitForSeconds, including a nested Coroutine, resumes
            // on the next frame. Unity waits for a yielded coroutine to finish before resuming.
            var w = c.routine.Current as WaitForSeconds;
            c.frame = frame;
            c.until = w == null ? 0 : Time.now + w.seconds;
        }

        /// <summary>Calls a message by name, public or not; one that returns IEnumerator runs as a coroutine.</summary>
        internal static void Send(Component c, string method, params object[] args)
        {
            Type t = c.GetType();
            string key = t.FullName + "." + method + "/" + args.Length;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type b = t; b != null && m == null; b = b.BaseType)
                    foreach (var cand in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (cand.Name == method && cand.GetParameters().Length == args.Length) { m = cand; break; }
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
            }
            catch (TargetInvocationException e) { Report(c, e.InnerException); }
        }

        static void Report(Component c, Exception e)
        {
            string line = e.GetType().Name + " in " + c.GetType().Name + " on " + c.gameObject.name + ": " + e.Message;
            errors.Add(line);
            Console.Error.WriteLine(line);
        }
    }
}
