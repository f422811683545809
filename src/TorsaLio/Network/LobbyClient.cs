/*
 * Drives the client side of the lobby connection. The constructor attaches a proxy and stub to the
 * shared NetSocketClient, binds each server notification to a handler, and hands SendConfirm to
 * ReadyConnect. After a successful confirm reply, arena mode starts matching, and arcade mode asks
 * for a game server either by room number or by lobby menu and stage. Raid mode instead relies on
 * the public Steam request methods. Replies that carry a game server address end in
 * EnterGameServer, which stores the P2P group and passes the address to Setting. Arena results go
 * to SettingArenaInfo and to the matching callbacks held by NetSocketClient, and each handler
 * returns true.
 */
using System.Collections.Generic;
using Nettention.Proud;
using BMCommon;
using ExcelSheetData;
using TorsaLio.GameServer;

namespace TorsaLio.Network
{
    // 로비 서버 : 입장 확인, 레이드/아케이드 게임 서버 정보, 방 목록, 아레나 매칭
    public class LobbyClient
    {
        /// <summary>
        /// Shared connection object. Most handlers read or write its mode, entry settings,
        /// callbacks and P2P group id.
        /// </summary>
        NetSocketClient _socket_client = null;

        /// <summary>
        /// Copied once from the selected hero at construction, so requests from this instance never
        /// see a later change of selection.
        /// </summary>
        long _hero_id = 0;

        /// <summary>
        /// Outgoing lobby calls. Every request sent through it here targets HostID_Server with
        /// SecureReliableSend.
        /// </summary>
        LobbyC2S.Proxy _proxy = new LobbyC2S.Proxy();
        /// <summary>
        /// Incoming lobby notifications. Its delegates are filled in by the constructor below.
        /// </summary>
        LobbyS2C.Stub _stub = new LobbyS2C.Stub();

        public LobbyClient(NetSocketClient socket_client)
        {
            _socket_client = socket_client;
            _socket_client.proudnet_client.AttachProxy(_proxy);
            _socket_client.proudnet_client.AttachStub(_stub);

            // Handlers are bound before ReadyConnect is called at the end, so they are in place
            // whenever SendConfirm runs.
            _stub.NotifyConfirm = NotifyConfirm;
            // Both confirm replies share one handler. In raid mode a successful confirm sends
            // nothing further, because raid requests come from the public Steam methods.
            _stub.NotifyConfirm_Steam = NotifyConfirm;
            _stub.NotifyError = NotifyError;
            _stub.NotifyMatchingStart = NotifyMatchingStart;
            _stub.NotifyMatchingStop = NotifyMatchingStop;
            _stub.NotifyArenaInfo = NotifyArenaInfo;
            _stub.NotifyMatchingTimeout = NotifyMatchingTimeout;
            _stub.NotifyRaidInfo = NotifyRaidInfo;
            _stub.NotifyEnterPrivateRoom = NotifyEnterPrivateRoom;
            _stub.NotifyRaidInfo_Steam = NotifyRaidInfo_Steam;
            _stub.NotifyRaidInfoAbountRoomNumber_Steam = NotifyRaidInfoAbountRoomNumber_Steam;
            _stub.NotifyRoomList_Steam = NotifyRoomList_Steam;

            _hero_id = Hub.user._selected_hero._hero_id;
            _socket_client.ReadyConnect(SendConfirm);
        }

        // 접속 후 입장 확인 (레이드는 Steam 방식)
        void SendConfirm()
        {
            _socket_client.SetHeroInfoDto();
            // Raid mode confirms with the unique id, the local raid stage list and the token.
            // Other modes send the session key and the hero info dto prepared by SetHeroInfoDto
            // just above.
            if (_socket_client.GetMode() == NetMode.kRaid)
            {
                List<int> stage_data_id_list = LocalData.GetRaidStageList();
                _proxy.RequestConfirm_Steam(HostID.HostID_Server, RmiContext.SecureReliableSend, Hub.user._selected_hero._unique_id, stage_data_id_list, _socket_client.ds_token_id);
            }
            else
            {
                _proxy.RequestConfirm(HostID.HostID_Server, RmiContext.SecureReliableSend, Hub.user._selected_hero._multi_player_session_key, _socket_client.GetHeroInfoDto());
            }
        }

