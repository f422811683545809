/*
 * One row of a weekly 3vs3 arena ranking list, carrying one hero's identity, level, score and win
 * count plus id lists for the team's heroes.
 */
using System;
using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    public class Arena3vs3WeeklyRanking
    {
        public Int64 hero_id = 0;
        public string nickname = null;
        public int level = 0;
        public int hero_data_id = 0;
        /// <summary>
        /// Null by default, so readers must check before iterating.
        /// </summary>
        public List<Int64> hero_id_list = null;
        public List<int> hero_data_id_list = null;
        public int score = 0;
        public int ranking = 0;
        public int rank_level = 0;
        public GuildEmblem guild_emblem = null; //길드 엠블렘
        public int win_count = 0; //승
    }
}
