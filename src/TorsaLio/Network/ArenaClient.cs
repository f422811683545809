/*
 * Links the arena screens to the server's arena calls over ProudNet. The constructor attaches an
 * outgoing proxy and an incoming stub to the shared socket client, routes each server notification
 * to a handler here, and caches the user, hero and P2P group ids. When entry is triggered,
 * SendEnterArena either enters the rank arena field or creates or joins a friendly match,
 * depending on the socket client's arena and enter types. Handlers store arena, hero and reward
 * data on the socket client and drive the game world, and on an error code most of them open a
 * notice popup whose close callback depends on the mode.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;
using BMCommon;
using ExcelSheetData;
using JsonFx.Json;
using TorsaLio;
using TorsaLio.PelneRelChatData;
using TorsaLio.GameServer;

namespace TorsaLio.Network
{
    public class ArenaClient
    {
        /// <summary>
        /// Shared with the other clients; it holds the arena type, hero and arena data, remote
        /// entities and reward data that the handlers read and write.
        /// </summary>
        NetSocketClient _socket_client = null;

        long _user_id = 0;
        long _hero_id = 0;
        /// <summary>
        /// Starts as the socket client's group id and is replaced when a friendly match is created,
        /// so every later request targets the new group.
        /// </summary>
        HostID _p2p_group_id = HostID.HostID_None;
        /// <summary>
        /// Opened at most once: while it is non-null, later start counts open no second countdown,
        /// and nothing here resets it.
        /// </summary>
        private BattleCountDown _battle_countdown = null;

        /// <summary>
        /// The proxy carries outgoing requests to the server, and the stub dispatches incoming
        /// notifications to the handlers assigned below.
        /// </summary>
        ArenaC2S.Proxy _proxy = new ArenaC2S.Proxy();
        ArenaS2C.Stub _stub = new ArenaS2C.Stub();

        public ArenaClient(NetSocketClient socket_client)
        {
            _socket_client = socket_client;
            _socket_client.proudnet_client.AttachProxy(_proxy);
            _socket_client.proudnet_client.AttachStub(_stub);

            _stub.NotifyError = NotifyError;
            _stub.NotifyClientPing = NotifyClientPing;
            _stub.NotifyJoinP2P = NotifyJoinP2P;
            _stub.NotifyStartArena = NotifyStartArena;
            _stub.NotifyEndArena = NotifyEndArena;
            _stub.NotifyLeaveHeroId = NotifyLeaveHeroId;
            _stub.NotifyExceedExpiredTime = NotifyExceedExpiredTime;
            _stub.NotifyStartCount = NotifyStartCount;

            // 1vs1 추가 
            _stub.NotifyCreateFriendlyMatch = NotifyCreateFriendlyMatch;
            _stub.NotifyCancelFriendlyMatch = NotifyCancelFriendlyMatch;
            _stub.NotifyFriendlyMatchJoinP2P = NotifyFriendlyMatchJoinP2P;
            _stub.NotifyStartArena1vs1Stage = NotifyStartArena1vs1Stage;
            _stub.NotifyCompleteDataLoading = NotifyCompleteDataLoading;

            // The ids are captured once at construction, so this instance keeps using the hero
            // that was selected when it was created.
            _user_id = Hub.user._user_id;
            _hero_id = Hub.user._selected_hero._hero_id;
            // The weekly id is stored on the socket client because the join and create requests
            // read it from there.
            _socket_client.weekly_id = Hub.user._selected_hero._arena_weekly_id;
            _p2p_group_id = _socket_client.p2p_group_id;
            // Entry does not happen here directly: SendEnterArena is handed to the socket client's
            // ReadyConnect.
            _socket_client.ReadyConnect(SendEnterArena);
        }

        public void OnDestroyArena()
        {
        }
        
        void SendEnterArena()
        {
            // Hero info is refreshed first because the create and join requests below read it back
            // through GetHeroInfoDto.
            _socket_client.SetHeroInfoDto();
            // Rank goes straight to the arena field, a friendly match either creates a room or
            // joins one, and any other arena type does nothing.
            if (_socket_client.arena_type == ArenaType.Rank)
            {
                Hub.game_world.GoToPvPArenaField();
            }
            else if (_socket_client.arena_type == ArenaType.FriendlyMatch)
            {
                if (_socket_client.friendly_enter_type == FriendlyEnterType.kCreateEnter)
                {
                    RequestCreateFriendlyMatch();
                }
                else
                {
                    RequestFriendlyMatchJoinP2P();
                }
            }
        }

        /// <summary>
        /// A general server error always shows the popup with GoToArenaPvP as its close action,
        /// whatever the arena type.
        /// </summary>
        bool NotifyError(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                  LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )", Hub.game_world.GoToArenaPvP);

            return true;
        }

        bool NotifyClientPing(HostID remote, RmiContext rmiContext, long hero_id, int ping)
        {
            _socket_client.PingCheck(hero_id, ping);

            return true;
        }

        /// <summary>
        /// On success the arena info is stored. When the hero in the notice is not ours it is
        /// passed to SettingArenaInfo. Room info is refreshed only when AddHeroInfoDto reports that
        /// a member was added.
        /// </summary>
        bool NotifyJoinP2P(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, HeroInfoDto hero_info_dto, ArenaInfoDto arena_info_dto)
        {
            if (error_code == SocketErrorCode.Success)
            {
                _socket_client.SetArenaInfoDto(arena_info_dto);
                if (_hero_id != hero_info_dto._hero_id)
                {
                    _socket_client.SettingArenaInfo(hero_info_dto);
                }

                bool added_member = _socket_client.AddHeroInfoDto(hero_info_dto);

                if (added_member)
                {
                    _socket_client.field_client.SetRoomInfo();
                }
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )", Hub.game_world.GoToArenaPvP);
            }

            return true;
        }

        /// <summary>
        /// Success enables the skill buttons, ends direction mode, focuses the camera on our hero
        /// at speed 1 and starts the game. A failure shows a popup only in rank mode; in a friendly
        /// match it is ignored.
        /// </summary>
        bool NotifyStartArena(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            if (error_code == SocketErrorCode.Success)
            {
                Hub.game_world.visible_skill_btn = true;
                Hub.game_world.is_direction = false;
                Hub.game_world.camera_handler.FocusMoveSpeed(1f);
                Hub.game_world.camera_handler.FocusObject(Hub.game_world.hero_entity.gameObject);
                Hub.game_world.ArenaGameStart();
            }
            else if (_socket_client.arena_type == ArenaType.Rank)
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )", Hub.game_world.GoToArenaPvP);
            }
            
            return true;
        }

        /// <summary>
        /// The result string is JSON. When it is empty, the points and streak bonus stay 0 and the
        /// reward stays null. A draw is never a win: with is_draw true and win_hero_id equal to
        /// ours, the reward data is still stored with false.
        /// </summary>
        bool NotifyEndArena(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, bool is_draw, long win_hero_id, long lose_hero_id, string result_dto)
        {
            if (error_code == SocketErrorCode.Success)
            {
                int victory_point = 0;
                int win_streak_bonus = 0;
                TorsaLio.GameServer.Reward reward = null;

                if (!string.IsNullOrEmpty(result_dto))
                {
                    TorsaLio.GameServer.ResultMessage result_message = JsonReader.Deserialize<TorsaLio.GameServer.ResultMessage>(result_dto);
                    victory_point = result_message.victory_point;
                    win_streak_bonus = result_message.win_streak_bonus;
                    reward = result_message.reward;
                }

                if (!is_draw && win_hero_id == _hero_id)
                {
                    _socket_client.SetPlayerRewardData(true, victory_point, win_streak_bonus, reward);
                }
                else
                {
                    _socket_client.SetPlayerRewardData(false, victory_point, win_streak_bonus, reward);
                }

                // The skill event state is cleared before the P2P game mode ends, so no pending
                // skill input survives the match.
                Hub.game_world.active_skill_event = null;
                Hub.game_world.has_attack_event = false;
                Hub.game_world.visible_skill_btn = false;

                // The battle count passed here is the one set by SetIngameBattleCount inside
                // RequestEndArena.
                Hub.game_proxy.EndP2PGameMode(9 /* PVP 전장 */, _socket_client.GetArenaInfoDto()._arena_stage_uid, Hub.game_world.ingame_battle_count);
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )", Hub.game_world.GoToArenaPvP);
            }

            return true;
        }

        /// <summary>
        /// The leaving hero's entity is looked up first and enemy slot 0 is cleared even if no
        /// entity is found. A non-hero entity is marked dead and reported to OnRunningGame, and for
        /// any found entity the pet, HUD entry and entity are freed. The end request then names us
        /// as winner and the leaving hero as loser: always in rank mode, and in a friendly match
        /// only when the last scene is in-game.
        /// </summary>
        bool NotifyLeaveHeroId(HostID remote, RmiContext rmiContext, long leave_hero_id)
        {
            BaseEntity enemy = _socket_client.GetRemoteEntityByHeroID(leave_hero_id);

            Hub.game_world.enemy_entity[0] = null;

            if (_socket_client.remote_entitys.ContainsKey(leave_hero_id))
            {
                _socket_client.remote_entitys.Remove(leave_hero_id);
            }

            if (enemy != null)
            {
                if (enemy.category != EntityCategory.kHero)
                {
                    enemy.SetDie();
                    Hub.game_world.OnRunningGame(enemy.category);
                }

                if (Hub.game_world.FindEntity(enemy._pet_id) != null)
                {
                    Hub.game_world.FreeBaseEntity(enemy._pet_id);
                }

                Hub.in_game_hud.DeleteHudID(enemy.entity_id);
                Hub.game_world.FreeBaseEntity(enemy.entity_id);
            }

            if (_socket_client.arena_type == ArenaType.Rank)
            {
                RequestEndArena(false, _hero_id, leave_hero_id);
            }
            else if (_socket_client.arena_type == ArenaType.FriendlyMatch && Hub.scene_mgr._last_scene == SceneIndex.kInGame)
            {
                RequestEndArena(false, _hero_id, leave_hero_id);
            }

            return true;
        }

        /// <summary>
        /// Each branch shows the same timeout text; only the close action differs: rank goes to the
        /// arena screen, an in-game friendly match uses ErrorFriendlyMatching, and otherwise the
        /// socket client's matching-cancel callback runs.
        /// </summary>
        bool NotifyExceedExpiredTime(HostID remote, RmiContext rmiContext)
        {
            if (_socket_client.arena_type == ArenaType.Rank)
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      Hub.GetLang(GlobalText.kArenaMatchingTimeOut), Hub.game_world.GoToArenaPvP);
            }
            else if (Hub.scene_mgr._last_scene == SceneIndex.kInGame)
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      Hub.GetLang(GlobalText.kArenaMatchingTimeOut), Hub.game_world.ErrorFriendlyMatching);
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      Hub.GetLang(GlobalText.kArenaMatchingTimeOut), _socket_client._on_matching_cancel);
            }

            return true;
        }

        // 1vs1 접속 후 방장이 url 로 입장하는 경우 3,2,1 체크가 안되서
        bool NotifyStartCount(HostID remote, RmiContext rmiContext, int start_count)
        {
            // For example, a count of 3 does nothing, 2 opens the countdown, and a later 1 keeps
            // the one already open.
            if (start_count < 3)
            { 
                if (_battle_countdown == null)
                {
                    _battle_countdown = BattleCountDown.OpenArena();
                }
            }

            return true;
        }

        // 1vs1 추가 
        bool NotifyCreateFriendlyMatch(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, ArenaInfoDto arena_info_dto)
        {
            if (error_code == SocketErrorCode.Success)
            {
                _socket_client.SetArenaInfoDto(arena_info_dto);
                _p2p_group_id = arena_info_dto._p2p_group_id;

                bool added_member = _socket_client.AddHeroInfoDto(_socket_client.GetHeroInfoDto());

                if (added_member)
                {
                    _socket_client.field_client.SetRoomInfo();
                }

                if (_socket_client._on_ready_friendly_matching != null)
                {
                    _socket_client._on_ready_friendly_matching();
                }
                
                string log = string.Format("------------------ weekly_id:{0}, p2p_group_id:{1}, server_ip:{2}, server_port:{3}", 
                                           _socket_client.weekly_id, _p2p_group_id, _socket_client.server_ip, _socket_client.server_port);
                DebugUtil.CSLog(log);
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )", 
                                      _socket_client._on_matching_cancel);
            }

            return true;
        }

        /// <summary>
        /// Both outcomes end in CancelFriendlyMatching; on failure it runs only when the popup
        /// closes.
        /// </summary>
        bool NotifyCancelFriendlyMatch(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            if (error_code == SocketErrorCode.Success)
            {
                Hub.game_world.CancelFriendlyMatching();
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )",
                                      Hub.game_world.CancelFriendlyMatching);
            }

            return true;
        }

        /// <summary>
        /// Unlike NotifyJoinP2P, arena info is set from both our and the other hero's data, and
        /// only when a member was actually added. An invalid group id or too many joins post a
        /// local cancel message to guild chat and cancel matching without a popup.
        /// </summary>
        bool NotifyFriendlyMatchJoinP2P(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, HeroInfoDto hero_info_dto, ArenaInfoDto arena_info_dto)
        {
            if (error_code == SocketErrorCode.Success)
            {
                _socket_client.SetArenaInfoDto(arena_info_dto);

                bool added_member = _socket_client.AddHeroInfoDto(hero_info_dto);

                if (added_member)
                {
                    if (_hero_id != hero_info_dto._hero_id)
                    {
                        _socket_client.SettingArenaInfo(_socket_client.GetHeroInfoDto(), hero_info_dto);
                    }

                    _socket_client.field_client.SetRoomInfo();
                }
            }
            else if (error_code == SocketErrorCode.ERROR_INVALID_P2P_GROUP_ID || error_code == SocketErrorCode.ERROR_EXCEED_JOIN_COUNT)
            {
                PelneRelChatting.instance.GuildFriendMatchCancelLocalMessage(_socket_client.msg_id,
                                                                          _socket_client.msg_hero_id,
                                                                          _socket_client.msg_nickname);
                Hub.game_world.CancelFriendlyMatching();
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )",
                                      _socket_client._on_matching_cancel);
            }

            return true;
        }

        // 1vs1 추가 
        bool NotifyStartArena1vs1Stage(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            if (error_code == SocketErrorCode.Success)
            {
                Hub.game_world.is_goto_guild = true;
                if (_socket_client._on_matching != null)
                {
                    _socket_client._on_matching();
                }
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )",
                                      _socket_client._on_matching_cancel);
            }

            return true;
        }

        /// <summary>
        /// Only failure is handled; a successful loading answer needs no action here.
        /// </summary>
        bool NotifyCompleteDataLoading(HostID remote, RmiContext rmiContext, SocketErrorCode error_code)
        {
            if (error_code != SocketErrorCode.Success)
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )",
                                      Hub.game_world.ErrorFriendlyMatching);
            }

            return true;
        }

        public void SendPing()
        {
            _proxy.RequestPingCheck(HostID.HostID_Server, RmiContext.SecureReliableSend, _p2p_group_id, _hero_id);
        }

        /// <summary>
        /// The join request carries our hero info and the weekly id along with the cached group id.
        /// </summary>
        public void RequestJoinP2P()
        {
            HeroInfoDto info = _socket_client.GetHeroInfoDto();

            _proxy.RequestJoinP2P(HostID.HostID_Server, RmiContext.SecureReliableSend, _p2p_group_id, info, _socket_client.weekly_id);
        }

        /// <summary>
        /// The battle count is set before sending because NotifyEndArena later passes
        /// Hub.game_world.ingame_battle_count to EndP2PGameMode. The arena type is sent along so
        /// the server gets the mode.
        /// </summary>
        public void RequestEndArena(bool is_draw, long win_hero_id, long lose_hero_id)
        {
            string arena_stage_uid = _socket_client.GetArenaInfoDto()._arena_stage_uid;

            Hub.game_world.SetIngameBattleCount();

            _proxy.RequestEndArena(HostID.HostID_Server, RmiContext.SecureReliableSend, _p2p_group_id, arena_stage_uid, is_draw, win_hero_id, lose_hero_id, _socket_client.arena_type);
        }

        // 이 판의 결과로 끝낸다: 이기면 내가, 지면 상대가 승자
        public void RequestEndArena(bool is_win)
        {
            long enemy_hero_id = _socket_client.matching_info_dto._hero_id;
            RequestEndArena(false, is_win ? _hero_id : enemy_hero_id, is_win ? enemy_hero_id : _hero_id);
        }

        public void RequestLeaveArena()
        {
            _proxy.RequestLeaveArena(HostID.HostID_Server, RmiContext.SecureReliableSend, _p2p_group_id, _hero_id);
        }

        // 1vs1 추가 
        public void RequestCreateFriendlyMatch()
        {
            HeroInfoDto info = _socket_client.GetHeroInfoDto();
            // The guild id comes from the selected hero's guild info, so a creating hero needs
            // that info set.
            long guild_id = Hub.user._selected_hero._my_guild_info.guild_id;

            _proxy.RequestCreateFriendlyMatch(HostID.HostID_Server, RmiContext.SecureReliableSend, info, _socket_client.weekly_id, guild_id);
        }

        public void RequestCancelFriendlyMatch()
        {
            _proxy.RequestCancelFriendlyMatch(HostID.HostID_Server, RmiContext.SecureReliableSend, _p2p_group_id);
        }

        public void RequestFriendlyMatchJoinP2P()
        {
            HeroInfoDto info = _socket_client.GetHeroInfoDto();

            _proxy.RequestFriendlyMatchJoinP2P(HostID.HostID_Server, RmiContext.SecureReliableSend, _p2p_group_id, info, _socket_client.weekly_id);
        }

        /// <summary>
        /// The server's answer arrives in NotifyCompleteDataLoading, which reacts only to failure
        /// codes.
        /// </summary>
        public void CompleteDataLoading()
        {
            _proxy.CompleteDataLoading(HostID.HostID_Server, RmiContext.SecureReliableSend, _p2p_group_id, _hero_id);
        }

        /// <summary>
        /// Shows the result stored by NotifyEndArena: rank mode displays win, victory points,
        /// streak bonus and reward, and any other mode only the win flag.
        /// </summary>
        public void OpenArenaStageClearPopup()
        {
            PlayerRewardData player_reward_data = _socket_client.GetPlayerRewardData();
            if (_socket_client.arena_type == ArenaType.Rank)
            {
                StageClearPopup.OpenArenaPvP(player_reward_data._is_win, player_reward_data._victory_point, player_reward_data._win_streak_bonus, player_reward_data._reward);
            }
            else
            {
                StageClearPopup.OpenArenaFriendly(player_reward_data._is_win);
            }
        }
    }
}
