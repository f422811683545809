/*
 * Shows a title and a message in a closable box loaded from an asset bundle. Init fills both texts
 * and pushes EscapeClose onto EscapeManager. While that handler is registered, the close button
 * routes through EscapeManager.Run, and EscapeClose clears the flag before destroying the box. If
 * the box is destroyed any other way, OnDestroy sees the flag still set and pops the handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.CalraroPlugin;

// 메세지 박스.
namespace TorsaLio
{
    public class InfoBoxPopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_info_box";

        [SerializeField]
        Text _title_text = null;
        [SerializeField]
        Text _message_text = null;
        
        System.Action _click_ok;

        //---------------------------------------------------------------
        bool _is_escape_close_apply { get; set; }

        //---------------------------------------------------------------
        public static void Open(string title, string message)
        {
            GameObject prefab_object = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab_object.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var component = prefab_object.GetComponent<InfoBoxPopup>();
            component.Init(title, message);
        }

        //---------------------------------------------------------------
        private void Init(string title, string message)
        {
            _title_text.text = title;
            _message_text.text = message;

            _is_escape_close_apply = true;
            EscapeManager.instance.Push(EscapeClose);
        }

        public void OnClickClose()
        {
            if (_is_escape_close_apply)
                EscapeManager.instance.Run();
            else
                RunClose();
        }

        private void RunClose()
        {
            Destroy(gameObject);
        }

        private void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        /// <summary>
        /// The flag is cleared only in EscapeClose, so this Pop happens only when that handler
        /// never ran.
        /// </summary>
        void OnDestroy()
        {
            if (_is_escape_close_apply)
                EscapeManager.instance.Pop();
        }
    }
}
