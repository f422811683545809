using System;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Mission schedule. Start, end and reset times are Int64.
    /// </summary>
    public class MissionGroup
    {
        public int group_id = 0; // 미션 그룹 번호
        public Int64 event_start = 0; //미션 이벤트 시작 시간
        public Int64 event_end = 0; //미션 이벤트 종료 시간
        public Int64 reset_time = 0; //미션 보상 초기화 시간
        public int order_idx = 0; //정렬 번호
    }
}
