/*
 * Plain data holders for match and raid rewards, with public fields and no logic: one player's
 * win, points, streak bonus and reward; one participant's hero, class, level, contribution and
 * nickname; and, for a raid, string-keyed participant data and reward arrays.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;
using TorsaLio.GameServer;
using TorsaLio.Network;

namespace TorsaLio.Network
{
    public class PlayerRewardData
    {
        public bool _is_win;
        public int _victory_point;
        public int _win_streak_bonus;
        public Reward _reward;
    }  

    public class RewardEntityData
    {
        public long _hero_id;
        public int _class_type;
        public int _level;
        public float _contribution;
        public string _nick_name;
    }

    public class RaidRewardData
    {
        public Dictionary<string, RewardEntityData> _entity_data;
        public Dictionary<string, Reward[]> _reward_map;
    }
  
}
