/*
 * Bundles integer codes, a bool flag, two float parameters, a Vector2 and nested player, monster
 * and damage records that Marshaler serializes as one unit; the wire order comes from Marshaler,
 * not from this declaration.
 */
using UnityEngine;

namespace BMCommon
{
    public class ReliableDataDto
    {
        public bool _look_dir;

        public int _protocol_kind;
        public int _host;
        public int _skill_id;
        public int _option_id;
        public int _over_lap;
        public int _stat_type;
        public int _slot;
        public int _random;

        public float _param_0;
        public float _param_1;        
        public Vector2 _pos;

        public PlayerInfoDto _attacker_player_info_dto;
        public PlayerInfoDto _defender_player_info_dto;
        public MonsterInfoDto _monster_info_dto;
        public DamageInfoDto _damage_info_dto;
    }
}
