// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, Time, coroutines and Invoke, the engine's messages, Instantiate and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        [NonSerialized] internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (a is null || b is null) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the bare name here, while Unity's Object.ToString adds the type in parentheses
        /// after the name, so any text built from it differs from the engine's.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, activeSelfFlag = true;
        /// <summary>
        /// Any string is accepted here, while in Unity setting a tag that the project does not
        /// define throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Attach(new Transform());
            if (inScene) Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool active => activeInHierarchy;
        public bool activeInHierarchy => activeSelfFlag && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T), null);
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            var before = Engine.Subtree(this).Where(g => g.activeInHierarchy).ToList();
            if (!value) Physics2D.EndContacts(c => before.Contains(c.gameObject));
            activeSelfFlag = value;
            if (!inScene) return;
            if (value) Engine.Activate(Engine.Subtree(this).Where(g => g.activeInHierarchy && !before.Contains(g)));
            else Engine.Deactivate(before);
        }

        /// <summary>
        /// A message that no script answers is silently dropped here, while Unity's SendMessage by
        /// default requires a receiver and logs an error when no script on the object has the
        /// method.
        /// </summary>
        public void SendMessage(string methodName, object value = null) => Engine.Send(this, methodName, value);

        /// <summary>
        /// Matches only an active object's exact name here, while Unity's GameObject.Find also
        /// takes a slash-separated hierarchy path, which never matches in this stub.
        /// </summary>
        public static GameObject Find(string name) => Engine.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag just gives an empty array here, unlike Unity, which throws for a tag
        /// not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.SceneObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go.name;
        internal override void SetName(string value) => go.name = value;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInParent<T>()
        {
            // Walks every parent whether or not its object is active, while Unity's
            // GetComponentInParent by default skips components on inactive objects.
            for (var t = transform; t is not null; t = t.parent) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public bool CompareTag(string t) => go.tag == t;
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!value && this is Collider2D self) Physics2D.EndContacts(c => ReferenceEquals(c, self));
                if (this is MonoBehaviour mb && go.inScene && go.activeInHierarchy && mb.awoken)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float resumeAt;
        internal int frame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
        public void Invoke(string methodName, float time) => Engine.timers.Add((Time.time + time, this, methodName));
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        [NonSerialized] private Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform value, bool worldPositionStays = true)
        {
            if (value == _parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = value;
            value?.children.Add(this);
            if (value is not null && !value.go.inScene && go.inScene) Engine.Unregister(go);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            var ps = value is null ? new Vector3(1, 1, 1) : value.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        private static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 lossyScale
        {
            get
            {
                if (_parent is null) return localScale;
                var p = _parent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }
        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public Vector3 TransformPoint(Vector3 p)
        {
            var s = lossyScale;
            return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        internal static void ResetState() { time = 0; deltaTime = 0; fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0; }
    }

    /// <summary>The engine's inner workings: the scene's objects, messages, lifetime, coroutines and the frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(float due, MonoBehaviour owner, string method)> timers = new List<(float, MonoBehaviour, string)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(float due, Object obj)> destroys = new List<(float, Object)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static float _fixedClock;

        /// <summary>Every live object of the running scene, inactive ones included, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.destroyed).ToList();

        internal static void Register(GameObject g) { g.inScene = true; objects.Add(g); }
        internal static void Unregister(GameObject g)
        {
            foreach (var s in Subtree(g)) { s.inScene = false; objects.Remove(s); }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Subtree(c.go)));

        private static IEnumerable<MonoBehaviour> Scripts(GameObject g) => g.components.OfType<MonoBehaviour>().Where(m => !m.destroyed).ToList();

        // ---- messages ----
        private static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var ty = t; ty != null && m == null; ty = ty.BaseType)
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }

        internal static bool Call(Component target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return false;
            var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            return true;
        }

        /// <summary>Calls a message on every script of the object, disabled ones included.</summary>
        public static void Send(GameObject go, string message, object arg = null)
        {
            foreach (var mb in Scripts(go)) Call(mb, message, arg);
        }

        /// <summary>Calls a message on every script of the running scene.</summary>
        public static void Broadcast(string message)
        {
            foreach (var g in SceneObjects) Send(g, message);
        }

        // ---- lifetime ----
        internal static Component AddComponent(GameObject go, Type type, Action<Component> setup)
        {
            foreach (var req in type.GetCustomAttributes(true).OfType<RequireComponent>())
                foreach (var t in req.Types)
                    if (!go.components.Any(c => t.IsInstanceOfType(c))) AddComponent(go, t, null);
            var comp = (Component)Activator.CreateInstance(type);
            if (comp is Transform tr)
            {
                var old = go.transform;
                (tr.localPosition, tr.localRotation, tr.localScale) = (old.localPosition, old.localRotation, old.localScale);
                tr.go = go;
                go.components[0] = tr;
                foreach (var c in old.children.ToList()) { c.SetParent(null, false); c.SetParent(tr, false); }
                var p = old.parent;
                old.SetParent(null, false);
                tr.SetParent(p, false);
                old.destroyed = true;
            }
            else go.Attach(comp);
            Serialize(comp, type);
            setup?.Invoke(comp);
            if (go.inScene && go.activeInHierarchy && comp is MonoBehaviour mb) Wake(mb);
            return comp;
        }

        /// <summary>As the engine's serializer does: serialized events, strings, arrays, lists and plain
        /// classes are never null on a component in a scene.</summary>
        private static void Serialize(object target, Type type)
        {
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft)
                        || !(f.IsPublic || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField"))) continue;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && !ft.IsAbstract && (ft.Attributes.HasFlag(TypeAttributes.Serializable) || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(target, Activator.CreateInstance(ft));
                }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { Call(mb, "Awake"); mb.awoken = true; }
            if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Activate(IEnumerable<GameObject> gos)
        {
            foreach (var g in gos.ToList())
                foreach (var mb in Scripts(g))
                    if (g.activeInHierarchy) Wake(mb);
        }

        internal static void Deactivate(IEnumerable<GameObject> gos)
        {
            foreach (var g in gos.ToList())
            {
                StopCoroutines(c => c.owner.go == g);
                foreach (var mb in Scripts(g))
                    if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroys.Add((Time.time + t, obj));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                var all = Subtree(g).ToList();
                if (g.inScene) Deactivate(all.Where(x => x.activeInHierarchy));
                foreach (var x in all)
                {
                    foreach (var mb in Scripts(x)) if (mb.awoken && x.inScene) Call(mb, "OnDestroy");
                    foreach (var c in x.components) c.destroyed = true;
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (obj is Component c && c is not Transform)
            {
                if (c is MonoBehaviour mb && c.go.inScene && mb.awoken)
                {
                    if (mb.enabled && c.go.activeInHierarchy) Call(mb, "OnDisable");
                    StopCoroutines(co => co.owner == mb);
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.go is not { inScene: true } || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine not started: '" + owner.go?.name + "' is inactive.");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which)) c.done = true;
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                co.resumeAt = 0; co.waitFor = null; co.frame = Time.frameCount;
                switch (top.Current)
                {
                    case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
                    case Coroutine other: co.waitFor = other; break;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                }
                return;
            }
        }

        private static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if (co.frame >= Time.frameCount || Time.time < co.resumeAt || co.waitFor is { done: false }) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var rootGo = original as GameObject ?? (original as Component).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            GameObject CopyGo(GameObject src, Transform newParent)
            {
                var g = new GameObject(src == rootGo ? src.name + "(Clone)" : src.name, false)
                    { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
                made.Add(g);
                map[src] = g;
                if (src.transform.GetType() != typeof(Transform))
                {
                    var t = (Transform)Activator.CreateInstance(src.transform.GetType());
                    t.go = g;
                    g.components[0] = t;
                }
                var tr = g.transform;
                (tr.localPosition, tr.localRotation, tr.localScale) = (src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
                if (newParent is not null) tr.SetParent(newParent, false);
                map[src.transform] = tr;
                foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
                {
                    var nc = (Component)Activator.CreateInstance(c.GetType());
                    g.Attach(nc);
                    map[c] = nc;
                }
                foreach (var child in src.transform.children.ToList()) CopyGo(child.go, tr);
                return g;
            }
            var root = CopyGo(rootGo, null);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map);
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var g in made) Register(g);
            Activate(made.Where(g => g.activeInHierarchy));
            return (T)map[original];
        }

        private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !(src is Transform && f.DeclaringType == typeof(Transform)))
                        f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        private static object Remap(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case Delegate d:
                    return d.GetInvocationList().Select(x => x.Target is Object ot && map.TryGetValue(ot, out var nt)
                        ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).Aggregate(Delegate.Combine);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in list) nl.Add(Remap(x, map));
                    return nl;
                case Coroutine: return null;
            }
            var type = v.GetType();
            if (type.IsValueType || type == typeof(string) || (type.Namespace ?? "").StartsWith("System")) return v;
            var copy = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, type, map);
            return copy;
        }

        // ---- the frame ----
        private static IEnumerable<MonoBehaviour> Running() =>
            objects.ToList().SelectMany(Scripts);

        private static void Each(string message)
        {
            foreach (var mb in Running())
                if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy && mb.started) Call(mb, message);
        }

        private static void RunStarts()
        {
            foreach (var mb in Running())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            RunStarts();
            float frameTime = Time.time + dt * Time.timeScale;
            _fixedClock += dt * Time.timeScale;
            while (_fixedClock >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedClock -= Time.fixedDeltaTime;
                Time.time = frameTime - _fixedClock;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                RunStarts();
            }
            Time.deltaTime = dt * Time.timeScale;
            Time.time = frameTime;
            Each("Update");
            foreach (var t in timers.Where(t => t.due <= Time.time).ToList())
            {
                timers.Remove(t);
                if (!t.owner.destroyed) Call(t.owner, t.method);
            }
            RunCoroutines();
            Each("LateUpdate");
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Clear(bool keepTime)
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            timers.Clear();
            coroutines.Clear();
            destroys.Clear();
            if (keepTime) return;
            methods.Clear();
            _fixedClock = 0;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in _listeners.ToList())
                if (l.Target is not Object o || o) l();
        }
    }
}
