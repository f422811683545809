/*
 * Lets the player type a chat channel number and join that channel. Init prefills the field with
 * the display name of the current channel and caps the input length to the digit count of
 * ChatingChannelMax. It also shows a guide text with that maximum, then registers EscapeClose.
 * OnClickOk joins and closes only for a number from 1 to the maximum; other input leaves the popup
 * open without a message.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.CalraroPlugin;

namespace TorsaLio
{
    public class PelneRelChattingChannelPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "popup_ilovechatting_channel";

        [SerializeField]
        InputField _input_channel = null;
        [SerializeField]
        Text _info_text = null;

        //---------------------------------------------------------------
        bool _is_escape_close_apply { get; set; }

        //---------------------------------------------------------------
        public static void Open()
        {
            GameObject prefab_object = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab_object.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
            var component = prefab_object.GetComponent<PelneRelChattingChannelPopup>();
            component.Init();
        }

        //---------------------------------------------------------------
        void Init()
        {
            if (string.IsNullOrEmpty(PelneRelChatting.instance.CurrentChannel))
                _input_channel.text = "";
            else
                _input_channel.text = PelneRelChatting.instance.GetUIChatChannelName(PelneRelChatting.instance.CurrentChannel);

            ExcelSheetData.globalData global_data = Hub.data_mgr.GetGlobalData();
            // The limit is the digit count of the maximum, so a maximum of 300 allows three
            // characters; a value such as 999 still fits here and is rejected later in OnClickOk.
            _input_channel.characterLimit = global_data.ChatingChannelMax.ToString().Length;
            _info_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kGuideEnterChannel), global_data.ChatingChannelMax);

            _is_escape_close_apply = true;
            EscapeManager.instance.Push(EscapeClose);
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        public void OnClickOk()
        {
            int channel = 0;
            if (int.TryParse(_input_channel.text, out channel))
            {
                ExcelSheetData.globalData global_data = Hub.data_mgr.GetGlobalData();
                // With a maximum of 300, "0" and "301" fail this range check while "12" passes.
                // ChatJoinChannel gets the raw text, not the parsed number, so "012" is passed
                // with its leading zero.
                if (channel > 0 && channel <= global_data.ChatingChannelMax)
                {
                    PelneRelChatting.instance.ChatJoinChannel(_input_channel.text);
                    // Destroying here leaves the escape flag set, so OnDestroy pops the pushed
                    // handler.
                    Destroy(gameObject);
                }
            }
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

        void OnDestroy()
        {
            if (_is_escape_close_apply)
                EscapeManager.instance.Pop();
        }
    }
}
