/*
 * Gives the four story-stage difficulty sheet row types one common shape. Each constructor passes
 * its row's columns to Set.
 */
namespace TorsaLio
{
    public class stage_story_stage_difficulty_level_data
    {
        public int ID;
        public string[] BundleName = new string[2];
        public int ChapterID;
        public int[] MonsterID = new int[5];
        public float StageLV;
        public int[] MonsterAI = new int[5];
        public int[] MonsterLV = new int[5];
        public int EnergyCost;

        public stage_story_stage_difficulty_level_data(ExcelSheetData.stage_storyData data)
        {
            Set(data.ID, data.BundleName, data.ChapterID, data.MonsterID, data.StageLV, data.MonsterAI, data.MonsterLV, data.EnergyCost);
        }

        public stage_story_stage_difficulty_level_data(ExcelSheetData.stage_story_HDData data)
        {
            Set(data.ID, data.BundleName, data.ChapterID, data.MonsterID, data.StageLV, data.MonsterAI, data.MonsterLV, data.EnergyCost);
        }

        public stage_story_stage_difficulty_level_data(ExcelSheetData.stage_story_EXData data)
        {
            Set(data.ID, data.BundleName, data.ChapterID, data.MonsterID, data.StageLV, data.MonsterAI, data.MonsterLV, data.EnergyCost);
        }

        public stage_story_stage_difficulty_level_data(ExcelSheetData.stage_story_NMData data)
        {
            Set(data.ID, data.BundleName, data.ChapterID, data.MonsterID, data.StageLV, data.MonsterAI, data.MonsterLV, data.EnergyCost);
        }

        private void Set(int id, string[] bundle_name, int chapter_id, int[] monster_id, float stage_lv, int[] monster_ai, int[] monster_lv, int energy_cost)
        {
            ID = id;
            // Bundle names and monster ids are copied into fixed arrays of 2 and 5. Shorter source
            // arrays throw IndexOutOfRangeException, and extra entries are dropped.
            for (int j = 0; j < BundleName.Length; j++) BundleName[j] = bundle_name[j];
            ChapterID = chapter_id;
            for (int j = 0; j < MonsterID.Length; j++) MonsterID[j] = monster_id[j];
            StageLV = stage_lv;
            // The monster AI and level arrays are assigned by reference, which replaces the
            // 5-element initializers. Their length is whatever the row holds, and they are the
            // same array objects as the sheet row's, so a write through either is visible in both.
            MonsterAI = monster_ai;
            MonsterLV = monster_lv;
            EnergyCost = energy_cost;
        }
    }
}
