// Stand-in for the Unity engine: Object (fake null), GameObject, the Transform tree, components and their lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objname;
        internal bool destroyed;

        public virtual string name { get { return objname; } set { objname = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool na = !a, nb = !b;
            return na || nb ? na && nb : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object exists) { return !(exists is null) && !exists.destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// This stub destroys at once: the object is marked dead, and a GameObject's children,
        /// components and entry in Host.objects go before the call returns. Unity defers Destroy
        /// until after the current Update loop, so code after the call still sees a live object
        /// there.
        /// </summary>
        public static void Destroy(Object obj) { if (obj) obj.Kill(); }
        internal virtual void Kill() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        /// <summary>Clones the original's whole object (as Unity does): serialized fields are copied, references
        /// into the cloned tree point at the clones.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = Host.loading;
            Host.loading = true;
            GameObject copy = CloneTree(src.transform, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            Host.loading = wasLoading;
            copy.Refresh();
            return (T)map[original];
        }

        static GameObject CloneTree(Transform t, Dictionary<Object, Object> map)
        {
            var go = new GameObject(t.name) { tag = t.gameObject.tag, layer = t.gameObject.layer };
            go.SetActive(t.gameObject.activeSelf);
            map[t.gameObject] = go;
            map[t] = go.transform;
            go.transform.localPosition = t.localPosition;
            go.transform.localRotation = t.localRotation;
            go.transform.localScale = t.localScale;
            foreach (var c in t.gameObject.components)
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (var child in t.children.ToArray()) CloneTree(child, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Public and [SerializeField] fields are copied whatever their type. This includes
            // types Unity's serializer skips, such as dictionaries, which Unity would leave at
            // their defaults in the clone.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Object).Assembly ? t != typeof(MonoBehaviour) : (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            if (v is Events.UnityEventBase e) return e.CopyPersistent();
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(CopyValue(x, map));
                return n;
            }
            // Other values pass through unchanged, so an instance of a plain serializable class is
            // shared by the original and the clone. Unity's serializer gives the clone its own
            // copy.
            return v;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        internal override void Kill()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            active = value;
            Refresh();
        }

        /// <summary>Brings every behaviour below this object up to date with its active state (Awake, OnEnable, OnDisable).</summary>
        internal void Refresh()
        {
            foreach (var t in transform.Subtree())
                foreach (var c in t.gameObject.components.ToArray())
                    (c as Behaviour)?.Refresh();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            (c as Behaviour)?.Refresh();
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (var t in transform.Subtree())
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.components) if (c is T x) list.Add(x);
            return list.ToArray();
        }

        /// <summary>Calls the no-argument method of that name on every component that has one (a coroutine is started).</summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && MonoBehaviour.FindMessage(mb.GetType(), methodName) != null)
                {
                    received = true;
                    mb.Send(methodName);
                }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void Kill()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
            foreach (var c in components.ToArray()) c.Kill();
            destroyed = transform.destroyed = true;
            transform.parent?.children.Remove(transform);
            Host.objects.Remove(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>World position: the parent's position plus the local position scaled by the parent (rotation is kept
        /// local only and not applied).</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Vector3.Unscale(value - parentTransform.position, parentTransform.lossyScale); }
        }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = p == null ? scale : Vector3.Unscale(scale, p.lossyScale);
            }
            gameObject.Refresh();
        }

        internal List<Transform> Subtree(List<Transform> list = null)
        {
            (list = list ?? new List<Transform>()).Add(this);
            foreach (var c in children) c.Subtree(list);
            return list;
        }

        /// <summary>
        /// Destroying a Transform does nothing in this stub, whereas Unity refuses it and logs an
        /// error asking for the GameObject to be destroyed instead.
        /// </summary>
        internal override void Kill() { }
    }
}
