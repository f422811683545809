/*
 * Tracks one story chapter's stage clear states and clear counts for each difficulty. Server stage
 * records are merged in so that a stage's state only ever rises. The selected hero's playing
 * difficulty picks which list is read.
 */
using System.Collections.Generic;

namespace TorsaLio
{
    namespace UserData
    {
        public class Chapter
        {
            public ExcelSheetData.stage_story_chapterData _chapter_data;
            public List<int>                    _s_clear_count;
            // 서버에게 주어지는 스테이지 정보의 배열 순서를 알맞게 정렬한다.
            public List<List<StageClearState>>   _stage_state;
            public GameServer.AbyssBreakStage    _abyss_break_state;

            /// <summary>
            /// Returns the index of the first kOpen stage at the selected hero's difficulty. When
            /// no stage is open it returns the last index, and an empty list yields -1.
            /// </summary>
            public int GetLastWorldStage()
            {
                for(int i = 0; i < _stage_state[Hub.user._selected_hero._playing_difficulty_level].Count; i++)
                {
                    if (_stage_state[Hub.user._selected_hero._playing_difficulty_level][i] == StageClearState.kOpen)
                        return i;
                }
                return _stage_state[Hub.user._selected_hero._playing_difficulty_level].Count - 1;
            }

            public void Set_Stage_State(GameServer.StoryStage storystage, int playing_difficulty_level)
            {
                // The slot comes from the table ID's last two digits; for example, ID 10203 gives
                // 3 - 1 = index 2.
                var array_index =
                    Hub.data_mgr.GetStoryStageData(storystage.data_id, playing_difficulty_level).ID % 100 - 1;
                // States are compared as ints, so a repeated or lower report is neither stored nor
                // counted again.
                if ((int)_stage_state[playing_difficulty_level][array_index] <
                    (int)Utill.StageClearLevelToStageClearState(storystage.clear_level_list[playing_difficulty_level]))
                {
                    _stage_state[playing_difficulty_level][array_index] =
                        Utill.StageClearLevelToStageClearState(storystage.clear_level_list[playing_difficulty_level]);
                    if ((int)storystage.clear_level_list[playing_difficulty_level] == 0)
                        _s_clear_count[playing_difficulty_level]++;
                }
            }
        } // Chapter
    } // UserData
} // TorsaLio
