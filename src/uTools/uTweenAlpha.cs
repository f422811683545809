using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    // Fades the alpha of the graphics (Image, Text, ...) on this object and its children from `from` to `to`.
    public class uTweenAlpha : uTweener
    {
        public float from = 0f;
        public float to = 1f;

        private Graphic[] _graphics;

        protected override void OnUpdate(float t)
        {
            if (_graphics == null)
                _graphics = GetComponentsInChildren<Graphic>(true);

            float alpha = Mathf.Lerp(from, to, t);
            foreach (Graphic graphic in _graphics)
            {
                Color color = graphic.color;
                color.a = alpha;
                graphic.color = color;
            }
        }
    }
}
