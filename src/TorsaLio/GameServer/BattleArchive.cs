/*
 * Records one finished battle from one side's view: when it happened, whether it was won, the
 * room, and a snapshot of both sides.
 */
using System;
using System.Collections.Generic;

using TorsaLio.UserData;


namespace TorsaLio.GameServer
{
    public class BattleArchive
    {
        public long battle_timestamp = 0;
        public bool is_win = false;
        public int room_id = 0; //방 고유번호
        public BattleHeroArchive battle_hero_archive = null;
        /// <summary>
        /// Snapshot of the other side, same shape as battle_hero_archive.
        /// </summary>
        public BattleHeroArchive opposite_battle_hero_archive = null;
    }

    public class BattleHeroArchive
    {
        public long hero_id = 0;
        public string nickname = null;
        public int level = 0;
        public int hero_data_id = 0;
        public int rank_level = 0;
        /// <summary>
        /// Null by default, like every other reference field in this class.
        /// </summary>
        public List<Int64> hero_id_list = null;
        public List<int> hero_data_id_list = null;
        public GuildEmblem guild_emblem = null; //길드 엠블렘
    }
}
