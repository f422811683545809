/*
 * Gives the four abyss-break difficulty sheet row types one common shape by copying their bundle
 * names, chapter id and monster ids.
 */
namespace TorsaLio
{
    public class stage_abyssbreak_difficulty_level_data
    {
        public string[] BundleName = new string[2];
        public int ChapterID;
        public int[] MonsterID = new int[5];

        public stage_abyssbreak_difficulty_level_data(ExcelSheetData.stage_abyssbreakData data)
        {
            Set(data.BundleName, data.ChapterID, data.MonsterID);
        }

        public stage_abyssbreak_difficulty_level_data(ExcelSheetData.stage_abyssbreak_HDData data)
        {
            Set(data.BundleName, data.ChapterID, data.MonsterID);
        }

        public stage_abyssbreak_difficulty_level_data(ExcelSheetData.stage_abyssbreak_EXData data)
        {
            Set(data.BundleName, data.ChapterID, data.MonsterID);
        }

        public stage_abyssbreak_difficulty_level_data(ExcelSheetData.stage_abyssbreak_NMData data)
        {
            Set(data.BundleName, data.ChapterID, data.MonsterID);
        }

        private void Set(string[] bundle_name, int chapter_id, int[] monster_id)
        {
            // Copies element by element into the fixed arrays, so sources need at least 2 bundle
            // names and 5 monster ids. Extra entries are dropped, and shorter sources throw
            // IndexOutOfRangeException.
            for (int j = 0; j < BundleName.Length; j++) BundleName[j] = bundle_name[j];
            ChapterID = chapter_id;
            for (int j = 0; j < MonsterID.Length; j++) MonsterID[j] = monster_id[j];
        }
    }
}
