/*
 * Runs field peer-to-peer traffic for a party over ProudNet: the constructor attaches the FieldC2C
 * proxy and stub to the socket client's connection and binds the three stub handlers. SetRoomInfo
 * must run after room data arrives to record the P2P group and map each hero id to an entity;
 * until a group is set, FrameMove sends nothing. Outgoing move, skill and chat messages go to the
 * whole group, and incoming ones act on the mapped entity, with move and skill skipping the local
 * hero.
 */
using UnityEngine;
using Nettention.Proud;
using BMCommon;
using ExcelSheetData;

namespace TorsaLio.Network
{
    // 필드 P2P : 파티원 캐릭터, 이동/스킬 동기화, 간단 채팅 (P2P 그룹으로 보내고 그룹에서 받는다)
    public class FieldClient
    {
        NetSocketClient _socket_client = null;

        long _hero_id = 0;
        HostID _p2p_group_id = HostID.HostID_None;
        float _send_move_time;
        Vector2 _last_position;

        FieldC2C.Proxy _proxy = new FieldC2C.Proxy();
        FieldC2C.Stub _stub = new FieldC2C.Stub();

        public FieldClient(NetSocketClient socket_client)
        {
            _socket_client = socket_client;
            _socket_client.proudnet_client.AttachProxy(_proxy);
            _socket_client.proudnet_client.AttachStub(_stub);

            _stub.HeroMove = HeroMove;
            _stub.HeroSkill = HeroSkill;
            _stub.SimpleChatting = SimpleChatting;

            // Read once here, so a later change of the selected hero is not seen by this instance.
            _hero_id = Hub.user._selected_hero._hero_id;
        }

        // 방 정보가 바뀌면 : P2P 그룹, 파티원 캐릭터 (내 캐릭터, 아레나 상대, 레이드/아케이드 파티원)
        public void SetRoomInfo()
        {
            _p2p_group_id = _socket_client.p2p_group_id;

            BaseEntity hero_entity = Hub.game_world.hero_entity;
            if (hero_entity == null)
            {
                return;
            }

            // Hero ids already mapped are skipped, so repeated calls only add newcomers.
            foreach (HeroInfoDto hero_info_dto in _socket_client.hero_info_dto_list.Values)
            {
                if (_socket_client.remote_entitys.ContainsKey(hero_info_dto._hero_id))
                {
                    continue;
                }

                BaseEntity entity;
                // The local hero maps to its own entity; in arena the other hero maps to the first
                // enemy entity; in other modes a new entity is made at the local hero's position
                // and switched to remote control.
                if (hero_info_dto._hero_id == _hero_id)
                {
                    entity = hero_entity;
                }
                else if (_socket_client.GetMode() == NetMode.kArena)
                {
                    entity = Hub.game_world.enemy_entity[0];
                }
                else
                {
                    entity = Hub.game_world.MakeEntity(hero_info_dto._data_id, hero_entity.position);
                    entity.behavior_tree.SetRemoteControlNode();
                }

                if (entity != null)
                {
                    // A null entity, such as an empty arena enemy slot, leaves the id unmapped, so
                    // a later call tries it again.
                    _socket_client.remote_entitys.Add(hero_info_dto._hero_id, entity);
                }
            }
        }

        // 내 캐릭터 이동을 kPredictionTime 마다 (또는 움직임이 바뀌면) 보낸다
        public void FrameMove()
        {
            BaseEntity entity = Hub.game_world.hero_entity;
            PlayerInfoDto player_info_dto = _socket_client.GetPlayerInfoDto();
            if (entity == null || player_info_dto == null || _p2p_group_id == HostID.HostID_None)
            {
                return;
            }

            // A send happens when the timer has run out or the position changed since the last
            // send; a hero standing still sends once every kPredictionTime, while a moving hero
            // sends every frame.
            _send_move_time -= Time.deltaTime;
            if (_send_move_time > 0f && entity.position == _last_position)
            {
                return;
            }
            _send_move_time = NetSocketClient.kPredictionTime;
            _last_position = entity.position;

            // The predicted position is where the hero would be after kPredictionTime at its
            // current heading, and facing is sent as 1 for right and -1 for left.
            Vector2 prediction_pos = entity.position + entity.heading * NetSocketClient.kPredictionTime;
            _proxy.HeroMove(_p2p_group_id, RmiContext.SecureReliableSend, player_info_dto, entity.position, entity.heading, prediction_pos,
                            entity.IsRight() ? 1f : -1f, entity.last_animation_name);
        }

