/*
 * Shows a short toast message. Open destroys the toast that is still held, so only the newest
 * toast is tracked, then loads a new one under the second popup canvas. Init sets the text and
 * resets the timer, and Update destroys the toast once more than 1.5 seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ToastPopup : MonoBehaviour
    {
        const string kBundlePath = "98_popup";
        const string kResourcePath = "pop_toast";

        /// <summary>
        /// Static, so that each call to Open can find and replace the previous toast.
        /// </summary>
        static GameObject _game_object;
        [SerializeField]
        Text _msg_text;

        float _delete_time;
        bool _delete_Flag;

        public static void Open(string msg)
        {
            if (_game_object != null)
            {
                Destroy(_game_object);
            }

            _game_object = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;

            _game_object.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);

            _game_object.GetComponent<ToastPopup>().Init(msg);
        }

        void Init(string msg)
        {
            _msg_text.text = msg;
            _delete_time = 0;
            _delete_Flag = true;
        }

        void Update()
        {
            // Time.deltaTime follows the time scale, so with a time scale of 0 the toast stays on
            // screen.
            _delete_time += Time.deltaTime;
            if (_delete_time > 1.5f)
            {
                _delete_Flag = false;
                Destroy(_game_object);
            }
        }
    }
}
