// Stand-in for the Unity engine: objects, game objects, components and Instantiate/Destroy.
// Only the members the game's scripts call, plus the few the start needs to build scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Mirrors Unity's object model in plain C#. Objects count as null once destroyed, and each
    /// game object owns a component list headed by its Transform. Instantiate deep-copies a
    /// hierarchy by reflection, then remaps references that pointed inside the original so they
    /// point into the copy. Hierarchy changes go through ChangeHierarchy, which sends activation
    /// and deactivation to Loop.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }

    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj, float t = 0) { if (obj) Loop.destroyQueue.Add((obj, Time.time + t)); }
        public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clone(original, go => { go.transform.position = position; go.transform.rotation = rotation; });
        public static Object Instantiate(Object original) => Clone(original, null);

        static Object Clone(Object original, Action<GameObject> place)
        {
            var srcGo = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var go = CloneTree(srcGo, map, pairs);
            go.name = srcGo.name + "(Clone)";
            // The clone's root takes the source's world position, but its rotation and scale stay
            // the source's local values copied in CloneTree. Unity gives a parentless clone the
            // original's world rotation as well, so a clone of a rotated, nested original faces
            // differently here.
            go.transform.lp = srcGo.transform.position;
            place?.Invoke(go);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            go.transform.ForEachDown(t => Loop.Register(t.gameObject));
            if (!Loop.loading && go.activeInHierarchy) Loop.Wake(go);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false);
            go.tag = src.tag; go.layer = src.layer; go.active = src.active;
            go.transform.lp = src.transform.lp; go.transform.lr = src.transform.lr; go.transform.ls = src.transform.ls;
            if (go.transform is RectTransform r) r.sizeDelta = ((RectTransform)src.transform).sizeDelta;
            map[src] = go; map[src.transform] = go.transform;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.gameObject = go; go.comps.Add(d);
                if (c is Behaviour b) ((Behaviour)d).on = b.on;
                map[c] = d; pairs.Add((c, d));
            }
            foreach (var child in src.transform.kids)
                CloneTree(child.gameObject, map, pairs).transform.Attach(go.transform);
            return go;
        }

        static bool Engine(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>As Unity's serializer does, empty serialized fields get an empty string, array, list or instance.</summary>
        internal static void InitSerialized(object c)
        {
            for (var t = c.GetType(); t != null && !Engine(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.GetValue(c) != null || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && (ft.IsSerializable || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var v = Activator.CreateInstance(ft);
                        f.SetValue(c, v);
                        if (ft.IsSerializable) InitSerialized(v);
                    }
                }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsNotSerialized) continue;
                    if (!Engine(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Engine(t) && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        internal static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Events.UnityEvent e: return e.CloneFor(map);
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
            }
            var type = v.GetType();
            if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
            {
                var n = Activator.CreateInstance(type, true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, keep, isPrefab;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, false, true) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
        {
            foreach (var c in components) if (c != typeof(RectTransform)) AddComponent(c);
        }
        internal GameObject(string name, bool rect, bool register)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            comps.Add(transform);
            if (register) Loop.Register(this);
        }

        /// <summary>Host call: turns this object and its children into a prefab asset (outside the scene).</summary>
        public GameObject MakePrefab()
        {
            transform.ForEachDown(t => { t.gameObject.isPrefab = true; Loop.Unregister(t.gameObject); });
            return this;
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            transform.ChangeHierarchy(() => active = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            comps.Add(c);
            InitSerialized(c);
            if (!Loop.loading && activeInHierarchy) Loop.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in comps) if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            transform.ForEachDown(t => { foreach (var c in t.gameObject.comps) if (c is T x && !c.destroyed) l.Add(x); },
                t => includeInactive || t.gameObject.activeInHierarchy);
            return l.ToArray();
        }

        public void SendMessage(string method, object value = null)
        {
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Loop.Call(mb, method, value);
        }

        /// <summary>Finds an active object by name, or by path; a leading '/' starts at the roots.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in Loop.objects.ToArray())
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (name.StartsWith("/") && go.transform.parent != null) continue;
                var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (!(this is MonoBehaviour mb) || !mb.awoken || !gameObject.activeInHierarchy) return;
                if (value) Loop.Wake(mb);
                else if (mb.enabledCalled) { mb.enabledCalled = false; Loop.Call(mb, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Loop.StartCoroutine(this, routine);
        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Loop.invokes.Add(new Loop.Invocation { owner = this, method = method, at = Time.time + time, repeat = repeatRate });
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        Transform _parent;
        internal readonly List<Transform> kids = new List<Transform>();

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => kids.Count;
        public Transform GetChild(int i) => kids[i];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var pos = position; var rot = rotation;
            ChangeHierarchy(() => Attach(p));
            if (worldPositionStays) { position = pos; rotation = rot; }
        }
        internal void Attach(Transform p)
        {
            _parent?.kids.Remove(this);
            _parent = p;
            p?.kids.Add(this);
        }

        /// <summary>Runs a change and sends OnEnable/OnDisable (and a first Awake) to what it activated or deactivated.</summary>
        internal void ChangeHierarchy(Action change)
        {
            var before = new List<(GameObject, bool)>();
            ForEachDown(t => before.Add((t.gameObject, t.gameObject.activeInHierarchy)));
            change();
            if (Loop.loading) return;
            foreach (var (go, was) in before)
            {
                bool now = go.activeInHierarchy;
                if (was == now || go.destroyed) continue;
                if (now) foreach (var c in go.comps.ToArray()) Loop.Wake(c);
                else foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour mb) Loop.Disable(mb);
            }
        }

        internal void ForEachDown(Action<Transform> act, Func<Transform, bool> enter = null)
        {
            if (enter != null && !enter(this)) return;
            act(this);
            foreach (var k in kids.ToArray()) k.ForEachDown(act, enter);
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        /// <summary>
        /// Multiplies scales axis by axis and ignores parent rotation, so non-uniform scale under a
        /// rotated parent never skews as it does in Unity. TransformPoint and InverseTransformPoint
        /// inherit this through lossyScale.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);
        public Vector3 position
        {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position); var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }

        /// <summary>Finds a descendant by "a/b/c" path, active or not; empty segments are ignored.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.kids.Find(k => k.name == part && !k.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// There are no anchors or pivot in this stub. anchoredPosition is just the local x and y,
        /// and rect is sizeDelta centred on the origin. In Unity these match only for a centred
        /// pivot with anchors that meet at one point.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public enum Space { World, Self }
}
