/*
 * Reports client errors and exceptions. Once StartClientTracer hooks Unity's log callback, each
 * Error or Exception log becomes a TracerMessage carrying the Steam persona name, last scene, hero
 * data id, message and stack trace. Identical texts are queued only once. Update takes one message
 * at a time while nothing is pending, showing it in a TracePopup on debug builds and posting it as
 * JSON over HTTP otherwise. The _is_wait flag serializes this work: the send coroutine or the
 * popup sets it, and it is cleared when the request completes or the popup callback runs.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace TorsaLio.GameServer
{
    public class ClientTracer : MonoBehaviour
    {
        /// <summary>
        /// Outer JSON envelope: the Steam id when Steam is initialized (otherwise 0) and the
        /// command payload.
        /// </summary>
        public class Request
        {
            public ulong unique_id;
            public System.Object cmd_data;
        }

        private class ClientTraceCommand
        {
            public int client_version;
            public int resource_version;
            public string os_type;
            public string device;
            public string log_type;
            public string stack_trace;
        }

        public class TracerMessage
        {
            public string _log_type;
            public string _uncaught_exception_stack_trace;
        }

        /// <summary>
        /// Pending messages, drained at most one per frame by Update.
        /// </summary>
        private Queue<TracerMessage> _queue_message = new Queue<TracerMessage>();
        /// <summary>
        /// Every message text queued since StartClientTracer, used to drop repeats.
        /// </summary>
        private List<string> _caching_messages = new List<string>();
        private Dictionary<string, string> _header = new Dictionary<string, string>();
        private bool _is_start;
        private bool _is_wait;

        void Start()
        {
            _header.Add("Content-Type", "text/html");
        }

        void Send(string log_type, string stack_trace)
        {
            Request request = new Request();
            request.unique_id = 0;
            if (SteamManager.Initialized)
            {
                request.unique_id = Steamworks.SteamUser.GetSteamID().m_SteamID;
            }

            ClientTraceCommand cmd = new ClientTraceCommand();
            // Example: build 12 with patch 3 gives 12003.
            cmd.client_version = (Hub.client_build_version * 1000) + Hub.client_patch_version;
            cmd.resource_version = Hub.client_cdn_version;
            cmd.os_type = "WIN";
            cmd.device = SystemInfo.deviceModel;
            cmd.log_type = log_type;
            cmd.stack_trace = stack_trace;
            request.cmd_data = cmd;

            StartCoroutine(CoroutineSend(request));
        }

        IEnumerator CoroutineSend(Request request)
        {
            _is_wait = true;

            string send = JsonFx.Json.JsonWriter.Serialize(request);
            // The log server base URL plus the trace script path.
            string url = NetSocketSetting.Log_url + "/src/ClientTrace.php";

            // Debug builds for one publishing company value post to the dev server IP instead.
            if (Debug.isDebugBuild == true)
            {
                if (Hub.instance._publishing_company == Hub.PublishingCompany.PC_SELTAVIK_COM &&
                    Hub.instance._publishing_company == Hub.PublishingCompany.PC_SELTAVIK_COM)
                {
                    url = "http://" + NetSocketSetting.Dev_Server_IP + "/src/ClientTrace.php";
                }
            }
            using (WWW www = new WWW(url, Encoding.UTF8.GetBytes(send), _header))
            {
                yield return www;
            }

            // Cleared after the request finishes, whether it succeeded or not, so Update can take
            // the next message.
            _is_wait = false;
        }

        void Update()
        {
            if (_is_start == true)
            {
                // Takes a message only when no send or popup is pending.
                if (_queue_message.Count > 0 && _is_wait == false)
                {
                    TracerMessage tracer_message = _queue_message.Dequeue();
                    LogException(tracer_message);
                }
            }
        }

        void LogException(TracerMessage message)
        {
            // Debug builds show the popup instead of posting; _is_wait stays set until the popup's
            // callback runs.
            if (Debug.isDebugBuild)
            {
                _is_wait = true;
                TracePopup.Open(message._uncaught_exception_stack_trace, () =>
                {
                    _is_wait = false;
                });
            }
            else
            {
                Send(message._log_type, message._uncaught_exception_stack_trace);
            }
        }

        public void StartClientTracer()
        {
            // A second call returns early, so the log handler is added only once.
            if (_is_start == true)
                return;

            Application.logMessageReceived += OnLogCallback;

            // The queue and the repeat list are emptied before capture is enabled.
            _queue_message.Clear();
            _caching_messages.Clear();

            _is_wait = false;
            _is_start = true;
        }

        bool IsCachingMessage(string message)
        {
            if (_caching_messages.Contains(message))
            {
                return true;
            }

            return false;
        }

        void OnLogCallback(string condition, string stackTrace, LogType type)
        {
            // Warnings, asserts and plain logs are ignored.
            if (type == LogType.Exception || type == LogType.Error)
            {
                TracerMessage message = new TracerMessage();
                if (type == LogType.Error)
                {
                    message._log_type = "Error";
                }
                else
                {
                    message._log_type = "Exception";
                }

                string personaName = "";
                if (SteamManager.Initialized)
                {
                    personaName = "PersonaName: " + Steamworks.SteamFriends.GetPersonaName();
                }

                if (Hub.user._selected_hero != null)
                {
                    // Backslashes in the message and the trace become forward slashes.
                    message._uncaught_exception_stack_trace = personaName + "\n" + SceneManager.instance._last_scene + "(" + Hub.user._selected_hero._data_id + ")\n" + condition.Replace("\\", "/") + "\n" + stackTrace.Replace("\\", "/");
                }
                else
                {
                    message._uncaught_exception_stack_trace = personaName + "\n" + SceneManager.instance._last_scene + "\n" + condition.Replace("\\", "/") + "\n" + stackTrace.Replace("\\", "/");
                }
                // Single and double quotes become '#', so the text carries no quote characters
                // into the JSON.
                message._uncaught_exception_stack_trace = message._uncaught_exception_stack_trace.Replace("\'", "#");
                message._uncaught_exception_stack_trace = message._uncaught_exception_stack_trace.Replace('\"', '#');

                // The repeat check uses the full text, including persona and scene, so the same
                // error in a different scene is queued again.
                if (IsCachingMessage(message._uncaught_exception_stack_trace) == false)
                {
                    _caching_messages.Add(message._uncaught_exception_stack_trace);
                    _queue_message.Enqueue(message);
                }
            }
        }
    }
}
