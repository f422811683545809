// Stand-in for DOTween's UI module (DG.Tweening): the DO* shortcuts src calls on UnityEngine.UI components.
// They tween the component's own state (Graphic.color, Slider.value) through the Tweener of DOTween.cs.
// Image.DOColor is the Graphic one (Image derives from Graphic).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, (out float distance) =>
            {
                Color start = target.color;
                distance = ColorDistance(start, endValue);
                return t => target.color = Tweener.Lerp(start, endValue, t);
            });
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return new Tweener(target, duration, (out float distance) =>
            {
                float start = target.value;
                distance = System.Math.Abs(endValue - start);
                return t => target.value = Tweener.Lerp(start, endValue, t);
            });
        }

        static float ColorDistance(Color a, Color b) => Mathf.Sqrt((a.r - b.r) * (a.r - b.r) + (a.g - b.g) * (a.g - b.g) + (a.b - b.b) * (a.b - b.b) + (a.a - b.a) * (a.a - b.a));
    }
}
