/*
 * Static logger that shadows UnityEngine.Debug for code in the TorsaLio namespace. Every method
 * marked Conditional("UNITY_EDITOR") is removed at the call site, argument evaluation included,
 * unless that symbol is defined. Log and LogWarning append to a short in-memory history, and they
 * print to the Unity console only when Hub._os_version_text contains "Mac". The overloads that
 * take a context, and both LogError overloads, forward straight to Unity without touching the
 * history.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace TorsaLio
{
    // 로그에 전 이벤트 추적이 가능하기 위한 클래스.

    public static class Debug
    {
        /// <summary>
        /// Recent messages, oldest first, each prefixed with [Log] or [Warning].
        /// </summary>
        public static List<string> _list_debug = new List<string>();
        /// <summary>
        /// While false, the history is trimmed before each add. When true, the history keeps
        /// growing.
        /// </summary>
        private static bool _is_find_error = false;

        public static bool isDebugBuild
        {
            get { return UnityEngine.Debug.isDebugBuild; }
        }

        public static void Init()
        {
        }

        public static void InitLogFile()
        {
        }

        private static void OnLogCallback(string condition, string stackTrace, LogType type)
        {
        }

        [Conditional("UNITY_EDITOR")]
        public static void Log(object message)
        {
            // Mac Editor 로그 출력.
            if (Hub._os_version_text.Contains("Mac")) UnityEngine.Debug.Log(message);
            // Trims before adding, so the list settles at 11 items. At 10 entries nothing is
            // removed and the add makes 11; at 11 one entry is removed and one is added, leaving
            // 11.
            if (!_is_find_error && _list_debug.Count > 10) _list_debug.RemoveAt(0);
            _list_debug.Add(string.Format("[Log] {0}", message.ToString()));
        }

        [Conditional("UNITY_EDITOR")]
        public static void Log(object message, Object context)
        {
            UnityEngine.Debug.Log(message, context);
        }

        [Conditional("UNITY_EDITOR")]
        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        [Conditional("UNITY_EDITOR")]
        public static void LogError(object message, Object context)
        {
            UnityEngine.Debug.LogError(message, context);
        }

        [Conditional("UNITY_EDITOR")]
        public static void LogWarning(object message)
        {
            // Mac Editor 로그 출력.
            if (Hub._os_version_text.Contains("Mac")) UnityEngine.Debug.LogWarning(message.ToString());
            if (!_is_find_error && _list_debug.Count > 10) _list_debug.RemoveAt(0);
            _list_debug.Add(string.Format("[Warning] {0}", message.ToString()));
        }

        [Conditional("UNITY_EDITOR")]
        public static void LogWarning(object message, Object context)
        {
            UnityEngine.Debug.LogWarning(message.ToString(), context);
        }

        [Conditional("UNITY_EDITOR")]
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0.0f,
            bool depth_test = true)
        {
            UnityEngine.Debug.DrawLine(start, end, color, duration, depth_test);
        }

        [Conditional("UNITY_EDITOR")]
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0.0f,
            bool depth_test = true)
        {
            UnityEngine.Debug.DrawRay(start, dir, color, duration, depth_test);
        }

        [Conditional("UNITY_EDITOR")]
        public static void Assert(bool condition)
        {
            // Throws a plain System.Exception rather than using Unity's assertion. Like the other
            // methods here, the whole call, including evaluation of the condition, vanishes
            // outside UNITY_EDITOR builds.
            if (condition == false) throw new System.Exception();
        }
    }
}
