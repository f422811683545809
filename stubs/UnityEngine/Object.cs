// Stand-in for UnityEngine.Object (Instantiate, Destroy, Find), Component, Behaviour and MonoBehaviour:
// components and their life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy),
// coroutines and Invoke, all driven by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _next_id = 1;
        readonly int _instance_id = _next_id++;
        string _name = "";
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value ?? ""; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => _instance_id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyObject(Object obj) => Destroy(obj);

        internal virtual void DestroyNow() { _destroyed = true; }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in GameObject.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go._components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject _game_object;
        public GameObject gameObject => _game_object;
        public Transform transform => _game_object?.transform;
        public override string name { get => _game_object?.name ?? base.name; set { if (_game_object != null) _game_object.name = value; else base.name = value; } }
        public string tag { get => _game_object.tag; set => _game_object.tag = value; }

        public T GetComponent<T>() => _game_object.GetComponent<T>();
        public T[] GetComponents<T>() => _game_object.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => _game_object.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _game_object.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _game_object.GetComponentInParent<T>();

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            _game_object?.RemoveComponent(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && _game_object != null && _game_object.activeInHierarchy && mb._awoken)
                {
                    if (value) mb.CallEnable(); else mb.CallDisable();
                }
            }
        }
        public bool isActiveAndEnabled => _enabled && _game_object != null && _game_object.activeInHierarchy;
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal MonoBehaviour _owner;
        internal object _waiting;
        internal float _wait_until;
        internal bool _finished;
        internal bool _end_of_frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _enable_called;
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal readonly List<(string method, float time, float repeat)> _invokes = new List<(string, float, float)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = this };
            c._stack.Push(routine);
            _coroutines.Add(c);
            PlayerLoop.Step(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = LifeCycle.FindMethod(GetType(), methodName);
            if (m == null) return null;
            object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine(r as IEnumerator);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine._finished = true; _coroutines.Remove(routine); } }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                IEnumerator bottom = c._stack.Last();
                if (bottom.GetType().Name.StartsWith("<" + methodName + ">")) StopCoroutine(c);
            }
        }
        public void StopAllCoroutines() { foreach (Coroutine c in _coroutines) c._finished = true; _coroutines.Clear(); }

        public void Invoke(string methodName, float time) => _invokes.Add((methodName, Time.time + time, -1f));
        public void CancelInvoke(string methodName) => _invokes.RemoveAll(i => i.method == methodName);

        internal void CallEnable() { _enable_called = true; LifeCycle.Call(this, "OnEnable"); }
        internal void CallDisable()
        {
            if (!_enable_called) return;
            _enable_called = false;
            LifeCycle.Call(this, "OnDisable");
            // Unity stops a behaviour's coroutines when its object is deactivated.
            if (!gameObject.activeInHierarchy) StopAllCoroutines();
        }
    }

    // Finds and calls the message methods (Awake, Start, Update, ...) that a script declares, public or not.
    internal static class LifeCycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (_cache.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
            {
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1)
                    .OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            _cache[(t, name)] = m;
            return m;
        }

        internal static object Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Start may be a coroutine in Unity.
                if (r is IEnumerator e && (name == "Start" || name == "Awake") && b.gameObject.activeInHierarchy) b.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }
    }
}
