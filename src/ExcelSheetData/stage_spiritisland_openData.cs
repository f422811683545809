/*
 * Reads a two-entry row: index 0 becomes OpenGroupID and index 1 becomes StageID, both parsed with
 * int.Parse.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class stage_spiritisland_openData
    {
        public int OpenGroupID;
        public int StageID;

        public static stage_spiritisland_openData Load(string[] parts)
        {
            var i = 0;

            var data = new stage_spiritisland_openData
            {
                OpenGroupID = int.Parse(parts[i++]),
                StageID = int.Parse(parts[i++]),              };

            return data;
        }
    }
}
