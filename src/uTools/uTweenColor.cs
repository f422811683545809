using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    // Tweens the color of the graphic (Image, Text, ...) on this object from `from` to `to`.
    public class uTweenColor : uTweener
    {
        public Color from = Color.white;
        public Color to = Color.white;

        private Graphic _graphic;

        protected override void OnUpdate(float t)
        {
            if (_graphic == null)
                _graphic = GetComponent<Graphic>();
            if (_graphic != null)
                _graphic.color = Color.Lerp(from, to, t);
        }
    }
}
