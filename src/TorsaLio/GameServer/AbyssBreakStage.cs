using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Progress in one abyss break chapter. Both id lists start null, not empty, so check before
    /// iterating.
    /// </summary>
    public class AbyssBreakStage
    {
        public int chapter_data_id = 0; //현재 진행중인 챕터
        public List<int> challenge_stage_data_id_list = null; //도전한 챕터의 스테이지 리스트
        public List<int> clear_stage_data_id_list = null; //클리어한 챕터의 스테이지 리스트
    }
}