        // 소켓 오류 알림 (레이드/아케이드 게임 서버도 쓴다)
        internal static void OpenError(SocketErrorCode error_code, System.Action on_close)
        {
            // The message body is the server-timeout text, then a new line, then the enum member
            // name in parentheses. on_close may be null and is handed to the popup as its close
            // action.
            NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                  LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )", on_close);
        }

        bool NotifyConfirm(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            // A failed confirm leaves the connection and shows the generic error with no close
            // action.
            if (error_code != SocketErrorCode.Success)
            {
                _socket_client.Leaved();
                OpenError(error_code, null);
                return true;
            }

            // 아케이드는 방 만들기/빠른 입장/번호 입장을 로비 확인 직후 요청
            if (_socket_client.GetMode() == NetMode.kArena)
            {
                _proxy.RequestMatchingStart(HostID.HostID_Server, RmiContext.SecureReliableSend, _hero_id, _socket_client.arena_type);
            }
            else if (_socket_client.GetMode() == NetMode.kArcade)
            {
                // Reserve entry joins a known room number. Any other entry type asks for raid info
                // using the lobby menu and the selected stage.
                if (_socket_client.raid_enter_type == RaidEnterType.kReserveEnter)
                {
                    _proxy.RequestEnterPrivateRoom(HostID.HostID_Server, RmiContext.SecureReliableSend, _hero_id, _socket_client.room_number);
                }
                else
                {
                    _proxy.RequestRaidInfo(HostID.HostID_Server, RmiContext.SecureReliableSend, _hero_id, _socket_client.raid_lobby_menu, _socket_client.select_raid_stage);
                }
            }

            return true;
        }

        bool NotifyError(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            _socket_client.Leaved();
            OpenError(error_code, null);

            return true;
        }

        bool NotifyMatchingStart(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            // On success nothing is done here. The cancel callback is used only as the close
            // action of the error popup.
            if (error_code != SocketErrorCode.Success)
            {
                _socket_client.Leaved();
                OpenError(error_code, _socket_client._on_matching_cancel);
            }

            return true;
        }

        bool NotifyMatchingStop(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            // Leaved runs on both outcomes. The cancel callback then runs directly on success, or
            // as the error popup's close action on failure.
            _socket_client.Leaved();
            if (error_code != SocketErrorCode.Success)
            {
                OpenError(error_code, _socket_client._on_matching_cancel);
            }
            else if (_socket_client._on_matching_cancel != null)
            {
                _socket_client._on_matching_cancel();
            }

            return true;
        }

        bool NotifyArenaInfo(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, string arena_server_ip, ushort arena_server_port, HostID p2p_group_id, HeroInfoDto left_hero_info_dto, HeroInfoDto right_hero_info_dto)
        {
            if (error_code == SocketErrorCode.Success)
            {
                // The group id is stored before SettingArenaInfo and before _on_matching runs, so
                // both see the new group.
                _socket_client.p2p_group_id = p2p_group_id;
                _socket_client.SettingArenaInfo(arena_server_ip, arena_server_port, left_hero_info_dto, right_hero_info_dto);

                // 매칭 연출 후 NextProcess 로 아레나 서버 접속
                if (_socket_client._on_matching != null)
                {
                    _socket_client._on_matching();
                }
            }
            else
            {
                _socket_client.Leaved();
                OpenError(error_code, _socket_client._on_matching_cancel);
            }

            return true;
        }

        bool NotifyMatchingTimeout(HostID remote, RmiContext rmiContext)
        {
            // The timeout uses its own arena text instead of OpenError, but it also closes with
            // the matching cancel callback.
            _socket_client.Leaved();
            NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                  Hub.GetLang(GlobalText.kArenaMatchingTimeOut), _socket_client._on_matching_cancel);

