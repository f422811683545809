using System;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Arcade schedule. The actual and planned start and end times are kept separately, all as
    /// Int64.
    /// </summary>
    public class ArcadeGroup
    {
        public int arcade_data_id = 0; // 아케이드 해당 데이터 아이디
        public Int64 arcade_start_time = 0; // 아케이드 시작 시간
        public Int64 arcade_end_time = 0; // 아케이드 종료 시간
        public Int64 arcade_plan_start_time = 0; // 아케이드 예정 시작 시간
        public Int64 arcade_plan_end_time = 0; // 아케이드 예정 종료 시간
        public int order_idx = 0; // 정렬 번호
    }
}
