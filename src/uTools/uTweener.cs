using UnityEngine;
using UnityEngine.Events;

namespace uTools
{
    // Base of the tweens: moves factor from 0 to 1 (Forward) or back (Reverse) over duration seconds on
    // Update and samples the tweened value at factor. The component plays while it is enabled; a Once tween
    // disables itself at its end and raises onFinished, a Loop tween starts over, a PingPong tween turns back.
    public abstract class uTweener : MonoBehaviour
    {
        public LoopStyle loopStyle = LoopStyle.Once;
        public float duration = 1f;
        public UnityEvent onFinished = new UnityEvent();

        private float _factor;
        private PlayDirection _direction = PlayDirection.Forward;

        public float factor
        {
            get { return _factor; }
            set { _factor = Mathf.Clamp01(value); }
        }

        // Sets the tweened value at t (0: from, 1: to).
        protected abstract void OnUpdate(float t);

        public void Play(PlayDirection dir)
        {
            if (dir == PlayDirection.Toggle)
                _direction = _direction == PlayDirection.Forward ? PlayDirection.Reverse : PlayDirection.Forward;
            else
                _direction = dir;
            enabled = true;
        }

        // Back to the start: factor 0 and the value at from.
        public void Reset()
        {
            _factor = 0f;
            SetCurrentValueToStart();
        }

        public void SetCurrentValueToStart()
        {
            OnUpdate(0f);
        }

        private void Update()
        {
            bool forward = _direction == PlayDirection.Forward;
            float step = duration > 0f ? Time.deltaTime / duration : 1f;
            float next = _factor + (forward ? step : -step);

            if (loopStyle == LoopStyle.Loop)
            {
                next -= Mathf.Floor(next);
            }
            else if (loopStyle == LoopStyle.PingPong && (next > 1f || next < 0f))
            {
                next = next > 1f ? 2f - next : -next;
                _direction = forward ? PlayDirection.Reverse : PlayDirection.Forward;
            }

            _factor = Mathf.Clamp01(next);
            OnUpdate(_factor);

            if (loopStyle == LoopStyle.Once && _factor == (forward ? 1f : 0f))
            {
                enabled = false;
                onFinished.Invoke();
            }
        }
    }
}
