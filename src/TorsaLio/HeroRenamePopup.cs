/*
 * Lets the player rename the selected hero and, once the server confirms, returns to the login
 * scene. OnClickOk trims and checks the input locally, then asks CalraroPluginManager for a
 * banned-word check whose callback opens a confirmation popup; confirming sends ChangeHeroNickname
 * through game_proxy. The reply arrives in ProcessReceivedMessage because Start attaches this
 * component as a stub and OnDestroy detaches it. _nickname carries the checked name from the click
 * through the asynchronous steps to the reply.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.CalraroPlugin;

// 영웅 이름 바꾸기.
namespace TorsaLio
{
    public class HeroRenamePopup : MonoBehaviour, TorsaLio.GameServer.Stub
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_hero_rename";

        [SerializeField]
        InputField _input_field = null;
        [SerializeField]
        Text _error_text = null;

        string _nickname;

        //---------------------------------------------------------------
        EscapeManager _escape_manager { get; set; }
        bool _is_escape_cancel_apply { get; set; }
        
        //---------------------------------------------------------------
        public static HeroRenamePopup Open()
        {
            GameObject prefab_object = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab_object.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var component = prefab_object.GetComponent<HeroRenamePopup>();
            component.Setting();

            component._is_escape_cancel_apply = true;
            component._escape_manager = EscapeManager.instance;
            component._escape_manager.Push(component.EscapeCancel);

            return component;
        }
        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            Hub.game_proxy.AttachStub(this);
        }

        //---------------------------------------------------------------
        void Setting()
        {
            _error_text.text = "";
        }

        //---------------------------------------------------------------
        string CheckNickname(string nickname)
        {
            string result = "";
            if (string.IsNullOrEmpty(nickname))
                result = Hub.GetLang(ExcelSheetData.GlobalText.kCantUsingName);
            else if (nickname.Length < 2)
                result = Hub.GetLang(ExcelSheetData.GlobalText.kCantUsingName);
            else if (nickname.Length > 15)
                result = Hub.GetLang(ExcelSheetData.GlobalText.kCantUsingName);
            else if (DataManager.instance.IsForbiddenWord(nickname))
                result = Hub.GetLang(ExcelSheetData.GlobalText.kCantUsingWord);
            else if (Hub.user._selected_hero._nickname.Equals(nickname))
                result = Hub.GetLang(ExcelSheetData.GlobalText.kCantUsingName);
            return result;
        }

        public void OnClickOk()
        {
            _nickname = _input_field.text.Trim();
            // Leading or trailing whitespace makes the trimmed copy differ from the raw text, so "
            // Hero" is rejected outright instead of being trimmed and accepted.
            if (!_nickname.Equals(_input_field.text))
            {
                _error_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kCantUsingName);
                return;
            }
  
            string result = CheckNickname(_nickname);
            if (string.IsNullOrEmpty(result))
                CalraroPluginManager.instance.ContainBannedWordInCharacter(_nickname, ActionContainBannedWordInCharacter);
            else
                _error_text.text = result;
        }

        /// <summary>
        /// Receives the banned-word result. An empty string means none was found, and the confirm
        /// popup opens with the name formatted into its text; any other value shows the banned-word
        /// message instead.
        /// </summary>
        private void ActionContainBannedWordInCharacter(string result)
        {
            if ("".Equals(result))
            {
                _error_text.text = "";
                GeneralPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNickChangeConfirm), _nickname), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm), Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RequestChangeNickName);
            }
            else
                _error_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kCantUsingWord);
        }

        private void RequestChangeNickName()
        {
            Hub.game_proxy.ChangeHeroNickname(_nickname);
        }

        public void OnClickCancel()
        {
            if (_is_escape_cancel_apply)
                EscapeManager.instance.Run();
            else
                RunCancel();
        }

        void RunCancel()
        {
            Destroy(gameObject);
        }

        private void EscapeCancel()
        {
            _is_escape_cancel_apply = false;
            RunCancel();
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
            // If the popup was destroyed without EscapeClose running, the pushed handler is still
            // registered, so it is popped here.
            if (_is_escape_cancel_apply)
                EscapeManager.instance.Pop();
        }
        //---------------------------------------------------------------
        /* GameServer.Stub */
        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            // Any error response, whatever its rmi_id, is shown through NoticePopup and reported
            // as handled. On success only the rename reply is handled; every other message returns
            // false.
            if (msg.error_code != TorsaLio.GameServer.ErrorCode.OK)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
                return true;
            }

            if (msg.rmi_id == TorsaLio.GameServer.RmiID.kChangeHeroNickname)
            {
                // The local hero name changes only after the server accepts, using the name stored
                // when OK was clicked.
                Hub.user._selected_hero._nickname = _nickname;
                CalraroPluginManager.instance.PlayerInfo();
                Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
                return true;
            }
            return false;
        }
    }
}
