// Stand-in for UnityEngine.UI's ScrollRect and HorizontalLayoutGroup. The scroll position is the place of
// the content rect in the view rect (the viewport, or the scroll rect itself), as in Unity.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;

        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(value, 1); }

        RectTransform view => viewport != null ? viewport : transform as RectTransform;

        // The content's min corner and size along an axis, in the view's space (content is a child of the view).
        float ContentMin(int axis) => content.localPosition[axis] + content.rect.min[axis];

        // 0 shows the content's left/bottom end, 1 its right/top end.
        float GetNormalized(int axis)
        {
            if (content == null || view == null) return 0f;
            Rect v = view.rect;
            float hidden = content.rect.size[axis] - v.size[axis];
            float view_min = v.min[axis];
            if (hidden <= 0f) return view_min > ContentMin(axis) ? 1f : 0f;
            return (view_min - ContentMin(axis)) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (content == null || view == null) return;
            Rect v = view.rect;
            float hidden = content.rect.size[axis] - v.size[axis];
            float wanted_min = v.min[axis] - value * hidden;
            Vector3 p = content.localPosition;
            float delta = wanted_min - ContentMin(axis);
            if (Math.Abs(delta) < 0.01f) return;
            p[axis] += delta;
            content.localPosition = p;
        }
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment { get; set; }
    }
}
