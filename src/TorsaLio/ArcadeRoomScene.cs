/*
 * Runs the lobby screen of one arcade room. Start registers the scene as a message stub and wires
 * the net client's raid-ready callbacks to OnStartRaid, OnAcceptRaid and OnDeClineRaid.
 * Arcade_Setting rebuilds the stage header, lock state and party slots, both at start and whenever
 * the net client raises is_room_info_refresh. Update polls shared state on Hub every frame:
 * super-peer status, interface visibility, the two invite cooldowns and the room expiry countdown.
 * The only local state the handlers share is _room_lock, _visible_interface and the two cooldown
 * timers.
 */
using System;
using System.Collections.Generic;
using TorsaLio.Network;
using uTools;
using TorsaLio.GameServer;
using BMCommon;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    /// <summary>
    /// Also acts as a GameServer.Stub, so the game proxy can route server responses to
    /// ProcessReceivedMessage while this scene is attached.
    /// </summary>
    public class ArcadeRoomScene : BaseScene, GameServer.Stub
    {
        [SerializeField] private VirtualPad _virtual_pad;
        [SerializeField] private GameObject _root_object;
        [SerializeField] private uTweenAlpha _alpha_tween;
        [SerializeField] private GameObject _quick_chat;

        [SerializeField] private GameObject _public_btn;
        [SerializeField] private GameObject _start_btn;
        [SerializeField] private Text _arcade_stage_name;
        [SerializeField] private Text _room_number_name;
        [SerializeField] private Text _raid_level;
        [SerializeField] private Transform _raid_monster_icon;
        [SerializeField] private List<GameObject> _raid_hero_object = new List<GameObject>();

        [SerializeField] private GameObject _unlock_btn;
        [SerializeField] private GameObject _unlock_btn2;
        [SerializeField] private GameObject _close_object;
        [SerializeField] private GameObject _open_object;
        [SerializeField] private GameObject _invite_chat_icon_root;
        [SerializeField] private Image _invite_chat_icon;
        [SerializeField] private GameObject _invite_guild_chat_icon_root;
        [SerializeField] private Image _invite_guild_chat_icon;
        [SerializeField] private GameObject _notice_box;
        [SerializeField] private Text _exceed_expired_time;
        [SerializeField] private Animation _side_menu_ani;
        [SerializeField] private GameObject _chatting_mic_off;
        [SerializeField] private GameObject _chatting_mic_on;
        /// <summary>
        /// Filled from consecutive quick-chat language keys in Arcade_Setting. Null entries are
        /// skipped.
        /// </summary>
        public Text[] _chatting_list;

        /// <summary>
        /// Last interface visibility acted on. Update compares it with
        /// Hub.game_world.visible_interface and runs the fade only when the two differ.
        /// </summary>
        private bool _visible_interface;
        private bool _room_lock;
        private bool _side_menu_open = false;
        private ExcelSheetData.stage_arcadeData _stage_data;
        /// <summary>
        /// Seconds since the last general invite. An invite is allowed only once this reaches
        /// _invite_chat_cooltime_max.
        /// </summary>
        private float _invite_chat_cooltime;
        /// <summary>
        /// Both invite timers share this 30-second limit.
        /// </summary>
        private float _invite_chat_cooltime_max = 30.0f;
        private float _invite_guild_chat_cooltime;

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
            Hub.game_proxy.AttachStub(this);

            // Starts as the opposite of the world flag, so the first Update sees a mismatch and
            // applies the current visibility. For example, if the world flag is true, this is
            // false, and the first frame activates _root_object and plays the fade-in.
            _visible_interface = !Hub.game_world.visible_interface;
            _virtual_pad.event_delegate = OnPadEvent;
            _root_object.SetActive(false);
            _invite_chat_icon_root.SetActive(false);
            // Both timers start at the limit, so invites can be sent as soon as the room opens.
            _invite_chat_cooltime = _invite_chat_cooltime_max;
            _invite_guild_chat_cooltime = _invite_chat_cooltime_max;

            Hub.instance.is_share_raid_room = true;
            // Clears the numbers remembered by the room-make popup.
            RaidRoomMakePopup._default_raid_number = "";
            RaidRoomMakePopup._default_arcade_number = "";
            // Builds the UI before the raid callbacks are registered, so the hero slots already
            // exist when a ready event arrives.
            Arcade_Setting();

            Hub.net_socket_client.RaidReadyAction(OnStartRaid, OnAcceptRaid, OnDeClineRaid);
            Hub.net_socket_client.ReadyForNetGame();
        }

        private void OnDestroy()
        {
        }
        private void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();

            // Only the super peer sees the invite button. Its state is re-read every frame because
            // it can change while the room is open.
            _invite_chat_icon_root.SetActive(Hub.net_socket_client.is_super_peer);
            if (Hub.instance.is_share_raid_room == false)
            {
                _invite_chat_icon.fillAmount = 0.0f;
                _invite_guild_chat_icon.fillAmount = 0.0f;
            }
            else
            {
                if(_invite_chat_cooltime < _invite_chat_cooltime_max)
                {
                    // Fill shows how far the cooldown has progressed. For example, 15 s elapsed
                    // gives 15 / 30 = 0.5. The timer grows by frame time until it reaches 30.
                    _invite_chat_icon.fillAmount = _invite_chat_cooltime / _invite_chat_cooltime_max;
                    _invite_chat_cooltime += Time.deltaTime;
                }
                else
                {
                    _invite_chat_icon.fillAmount = 1.0f;
                }

                if(_invite_guild_chat_cooltime < _invite_chat_cooltime_max)
                {
                    _invite_guild_chat_icon.fillAmount = _invite_guild_chat_cooltime / _invite_chat_cooltime_max;
                    _invite_guild_chat_cooltime += Time.deltaTime;
                }
                else
                {
                    _invite_guild_chat_icon.fillAmount = 1.0f;
                }
            }

            if (Hub.game_world.visible_interface != _visible_interface)
            {
                _visible_interface = Hub.game_world.visible_interface;
                if (_visible_interface)
                {
                    _root_object.SetActive(true);
                    _alpha_tween.Play(PlayDirection.Forward);
                }
                else
                {
                    // Hiding only plays the fade-out. _root_object is deactivated later in
                    // OnFinishTween, once the tween ends.
                    _alpha_tween.Play(PlayDirection.Reverse);
                }
            }

            if (Hub.net_socket_client.is_connected)
            {
                if (Hub.net_socket_client.is_room_info_refresh)
                {
                    // The flag is cleared before rebuilding, so each refresh request causes
                    // exactly one Arcade_Setting call.
                    Hub.net_socket_client.is_room_info_refresh = false;
                    Arcade_Setting();
                }

                if (_room_lock)
                {
                    // When locked, the unlock buttons follow super-peer status every frame. When
                    // unlocked, they are always hidden.
                    _unlock_btn.SetActive(Hub.net_socket_client.is_super_peer);
                    _unlock_btn2.SetActive(Hub.net_socket_client.is_super_peer);
                }
                else
                {
                    _unlock_btn.SetActive(false);
                    _unlock_btn2.SetActive(false);
                }

                // Time left until the room's expiry on the server clock. Negative values are
                // clamped to 0, so an expired room shows zero rather than a negative time. For
                // example, -5 s is displayed as 0.
                TimeSpan ts = Hub.net_socket_client.room_exceed_expired_time - Utill.NowServerTime();
                int time_sec = (int)ts.TotalSeconds;
                time_sec = Mathf.Max(0, time_sec);
                _exceed_expired_time.text = string.Format("{0}", Utill.ConvertTimeString(time_sec, false));

                _start_btn.SetActive(Hub.net_socket_client.is_super_peer);
            }
        }

        /// <summary>
        /// Rebuilds everything derived from the selected arcade stage and the current room info. It
        /// runs on Start and on each room-info refresh.
        /// </summary>
        private void Arcade_Setting()
        {
            // Unity's Destroy is deferred until the end of the frame, so childCount and the child
            // indices stay valid while this loop runs.
            for (int i = 0; i < _raid_monster_icon.childCount; i++)
            {
                Destroy(_raid_monster_icon.GetChild(i).gameObject);
            }
            _stage_data = Hub.data_mgr.GetStageArcadeStageData(Hub.user._selected_hero._arcade_stage_id);
            _arcade_stage_name.text = _stage_data.Name;
            // The level is shown one higher than the stored GroupLevel. For example, GroupLevel 4
            // is shown as level 5.
            _raid_level.text = Utill.GetLevelColorText(_stage_data.GroupLevel + 1);
            // Only the last entry of the MonsterID and MonsterLV arrays is shown, as the single
            // monster icon.
            MonsterIcon.Create(_raid_monster_icon, _stage_data.MonsterID[_stage_data.MonsterID.Length - 1], _stage_data.MonsterLV[_stage_data.MonsterLV.Length - 1]);

            BMCommon.RoomInfoDto room_data = Hub.net_socket_client.GetRoomInfoDto();
            // The label is updated only for a positive room number. Otherwise it keeps its
            // previous text, which the invite handlers then send.
            if(room_data._room_number > 0)
            {
                _room_number_name.text = room_data._room_number.ToString();
            }

            _room_lock = !room_data._is_public;
            _close_object.SetActive(_room_lock);
            _notice_box.SetActive(_room_lock);
            _open_object.SetActive(!_room_lock);
            _open_object.GetComponent<Text>().text = string.Format("[{0}]", Hub.GetLang(ExcelSheetData.GlobalText.kPublicRoom));
            // Overrides the defaults set just above. For the super peer, the notice box appears
            // when the room is public and the unlock buttons when it is locked. Other players see
            // neither.
            if (Hub.net_socket_client.is_super_peer == true)
            {
                _notice_box.SetActive(!_room_lock);
                _unlock_btn.SetActive(_room_lock);
                _unlock_btn2.SetActive(_room_lock);
            }
            else
            {
                _notice_box.SetActive(false);
                _unlock_btn.SetActive(false);
                _unlock_btn2.SetActive(false);
            }

            // Registers SetRoomToggle as the net client's room-toggle callback. It is re-assigned
            // on every rebuild.
            Hub.net_socket_client._on_room_toggle = SetRoomToggle;

            int index = 0;
            // Fills party slots in the dictionary's enumeration order, one per remote entity.
            // Slots after the last entity are hidden by the next loop.
            Dictionary<long, BaseEntity>.Enumerator iter = Hub.net_socket_client.remote_entitys.GetEnumerator();
            while (iter.MoveNext())
            {
                _raid_hero_object[index].SetActive(true);
                _raid_hero_object[index].GetComponent<HeroStatusInfo>().SetHeroInfo(iter.Current.Value);
                index++;
            }
            for (int i = index; i < _raid_hero_object.Count; i++)
            {
                _raid_hero_object[i].SetActive(false);
            }

            for (int i = 0; i < _chatting_list.Length; i++)
            {
                // Each label i reads the language key i places after kChattingQuick1, so these
                // keys must be consecutive in the enum.
                if(_chatting_list[i] != null) _chatting_list[i].text = Hub.GetLang((ExcelSheetData.GlobalText.kChattingQuick1 + i));
            }
        }

        /// <summary>
        /// Unlocking is only offered while the room is locked. It goes through a confirmation popup
        /// that calls RoomLockSetting. An already public room just shows the warning as
        /// information.
        /// </summary>
        public void OnClickRoomLockSetting()
        {
            if (_room_lock)
            {
                GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kWarningPublicRoom), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm), Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RoomLockSetting);
            }
            else
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kInformation), Hub.GetLang(ExcelSheetData.GlobalText.kWarningPublicRoom));
            }
        }
        /// <summary>
        /// Only works while room sharing is on and the general cooldown has expired. Both popup
        /// choices reset only _invite_chat_cooltime. The first choice posts to guild chat, the
        /// second to the general announcement.
        /// </summary>
        public void OnClickInviteChat()
        {
            if (Hub.instance.is_share_raid_room == false) return;

            if (_invite_chat_cooltime < _invite_chat_cooltime_max)
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kCantSendRaidInvite));
                return;
            }

            RaidInvitePopup.Open(
                () => {
                    _invite_chat_cooltime = 0.0f;
                    PelneRelChatting.instance.GuildAnnounceArcadeRoomNumberMessage(Hub.user._selected_hero._arcade_stage_id, _room_number_name.text);
                },
                () => {
                    _invite_chat_cooltime = 0.0f;
                    PelneRelChatting.instance.AnnounceArcadeRoomNumberMessage(Hub.user._selected_hero._arcade_stage_id, _room_number_name.text);
                });
        }
        /// <summary>
        /// Asks for confirmation, then posts the room number to guild chat and restarts the guild
        /// cooldown.
        /// </summary>
        public void OnClickInviteGuildChat()
        {
            if (Hub.instance.is_share_raid_room == false) return;

            if (_invite_guild_chat_cooltime < _invite_chat_cooltime_max)
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kCantSendRaidInvite));
                return;
            }

            GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmSendRaidInviteGuild), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm), Hub.GetLang(ExcelSheetData.GlobalText.kCancel), () =>
            {
                _invite_guild_chat_cooltime = 0.0f;
                PelneRelChatting.instance.GuildAnnounceArcadeRoomNumberMessage(Hub.user._selected_hero._arcade_stage_id, _room_number_name.text);
            });
        }

        /// <summary>
        /// Switches the UI to public before sending the toggle request. The new state therefore
        /// shows without waiting for a server reply.
        /// </summary>
        private void RoomLockSetting()
        {
            if (_room_lock)
            {
                _open_object.SetActive(true);
                _close_object.SetActive(false);
                _unlock_btn.SetActive(false);
                _unlock_btn2.SetActive(false);
                _room_lock = false;

                if (Hub.net_socket_client.is_super_peer == true)
                {
                    _notice_box.SetActive(true);
                }
                Hub.net_socket_client.arcade_client.RequestSetRoomToggle();
            }
            else
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kInformation), Hub.GetLang(ExcelSheetData.GlobalText.kWarningPublicRoom));
            }
        }

        /// <summary>
        /// Called through the net client's _on_room_toggle callback. It hides the room-number
        /// label.
        /// </summary>
        public void SetRoomToggle()
        {
            _room_number_name.gameObject.SetActive(false);
        }

        public void OnClickOpenSideMenu()
        {
            if (_side_menu_open)
            {
                _side_menu_ani.Play("raid_side_menu_close");
                _chatting_mic_off.SetActive(true);
                _chatting_mic_on.SetActive(false);
            }
            else
            {
                _side_menu_ani.Play("raid_side_menu_open");
                _chatting_mic_off.SetActive(false);
                _chatting_mic_on.SetActive(true);
            }
            _side_menu_open = !_side_menu_open;
        }

        /// <summary>
        /// Forwards the virtual pad's direction to the game world unchanged.
        /// </summary>
        private void OnPadEvent(Vector2 dir)
        {
            Hub.game_world.joystick_dir = dir;
        }
        public void OnClickPause()
        {
            PauseConsolePopup.Open(_virtual_pad.Phase);
        }
        /// <summary>
        /// Runs when the alpha tween finishes. The root is deactivated only if the interface is
        /// hidden, so the end of a fade-in leaves it active.
        /// </summary>
        public void OnFinishTween()
        {
            if (_visible_interface == false)
            {
                _root_object.SetActive(false); 
            }
        }

        /// <summary>
        /// Hides the public and start buttons once the start request has been sent.
        /// </summary>
        public void OnClickArcadeStart()
        {
            Hub.net_socket_client.arcade_client.RequestStartRaid();
            _public_btn.SetActive(false);
            _start_btn.SetActive(false);
        }
        public void OpenQuickChat()
        {
            _quick_chat.SetActive(!_quick_chat.activeSelf);
        }
        /// <summary>
        /// Sends the quick-chat index rather than text, and only while connected.
        /// </summary>
        public void SendChat(int index)
        {
            if (Hub.net_socket_client.is_connected)
            {
                Hub.net_socket_client.field_client.SendSimpleChatting(Hub.net_socket_client.GetPlayerInfoDto(), index);
            }
        }

        /// <summary>
        /// Applies the same ReadyRaid flags to every occupied slot.
        /// </summary>
        public void OnStartRaid()
        {
            for (int i = 0; i < _raid_hero_object.Count; i++)
            {
                if (_raid_hero_object[i].activeSelf)
                {
                    _raid_hero_object[i].GetComponent<HeroStatusInfo>().ReadyRaid(true, true, false, false);
                }
            }
        }
        /// <summary>
        /// The hero ID is resolved to an entity, then the occupied slot holding that entity is
        /// found by entity_id. Unknown IDs are ignored. Accept and decline set different flags:
        /// (true, false, true, false) versus (true, false, false, true).
        /// </summary>
        public void OnAcceptRaid(long index)
        {
            BaseEntity he = Hub.net_socket_client.GetRemoteEntityByHeroID(index);
            if (he != null)
            {
                for (int i = 0; i < _raid_hero_object.Count; i++)
                {
                    if (_raid_hero_object[i].activeSelf)
                    {
                        HeroStatusInfo hsi = _raid_hero_object[i].GetComponent<HeroStatusInfo>();
                        if (hsi.GetEntity().entity_id == he.entity_id)
                        {
                            hsi.ReadyRaid(true, false, true, false);
                            break;
                        }
                    }
                }
            }
        }
        public void OnDeClineRaid(long index)
        {
            BaseEntity he = Hub.net_socket_client.GetRemoteEntityByHeroID(index);
            if (he != null)
            {
                for (int i = 0; i < _raid_hero_object.Count; i++)
                {
                    if (_raid_hero_object[i].activeSelf)
                    {
                        HeroStatusInfo hsi = _raid_hero_object[i].GetComponent<HeroStatusInfo>();
                        if (hsi.GetEntity().entity_id == he.entity_id)
                        {
                            hsi.ReadyRaid(true, false, false, true);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any error response opens an error popup and returns true. This scene handles no specific
        /// rmi_id, so every successful message returns false.
        /// </summary>
        public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
        {
            if (msg.error_code != CommonError.kOK)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
                return true;
            }
            switch (msg.rmi_id)
            {

                default:
                    return false;
            }
        }
    }
}