            return true;
        }

        bool NotifyRaidInfo(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, string raid_server_ip, ushort raid_server_port, int stage_data_id)
        {
            // Passes the group id already stored, so the assignment in EnterGameServer leaves it
            // unchanged. Only the private-room and room-number replies bring a new group.
            return EnterGameServer(error_code, raid_server_ip, raid_server_port, _socket_client.p2p_group_id, stage_data_id);
        }

        bool NotifyEnterPrivateRoom(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, string raid_server_ip, ushort raid_server_port, HostID p2p_group_id, int stage_data_id)
        {
            return EnterGameServer(error_code, raid_server_ip, raid_server_port, p2p_group_id, stage_data_id);
        }

        bool NotifyRaidInfo_Steam(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, string raid_server_ip, ushort raid_server_port)
        {
            // Steam replies carry no stage id, so the stage chosen on the client is passed on
            // instead.
            return EnterGameServer(error_code, raid_server_ip, raid_server_port, _socket_client.p2p_group_id, _socket_client.select_raid_stage);
        }

        bool NotifyRaidInfoAbountRoomNumber_Steam(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, string raid_server_ip, ushort raid_server_port, HostID p2p_group_id)
        {
            return EnterGameServer(error_code, raid_server_ip, raid_server_port, p2p_group_id, _socket_client.select_raid_stage);
        }

        // 게임 서버(레이드/아케이드) 정보를 받으면 접속 단계를 넘긴다
        bool EnterGameServer(SocketErrorCode error_code, string server_ip, ushort server_port, HostID p2p_group_id, int stage_data_id)
        {
            // A failure only shows a popup. The group id is not stored and Setting is not called.
            if (error_code != SocketErrorCode.Success)
            {
                // Room lookup failures get the no-room information popup. Every other code gets
                // the generic error.
                if (error_code == SocketErrorCode.ERROR_INVALID_ROOM_NUMBER || error_code == SocketErrorCode.ERROR_FAILED_TO_FIND_ROOM)
                {
                    NoticePopup.OpenError(Hub.GetLang(GlobalText.kInformation), Hub.GetLang(GlobalText.kWarningNoRoom), null);
                }
                else
                {
                    OpenError(error_code, null);
                }
                return true;
            }

            // Only a positive stage id in arcade mode changes the hero's arcade stage. A stage id
            // of 0, or any reply in raid mode, leaves the selection as it was.
            if (stage_data_id > 0 && _socket_client.GetMode() == NetMode.kArcade)
            {
                Hub.user._selected_hero.SelectArcadeStage(stage_data_id);
            }
            // Setting receives only the ip and port, so the group reaches later steps through this
            // shared client field.
            _socket_client.p2p_group_id = p2p_group_id;
            _socket_client.Setting(server_ip, server_port);

            return true;
        }

        bool NotifyRoomList_Steam(HostID remote, RmiContext rmiContext, List<RoomDto> room_dto_list)
        {
            // The popup is built from the list exactly as received.
            RaidFriendSearchPopup.Create(room_dto_list);

            return true;
        }

        /// <summary>
        /// Raid mode depends on these public calls, because its confirm reply triggers no request
        /// of its own.
        /// </summary>
        public void RequestRaidInfo_Steam()
        {
            _proxy.RequestRaidInfo_Steam(HostID.HostID_Server, RmiContext.SecureReliableSend);
        }

        public void RequestRaidInfoAboutRoomNumber_Steam(long room_number)
        {
            _proxy.RequestRaidInfoAbountRoomNumber_Steam(HostID.HostID_Server, RmiContext.SecureReliableSend, room_number);
        }

        public void RequestRoomList_Steam()
        {
            _proxy.RequestRoomList_Steam(HostID.HostID_Server, RmiContext.SecureReliableSend);
        }

        public void RequestMatchingStop()
        {
            // Sends the current arena_type, the same field that RequestMatchingStart read.
            _proxy.RequestMatchingStop(HostID.HostID_Server, RmiContext.SecureReliableSend, _hero_id, _socket_client.arena_type);
        }
    }
}
