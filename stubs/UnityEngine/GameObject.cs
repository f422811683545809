// Stand-in for UnityEngine.GameObject: a node of the scene tree holding its components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> _roots = new List<GameObject>();
        internal readonly List<Component> _components = new List<Component>();
        bool _active_self = true;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            _transform = rect ? new RectTransform() : new Transform();
            _transform._game_object = this;
            _components.Add(_transform);
            _roots.Add(this);
            if (components != null)
                foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => _active_self;
        public bool activeInHierarchy => _active_self && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject r in _roots.ToArray())
                foreach (GameObject g in r.SelfAndDescendants()) yield return g;
        }
        internal static void Unroot(GameObject g) => _roots.Remove(g);
        internal static void Root(GameObject g) { if (!_roots.Contains(g)) _roots.Add(g); }
        internal static void DestroyAll() { foreach (GameObject g in _roots.ToArray()) g.DestroyNow(); }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in _transform._children.ToArray())
                foreach (GameObject g in c.gameObject.SelfAndDescendants()) yield return g;
        }

        public void SetActive(bool value)
        {
            if (_active_self == value) return;
            bool was = activeInHierarchy;
            _active_self = value;
            bool now = activeInHierarchy;
            if (was != now) PropagateActive(now);
        }

        internal void SetActiveSilently(bool value) => _active_self = value;

        internal void PropagateActive(bool now)
        {
            foreach (GameObject g in SelfAndDescendants().ToList())
            {
                if (g != this && !g._active_self) continue;
                if (now && !g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g._components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) g.WakeUp(mb);
                    else if (mb.enabled) mb.CallDisable();
                }
            }
        }

        // Awake then OnEnable, the first time a behaviour is on an active object; OnEnable after that.
        internal void WakeUp(MonoBehaviour mb)
        {
            if (mb._destroyed || !activeInHierarchy) return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                LifeCycle.Call(mb, "Awake");
                PlayerLoop.Register(mb);
            }
            if (mb.enabled && !mb._enable_called && !mb._destroyed) mb.CallEnable();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(_transform is RectTransform)) ReplaceTransform(new RectTransform());
                return _transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c._game_object = this;
            _components.Add(c);
            if (c is MonoBehaviour mb) WakeUp(mb);
            return c;
        }

        internal void ReplaceTransform(Transform nt)
        {
            Transform old = _transform;
            nt._game_object = this;
            nt.CopyFrom(old);
            _components[_components.IndexOf(old)] = nt;
            _transform = nt;
        }

        internal void RemoveComponent(Component c) => _components.Remove(c);

        public T GetComponent<T>() { foreach (Component c in _components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g._components.OfType<T>());
            foreach (Transform c in g._transform._children) Collect(c.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour mb in _components.OfType<MonoBehaviour>().ToList()) LifeCycle.Call(mb, methodName, value);
        }

        // A path such as "Canvas/Panel/Button": the first name is a root object (or any active object for a single name).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            string[] parts = path.Split('/');
            foreach (GameObject r in _roots.ToArray())
            {
                if (!r.activeInHierarchy) continue;
                if (parts.Length == 1)
                {
                    GameObject g = r.SelfAndDescendants().FirstOrDefault(x => x.name == path && x.activeInHierarchy);
                    if (g != null) return g;
                }
                else if (r.name == parts[0])
                {
                    Transform t = r.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            foreach (Transform c in _transform._children.ToArray()) c.gameObject.DestroyNow();
            foreach (MonoBehaviour mb in _components.OfType<MonoBehaviour>().ToList())
            {
                if (activeInHierarchy && mb.enabled) mb.CallDisable();
                if (mb._awoken) LifeCycle.Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
                mb._destroyed = true;
            }
            foreach (Component c in _components) c._destroyed = true;
            _transform.DetachFromParent();
            _roots.Remove(this);
            base.DestroyNow();
        }
    }
}
