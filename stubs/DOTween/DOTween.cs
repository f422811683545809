// Stand-in for DOTween (DG.Tweening): Tweener with the settings src chains on it, the Ease curves it names,
// and the Transform shortcut it calls. Live tweens advance once a frame on the stand-in player loop by
// Time.deltaTime; a tween starts (reads its start value) on its first update, reaches its end value exactly,
// fires OnComplete when its last loop ends, and dies with its target (a destroyed Unity object).
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Only the curves src names, plus OutQuad: DOTween's default ease.
    public enum Ease { Linear, OutQuad, OutCubic, InExpo, OutExpo }

    public class Tweener
    {
        static readonly List<Tweener> _live = new List<Tweener>();
        static readonly Action _update_all = UpdateAll;

        // A setter of the tweened value at eased progress t (t == 1 gives the end value), and the distance
        // from start to end (used by SetSpeedBased). Built when the tween starts.
        internal delegate Action<float> Startup(out float distance);

        readonly object _target;
        readonly Startup _startup;
        Action<float> _apply;
        float _duration, _elapsed;
        int _loops = 1, _loops_done;
        Ease _ease = Ease.OutQuad;
        bool _speed_based, _started, _killed;
        TweenCallback _on_complete;

        internal Tweener(object target, float duration, Startup startup)
        {
            _target = target; _duration = duration; _startup = startup;
            _live.Add(this);
            // Re-added every time: PlayerLoop.Reset drops the frame hooks.
            PlayerLoop.AddFrameHook(_update_all);
        }

        public Tweener SetEase(Ease ease) { _ease = ease; return this; }
        // loops: the number of times it plays (restarting from the start value each time); -1 = forever.
        public Tweener SetLoops(int loops) { _loops = loops == 0 ? 1 : loops; return this; }
        // The duration given at creation is then a speed: units per second.
        public Tweener SetSpeedBased(bool isSpeedBased) { _speed_based = isSpeedBased; return this; }
        public Tweener OnComplete(TweenCallback action) { _on_complete = action; return this; }

        // Stops the tween; complete = true first jumps to the end value and fires OnComplete.
        public void Kill(bool complete = false)
        {
            if (_killed) return;
            _killed = true;
            if (!complete || TargetGone) return;
            Start();
            _apply(1f);
            _on_complete?.Invoke();
        }

        void Start()
        {
            if (_started) return;
            _started = true;
            _apply = _startup(out float distance);
            if (_speed_based) _duration = _duration > 0f ? distance / _duration : 0f;
        }

        // Kills every live tween of the target; returns how many.
        internal static int KillTarget(object target, bool complete)
        {
            List<Tweener> of_target = _live.FindAll(t => !t._killed && t._target == target);
            foreach (Tweener t in of_target) t.Kill(complete);
            return of_target.Count;
        }

        bool TargetGone => _target is Object o ? !o : _target == null;

        void Advance(float dt)
        {
            if (TargetGone) { _killed = true; return; }
            Start();
            _elapsed += dt;
            while (_elapsed >= _duration)
            {
                if (_loops >= 0 && _loops_done + 1 >= _loops)
                {
                    _apply(1f);
                    _killed = true;
                    _on_complete?.Invoke();
                    return;
                }
                _loops_done++;
                if (_duration <= 0f) { _apply(1f); return; }
                _elapsed -= _duration;
            }
            _apply(EaseManager.Evaluate(_ease, _elapsed, _duration));
        }

        static void UpdateAll()
        {
            _live.RemoveAll(t => t._killed);
            float dt = Time.deltaTime;
            foreach (Tweener t in _live.ToArray())
            {
                if (t._killed) continue;
                try { t.Advance(dt); }
                catch (Exception e) { t._killed = true; Debug.LogException(e); }
            }
        }

        // Lerp that gives b exactly at t == 1.
        internal static float Lerp(float a, float b, float t) => t == 1f ? b : a + (b - a) * t;
        internal static Color Lerp(Color a, Color b, float t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => Tweener.KillTarget(target, complete);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, (out float distance) =>
            {
                float start = target.localPosition.x;
                distance = Math.Abs(endValue - start);
                return t =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(Tweener.Lerp(start, endValue, t), p.y, p.z);
                };
            });
        }
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        // Eased progress (0 to 1) at the given time of a tween of the given duration.
        public static float Evaluate(Ease easeType, float time, float duration)
        {
            if (duration <= 0f) return 1f;
            float t = Math.Min(Math.Max(time / duration, 0f), 1f);
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                default: throw new ArgumentOutOfRangeException(nameof(easeType));
            }
        }
    }
}
