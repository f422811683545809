/*
 * Base class for UGUI tweens: a subclass supplies Sample, and this class drives the factor over
 * time. Play samples the start value at once and enables the component. Update waits out the
 * delay, samples a linear factor, and at 1 calls Complete, which samples the end value and fires
 * onComplete.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TorsaLio
{
    // UGUI 트윈의 바탕: 지연 뒤 duration 동안 0 → 1 (거꾸로면 1 → 0) 로 값을 바꾸고, 끝나면 onComplete.
    public abstract class UGUITween : MonoBehaviour
    {
        public float delay = 0.0f;
        public float duration = 1.0f;
        public UnityEvent onComplete = new UnityEvent();

        private float _time;
        private bool _is_reverse;
        private bool _is_playing;

        // factor 0: 시작 값, 1: 끝 값
        protected abstract void Sample(float factor);

        public void Play(bool is_reverse)
        {
            _is_reverse = is_reverse;
            _time = 0.0f;
            _is_playing = true;
            enabled = true;
            Sample(_is_reverse ? 1.0f : 0.0f);
        }

        /// <summary>
        /// Always samples 0, even for a reversed tween, and stops without firing onComplete.
        /// </summary>
        public void ResetToStart()
        {
            _time = 0.0f;
            _is_playing = false;
            Sample(0.0f);
        }

        // 바로 끝 값으로
        public void Complete()
        {
            _is_playing = false;
            // In reverse the end value is 0, matching the start of 1 that Play samples.
            Sample(_is_reverse ? 0.0f : 1.0f);
            onComplete.Invoke();
        }

        void Update()
        {
            if (!_is_playing)
                return;

            _time += Time.deltaTime;
            if (_time < delay)
                return;

            // Linear progress after the delay. For example, delay 0.5, duration 2 and 1.5 s
            // elapsed give 0.5. A duration of 0 or less finishes on the first frame past the
            // delay.
            float factor = (duration > 0.0f) ? Mathf.Clamp01((_time - delay) / duration) : 1.0f;
            if (factor >= 1.0f)
            {
                Complete();
                return;
            }
            Sample(_is_reverse ? 1.0f - factor : factor);
        }
    }
}
