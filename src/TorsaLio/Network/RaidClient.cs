/*
 * Runs the client side of a raid or arcade game server through a room proxy/stub pair and a raid
 * proxy/stub pair, all attached to the shared NetSocketClient. EnterRoom, which is given to
 * ReadyConnect, loads the waiting-room scene. RequestJoin or RequestJoin_Steam then enters a room,
 * and NotifyJoinP2P stores the room info, stage and members. The host's start request makes the
 * other members accept or decline, NotifyStartRaidStage moves everyone to the field, and the
 * loading, ready and next-area replies all release the script through NotifyEndNet. At the end
 * RequestEndRaid picks an MVP, NotifyEndRaid hands the rewards to EndP2PGameMode, and most
 * failures leave through LeaveToTown.
 */
using System.Collections.Generic;
using Nettention.Proud;
using Newtonsoft.Json;
using BMCommon;
using ExcelSheetData;
using TorsaLio.GameServer;

namespace TorsaLio.Network
{
    // 레이드/아케이드 게임 서버 : 방 입장(P2P 그룹), 방 공개, 시작 수락, 로딩 완료, 준비/다음 지역, 종료
    public class RaidClient
    {
        /// <summary>
        /// Shared connection object. Room info, member dtos, remote entities, the P2P group and
        /// super-peer state all live here and are changed by the handlers.
        /// </summary>
        NetSocketClient _socket_client = null;

        /// <summary>
        /// Copied once from the selected hero at construction, then used both to identify this
        /// client in requests and to tell the local hero apart from other members.
        /// </summary>
        long _hero_id = 0;

        /// <summary>
        /// Room calls (join, toggle) and raid calls (start, accept, loading, end) go out on
        /// separate proxies.
        /// </summary>
        RoomC2S.Proxy _room_proxy = new RoomC2S.Proxy();
        RaidC2S.Proxy _proxy = new RaidC2S.Proxy();
        RoomS2C.Stub _room_stub = new RoomS2C.Stub();
        RaidS2C.Stub _stub = new RaidS2C.Stub();

        // 아케이드 로딩 때 함께 받을 다른 파티원의 번들
        public List<string> loading_bundle_list
        {
            // The list is rebuilt on every read. For each member except the local hero, the
            // bundles from GetBundleList are appended without removing duplicates. A room holding
            // only the local hero gives an empty list.
            get
            {
                List<string> result = new List<string>();
                foreach (HeroInfoDto hero_info_dto in _socket_client.hero_info_dto_list.Values)
                {
                    if (hero_info_dto._hero_id != _hero_id)
                    {
                        result.AddRange(Hub.game_world.GetBundleList(hero_info_dto));
                    }
                }
                return result;
            }
        }

        public RaidClient(NetSocketClient socket_client)
        {
            _socket_client = socket_client;
            _socket_client.proudnet_client.AttachProxy(_room_proxy);
            _socket_client.proudnet_client.AttachProxy(_proxy);
            _socket_client.proudnet_client.AttachStub(_room_stub);
            _socket_client.proudnet_client.AttachStub(_stub);

            _room_stub.NotifyJoinP2P = NotifyJoinP2P;
            _room_stub.NotifySetRoomToggle = NotifySetRoomToggle;
            _room_stub.NotifyLeaveRoom = NotifyLeaveRoom;
            _room_stub.NotifyLeaveRoom_Steam = NotifyLeaveRoom_Steam;
            _room_stub.NotifyExceedExpiredTime = NotifyExceedExpiredTime;
            // Both stubs route errors to this same handler, which leaves and returns to town.
            _room_stub.NotifyError = NotifyError;

            _stub.NotifyStartRaid = NotifyStartRaid;
            _stub.NotifyAccept = NotifyAccept;
            _stub.NotifyDecline = NotifyDecline;
            // Loading-complete, ready-game and next-area replies share one handler, which only
            // releases the waiting script on success.
            _stub.NotifyCompleteDataLoading = NotifyEndNet;
            _stub.NotifyEndRaid = NotifyEndRaid;
            _stub.NotifyReadyCount = NotifyReadyCount;
            _stub.NotifyExceedReadyCount = NotifyExceedReadyCount;
            _stub.NotifyRoomInfoDto = NotifyRoomInfoDto;
            _stub.NotifyError = NotifyError;
            _stub.NotifyStartCount = NotifyStartCount;
            _stub.NotifyStartRaidStage = NotifyStartRaidStage;
            _stub.PlayRaid = PlayRaid;
            _stub.NotifyRaidTimeout = NotifyRaidTimeout;
            _stub.NotifyGetOut = NotifyGetOut;
            _stub.NotifySendReadyGame = NotifyEndNet;
            _stub.NotifySendNextArea = NotifyEndNet;

            _hero_id = Hub.user._selected_hero._hero_id;
            _socket_client.ReadyConnect(EnterRoom);
        }

