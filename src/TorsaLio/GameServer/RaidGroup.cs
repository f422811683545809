/*
 * Raid schedule entry: data id, actual and planned start and end times, and a sort order.
 */
using System;

namespace TorsaLio.GameServer
{
    public class RaidGroup
    {
        public int raid_data_id = 0;
        public Int64 raid_start_time = 0;
        public Int64 raid_end_time = 0;
        public Int64 raid_plan_start_time = 0;
        public Int64 raid_plan_end_time = 0;
        public int order_idx = 0;
    }
}
