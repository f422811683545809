/*
 * Maps an eight-entry split row onto a dungeon list record. DungeonID, Release, ListType and
 * StartDungeonStageID are parsed as ints, and ListFile, Name, DungeonStart and DungeonEnd are kept
 * as raw text.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class stage_spiritisland_listData
    {
        public int DungeonID;
        public int Release;
        public string ListFile;
        public int ListType;
        public string Name;
        public string DungeonStart;
        public string DungeonEnd;
        public int StartDungeonStageID;

        public static stage_spiritisland_listData Load(string[] parts)
        {
            var i = 0;

            // Initializer members run in written order, so StartDungeonStageID reads index 7. A
            // shorter row throws IndexOutOfRangeException.
            var data = new stage_spiritisland_listData
            {
                DungeonID = int.Parse(parts[i++]),
                Release = int.Parse(parts[i++]),
                ListFile = (parts[i++]),
                ListType = int.Parse(parts[i++]),
                Name = (parts[i++]),
                DungeonStart = (parts[i++]),
                DungeonEnd = (parts[i++]),
                StartDungeonStageID = int.Parse(parts[i++]),
            };

            return data;
        }
        
        
    }
}
