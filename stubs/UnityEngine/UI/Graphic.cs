// Stand-in for UnityEngine.UI's Graphic, Text and Image: they keep what is set on them (text, colour,
// sprite, fill, ...) and draw nothing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static readonly List<Graphic> _fading = new List<Graphic>();
        float _fade_from, _fade_to, _fade_time, _fade_duration;
        bool _fade_unscaled;

        public virtual Color color { get; set; } = Color.white;
        /// <summary>
        /// This gives null when no material is set, whereas Unity's Graphic returns its default
        /// material.
        /// </summary>
        public virtual Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        // The nearest canvas above the graphic.
        public Canvas canvas => GetComponentInParent<Canvas>();

        // The alpha the canvas renderer multiplies the colour by; CrossFadeAlpha moves it over time.
        internal float renderAlpha { get; private set; } = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            _fade_from = renderAlpha; _fade_to = alpha; _fade_time = 0f; _fade_duration = duration; _fade_unscaled = ignoreTimeScale;
            if (duration <= 0f) { renderAlpha = alpha; _fading.Remove(this); return; }
            PlayerLoop.AddFrameHook(StepFades);
            if (!_fading.Contains(this)) _fading.Add(this);
        }

        static void StepFades()
        {
            foreach (Graphic g in _fading.ToArray())
            {
                if (!g) { _fading.Remove(g); continue; }
                g._fade_time += g._fade_unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float t = Mathf.Clamp01(g._fade_time / g._fade_duration);
                g.renderAlpha = g._fade_from + (g._fade_to - g._fade_from) * t;
                if (t >= 1f) _fading.Remove(g);
            }
        }
    }

    public class Text : Graphic
    {
        string _text = "";
        public virtual string text { get => _text; set => _text = value ?? ""; }
        public Font font { get; set; }
    }

    public class Image : Graphic
    {
        float _fill_amount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => _fill_amount; set => _fill_amount = Mathf.Clamp01(value); }
        public bool preserveAspect { get; set; }
    }
}
