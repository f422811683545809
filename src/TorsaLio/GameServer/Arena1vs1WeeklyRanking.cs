using System;


namespace TorsaLio.GameServer
{
    public class Arena1vs1WeeklyRanking
    {
        /// <summary>
        /// Stored as Int64, the same type as the sorted-set index it is taken from.
        /// </summary>
        public Int64 ranking = 0; //zset index
        public Int64 hero_id = 0; //hero id
        public string nickname = null; //nickname
         public int hero_data_id = 0;
        public int level = 0; //level
        public int score = 0; //점수
        public int rank_level = 0; //몇 등급?
        /// <summary>
        /// guild_emblem starts null, so check it before reading its fields.
        /// </summary>
        public GuildEmblem guild_emblem = null; //길드 엠블렘
        public int win_count = 0; //승
    }
}
