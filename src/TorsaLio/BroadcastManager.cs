/*
 * Queues broadcast strings and shows them one at a time in the Text under the Broadcast object,
 * each for five seconds. When the queue runs dry, it clears that text once. A single instance is
 * reached through the lazy static property.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 전체 방송 메시지: 받은 차례대로 하나씩 Broadcast 자리에 띄운다.
    public class BroadcastManager : MonoBehaviour
    {
        const string kHierarchyPath = "BroadcastManager";
        const float kShowTime = 5.0f;

        static BroadcastManager _instance;

        /// <summary>
        /// On first use, finds the object by name or creates it, then adds this component to it.
        /// </summary>
        public static BroadcastManager instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = GameObject.Find(kHierarchyPath);
                    if (go == null)
                    {
                        go = new GameObject(kHierarchyPath);
                    }
                    _instance = go.AddComponent<BroadcastManager>();
                }
                return _instance;
            }
        }

        Queue<string> _message_queue = new Queue<string>();
        float _show_end_time = 0.0f;

        public int GetMessageCount()
        {
            return _message_queue.Count;
        }

        public void EnqueueMessage(string message)
        {
            _message_queue.Enqueue(message);
        }

        void Update()
        {
            // While a message is still showing, nothing is dequeued.
            if (Time.time < _show_end_time)
            {
                return;
            }

            GameObject broadcast = GameObject.Find(HierarchyPath.kBroadcast);
            if (_message_queue.Count == 0)
            {
                // Because _show_end_time is reset to zero, the text is cleared only once after the
                // last message, not every frame.
                if (broadcast != null && _show_end_time > 0.0f)
                {
                    broadcast.GetComponentInChildren<Text>(true).text = "";
                    _show_end_time = 0.0f;
                }
                return;
            }

            // If the Broadcast object is missing, the message stays queued and is tried again next
            // frame.
            if (broadcast == null)
            {
                return;
            }

            string message = _message_queue.Dequeue();
            broadcast.GetComponentInChildren<Text>(true).text = message;
            // Example: a message shown at Time.time 12 lets the next one appear from 17.
            _show_end_time = Time.time + kShowTime;
        }
    }
}
