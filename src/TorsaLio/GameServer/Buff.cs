using System;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Buff end time as Int64. Compare it only against times of the same unit.
    /// </summary>
    public class Buff
    {
        public int buff_id = 0; // 버프 데이터 아이디
        public Int64 buff_end_time = 0; // 버프 종료 시간
    }
}
