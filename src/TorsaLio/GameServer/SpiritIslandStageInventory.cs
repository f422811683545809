using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    public class SpiritIslandStageInventory
    {
        /// <summary>
        /// group_level defaults to 0, and the stage list starts null.
        /// </summary>
        public int group_level = 0;
        public List<SpiritIslandStage> spirit_island_stage_list = null; // 진행중 정령의 섬 스테이지 정보 리스트
    }
}
