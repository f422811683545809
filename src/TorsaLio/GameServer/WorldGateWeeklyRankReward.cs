using System;

namespace TorsaLio.GameServer
{
    public class WorldGateWeeklyRankReward
    {
        /// <summary>
        /// ranking is int here, while WorldGateWeeklyRankingRecord uses Int64.
        /// </summary>
        public int ranking = 0; //몇 등
        public int clear_round = 0; //클리어한 라운드
        public Int64 clear_time = 0; //라운드 클리어 시간
        public Reward reward = null; //순위에 따른 보상
    }
}
