// Stand-in for UnityEngine.Transform and RectTransform: position, rotation and scale in a parent/child tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> _children = new List<Transform>();
        Transform _parent;
        Vector3 _local_position;
        Quaternion _local_rotation = Quaternion.identity;
        Vector3 _local_scale = Vector3.one;

        internal virtual void CopyFrom(Transform o)
        {
            _parent = o._parent; _local_position = o._local_position; _local_rotation = o._local_rotation; _local_scale = o._local_scale;
            _children.AddRange(o._children);
            foreach (Transform c in _children) c._parent = this;
            if (_parent != null) _parent._children[_parent._children.IndexOf(o)] = this;
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => _local_position; set => _local_position = value; }
        public Quaternion localRotation { get => _local_rotation; set => _local_rotation = value; }
        public Vector3 localScale { get => _local_scale; set => _local_scale = value; }

        public Vector3 position
        {
            get => _parent == null ? _local_position : _parent.TransformPoint(_local_position);
            set => _local_position = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _local_rotation : _parent.rotation * _local_rotation;
            set => _local_rotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 lossyScale => _parent == null ? _local_scale : Vector3.Scale(_parent.lossyScale, _local_scale);
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 s = lossyScale;
                Vector3 inv = new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
                return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, inv) * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(rotation), Vector3.one)
                    * Matrix4x4.TRS(-position, Quaternion.identity, Vector3.one);
            }
        }
        public Vector3 forward => rotation * Vector3.forward;

        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float angle = Vector3.Angle(from, to);
            if (axis.sqrMagnitude < 1e-12f) return angle > 90f ? Quaternion.AngleAxis(180f, Vector3.forward) : Quaternion.identity;
            return Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>
        /// The point is scaled by lossyScale and then rotated once. Unity instead applies each
        /// ancestor's local matrix in turn, so results differ under a rotated parent with
        /// non-uniform scale. The position setter and InverseTransformPoint use the same shortcut.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0 ? l.x / s.x : 0, s.y != 0 ? l.y / s.y : 0, s.z != 0 ? l.z / s.z : 0);
        }
        // Forward toward the point, then turned about it so that up leans toward worldUp.
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude < 1e-12f) return;
            Quaternion q = FromTo(Vector3.forward, d.normalized);
            Vector3 up = q * Vector3.up, want = worldUp - Vector3.Dot(worldUp, d.normalized) * d.normalized;
            if (want.sqrMagnitude > 1e-12f)
            {
                float angle = Vector3.Angle(up, want) * Mathf.Sign(Vector3.Dot(Vector3.Cross(up, want), d));
                q = Quaternion.AngleAxis(angle, d) * q;
            }
            rotation = q;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || (p != null && p.IsChildOf(this))) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            DetachFromParent();
            _parent = p;
            if (p != null) { p._children.Add(this); GameObject.Unroot(gameObject); }
            else GameObject.Root(gameObject);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _local_scale = new Vector3(ps.x != 0 ? ws.x / ps.x : 0, ps.y != 0 ? ws.y / ps.y : 0, ps.z != 0 ? ws.z / ps.z : 0);
            }
            bool now = gameObject.activeInHierarchy;
            if (was != now) gameObject.PropagateActive(now);
        }
        internal void SetParentSilently(Transform p) { _parent = p; p._children.Add(this); }

        internal void DetachFromParent()
        {
            if (_parent != null) _parent._children.Remove(this);
            _parent = null;
        }

        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, whereas Unity reorders it among the scene's root
            // objects.
            if (_parent == null) return;
            _parent._children.Remove(this);
            _parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // A path of child names separated by '/'.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t._children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        /// <summary>
        /// This returns localPosition, ignoring anchors and the parent rect; Unity measures it from
        /// the anchor reference point, so the two agree only when the anchors sit at the parent's
        /// pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        // The rect in local space; anchors are taken as met (the stand-in has no canvas layout).
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            if (o is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; }
        }
    }
}
