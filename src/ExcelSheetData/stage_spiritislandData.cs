/*
 * Builds a stage record from 44 positional entries of a split row, using one running index.
 * Numeric entries are parsed and text entries are copied as they are. Compared with
 * stage_skyaltarData, this layout adds GroupLevel and ListID before Name, uses MonsterAutoLV in
 * place of MonsterLV and has no FloorNum, so every later index shifts.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class stage_spiritislandData
    {
        /// <summary>
        /// These arrays are created by the field initializers, and Load writes all of their slots.
        /// </summary>
        public string[] BundleName = new string[2];
        public string[] PrefabFile = new string[2];
        public int[] MonsterID = new int[5];
        public int[] MonsterAI = new int[5];
        public int[] MonsterAutoLV = new int[5];
        public int[] Immune = new int[8];
        public int[] Debuff = new int[7];

        public int ID;
        public int Release;
        public int GroupLevel;
        public int ListID;
        public string Name;
        public int EnergyCost;
        public float StageLV;
        public int NextID;
        public int Passive;
        public int PassiveRate;

        /// <summary>
        /// Throws IndexOutOfRangeException on a row shorter than 44 entries, and FormatException or
        /// OverflowException on a malformed numeric entry; entries after index 43 are ignored.
        /// </summary>
        public static stage_spiritislandData Load(string[] parts)
        {
            var i = 0;

            var data = new stage_spiritislandData
            {
                ID = int.Parse(parts[i++]),
                Release = int.Parse(parts[i++]),
            };

            // The row alternates bundle and prefab entries. Indexes 2 and 3 fill slot 0 of
            // BundleName and PrefabFile, and indexes 4 and 5 fill slot 1.
            data.BundleName[0] = (parts[i++]);
            data.PrefabFile[0] = (parts[i++]);
            data.BundleName[1] = (parts[i++]);
            data.PrefabFile[1] = (parts[i++]);
            // GroupLevel and ListID sit at indexes 6 and 7, which pushes Name to 8 and EnergyCost
            // to 9.
            data.GroupLevel = int.Parse(parts[i++]);
            data.ListID = int.Parse(parts[i++]);
            data.Name = (parts[i++]);
            data.EnergyCost = int.Parse(parts[i++]);
            // The five MonsterID values come from indexes 10 to 14. StageLV follows at 15, then
            // MonsterAI at 16 to 20 and MonsterAutoLV at 21 to 25.
            data.MonsterID[0] = int.Parse(parts[i++]);
            data.MonsterID[1] = int.Parse(parts[i++]);
            data.MonsterID[2] = int.Parse(parts[i++]);
            data.MonsterID[3] = int.Parse(parts[i++]);
            data.MonsterID[4] = int.Parse(parts[i++]);
            // The invariant culture makes '.' the decimal separator for StageLV regardless of the
            // device locale.
            data.StageLV = float.Parse(parts[i++], System.Globalization.CultureInfo.InvariantCulture);
            data.MonsterAI[0] = int.Parse(parts[i++]);
            data.MonsterAI[1] = int.Parse(parts[i++]);
            data.MonsterAI[2] = int.Parse(parts[i++]);
            data.MonsterAI[3] = int.Parse(parts[i++]);
            data.MonsterAI[4] = int.Parse(parts[i++]);
            data.MonsterAutoLV[0] = int.Parse(parts[i++]);
            data.MonsterAutoLV[1] = int.Parse(parts[i++]);
            data.MonsterAutoLV[2] = int.Parse(parts[i++]);
            data.MonsterAutoLV[3] = int.Parse(parts[i++]);
            data.MonsterAutoLV[4] = int.Parse(parts[i++]);
            data.NextID = int.Parse(parts[i++]);
            // NextID was read at index 26. Immune fills eight slots from 27 to 34, and Debuff
            // fills seven from 35 to 41.
            data.Immune[0] = int.Parse(parts[i++]);
            data.Immune[1] = int.Parse(parts[i++]);
            data.Immune[2] = int.Parse(parts[i++]);
            data.Immune[3] = int.Parse(parts[i++]);
            data.Immune[4] = int.Parse(parts[i++]);
            data.Immune[5] = int.Parse(parts[i++]);
            data.Immune[6] = int.Parse(parts[i++]);
            data.Immune[7] = int.Parse(parts[i++]);
            data.Debuff[0] = int.Parse(parts[i++]);
            data.Debuff[1] = int.Parse(parts[i++]);
            data.Debuff[2] = int.Parse(parts[i++]);
            data.Debuff[3] = int.Parse(parts[i++]);
            data.Debuff[4] = int.Parse(parts[i++]);
            data.Debuff[5] = int.Parse(parts[i++]);
            data.Debuff[6] = int.Parse(parts[i++]);
            // Passive and PassiveRate are the last two entries, at indexes 42 and 43.
            data.Passive = int.Parse(parts[i++]);
            data.PassiveRate = int.Parse(parts[i++]);

            return data;
        }
        
        
    }
}
