/*
 * Shows a notice or error popup, loaded from an asset bundle under the popup root, with a title, a
 * message and an optional cancel button. The static openers build the title and text, and Init
 * pushes an Escape handler onto EscapeManager. _is_escape_apply records whether that handler is
 * still pushed, so the button paths pop it and OnDestroy does not pop it a second time. Confirming
 * runs the stored action and then destroys the popup; cancelling only destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;

namespace TorsaLio
{
    // 알림 / 오류 팝업 (98_popup/error). 재화가 모자랄 때는 상점으로 가는 확인을 붙인다.
    public class NoticePopup : MonoBehaviour
    {
        public enum ShortageMode
        {
            Gold_Short,
            Ruby_Short,
            Pstone_Short,
            Mileage_Short,
            Topaz_Short,
            Trophy_Short,
            Dimension_Stone_Short,
        }

        [SerializeField] Text _title_text = null;
        [SerializeField] Text _content_text = null;
        [SerializeField] GameObject _cancel_btn_obj = null;

        Action _click_ok;

        bool _is_escape_apply { get; set; }

        public static void OpenError(string title, string message, Action ok_action = null)
        {
            InstantiatePopup().Init(title, message, ok_action, false);
        }

        // 서버 오류: 제목에 오류 번호를 붙인다.
        public static void OpenError(int error_code, string message, Action ok_action = null)
        {
            // For example, error code 500 gives the title "<localized error title>(500)".
            OpenError(string.Format("{0}({1})", Hub.GetLang(GlobalText.kErrorTitle), error_code), message, ok_action);
        }

        public static void OpenError(GameServer.Error error_code, string message, Action ok_action = null)
        {
            OpenError((int)error_code, message, ok_action);
        }

        // 모자란 재화를 알린다. go_shop_action 이 있으면 상점으로 갈지 묻는다.
        public static void OpenShortageMode(ShortageMode mode, Action go_shop_action)
        {
            string message = Hub.GetLang(GetShortageText(mode));
            if (go_shop_action != null)
            {
                // Only the Pstone shortage has its own go-to-shop line; every other mode shares
                // the money line.
                GlobalText go_shop = mode == ShortageMode.Pstone_Short ? GlobalText.kShortPstoneGotoShop : GlobalText.kShortMoneyGotoShop;
                message += "\n" + Hub.GetLang(go_shop);
            }
            // The cancel button appears only when there is a shop action. Without one, OK just
            // closes the popup.
            InstantiatePopup().Init(Hub.GetLang(GlobalText.kNotice), message, go_shop_action, go_shop_action != null);
        }

        static GlobalText GetShortageText(ShortageMode mode)
        {
            switch (mode)
            {
                case ShortageMode.Ruby_Short: return GlobalText.kNotEnoughRuby;
                case ShortageMode.Pstone_Short: return GlobalText.kNoticeNotEnoughPstone;
                case ShortageMode.Mileage_Short: return GlobalText.kNotEnoughMileage;
                case ShortageMode.Topaz_Short: return GlobalText.kNotEnoughTopaz;
                case ShortageMode.Trophy_Short: return GlobalText.kNotEnoughTrophy;
                case ShortageMode.Dimension_Stone_Short: return GlobalText.kNotEnoughDemensionstone;
            }
            // Gold_Short has no case and reaches this default, as does any value not listed above.
            return GlobalText.kNotEnoughGold;
        }

        static NoticePopup InstantiatePopup()
        {
            GameObject go_popup = AssetBundleManager.Load(AssetBundlePath.kErrorPopupBundle, AssetBundlePath.kErrorPopupPrefab) as GameObject;
            // Passing false keeps the prefab's local layout under the popup root instead of its
            // world position.
            go_popup.transform.SetParent(GameObject.Find(HierarchyPath.kPopupRoot2).transform, false);
            return go_popup.GetComponent<NoticePopup>();
        }

        // 취소가 없으면 Esc 는 확인, 있으면 취소.
        void Init(string title, string message, Action ok_action, bool has_cancel)
        {
            _title_text.text = title;
            _content_text.text = message;
            _click_ok = ok_action;
            _cancel_btn_obj.SetActive(has_cancel);

            // The flag is set before the push so that OnDestroy knows a handler is registered for
            // this popup.
            _is_escape_apply = true;
            EscapeManager.instance.Push(has_cancel ? EscapeCancel : EscapeOk);
        }

        public void OnClickOk()
        {
            if (_is_escape_apply)
            {
                // Pops this popup's Escape handler and clears the flag, so OnDestroy does not pop
                // again.
                EscapeManager.instance.Pop();
                _is_escape_apply = false;
            }
            RunOk();
        }

        public void OnClickCancel()
        {
            if (_is_escape_apply)
            {
                // Same pop-once step as OnClickOk, but no action runs.
                EscapeManager.instance.Pop();
                _is_escape_apply = false;
            }
            Destroy(gameObject);
        }

        void RunOk()
        {
            // The action runs before the popup is destroyed. A null action only closes it.
            if (_click_ok != null)
            {
                _click_ok();
            }
            Destroy(gameObject);
        }

        void EscapeOk()
        {
            // Clears the flag without calling Pop, so OnDestroy will not pop either.
            _is_escape_apply = false;
            RunOk();
        }

        void EscapeCancel()
        {
            _is_escape_apply = false;
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            // If the popup is destroyed while its handler is still registered, that handler is
            // popped here.
            if (_is_escape_apply)
            {
                EscapeManager.instance.Pop();
            }
        }
    }
}
