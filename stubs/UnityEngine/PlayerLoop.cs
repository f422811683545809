// Stand-in for the Unity player's frame loop. A program calls PlayerLoop.RunFrame() (or Run) once a frame:
// it starts new behaviours, runs Update, coroutines, Invoke, LateUpdate, end-of-frame coroutines and Destroy.
// An exception thrown by a script is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> _pending_destroy = new List<(Object, float)>();
        static readonly List<Action> _frame_hooks = new List<Action>();

        // Frame length used by RunFrame when none is given; the player sets it from its command line.
        public static float frameTime = 1f / 60f;

        // Extra work run once a frame after the scripts' Update (tweens of the stand-in DOTween, network pumps, ...).
        public static void AddFrameHook(Action hook) { if (!_frame_hooks.Contains(hook)) _frame_hooks.Add(hook); }

        internal static void Register(MonoBehaviour mb) { if (!_behaviours.Contains(mb)) _behaviours.Add(mb); }
        internal static void ScheduleDestroy(Object obj, float t) => _pending_destroy.Add((obj, Time.time + t));

        // Runs frames until Application.Quit is called or the count is reached (count < 0: no limit).
        public static int Run(int frames, bool realTime)
        {
            int n = 0;
            while (!Application.isQuitting && (frames < 0 || n < frames))
            {
                DateTime start = DateTime.UtcNow;
                RunFrame();
                n++;
                if (realTime)
                {
                    double left = frameTime - (DateTime.UtcNow - start).TotalSeconds;
                    if (left > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(left));
                }
            }
            return n;
        }

        public static void RunFrame() => RunFrame(frameTime);
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            _behaviours.RemoveAll(b => b._destroyed);
            List<MonoBehaviour> live = _behaviours.Where(Runs).ToList();

            foreach (MonoBehaviour b in live)
                if (!b._started && Runs(b)) { b._started = true; LifeCycle.Call(b, "Start"); }
            foreach (MonoBehaviour b in live) if (Runs(b) && b._started) LifeCycle.Call(b, "Update");
            foreach (MonoBehaviour b in live.ToList()) if (!b._destroyed) RunInvokes(b);
            foreach (MonoBehaviour b in live.ToList()) if (!b._destroyed) RunCoroutines(b, false);
            foreach (Action hook in _frame_hooks.ToList()) Guard(hook);
            foreach (MonoBehaviour b in live) if (Runs(b) && b._started) LifeCycle.Call(b, "LateUpdate");
            foreach (MonoBehaviour b in live.ToList()) if (!b._destroyed) RunCoroutines(b, true);

            foreach (var d in _pending_destroy.Where(x => x.time <= Time.time).ToList())
            {
                _pending_destroy.Remove(d);
                Guard(() => { if (d.obj) d.obj.DestroyNow(); });
            }
        }

        static bool Runs(MonoBehaviour b) => !b._destroyed && b.enabled && b.gameObject != null && b.gameObject.activeInHierarchy;

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void RunInvokes(MonoBehaviour b)
        {
            foreach (var inv in b._invokes.ToList())
            {
                if (inv.time > Time.time || !b._invokes.Contains(inv)) continue;
                b._invokes.Remove(inv);
                if (inv.repeat >= 0) b._invokes.Add((inv.method, inv.time + Math.Max(inv.repeat, 1e-4f), inv.repeat));
                if (Runs(b) || inv.repeat < 0) LifeCycle.Call(b, inv.method);
            }
        }

        static void RunCoroutines(MonoBehaviour b, bool endOfFrame)
        {
            foreach (Coroutine c in b._coroutines.ToList())
                if (!c._finished && c._end_of_frame == endOfFrame && Ready(c)) Step(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c._waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= c._wait_until;
                case Coroutine other: return other._finished;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // Moves a coroutine on to its next yield; nested enumerators run inside the same coroutine.
        internal static void Step(Coroutine c)
        {
            c._waiting = null; c._end_of_frame = false;
            while (c._stack.Count > 0)
            {
                IEnumerator top = c._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c._finished) return;
                if (!more) { c._stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case IEnumerator nested: c._stack.Push(nested); continue;
                    case WaitForSeconds w: c._waiting = w; c._wait_until = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c._end_of_frame = true; return;
                    default: c._waiting = y; return;
                }
            }
            Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c._finished = true;
            c._owner?._coroutines.Remove(c);
        }

        // Drops every object and behaviour: a fresh scene (used between tests and by the player at exit).
        public static void Reset()
        {
            GameObject.DestroyAll();
            _behaviours.Clear();
            _pending_destroy.Clear();
            _frame_hooks.Clear();
            Application.isQuitting = false;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        readonly float _until;
        public WaitForSecondsRealtime(float time) { waitTime = time; _until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < _until;
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone starts true and nothing here sets it false, so a yielded operation counts as
        /// finished at once, unlike Unity, where it turns true only when the operation completes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)_clock.Elapsed.TotalSeconds;
        internal static void Advance(float dt)
        {
            // deltaTime is dt times timeScale with no upper cap, unlike Unity, which limits a
            // frame's delta to Time.maximumDeltaTime.
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            time += deltaTime; frameCount++;
        }
    }
}
