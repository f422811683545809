using System;

namespace TorsaLio.GameServer
{
    // 랭킹 결과
    public class WorldGateWeeklyRankingRecord
    {
        /// <summary>
        /// Highest and latest results are kept as separate round and time pairs. rank_level is
        /// marked unused.
        /// </summary>
        public Int64 ranking = 0; //몇 등?
        public int rank_level = 0; //몇 등급? 미사용
        public int highest_clear_round = 0; //최고 클리어 라운드
        public Int64 highest_clear_time = 0; // 최고 클리어 시간
        public int latest_clear_round = 0; // 최근 클리어 라운드
        public Int64 latest_clear_time = 0; // 최근 클리어 시간
    }
}
