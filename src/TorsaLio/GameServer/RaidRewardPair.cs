/*
 * Holds a host id list beside a reward list; both default to null.
 */
using TorsaLio.UserData;
using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    public class RaidRewardPair
    {
        public List<long> host_id_list = null;
        public List<Reward> reward_list = null;
    }
}
