/*
 * Shows one short chat balloon in the header canvas, which removes itself after three seconds. The
 * static _game_object tracks the live balloon so Open can replace it and Close can remove it
 * early. Init picks the layout by pos_type and the icons by tab, shortens the text and resets the
 * timer, which Update advances each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.CalraroPlugin;

// 풍선 채팅.
namespace TorsaLio
{
    public class PelneRelChattingSimplePopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "popup_ilovechatting_simple";

        [SerializeField]
        GameObject[] _root = null;
        [SerializeField]
        Text[] _receive_msg_text = null;
        [SerializeField]
        GameObject[] _channel_icon_0 = null;
        [SerializeField]
        GameObject[] _channel_icon_1 = null;                

        private bool _is_finish = false;
        private float _time = 0.0f;
        private static GameObject _game_object;

        //---------------------------------------------------------------
        public static void Open(int tab, ChatNoticeType notice_type, string msg, int pos_type)
        {
            // A null or empty message shows nothing and leaves any current balloon in place.
            if (string.IsNullOrEmpty(msg))
                return;

            // Only one balloon exists at a time; a new message destroys the previous one before
            // loading its own.
            if (_game_object != null)
            {
                Destroy(_game_object);
            }

            _game_object = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            _game_object.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Header").transform, false);
            var component = _game_object.GetComponent<PelneRelChattingSimplePopup>();
            component.Init(tab, notice_type, msg, pos_type);
        }

        public static void Close()
        {
            if (_game_object != null)
            {
                Destroy(_game_object);
                _game_object = null;
            }
        }

        //---------------------------------------------------------------
        private void Init(int tab, ChatNoticeType notice_type, string msg, int pos_type)
        {
            // pos_type selects which of the parallel root and text entries is shown; a value
            // outside the arrays hides every root.
            for (int i = 0; i < _root.Length; ++i)
            {
                if (i == pos_type)
                    _root[i].SetActive(true);
                else
                    _root[i].SetActive(false);
            }

            // Both icon arrays use tab the same way, showing only the entry at that index.
            for (int i = 0; i < _channel_icon_0.Length; ++i)
            {
                if (i == tab)
                    _channel_icon_0[i].SetActive(true);
                else
                    _channel_icon_0[i].SetActive(false);
            }

            for (int i = 0; i < _channel_icon_1.Length; ++i)
            {
                if (i == tab)
                    _channel_icon_1[i].SetActive(true);
                else
                    _channel_icon_1[i].SetActive(false);
            }

            string parse_msg = "";
            // Channel chat longer than 50 characters is cut to its first 50 followed by " ...", so
            // a 60-character message shows 50 characters plus the marker; other notice types keep
            // only their first line.
            if (notice_type == ChatNoticeType.ChannelChatting)
            {
                if (msg.Length > 50)
                    parse_msg = string.Format("{0} ...", msg.Substring(0, 50));
                else
                    parse_msg = msg;
            }
            else
            {
                parse_msg = msg.Split('\n')[0];
            }

            // Only the text at pos_type is set, and only when pos_type lies within the text array.
            for (int i = 0; i < _receive_msg_text.Length; ++i)
            {
                if (i == pos_type)
                    _receive_msg_text[pos_type].text = parse_msg;
            }

            _time = 0;
            _is_finish = false;
        }

        void Update()
        {
            if (!_is_finish)
            {
                _time += Time.deltaTime;
                // After three seconds of accumulated frame time the balloon destroys itself and
                // clears the static reference; _is_finish stops the timer so Destroy is requested
                // only once.
                if (_time >= 3.0f)
                {
                    _is_finish = true;
                    Destroy(gameObject);
                    _game_object = null;
                }
            }
        }
    }
}
