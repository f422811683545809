/*
 * Each sample writes transform.localPosition from a straight lerp between the two fields.
 * cachedRectTransform lazily caches this transform as a RectTransform and is null when the
 * transform is not one.
 */
using UnityEngine;

namespace uTools
{
    // Tweens the local position of this object from `from` to `to`.
    public class uTweenPosition : uTweener
    {
        public Vector3 from;
        public Vector3 to;

        private RectTransform _rect_transform;

        public RectTransform cachedRectTransform
        {
            get
            {
                if (_rect_transform == null)
                    _rect_transform = transform as RectTransform;
                return _rect_transform;
            }
        }

        protected override void OnUpdate(float t)
        {
            transform.localPosition = Vector3.Lerp(from, to, t);
        }
    }
}
