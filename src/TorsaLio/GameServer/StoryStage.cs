using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    public class StoryStage
    {
        public int data_id = 0; //일단 난이도에 관계없이 하나의 클리어 보상을 이용할 예정이니까 동일 스테이지의 같은 보상을 해금한 것으로 간주하기로
        /// <summary>
        /// clear_level_list starts null.
        /// </summary>
        public List<StageClearLevel> clear_level_list = null;
    }
}
