/*
 * A generic confirm/cancel popup built from a prefab in Resources. Each static Open overload
 * instantiates it through InstantiatePopup and fills the title, body, button labels and callbacks
 * through Init. The overloads that take only an OK action hide the cancel button. A click either
 * delegates to the EscapeManager when the matching escape flag is set, or runs the stored callback
 * and destroys the popup. OnDestroy pops the escape stack whenever either flag is still set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TorsaLio
{
    // 게임 중립 시스템 팝업
    public class SystemPopup : MonoBehaviour
    {
        #region Content
        [Header("Content")]
        [SerializeField]
        Text _title_text;
        [SerializeField]
        Text _content_text;
        #endregion

        #region Button
        [Header("Button")]
        [SerializeField]
        GameObject _ok_btn_obj;
        [SerializeField]
        GameObject _cancel_btn_obj;
        #endregion

        #region Button Text
        [Header("Button Text")]
        [SerializeField]
        Text _ok_text;
        [SerializeField]
        Text _cancel_text;
        #endregion
        /// <summary>
        /// Static, so it is loaded once and shared by every instance.
        /// </summary>
        static GameObject _prefab;

        /// <summary>
        /// May be null; RunOk and RunClose then only destroy the popup.
        /// </summary>
        System.Action _click_ok;
        System.Action _click_cancel;

        #region Escape
        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_ok_apply { get; set; }
        private bool _is_escape_cancel_apply { get; set; }
        #endregion
        

        //============================
        // Open
        //----------------------------
        public static void Open(string title, string content_text, System.Action ok_action = null)
        {
            SystemPopup as_popup = InstantiatePopup();
            as_popup.Init(title, content_text, LanguageManager.instance.GetSystemLang(SystemLangKey.kConfirm), LanguageManager.instance.GetSystemLang(SystemLangKey.kCancel), ok_action);
            // Confirm-only form: Init still sets the cancel label, but the button is hidden.
            as_popup._cancel_btn_obj.SetActive(false);
        }
        /// <summary>
        /// Shows both buttons with the system confirm and cancel labels.
        /// </summary>
        public static void Open(string title, string content_text, System.Action ok_action, System.Action cancel_action)
        {
            SystemPopup as_popup = InstantiatePopup();
            as_popup.Init(title, content_text, LanguageManager.instance.GetSystemLang(SystemLangKey.kConfirm), LanguageManager.instance.GetSystemLang(SystemLangKey.kCancel), ok_action, cancel_action);
        }
        public static void Open(string title, string content_text, string ok_text, string cancel_text, System.Action ok_action, System.Action cancel_action)
        {
            SystemPopup as_popup = InstantiatePopup();
            as_popup.Init(title, content_text, ok_text, cancel_text, ok_action, cancel_action);
        }
        /// <summary>
        /// Custom OK label with the cancel button hidden, so the cancel action stays null.
        /// </summary>
        public static void Open(string title, string content_text, string ok_text, System.Action ok_action = null)
        {
            SystemPopup as_popup = InstantiatePopup();
            as_popup.Init(title, content_text, ok_text, LanguageManager.instance.GetSystemLang(SystemLangKey.kCancel), ok_action);
            as_popup._cancel_btn_obj.SetActive(false);
        }
        private static SystemPopup InstantiatePopup()
        {
            if (_prefab == null)
            {
                // Resources.Load returns null for a missing path, which would make Instantiate
                // throw.
                _prefab = Resources.Load("popup/pop_system") as GameObject;
            }
            GameObject go_popup = Instantiate(_prefab) as GameObject;
            // The font refresh runs on each new instance, not on the cached prefab.
            AssetBundleManager.TextFontRefresh(go_popup);
            // Parent is Popup2 under Canvas2, and GameObject.Find fails if that path is absent.
            go_popup.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
            return go_popup.GetComponent<SystemPopup>();
        }

        private void Init( string title, string content_text, string ok_text, string cancel_text, System.Action ok_action, System.Action cancel_action = null)
        {
            _title_text.text = title;
            _content_text.text = content_text;
            _ok_text.text = ok_text;
            _cancel_text.text = cancel_text;

            _click_ok = ok_action;
            // The cancel action defaults to null for the confirm-only overloads.
            _click_cancel = cancel_action;
        }


        //============================
        // Click
        //----------------------------
        public void OnClickOk()
        {
            //====================
            // escape
            //--------------------
            if (_is_escape_ok_apply)
            {
                // push 의 마지막을 실행합니다.
                EscapeManager.instance.Run();
                // Returns so the escape path, not RunOk, handles this click.
                return;
            }


            //====================
            // click
            //--------------------
            RunOk();
        }

        void RunOk()
        {
            // The callback runs before Destroy is requested, so it still sees the popup's state.
            if (_click_ok != null) { _click_ok(); }
            Destroy(gameObject);
        }

        void EscapeOk()
        {
            // Cleared first so that OnDestroy, triggered by RunOk's Destroy, does not pop the
            // stack a second time.
            _is_escape_ok_apply = false;
            RunOk();
        }


        public void OnClickCancel()
        {
            //====================
            // escape
            //--------------------
            if (_is_escape_cancel_apply)
            {
                // push 의 마지막을 실행합니다.
                EscapeManager.instance.Run();
                return;
            }


            //====================
            // click
            //--------------------
            RunClose();
        }

        void RunClose()
        {
            if (_click_cancel != null) { _click_cancel(); }
            Destroy(gameObject);
        }

        void EscapeClose()
        {
            // Mirrors EscapeOk: the flag is cleared before destroying, so the stack entry is not
            // popped again.
            _is_escape_cancel_apply = false;
            RunClose();
        }

        void OnDestroy()
        {
            if (_is_escape_ok_apply || _is_escape_cancel_apply)
            {
                // Pops once, even if both flags are set.
                EscapeManager.instance.Pop();
            }
        }
    }
}
