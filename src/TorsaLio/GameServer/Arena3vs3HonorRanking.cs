using System;
using System.Collections.Generic;


namespace TorsaLio.GameServer
{
    // 명예의 전당(본섭 주간3vs3Ranking)
    public class Arena3vs3HonorRanking
    {
        public Int64 hero_id = 0;// 영웅 ID
        public string nickname = null; // 닉네임
        public int level = 0; // 레벨
        public int hero_data_id = 0; // Data
        /// <summary>
        /// Goes with hero_data_id_list below. Both start null.
        /// </summary>
        public List<Int64> hero_id_list = null; // 영웅ID 리스트
        public List<int> hero_data_id_list = null; // Data 리스트
        public int champion_count = 0; // 우승 횟수
        /// <summary>
        /// ranking is int here, unlike the Int64 ranking in the 1vs1 classes, so converting between
        /// them needs a cast.
        /// </summary>
        public int ranking = 0;
        public GuildEmblem guild_emblem = null; //길드 엠블렘
    }
}