        public void SendHeroSkill(PlayerInfoDto player_info_dto, int skill_id, int skill_slot, Vector2 current_pos, bool look_dir, int random_value)
        {
            if (player_info_dto != null)
            {
                _proxy.HeroSkill(_p2p_group_id, RmiContext.SecureReliableSend, player_info_dto, skill_id, skill_slot, current_pos, look_dir, random_value);
            }
        }

        public void SendSimpleChatting(PlayerInfoDto player_info_dto, int index)
        {
            if (player_info_dto != null)
            {
                _proxy.SimpleChatting(_p2p_group_id, RmiContext.SecureReliableSend, player_info_dto, index);
            }
        }

        // 그룹으로 보낸 것은 나에게도 오므로 내 캐릭터는 건너뛴다
        BaseEntity GetOtherEntity(PlayerInfoDto player_info_dto)
        {
            if (player_info_dto._hero_id == _hero_id)
            {
                return null;
            }
            return _socket_client.GetRemoteEntityByHeroID(player_info_dto._hero_id);
        }

        bool HeroMove(HostID remote, RmiContext rmiContext, PlayerInfoDto player_info_dto, Vector2 current_pos, Vector2 dir, Vector2 prediction_pos, float look_dir, string animation_name)
        {
            BaseEntity entity = GetOtherEntity(player_info_dto);
            if (entity != null)
            {
                // The remote entity is steered toward the predicted position rather than snapped
                // to current_pos, and the received player info is stored.
                entity.remote_target_position = prediction_pos;
                entity.remote_heading = dir;
                entity.LookDir(look_dir > 0f);
                _socket_client.SetPlayerInfoDto(player_info_dto);
            }

            // Every handler returns true on every path.
            return true;
        }

        bool HeroSkill(HostID remote, RmiContext rmiContext, PlayerInfoDto player_info_dto, int skill_id, int skill_slot, Vector2 current_pos, bool look_dir, int random_value)
        {
            BaseEntity entity = GetOtherEntity(player_info_dto);
            if (entity == null)
            {
                return true;
            }

            // Only a skill whose data ID matches is started; an unknown skill_id is ignored.
            foreach (SkillState skill in entity.skills)
            {
                if (skill != null && skill._skill_data != null && skill._skill_data.ID == skill_id)
                {
                    // UnityEngine.Random is seeded with the sent value so any random draws the
                    // skill makes start from that seed, and the entity is moved to the sender's
                    // position and facing before the skill starts.
                    Random.InitState(random_value);
                    entity.position = current_pos;
                    entity.LookDir(look_dir);
                    entity.SetActiveSkill(skill);
                    break;
                }
            }

            return true;
        }

        bool SimpleChatting(HostID remote, RmiContext rmiContext, PlayerInfoDto player_info_dto, int index)
        {
            // Chat from a muted hero id is dropped; this handler does not skip the local hero, so
            // a message echoed back by the group shows over the local entity once SetRoomInfo has
            // mapped it.
            if (_socket_client.IsRaidChatMuteHeroId(player_info_dto._hero_id))
            {
                return true;
            }

            BaseEntity entity = _socket_client.GetRemoteEntityByHeroID(player_info_dto._hero_id);
            if (entity != null)
            {
                // index is an offset from kRoomChat01 in GlobalText, so it must stay within the
                // range of room chat texts.
                Hub.in_game_hud.PlaySpeechBalloon(entity.entity_id, Hub.GetLang(GlobalText.kRoomChat01 + index));
            }

            return true;
        }
    }
}
