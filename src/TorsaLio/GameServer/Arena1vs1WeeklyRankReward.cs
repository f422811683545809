/*
 * Holds a weekly 1vs1 arena result: rank level, score, ranking and the reward attached to it.
 */
using System;

namespace TorsaLio.GameServer
{
    public class Arena1vs1WeeklyRankReward
    {
        public int rank_level = 0;
        public int score = 0;
        public Int64 ranking = 0; //순위
        public Reward reward = null; //순위에 따른 보상
    }
}
