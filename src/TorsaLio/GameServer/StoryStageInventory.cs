using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    public class StoryStageInventory
    {
        public int opened_difficulty_level = 0; // 진행중 시련의 난이도        
        public int playing_difficulty_level = 0; //이번 턴에 진행중인 시련

        /// <summary>
        /// No initializer, so both per-difficulty lists are null until set.
        /// </summary>
        public List<int> last_opened_stage_data_id_list; // 각각의 난이도별로 마지막으로 갱신한 스테이지 링크
        public List<int> last_play_stage_data_id_list; // 각각의 난이도별로 마지막으로 갱신한 스테이지 링크

        public List<StoryStage> story_stage_list = null; //난이도별 정보        
    }
}
