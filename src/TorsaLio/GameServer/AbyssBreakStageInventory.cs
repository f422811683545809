using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    // 어비스파티
    public class AbyssBreakStageInventory
    {
        /// <summary>
        /// Starts null, not empty, so check it before iterating the chapters.
        /// </summary>
        public List<AbyssBreakStage> abyss_break_list = null; //오픈된 챕터들의 도전한 스테이지 리스트
    }
}
