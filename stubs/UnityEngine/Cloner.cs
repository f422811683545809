// Stand-in for Unity's Object.Instantiate: copies a GameObject tree with its components and their fields,
// pointing references into the copied tree at the copies, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // This is only a shallow copy: a list or serializable object held in a field stays
                // shared with the original. Unity's Instantiate gives an object such as a
                // ScriptableObject its own copies of its serialized fields.
                Object copy = (Object)MemberwiseCopy(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(go, map);
            clone.name = go.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component) Remap(pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            if (clone.activeInHierarchy) clone.PropagateActive(true);
            return original is Component ? map[original] : clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name);
            dst.SetActiveSilently(src.activeSelf);
            dst.tag = src.tag; dst.layer = src.layer;
            map[src] = dst;
            if (src.transform is RectTransform) dst.ReplaceTransform(new RectTransform());
            CopyFields(src.transform, dst.transform, typeof(Component));
            map[src.transform] = dst.transform;
            foreach (Component c in src._components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                CopyFields(c, nc, typeof(Object));
                nc._game_object = dst;
                if (nc is MonoBehaviour mb) { mb._awoken = mb._started = mb._enable_called = false; mb._destroyed = false; }
                dst._components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform._children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                GameObject.Unroot(cc);
                cc.transform.SetParentSilently(dst.transform);
            }
            return dst;
        }

        static IEnumerable<FieldInfo> Fields(Type t, Type stop)
        {
            for (Type x = t; x != null && x != stop && x != typeof(object); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        // Unity copies what it serializes: public or [SerializeField] fields of a script; the rest keep the
        // values a new instance gets. The stand-in's own components keep their state in fields: all are copied.
        static bool Serialized(FieldInfo f) =>
            IsEngine(f.DeclaringType) ? !f.IsInitOnly
            : !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static void CopyFields(object src, object dst, Type stop)
        {
            foreach (FieldInfo f in Fields(src.GetType(), stop))
            {
                if (f.DeclaringType == typeof(MonoBehaviour) || !Serialized(f)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), 0));
            }
        }

        // Values of serializable classes are copied by value, as Unity's serialization does; events start empty.
        static object CopyValue(object v, int depth)
        {
            if (v == null || v is Object || v is string || depth > 10) return v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) nl.Add(CopyValue(o, depth + 1));
                return nl;
            }
            if (t.Namespace == "UnityEngine.Events") return Activator.CreateInstance(t);
            // A non-serializable class in a copied field is shared with the original here. Unity
            // does not serialize such a field, so in Unity the clone keeps the value its own
            // initializer gives.
            if (t.IsValueType || !t.IsSerializable) return v;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, typeof(object));
            return copy;
        }

        static void Remap(Object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(target.GetType(), typeof(Object)))
            {
                object v = f.GetValue(target);
                if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(target, n);
                else if (v is Object[] arr) { for (int i = 0; i < arr.Length; i++) if (arr[i] != null && map.TryGetValue(arr[i], out Object m)) arr.SetValue(m, i); }
                else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    for (int i = 0; i < list.Count; i++) if (list[i] is Object lo && map.TryGetValue(lo, out Object m)) list[i] = m;
            }
        }

        static object MemberwiseCopy(object o)
        {
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mc.Invoke(o, null);
        }
    }
}
