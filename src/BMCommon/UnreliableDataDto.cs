/*
 * Bundles a player or monster snapshot with 2D positions, facing flag, animation name and protocol
 * kind; the constructor leaves references null and vectors at zero.
 */
using UnityEngine;

namespace BMCommon
{
    public class UnreliableDataDto
    {
        public PlayerInfoDto _player_info_dto;
        public MonsterInfoDto _monster_info_dto;

        public Vector2 _target_position;
        public Vector2 _dir;
        public Vector2 _current_position;
        public bool _look_dir;
        public string _animation_name;
        public int _protocol_kind;

        public UnreliableDataDto()
        {

        }
    }
}
