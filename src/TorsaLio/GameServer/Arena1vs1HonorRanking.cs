using System;

namespace TorsaLio.GameServer
{
    //명예의 전당에 들어가는 정보
    public class Arena1vs1HonorRanking
    {
        /// <summary>
        /// Hall of fame row. ranking is Int64 here, and guild_emblem starts null, so check it
        /// before reading its fields.
        /// </summary>
        public Int64 ranking = 0; //몇 등?
        public Int64 hero_id = 0; //hero id
        public string nickname = null; //닉네임
        public int hero_data_id = 0; //Data
        public int level = 0; //레벨
        public int champion_count = 0; //우승 횟수
        public GuildEmblem guild_emblem = null; //길드 엠블렘
    }
}
