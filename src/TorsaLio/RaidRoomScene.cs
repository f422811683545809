/*
 * Runs the lobby of a raid room until the raid starts. Start registers the scene with the game
 * world and proxy, clears the default room numbers and fills the room panel through Raid_Setting.
 * It then hooks the raid start, accept and decline callbacks and signals readiness to the socket
 * client. Each frame, Update advances the invite cooldowns and fades the interface when its
 * visibility changes. It also rebuilds the panel whenever the socket client flags a room refresh,
 * shows the host-only buttons and counts down the room's expiry. Keys F1 to F8 send quick chats,
 * and F9 toggles the side menu.
 */
using BMCommon;
using TorsaLio;
using TorsaLio.GameServer;
using ExcelSheetData;
using Spine;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace TorsaLio
{
public class RaidRoomScene : BaseScene, Stub
{
    [SerializeField]
    VirtualPad _virtual_pad;

    [SerializeField]
    GameObject _root_object;

    [SerializeField]
    uTweenAlpha _alpha_tween;

    [SerializeField]
    GameObject _quick_chat;

    [SerializeField]
    GameObject _public_btn;
    [SerializeField]
    GameObject _start_btn;

    // Raid Info
    [SerializeField]
    Text _raid_stage_name = null;
    [SerializeField]
    Text _room_number_name = null;
    [SerializeField]
    Text _raid_level;
    [SerializeField]
    Transform _raid_monster_icon;
    [SerializeField]
    GameObject _unlock_btn;
    [SerializeField]
    GameObject _unlock_btn2;
    [SerializeField]
    GameObject _close_object;
    [SerializeField]
    GameObject _open_object;
    [SerializeField]
    GameObject _invite_chat_icon_root;
    [SerializeField]
    Image _invite_chat_icon;
    [SerializeField]
    GameObject _invite_guild_chat_icon_root;
    [SerializeField]
    Image _invite_guild_chat_icon;
    [SerializeField]
    GameObject _notice_box = null;
    [SerializeField]
    Text _exceed_expired_time;
    /// <summary>
    /// Filled in the order of remote_entitys, so it needs at least as many slots as there are
    /// remote entities in the room.
    /// </summary>
    [SerializeField]
    List<GameObject> _raid_hero_object = new List<GameObject>();

    [SerializeField]
    Animation _side_menu_ani = null;
    [SerializeField]
    GameObject _chatting_mic_off = null;
    [SerializeField]
    GameObject _chatting_mic_on = null;

    [SerializeField]
    GameObject _difficuly_object;

    /// <summary>
    /// Entry i gets the localized text for GlobalText value 311 + i, and null entries are skipped.
    /// </summary>
    public Text[] _chatting_list;

    /// <summary>
    /// Holds the interface visibility last applied. Start sets it to the opposite of the current
    /// value, so the first Update sees a change and applies the fade.
    /// </summary>
    bool _visible_interface;
    /// <summary>
    /// True when the room is not public, taken from the room info's _is_public.
    /// </summary>
    bool _room_lock;
    bool _side_menu_open;

    private stage_raidData _stage_data;

    /// <summary>
    /// The cooldown counters count up from 0 toward the 30-second maximum, and invites are allowed
    /// only once a counter reaches it. Start sets both counters to the maximum, so invites are
    /// available immediately.
    /// </summary>
    private float _invite_chat_cooltime;
    private float _invite_chat_cooltime_max = 30f;
    private float _invite_guild_chat_cooltime;

    void Start()
    {
        Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        Hub.game_proxy.AttachStub(this);

        _visible_interface = !Hub.game_world.visible_interface;
        _virtual_pad.event_delegate = OnPadEvent;
        _root_object.SetActive(false);

        _invite_chat_icon_root.SetActive(false);
        _invite_chat_cooltime = _invite_chat_cooltime_max;
        _invite_guild_chat_cooltime = _invite_chat_cooltime_max;

        RaidRoomMakePopup._default_raid_number = "";
        RaidRoomMakePopup._default_arcade_number = "";
        Raid_Setting();

        _difficuly_object.SetActive(false);

        // The ready callbacks are registered before ReadyForNetGame is called.
        Hub.net_socket_client.RaidReadyAction(OnStartRaid, OnAcceptRaid, OnDeClineRaid);
        Hub.net_socket_client.ReadyForNetGame();
    }

    void OnDestroy()
    {
    }
    void Update()
    {
        EscapeManager.instance.UpdateSceneBackKey();

        if(!Hub.instance.is_share_raid_room)
        {
            // While sharing is off, both invite icons show empty.
            _invite_chat_icon.fillAmount = 0;
            _invite_guild_chat_icon.fillAmount = 0;
        }
        else
        {
            if (_invite_chat_cooltime < _invite_chat_cooltime_max)
            {
                // The fill is elapsed time over the maximum, so 12 seconds into the cooldown shows
                // 12 / 30 = 0.4. The counter stops advancing once it reaches the maximum.
                _invite_chat_icon.fillAmount = _invite_chat_cooltime / _invite_chat_cooltime_max;
                _invite_chat_cooltime += Time.deltaTime;
            }
            else
            {
                _invite_chat_icon.fillAmount = 1f;
            }
            if (_invite_guild_chat_cooltime < _invite_chat_cooltime_max)
            {
                _invite_guild_chat_icon.fillAmount = _invite_guild_chat_cooltime / _invite_chat_cooltime_max;
                _invite_guild_chat_cooltime += Time.deltaTime;
            }
            else
            {
                _invite_guild_chat_icon.fillAmount = 1f;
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
                // A reverse fade leaves the root active; OnFinishTween deactivates it when the
                // tween ends.
                _alpha_tween.Play(PlayDirection.Reverse);
            }
        }
        if (Hub.net_socket_client.is_connected)
        {
            // 리스트 갱신
            if (Hub.net_socket_client.is_room_info_refresh)
            {
                // The flag is cleared before the rebuild, so each refresh request rebuilds the
                // panel only once.
                Hub.net_socket_client.is_room_info_refresh = false;
                Raid_Setting();
            }
            // Re-applied every frame, so the unlock buttons follow any change of host while the
            // room stays locked.
            if (_room_lock)
            {
                _unlock_btn.SetActive(Hub.net_socket_client.is_super_peer);
                _unlock_btn2.SetActive(Hub.net_socket_client.is_super_peer);
            }
            else
            {
                _unlock_btn.SetActive(false);
                _unlock_btn2.SetActive(false);
            }


            // 방 만료 시간
            TimeSpan remain_time = Hub.net_socket_client.room_exceed_expired_time - Utill.NowServerTime();
            int remain_seconds = (int)remain_time.TotalSeconds;
            // Negative values are clamped to 0 once the room has expired; 90.7 seconds remaining
            // shows as 90.
            remain_seconds = Mathf.Max(0, remain_seconds);

            _exceed_expired_time.text = string.Format("{0}",Utill.ConvertTimeString(remain_seconds));

            _start_btn.SetActive(Hub.net_socket_client.is_super_peer);
        }
        UpdateSendChat();
    }

    void UpdateSendChat()
    {
        // F1 to F8 send quick-chat indices 0 to 7.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            SendChat(0);
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            SendChat(1);
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            SendChat(2);
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            SendChat(3);
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            SendChat(4);
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            SendChat(5);
        }
        if (Input.GetKeyDown(KeyCode.F7))
        {
            SendChat(6);
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            SendChat(7);
        }
        if (Input.GetKeyDown(KeyCode.F9))
        {
            OnClickOpenSideMenu();
        }
    }

    public void SteamRaidSetting()
    {
        // Does the same rebuild as Start, but also shows the difficulty object that Start hides.
        Raid_Setting();
        _difficuly_object.SetActive(true);
    }

    private void Raid_Setting()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink while this
        // loop walks the children by index.
        for (int i = 0; i < _raid_monster_icon.childCount; i++)
        {
            GameObject.Destroy(_raid_monster_icon.GetChild(i).gameObject);
        }

        _stage_data = Hub.data_mgr.GetRaidStageData(Hub.user._selected_hero._raid_stage_id);
        if(_stage_data == null)
        {
            // Returning early when there is no stage data leaves the panel exactly as it was.
            return;
        }

        _raid_stage_name.text = _stage_data.Name;
        // GroupLevel is shown plus one, so group level 0 displays as 1.
        _raid_level.text = Utill.GetLevelColorText(_stage_data.GroupLevel + 1);

        // The icon uses the last MonsterID and the last MonsterLV, so both arrays must be
        // non-empty.
        MonsterIcon.Create(_raid_monster_icon, _stage_data.MonsterID[_stage_data.MonsterID.Length - 1], _stage_data.MonsterLV[_stage_data.MonsterLV.Length - 1], null);

        RoomInfoDto dto = Hub.net_socket_client.GetRoomInfoDto();
        // The label is written only for a positive room number; otherwise it keeps its earlier
        // text.
        if (dto._room_number > 0)
        {
            _room_number_name.text = dto._room_number.ToString();
        }
        _room_lock = !dto._is_public;

        _close_object.SetActive(_room_lock);
        _notice_box.SetActive(_room_lock);
        _open_object.SetActive(!_room_lock);
        _open_object.GetComponent<Text>().text = string.Format("[{0}]", Hub.GetLang(GlobalText.kPublicRoom));

        // For the host this overrides the earlier notice box state: the box shows only when the
        // room is public, and the unlock buttons show only when it is locked. Everyone else sees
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

        // Registers SetRoomToggle as the socket client's room-toggle callback, replacing any
        // handler set before.
        Hub.net_socket_client._on_room_toggle = SetRoomToggle;
        int count = 0;
        foreach (var c in Hub.net_socket_client.remote_entitys)
        {
            _raid_hero_object[count].SetActive(true);
            _raid_hero_object[count].GetComponent<HeroStatusInfo>().SetHeroInfo(c.Value);
            count++;
        }
        // Slots beyond the number of remote entities are hidden.
        for (int i = count; i < _raid_hero_object.Count; i++)
        {
            _raid_hero_object[i].SetActive(false);
        }

        for (int i = 0; i < _chatting_list.Length; i++)
        {
            if (_chatting_list[i] != null)
            {
                _chatting_list[i].text = Hub.GetLang((GlobalText)311 + i);
            }
        }
    }

    /// <summary>
    /// Locking works in one direction only. A locked room asks for confirmation and then calls
    /// RoomLockSetting; an open room just shows the notice.
    /// </summary>
    public void OnClickRoomLockSetting()
    {
        if (_room_lock)// 잠기면
        {
            GeneralPopup.Open(Hub.GetLang(GlobalText.kWarningPublicRoom), Hub.GetLang(GlobalText.kConfirm), Hub.GetLang(GlobalText.kCancel), RoomLockSetting);
        }
        else// 열리면
        {
            NoticePopup.OpenError(Hub.GetLang(GlobalText.kInformation), Hub.GetLang(GlobalText.kWarningPublicRoom));
        }
    }

    /// <summary>
    /// Does nothing while room sharing is off. During the cooldown it shows a toast instead of the
    /// invite popup.
    /// </summary>
    public void OnClickInviteChat()
    {
        if(!Hub.instance.is_share_raid_room)
        {
            return;
        }

        if(_invite_chat_cooltime < _invite_chat_cooltime_max)
        {
            ToastPopup.Open(Hub.GetLang(GlobalText.kCantSendRaidInvite));
            return;
        }

        RaidInvitePopup.Open(
            () =>
            {
                // Both popup choices restart _invite_chat_cooltime; _invite_guild_chat_cooltime is
                // left unchanged here.
                _invite_chat_cooltime = 0f;
                // The room number is read from the label text, so it is whatever Raid_Setting last
                // wrote there.
                PelneRelChatting.instance.GuildAnnounceRaidRoomNumberMessage(Hub.user._selected_hero._raid_stage_id, _room_number_name.text);
            },
            () =>
            {
                _invite_chat_cooltime = 0f;
                PelneRelChatting.instance.AnnounceRaidRoomNumberMessage(Hub.user._selected_hero._raid_stage_id, _room_number_name.text);
            });
    }

    public void OnClickInviteGuildChat()
    {
        if (!Hub.instance.is_share_raid_room)
        {
            return;
        }

        if (_invite_guild_chat_cooltime < _invite_chat_cooltime_max)
        {
            ToastPopup.Open(Hub.GetLang(GlobalText.kCantSendRaidInvite));
            return;
        }

        // The guild cooldown restarts only when the confirmation is accepted.
        GeneralPopup.Open(Hub.GetLang(GlobalText.kConfirmSendRaidInviteGuild), Hub.GetLang(GlobalText.kConfirm), Hub.GetLang(GlobalText.kCancel),
            () =>
            {
                _invite_guild_chat_cooltime = 0f;
                PelneRelChatting.instance.GuildAnnounceRaidRoomNumberMessage(Hub.user._selected_hero._raid_stage_id, _room_number_name.text);
            });
    }

    /// <summary>
    /// Switches a locked room to public: it updates the panel locally first and then sends the
    /// toggle request. On an open room it only shows the notice.
    /// </summary>
    void RoomLockSetting()
    {
        if(_room_lock)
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

            Hub.net_socket_client.raid_client.RequestSetRoomToggle();
        }
        else
        {
            NoticePopup.OpenError(Hub.GetLang(GlobalText.kInformation), Hub.GetLang(GlobalText.kWarningPublicRoom));
        }
    }

    public void SetRoomToggle()
    {
        // Hides the room number label when the socket client reports a room toggle.
        _room_number_name.gameObject.SetActive(false);
    }

    public void OnClickOpenSideMenu()
    {
        // The open and close animations and the two mic icons swap together, so the icon always
        // matches the menu state.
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

    void OnPadEvent(Vector2 dir)
    {
       Hub.game_world.joystick_dir = dir;
    }

    public void OnClickPause()
    {
        // Opens the pause popup with the virtual pad's current phase.
        PauseConsolePopup.Open(_virtual_pad.Phase);
    }

    public void OnFinishTween()
    {
        // Deactivates the root only after a fade-out; a finished fade-in leaves it active.
        if (!_visible_interface)
        {
            _root_object.SetActive(false);
        }
    }

    public void OnClickRaidStart()
    {
        // Both buttons are hidden after the start request is sent. Update keeps setting _start_btn
        // active for the host every frame while the client is connected.
        Hub.net_socket_client.raid_client.RequestStartRaid();
        _public_btn.SetActive(false);
        _start_btn.SetActive(false);
    }
    public void OpenQuickChat()
    {
        _quick_chat.SetActive(!_quick_chat.activeSelf);
    }

    public void SendChat(int index)
    {
        // Without a connection the chat index is dropped silently.
        if (Hub.net_socket_client.is_connected)
        {
            Hub.net_socket_client.field_client.SendSimpleChatting(Hub.net_socket_client.GetPlayerInfoDto(), index);
        }
    }

    /// <summary>
    /// Called when the raid starts, and marks every visible hero slot ready.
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
    /// Finds the entity for the hero id and marks the visible slot holding that entity as accepted.
    /// It stops at the first match, and an unknown id or a missing slot changes nothing.
    /// </summary>
    public void OnAcceptRaid(long index)
    {
        BaseEntity entity = Hub.net_socket_client.GetRemoteEntityByHeroID(index);
        if (entity != null)
        {
            for (int i = 0; i < _raid_hero_object.Count; i++)
            {
                if (_raid_hero_object[i].activeSelf)
                {
                    HeroStatusInfo info = _raid_hero_object[i].GetComponent<HeroStatusInfo>();
                    if (info.GetEntity().entity_id == entity.entity_id)
                    {
                        info.ReadyRaid(true, false, true, false);
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Works like OnAcceptRaid, but sets the declined flag instead of the accepted one.
    /// </summary>
    public void OnDeClineRaid(long index)
    {
        BaseEntity entity = Hub.net_socket_client.GetRemoteEntityByHeroID(index);
        if (entity != null)
        {
            for (int i = 0; i < _raid_hero_object.Count; i++)
            {
                if (_raid_hero_object[i].activeSelf)
                {
                    HeroStatusInfo info = _raid_hero_object[i].GetComponent<HeroStatusInfo>();
                    if (info.GetEntity().entity_id == entity.entity_id)
                    {
                        info.ReadyRaid(true, false, false, true);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only for a failed response, after showing its error code and message. A
    /// successful response returns false, and nothing is done with it here.
    /// </summary>
    public bool ProcessReceivedMessage(ResponseMessage msg)
    {
        if (msg.error_code != GameServer.ErrorCode.Success)
        {
            NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
            return true;
        }
        return false;
    }
}
}