        // 게임 서버 접속 후 대기방으로 (방 입장 요청은 대기방 로딩 후 ReadyForNetGame)
        void EnterRoom()
        {
            // The hero dto is prepared before the scene change, so the later join request can read
            // it with GetHeroInfoDto.
            _socket_client.SetHeroInfoDto();
            if (_socket_client.GetMode() == NetMode.kArcade)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kArcadeRoom);
            }
            else
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.kRaidRoom);
            }
        }

        // 방의 스테이지 (번호로 들어온 방은 여기서 알게 된다)
        void SelectStage(int stage_data_id)
        {
            // Zero or negative ids are ignored, so a room without a stage keeps the hero's current
            // selection.
            if (stage_data_id <= 0)
            {
                return;
            }
            if (_socket_client.GetMode() == NetMode.kArcade)
            {
                Hub.user._selected_hero.SelectArcadeStage(stage_data_id);
            }
            else
            {
                Hub.user._selected_hero.SelectRaidStage(stage_data_id);
            }
        }

        // 방을 나와 마을로
        void LeaveToTown(string msg)
        {
            // Leaves first, then shows msg. GoToTown is the popup's close action.
            _socket_client.Leaved();
            NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), msg, Hub.game_world.GoToTown);
        }

        bool NotifyJoinP2P(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, HeroInfoDto hero_info_dto, RoomInfoDto room_info_dto)
        {
            if (error_code == SocketErrorCode.Success)
            {
                // Room info is stored before SelectStage reads its stage id and before the member
                // list changes.
                _socket_client.SetRoomInfoDto(room_info_dto);
                SelectStage(room_info_dto._stage_data_id);

                // AddHeroInfoDto reports whether a member was added. The field room info is
                // refreshed only in that case, while the refresh flag is raised either way.
                bool added_member = _socket_client.AddHeroInfoDto(hero_info_dto);

                if (added_member)
                {
                    _socket_client.field_client.SetRoomInfo();
                }
                _socket_client.is_room_info_refresh = true;
            }
            else if (error_code == SocketErrorCode.ERROR_EXCEED_JOIN_COUNT)
            {
                LeaveToTown(Hub.GetLang(GlobalText.kNoticeRoomFull));
            }
            else if (error_code == SocketErrorCode.ERROR_INVALID_P2P_GROUP_ID || error_code == SocketErrorCode.ERROR_INVALID_ROOM_NUMBER)
            {
                LeaveToTown(Hub.GetLang(GlobalText.kWarningNoRoom));
            }
            else
            {
                _socket_client.Leaved();
                LobbyClient.OpenError(error_code, Hub.game_world.GoToTown);
            }

            return true;
        }

        bool NotifySetRoomToggle(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            if (error_code == SocketErrorCode.Success)
            {
                if (_socket_client._on_room_toggle != null)
                {
                    _socket_client._on_room_toggle();
                }
            }
            else
            {
                // A failed toggle only shows the error, and the room is kept.
                LobbyClient.OpenError(error_code, null);
            }

            return true;
        }

        bool NotifyLeaveRoom(HostID remote, RmiContext rmiContext, long leave_hero_id, HostID super_peer_host_id, long super_peer_hero_id)
        {
            // The entity is fetched before remote_entitys.Remove, so its entity_id is still at
            // hand for the HUD and world cleanup below.
            BaseEntity entity = _socket_client.GetRemoteEntityByHeroID(leave_hero_id);

            _socket_client.remote_entitys.Remove(leave_hero_id);
            _socket_client.DelHeroInfoDto(leave_hero_id);
            _socket_client.RemoveRaidChatMuteHeroId(leave_hero_id);

            // Only another member's entity is freed. When leave_hero_id is the local hero, its
            // entity stays.
            if (entity != null && leave_hero_id != _hero_id)
            {
                Hub.in_game_hud.DeleteHudID(entity.entity_id);
                Hub.game_world.FreeBaseEntity(entity.entity_id);
            }

            // Super-peer state is updated from the notice in every case, but MakeSuperPeer runs
            // only while the last scene is the in-game scene.
            _socket_client.IsSuperPeer(super_peer_host_id, super_peer_hero_id);
            if (Hub.scene_mgr._last_scene == SceneIndex.kInGame)
            {
                _socket_client.MakeSuperPeer();
            }
            _socket_client.is_room_info_refresh = true;

            return true;
        }

        bool NotifyLeaveRoom_Steam(HostID remote, RmiContext rmiContext, ulong leave_hero_unique_id, HostID super_peer_host_id, ulong super_peer_unique_id)
        {
            long leave_hero_id = 0;
            long super_peer_hero_id = 0;
            // Unique ids are mapped to hero ids by scanning the members. An id that is not found
            // stays 0, so an unknown leaver becomes a leave of hero id 0. A single member can
            // match both ids.
            foreach (HeroInfoDto hero_info_dto in _socket_client.hero_info_dto_list.Values)
            {
                if (hero_info_dto._unique_id == leave_hero_unique_id)
                {
                    leave_hero_id = hero_info_dto._hero_id;
                }
                if (hero_info_dto._unique_id == super_peer_unique_id)
                {
                    super_peer_hero_id = hero_info_dto._hero_id;
                }
            }

            return NotifyLeaveRoom(remote, rmiContext, leave_hero_id, super_peer_host_id, super_peer_hero_id);
        }

        bool NotifyExceedExpiredTime(HostID remote, RmiContext rmiContext)
        {
            LeaveToTown(Hub.GetLang(GlobalText.kNoticeRoomTimeout));

            return true;
        }

        bool NotifyError(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            _socket_client.Leaved();
            LobbyClient.OpenError(error_code, Hub.game_world.GoToTown);

            return true;
        }

        // 방장이 시작 : 모두 준비 표시, 방장이 아니면 수락/거절
        bool NotifyStartRaid(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            // On failure only the error is shown. _on_start_raid and the accept prompt are
            // skipped.
            if (error_code != SocketErrorCode.Success)
            {
                LobbyClient.OpenError(error_code, null);
                return true;
            }

            if (_socket_client._on_start_raid != null)
            {
                _socket_client._on_start_raid();
            }

            // Members that are not the super peer reset their answer to kNone and are asked to
            // accept or decline. The super peer only gets _on_start_raid.
            if (_socket_client.is_super_peer == false)
            {
                _socket_client.suggest_raid_play = SuggestRaidPlay.kNone;
                GeneralPopup.Open(Hub.GetLang(GlobalText.kRaidStartAlarm), Hub.GetLang(GlobalText.kConfirm), Hub.GetLang(GlobalText.kCancel), RequestAccept, RequestDecline);
            }

            return true;
        }

        bool NotifyAccept(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, long hero_id)
        {
            // A failed accept or decline notice is dropped without any message.
            if (error_code == SocketErrorCode.Success && _socket_client._on_accept_raid != null)
            {
                _socket_client._on_accept_raid(hero_id);
            }

            return true;
        }

        bool NotifyDecline(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, long hero_id)
        {
            if (error_code == SocketErrorCode.Success && _socket_client._on_decline_raid != null)
            {
                _socket_client._on_decline_raid(hero_id);
            }

            return true;
        }

        bool NotifyReadyCount(HostID remote, RmiContext rmiContext, int ready_count)
        {
            // The denominator is the current member count. For example, 2 ready out of 4 dtos
            // shows the guide text followed by (2/4).
            ToastPopup.Open(string.Format("{0} ({1}/{2})", Hub.GetLang(GlobalText.kGuideRaidReady), ready_count, _socket_client.hero_info_dto_list.Count));

            return true;
        }

        bool NotifyExceedReadyCount(HostID remote, RmiContext rmiContext)
        {
            // Reuses the room timeout text and returns to town.
            LeaveToTown(Hub.GetLang(GlobalText.kNoticeRoomTimeout));

            return true;
        }

        bool NotifyRoomInfoDto(HostID remote, RmiContext rmiContext, RoomInfoDto room_info_dto)
        {
            _socket_client.SetRoomInfoDto(room_info_dto);
            _socket_client.is_room_info_refresh = true;

            return true;
        }

        bool NotifyStartCount(HostID remote, RmiContext rmiContext, int start_count)
        {
            // Counts 0, 1 and 2 each open the countdown again. A count of 3 or more does nothing.
            if (start_count < 3)
            {
                BattleCountDown.OpenArena();
            }

            return true;
        }

        // 모두 수락 : 레이드/아케이드 필드로
        bool NotifyStartRaidStage(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            if (error_code != SocketErrorCode.Success)
            {
                LobbyClient.OpenError(error_code, null);
                return true;
            }

            // The field stage comes from the hero's selection, set earlier by SelectStage or by
            // the lobby's EnterGameServer.
            if (_socket_client.GetMode() == NetMode.kArcade)
            {
                Hub.game_world.GoToArcadeField(Hub.user._selected_hero._arcade_stage_id);
            }
            else
            {
                Hub.game_world.GoToRaidField(Hub.user._selected_hero._raid_stage_id);
            }

            return true;
        }

        bool PlayRaid(HostID remote, RmiContext rmiContext, int remaining_expired_time)
        {
            // The remaining time is stored before the super-peer setup runs.
            _socket_client.SetRaidTimeoutExpiredTime(remaining_expired_time);
            _socket_client.MakeSuperPeer();

            return true;
        }

        bool NotifyRaidTimeout(HostID remote, RmiContext rmiContext)
        {
            // The battle flag is cleared before leaving, the same as in NotifyEndRaid.
            _socket_client.is_raid_battle = false;
            LeaveToTown(Hub.GetLang(GlobalText.kAlertRaidClose));

            return true;
        }

        bool NotifyGetOut(HostID remote, RmiContext rmiContext)
        {
            LeaveToTown(Hub.GetLang(GlobalText.kNoticeRaidServerout));

            return true;
        }

        // 로딩 완료/준비/다음 지역 : 모두 모이면 스크립트 진행
        bool NotifyEndNet(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            if (error_code == SocketErrorCode.Success)
            {
                ScriptController.OnEndNet();
            }
            else
            {
                LobbyClient.OpenError(error_code, Hub.game_world.GoToTown);
            }

            return true;
        }

        bool NotifyEndRaid(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, string reward_map, List<PlayerInfoDto> player_info_dto_list, bool is_clear)
        {
            // The battle flag is cleared even when the end reply failed. On failure, the enum
            // member name itself becomes the popup text.
            _socket_client.is_raid_battle = false;
            if (error_code != SocketErrorCode.Success)
            {
                LeaveToTown(error_code.ToString());
                return true;
            }

            Dictionary<string, RewardEntityData> entity_data = new Dictionary<string, RewardEntityData>();
            foreach (PlayerInfoDto player_info_dto in player_info_dto_list)
            {
                // Each player gets its id and contribution. Class, level and nickname are filled
                // only when the player is still in hero_info_dto_list; otherwise they keep their
                // default values.
                RewardEntityData data = new RewardEntityData();
                data._hero_id = player_info_dto._hero_id;
                data._contribution = player_info_dto._contribution;
                HeroInfoDto hero_info_dto;
                if (_socket_client.hero_info_dto_list.TryGetValue(player_info_dto._hero_id, out hero_info_dto))
                {
                    data._class_type = (int)Hub.data_mgr.GetHeroData(hero_info_dto._data_id).Class;
                    data._level = hero_info_dto._level;
                    data._nick_name = hero_info_dto._nickname;
                }
                // Entries are keyed by hero id as a string, so a repeated id overwrites the
                // earlier entry.
                entity_data[player_info_dto._hero_id.ToString()] = data;
            }
            _socket_client.SetRaidEntityData(entity_data);
            // A null or empty reward_map is replaced by "{}", so an empty reward dictionary is
            // stored.
            _socket_client.SetRaidRewardData(JsonConvert.DeserializeObject<Dictionary<string, Reward[]>>(string.IsNullOrEmpty(reward_map) ? "{}" : reward_map));

            // Arcade mode reports kArcadeMode, and every other mode reports kRaidMode.
            Hub.game_proxy.EndP2PGameMode(_socket_client.GetMode() == NetMode.kArcade ? NetSocketClient.kArcadeMode : NetSocketClient.kRaidMode,
                                          _socket_client.GetRoomInfoDto()._raid_stage_uid, Hub.game_world.ingame_battle_count);

            return true;
        }

        public void RequestJoin()
        {
            HeroInfoDto info = _socket_client.GetHeroInfoDto();

            // Reserve entry joins by the group id the lobby reply stored. Otherwise the request
            // carries the lobby menu and the selected stage.
            if (_socket_client.raid_enter_type == RaidEnterType.kReserveEnter)
            {
                _room_proxy.RequestJoinPrivateRoom(HostID.HostID_Server, RmiContext.SecureReliableSend, info, _socket_client.p2p_group_id);
            }
            else
            {
                _room_proxy.RequestJoinP2P(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.raid_lobby_menu, info, _socket_client.select_raid_stage);
            }
        }

        public void RequestJoin_Steam()
        {
            HeroInfoDto info = _socket_client.GetHeroInfoDto();

            // Reserve entry joins by group id, and create entry opens a room for the selected
            // stage. Random quick entry offers the whole local raid stage list. Any other type
            // quick-starts with only the selected stage, so stage 5 gives the list [5].
            switch (_socket_client.raid_enter_type)
            {
                case RaidEnterType.kReserveEnter:
                    _room_proxy.RequestEnterRoom_Steam(HostID.HostID_Server, RmiContext.SecureReliableSend, info, _socket_client.p2p_group_id);
                    break;
                case RaidEnterType.kCreateEnter:
                    _room_proxy.RequestCreateRoom_Steam(HostID.HostID_Server, RmiContext.SecureReliableSend, info, _socket_client.select_raid_stage);
                    break;
                case RaidEnterType.kRandomQuickEnter:
                    _room_proxy.RequestQuickStart_Steam(HostID.HostID_Server, RmiContext.SecureReliableSend, info, LocalData.GetRaidStageList());
                    break;
                default:
                    _room_proxy.RequestQuickStart_Steam(HostID.HostID_Server, RmiContext.SecureReliableSend, info, new List<int> { _socket_client.select_raid_stage });
                    break;
            }
        }

        public void RequestSetRoomToggle()
        {
            // This request and the raid requests below identify the room by the stored group id
            // and the caller by _hero_id.
            _room_proxy.RequestSetRoomToggle(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, _hero_id);
        }

        public void RequestStartRaid()
        {
            _proxy.RequestStartRaid(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, _hero_id);
        }

        void RequestAccept()
        {
            // The answer is recorded before sending. RequestAccept and RequestDecline are the two
            // popup buttons opened by NotifyStartRaid.
            _socket_client.suggest_raid_play = SuggestRaidPlay.kOk;
            _proxy.RequestAccept(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, _hero_id);
        }

        void RequestDecline()
        {
            _socket_client.suggest_raid_play = SuggestRaidPlay.kCancel;
            _proxy.RequestDecline(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, _hero_id);
        }

        public void CompleteDataLoading()
        {
            // Replies to this send and to the next two come back through NotifyEndNet.
            _proxy.CompleteDataLoading(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, _hero_id);
        }

        public void SendReadyGame()
        {
            _proxy.SendReadyGame(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, _hero_id);
        }

        public void SendNextArea()
        {
            _proxy.SendNextArea(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, _hero_id);
        }

        // 레이드/아케이드 끝 (방장이 보낸다): 기여도가 가장 큰 파티원이 MVP
        public void RequestEndRaid(bool is_clear)
        {
            // The values are copied into one list, which is both scanned for the MVP and sent.
            List<PlayerInfoDto> player_info_dto_list = new List<PlayerInfoDto>(_socket_client.player_info_dto_list.Values);
            PlayerInfoDto mvp = null;
            foreach (PlayerInfoDto player_info_dto in player_info_dto_list)
            {
                // Strict > keeps the first of equal top scores, so contributions 10, 30, 30 pick
                // the first 30. An empty list leaves mvp null, and 0 is sent.
                if (mvp == null || player_info_dto._contribution > mvp._contribution)
                {
                    mvp = player_info_dto;
                }
            }
            _proxy.RequestEndRaid(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, is_clear, _socket_client.GetRaidClearTime(),
                                  _socket_client.GetRoomInfoDto()._raid_stage_uid, mvp == null ? 0 : mvp._hero_id, player_info_dto_list);
        }

        public void SendPing()
        {
            // The ping names the super peer's hero id, not the local _hero_id.
            _proxy.PingCheck(HostID.HostID_Server, RmiContext.SecureReliableSend, _socket_client.p2p_group_id, _socket_client.super_hero_id);
        }
    }
}
