/*
 * Shows the chat window with a channel tab (0) and a guild tab (1), listing messages held by the
 * PelneRelChatting singleton. Open turns off the town virtual pad and calls Init, which registers
 * the send-result and receive callbacks, rebuilds the list and sets the raid, guild and tab
 * buttons by guild membership. Start may then force the channel tab and calls SetActiveTab, which
 * rebuilds the list again. Incoming messages become instantiated nodes capped at
 * MESSAGE_COUNT_MAX. Closing re-enables the pad, and OnDestroy clears the callbacks and the escape
 * handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.PelneRelChatData;
using TorsaLio.CalraroPlugin;

namespace TorsaLio
{
    // 채팅 팝업.
    public class PelneRelChattingPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "popup_ilovechatting";

        /// <summary>
        /// Nodes currently shown, oldest first, so the cap can remove index 0 when a new message
        /// arrives.
        /// </summary>
        private List<GameObject> _message_node_list = new List<GameObject>();

        [SerializeField]
        Text _channel_number_text = null;
        [SerializeField]
        Transform _message_content = null;
        /// <summary>
        /// Template cloned for every message; the template itself is never added to the node list.
        /// </summary>
        [SerializeField]
        PelneRelChatMessageNode _message_node = null;
        [SerializeField]
        InputField _input_field = null;
        [SerializeField]
        InputField _send_input_field = null;
        [SerializeField]
        ScrollRect _scrollrect = null;
        [SerializeField]
        GameObject[] _active_tab_object = null;
        [SerializeField]
        GameObject _guild_tab_object = null;
        [SerializeField]
        GameObject _goto_raid_button = null;
        [SerializeField]
        GameObject _goto_guild_button = null;
        [SerializeField]
        GameObject _chat_icon = null;
        [SerializeField]
        GameObject _chat_guild_icon = null;
        [SerializeField]
        GameObject _chat_bg = null;
        [SerializeField]
        GameObject _chat_guild_bg = null;
        
        /// <summary>
        /// Static, so the chosen tab carries over to the next opening; Init reloads with the
        /// remembered tab, and Start falls back to 0 when the hero has no guild.
        /// </summary>
        public static int _active_tab = 0;
        System.Action<bool> _virtual_pad_event = null;

        bool _is_escape_close_apply { get; set; }

        //---------------------------------------------------------------
        public static void Open()
        {
            GameObject prefab_object = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab_object.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
            var component = prefab_object.GetComponent<PelneRelChattingPopup>();

            if (SceneManager.instance.current_scene is TownScene)
                component._virtual_pad_event = ((TownScene)SceneManager.instance.current_scene)._virtualPad.Phase;
            else
                component._virtual_pad_event = null;

            if (component._virtual_pad_event != null)
                component._virtual_pad_event(false);

            component.Init();
        }

        //---------------------------------------------------------------
        void Init()
        {
            // These singleton callbacks are the route by which send results and new messages reach
            // this popup; OnDestroy sets them back to null.
            PelneRelChatting.instance.SetSendMessageResult(SendMessageResult);
            PelneRelChatting.instance.SetActionRefreshReceive(ReceiveMessage);
            PelneRelChatting.instance.SetActionRefreshGuildReceive(ReceiveGuildMessage);

            RefreshChannelNumberText();

            ReloadMessageNodeList();

            // Raid and guild shortcuts appear only when the last scene was the town, and the guild
            // shortcut also needs guild info with a guild_id of 1 or more; in any other scene both
            // stay hidden.
            if (SceneManager.instance._last_scene == SceneIndex.kTown)
            {
                _goto_raid_button.SetActive(true);

                if (Hub.user._selected_hero._my_guild_info == null || Hub.user._selected_hero._my_guild_info.guild_id < 1)
                {
                    _goto_guild_button.SetActive(false);
                }
                else
                {
                    _goto_guild_button.SetActive(true);
                }
            }
            else
            {
                _goto_raid_button.SetActive(false);
                _goto_guild_button.SetActive(false);
            }

            // The guild tab uses the same membership test, whatever the scene.
            if (Hub.user._selected_hero._my_guild_info == null || Hub.user._selected_hero._my_guild_info.guild_id < 1)
            {
                _guild_tab_object.SetActive(false);
            }
            else
            {
                _guild_tab_object.SetActive(true);                
            }

            _is_escape_close_apply = true;
            EscapeManager.instance.Push(EscapeClose);
        }

        /// <summary>
        /// Guild membership can change while the popup is open, so each frame the guild button and
        /// guild tab are checked again, and SetActive is called only when the shown state differs
        /// from the wanted one.
        /// </summary>
        void Update()
        {
            if (SceneManager.instance._last_scene == SceneIndex.kTown)
            {
                if (Hub.user._selected_hero._my_guild_info == null || Hub.user._selected_hero._my_guild_info.guild_id < 1)
                {
                    if (_goto_guild_button.activeSelf)
                        _goto_guild_button.SetActive(false);
                }
                else
                {
                    if (!_goto_guild_button.activeSelf)
                        _goto_guild_button.SetActive(true);
                }
            }

            if (Hub.user._selected_hero._my_guild_info == null || Hub.user._selected_hero._my_guild_info.guild_id < 1)
            {
                if (_guild_tab_object.activeSelf)
                {
                    _guild_tab_object.SetActive(false);
                }
            }
            else
            {
                if (!_guild_tab_object.activeSelf)
                {
                    _guild_tab_object.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the view for the active tab by destroying every content child and replaying the
        /// stored messages through the same receive handlers used for live messages, with auto
        /// scroll on.
        /// </summary>
        void ReloadMessageNodeList()
        {
            _message_node_list.Clear();

            // Unity defers Destroy to the end of the frame, so childCount stays fixed while this
            // loop walks the children by index.
            for (int i=0; i<_message_content.childCount; ++i)
                Destroy(_message_content.GetChild(i).gameObject);

            // The list stays null when the tab's channel has not been joined, which leaves the
            // content empty.
            List<PelneRelChattingData> list = null;
            if (_active_tab == 0)
            {
                if (!string.IsNullOrEmpty(PelneRelChatting.instance.CurrentChannel))
                    list = PelneRelChatting.instance.MessageList;
            }
            else
            {
                if (!string.IsNullOrEmpty(PelneRelChatting.instance.CurrentGuildChannel))
                    list = PelneRelChatting.instance.GuildMessageList;
            }

            if (list != null)
            {
                for (int i=0; i<list.Count; ++i)
                {
                    PelneRelChattingData data = list[i];
                    // Each stored entry is copied into a ChatReceiveData so history is drawn by
                    // the same code as live messages.
                    PelneRelChatting.ChatReceiveData chat_receive_data = new PelneRelChatting.ChatReceiveData();
                    chat_receive_data._send_server_time = data._send_server_time;
                    chat_receive_data._notice_type = data._notice_type;
                    chat_receive_data._nickname = data._nickname;
                    chat_receive_data._message = data._message;
                    chat_receive_data._guild_message = data._guild_message;

                    if (_active_tab == 0)
                        ReceiveMessage(chat_receive_data, true);
                    else
                        ReceiveGuildMessage(chat_receive_data, true);
                }
            }
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);

            if (Hub.user._selected_hero._my_guild_info == null || Hub.user._selected_hero._my_guild_info.guild_id < 1)
                _active_tab = 0;

            SetActiveTab(_active_tab);            
        }

        public void RefreshChannelNumberText()
        {
            if (_channel_number_text != null)
            {
                if (string.IsNullOrEmpty(PelneRelChatting.instance.CurrentChannel))
                    _channel_number_text.text = "";
                else
                    _channel_number_text.text = PelneRelChatting.instance.GetUIChatChannelName(PelneRelChatting.instance.CurrentChannel);
            }
        }

        private void SendMessageResult(bool is_success)
        {
            if (is_success)
            {
                _input_field.text = "";
                _send_input_field.text = "";
            }
        }

        /// <summary>
        /// Draws a channel message only while tab 0 is active; while the guild tab is shown,
        /// channel messages are not added to the view.
        /// </summary>
        private void ReceiveMessage(PelneRelChatting.ChatReceiveData chat_receive_data, bool auto_scroll)
        {
            long send_server_time = chat_receive_data._send_server_time;
            ChatNoticeType notice_type = chat_receive_data._notice_type;
            string nickname = chat_receive_data._nickname;
            string message = chat_receive_data._message;

            if (_message_node != null && _active_tab == 0)
            {
                RefreshChannelNumberText();
                // At the cap the oldest node is destroyed before the new one is added, so with a
                // MESSAGE_COUNT_MAX of 50 and 50 nodes shown, the count stays at 50.
                if (_message_node_list.Count >= PelneRelChatting.instance.MESSAGE_COUNT_MAX)
                {
                    Destroy(_message_node_list[0]);
                    _message_node_list.RemoveAt(0);
                }

                GameObject new_node = Instantiate(_message_node.gameObject);
                new_node.transform.SetParent(_message_content, false);
                new_node.SetActive(true);

                // 채팅 시간 표시
                if (notice_type == ChatNoticeType.ChannelChatting
                    || notice_type == ChatNoticeType.AnnounceRaidRoomNumber
                    || notice_type == ChatNoticeType.AnnounceArcadeRoomNumber)
                {
                    // A send time of 0 or less skips the age tag.
                    if (send_server_time > 0)
                    {
                        // Elapsed time since sending; the tag is added only above 60, so a
                        // difference of 90 adds it and a difference of exactly 60 does not.
                        long second = Utill.SendServerTime() - send_server_time;
                        if (second > 60)
                        {
                            string chat_time_string = Utill.ConvertServerMaintenanceTimeString(second);
                            // The age is appended after the message body as small yellow rich
                            // text.
                            message = string.Format("{0} <color=yellow><size=10><{1}></size></color>", message, chat_time_string);
                        }
                    }
                }


                new_node.GetComponent<PelneRelChatMessageNode>().Setting(nickname, message, notice_type);

                _message_node_list.Add(new_node);

                // Live messages scroll to the bottom only if the view is already near it: a
                // verticalNormalizedPosition of 0 is the bottom, and anything below 0.2 counts as
                // near. Reloaded history always scrolls.
                if (auto_scroll)
                    StartCoroutine(ScrollBottomSet());
                else
                {
                    if (_scrollrect.verticalNormalizedPosition < 0.2f)
                        StartCoroutine(ScrollBottomSet());
                }
            }
        }

        /// <summary>
        /// Handles guild messages. A server announce that kicks out this hero is not drawn; it
        /// shows a toast, switches to the channel tab if the guild tab is open, and clears the
        /// hero's guild info, which the next Update uses to hide the guild tab and button.
        /// </summary>
        private void ReceiveGuildMessage(PelneRelChatting.ChatReceiveData chat_receive_data, bool auto_scroll)
        {
            long send_server_time = chat_receive_data._send_server_time;
            ChatNoticeType notice_type = chat_receive_data._notice_type;
            string nickname = chat_receive_data._nickname;
            string message = chat_receive_data._message;
            PelneRelGuildMessage guild_message = chat_receive_data._guild_message;

            bool kick_out_me = false;
            if (notice_type == ChatNoticeType.GuildAnnounceFromServer)
            {
                ChatGuildMessageType msg_type = ChatGuildMessageType.None;
                // msg_type arrives as a string; only a name defined in ChatGuildMessageType is
                // parsed, and anything else stays None, so it never counts as a kick.
                if (Enum.IsDefined(typeof(ChatGuildMessageType), guild_message.msg_type))
                {
                    msg_type = (ChatGuildMessageType)Enum.Parse(typeof(ChatGuildMessageType), guild_message.msg_type);
                }

                if (msg_type == ChatGuildMessageType.GUILD_MEMBER_KICK_OUT)
                {
                    if (guild_message.msg_data.hero_id == Hub.user._selected_hero._hero_id)
                    {
                        ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeGuildKicked), guild_message.msg_data.guild_name));
                        kick_out_me = true;
                    }
                }
            }

            if (kick_out_me)
            {
                // Leaving the guild tab rebuilds the view with channel messages.
                if (_active_tab == 1)
                    SetActiveTab(0);

                Hub.user._selected_hero.SetMyGuildInfo(null);
            }
            else
            {
                // Other guild messages are drawn only while tab 1 is active, using the same cap
                // and scroll rules as channel messages.
                if (_message_node != null && _active_tab == 1)
                {
                    RefreshChannelNumberText();
                    if (_message_node_list.Count >= PelneRelChatting.instance.MESSAGE_COUNT_MAX)
                    {
                        Destroy(_message_node_list[0]);
                        _message_node_list.RemoveAt(0);
                    }

                    GameObject new_node = Instantiate(_message_node.gameObject);
                    new_node.transform.SetParent(_message_content, false);
                    new_node.SetActive(true);

                    if (notice_type == ChatNoticeType.GuildChannelChatting
                        || notice_type == ChatNoticeType.AnnounceRaidRoomNumber
                        || notice_type == ChatNoticeType.AnnounceArcadeRoomNumber)
                    {
                        if (send_server_time > 0)
                        {
                            long second = Utill.SendServerTime() - send_server_time;
                            if (second > 60)
                            {
                                string chat_time_string = Utill.ConvertServerMaintenanceTimeString(second);
                                message = string.Format("{0} <color=yellow><size=10><{1}></size></color>", message, chat_time_string);
                            }
                        }

                        new_node.GetComponent<PelneRelChatMessageNode>().Setting(nickname, message, notice_type);
                    }
                    else if (notice_type == ChatNoticeType.GuildAnnounceFromServer)
                    {
                        // Server announces are drawn from the structured guild message, and the
                        // call also receives the current node list.
                        new_node.GetComponent<PelneRelChatMessageNode>().Setting(guild_message, _message_node_list, false);    
                    }
                    else
                        new_node.GetComponent<PelneRelChatMessageNode>().Setting(nickname, message, notice_type);                    

                    _message_node_list.Add(new_node);

                    if (auto_scroll)
                        StartCoroutine(ScrollBottomSet());
                    else
                    {
                        if (_scrollrect.verticalNormalizedPosition < 0.2f)
                            StartCoroutine(ScrollBottomSet());
                    }
                }
            }
        }

        /// <summary>
        /// Waits 0.1 seconds, then sets the position to 0, the bottom of the scroll view; each new
        /// message starts its own coroutine.
        /// </summary>
        IEnumerator ScrollBottomSet()
        {
            yield return new WaitForSeconds(0.1f);
            _scrollrect.verticalNormalizedPosition = 0;
        }

        /// <summary>
        /// On the channel tab this opens the channel number popup; on the guild tab it only
        /// switches back to channels.
        /// </summary>
        public void OnClickChannelTab()
        {
            if (_active_tab == 0)
            {
                PelneRelChattingChannelPopup.Open();
            }
            else
            {
                SetActiveTab(0);
            }            
        }

        /// <summary>
        /// Joins the guild channel first if none is joined yet and guild info exists, then switches
        /// tabs; clicking while already on the guild tab does nothing.
        /// </summary>
        public void OnClickGuildTab()
        {
            if (_active_tab != 1)
            {
                if (string.IsNullOrEmpty(PelneRelChatting.instance.CurrentGuildChannel))
                {
                    if (Hub.user._selected_hero._my_guild_info != null)
                        PelneRelChatting.instance.ChatJoinGuildChannel(Hub.user._selected_hero._my_guild_info.guild_id);
                }

                SetActiveTab(1);
            }
        }

        /// <summary>
        /// Enters the raid only once the hero's chapter reaches RaidOpenChapter, resetting the
        /// camera zoom and raid group id and releasing the game world before the scene change;
        /// otherwise a toast explains the lock.
        /// </summary>
        public void OnClickGotoRaid()
        {
            if (Hub.user._selected_hero._chapter >= Hub.data_mgr.GetGlobalData().RaidOpenChapter)
            {
                ResetCameraZoom();
                Hub.user._selected_hero._raid_group_id = 0;
                Hub.game_world.ReleaseAll();

                Hub.scene_mgr.AddScene(SceneIndex.kChallengeMap);
                Hub.scene_mgr.ChangeScene(SceneIndex.kRaid);
            }
            else
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kGuideOpenRaid));
            }
        }

        /// <summary>
        /// Same flow as the raid, gated by ArcadeOpenChapter and resetting the arcade group id.
        /// </summary>
        public void OnClickGotoArcade()
        {
            if (Hub.user._selected_hero._chapter >= Hub.data_mgr.GetGlobalData().ArcadeOpenChapter)
            {
                ResetCameraZoom();
                Hub.user._selected_hero._arcade_group_id = 0;
                Hub.game_world.ReleaseAll();

                Hub.scene_mgr.AddScene(SceneIndex.kChallengeMap);
                Hub.scene_mgr.ChangeScene(SceneIndex.kArcade);
            }
            else
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kGuideOpenArcade));
            }
        }

        /// <summary>
        /// Zoom level 0 selects the first entry of camera_fieldOfView, and the camera handler's
        /// zoom is reset to match.
        /// </summary>
        void ResetCameraZoom()
        {
            Hub.camera_zoom_value = 0;
            Hub.main_camera.fieldOfView = Hub.camera_fieldOfView[Hub.camera_zoom_value];
            Hub.game_world.camera_handler.ResetZoom();
        }

        /// <summary>
        /// Starts a fade, asks the town scene to open the guild inventory when the current scene
        /// has a TownScene component, then closes this popup through the normal close path.
        /// </summary>
        public void OnClickGotoGuild()
        {
            Hub.fade.Begin(true);
            TownScene town_scene = Hub.scene_mgr.current_scene.GetComponent<TownScene>();
            if (town_scene != null)
            {
                town_scene.OpenGuildInventoryWaitFrame();
            }
            OnClickClose();
        }

        /// <summary>
        /// Stores the tab in the static field, shows that tab's marker object and the matching icon
        /// and background pair, then rebuilds the message list for the tab.
        /// </summary>
        private void SetActiveTab(int tab)
        {
            _active_tab = tab;

            for (int i = 0; i < _active_tab_object.Length; ++i)
            {
                if (i == tab)
                    _active_tab_object[i].SetActive(true);
                else
                    _active_tab_object[i].SetActive(false);
            }

            if (tab == 0)
            {
                _chat_icon.SetActive(true);
                _chat_guild_icon.SetActive(false);
                _chat_bg.SetActive(true);
                _chat_guild_bg.SetActive(false);
            }
            else
            {
                _chat_icon.SetActive(false);
                _chat_guild_icon.SetActive(true);
                _chat_bg.SetActive(false);
                _chat_guild_bg.SetActive(true);
            }

            ReloadMessageNodeList();
        }

        /// <summary>
        /// Sends the text of _send_input_field, not _input_field: as a ChannelChatting message on
        /// tab 0, otherwise as a guild message. Both fields are cleared only when SendMessageResult
        /// reports success.
        /// </summary>
        public void OnClickSendMessage()
        {
            if (_active_tab == 0)
            {
                PelneRelChatting.instance.ChatSendMessage(Hub.user._selected_hero._nickname, _send_input_field.text, ChatNoticeType.ChannelChatting);
            }
            else
            {
                PelneRelChatting.instance.GuildChatSendMessage(Hub.user._selected_hero._nickname, _send_input_field.text, ChatNoticeType.GuildChannelChatting);
            }
        }

        /// <summary>
        /// Same send as the button, run when editing of the send field ends.
        /// </summary>
        public void OnEndEditSendMessage()
        {
            if (_active_tab == 0)
            {
                PelneRelChatting.instance.ChatSendMessage(Hub.user._selected_hero._nickname, _send_input_field.text, ChatNoticeType.ChannelChatting);
            }
            else
            {
                PelneRelChatting.instance.GuildChatSendMessage(Hub.user._selected_hero._nickname, _send_input_field.text, ChatNoticeType.GuildChannelChatting);
            }
        }
        //---------------------------------------------------------------
        public void OnClickClose()
        {
            if (_is_escape_close_apply)
                EscapeManager.instance.Run();
            else
                RunClose();
        }

        void RunClose()
        {
            if (_virtual_pad_event != null)
                _virtual_pad_event(true);

            Destroy(gameObject);
        }

        private void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        /// <summary>
        /// Clearing the singleton callbacks stops further messages from reaching this destroyed
        /// popup; the escape handler is popped only if EscapeClose did not already run.
        /// </summary>
        void OnDestroy()
        {
            PelneRelChatting.instance.SetSendMessageResult(null);
            PelneRelChatting.instance.SetActionRefreshReceive(null);
            PelneRelChatting.instance.SetActionRefreshGuildReceive(null);

            if (_is_escape_close_apply)
                EscapeManager.instance.Pop();
        }
    }
}
