/*
 * Loads one split row of the HD abyss break stage sheet into a stage_abyssbreak_HDData, using the
 * same 44-column layout as stage_abyssbreakData. The object initializer sets only ID and Release.
 * Later cells are assigned one statement at a time from a shared running index, so reordering
 * those statements remaps the columns. Cells hold strings, integers, or a float for StageLV.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class stage_abyssbreak_HDData
    {
        //ID;Release;BundleName01;PrefabFile01;BundleName02;PrefabFile02;ChapterID;Name;EnergyCost;MonsterID01;MonsterID02;MonsterID03;MonsterID04;MonsterID05;StageLV;MonsterAI01;MonsterAI02;MonsterAI03;MonsterAI04;MonsterAI05;MonsterLV01;MonsterLV02;MonsterLV03;MonsterLV04;MonsterLV05;FloorNum;NextID;Immune01;Immune02;Immune03;Immune04;Immune05;Immune06;Immune07;Immune08;Debuff01;Debuff02;Debuff03;Debuff04;Debuff05;Debuff06;Debuff07;Passive;PassiveRate

        public int ID;
        public int Release;
        /// <summary>
        /// The sheet alternates bundle and prefab columns, so cells 2 and 3 fill slot 0 of both
        /// arrays and cells 4 and 5 fill slot 1.
        /// </summary>
        public string[] BundleName = new string[2];
        public string[] PrefabFile = new string[2];
        public int ChapterID;
        public string Name;
        public int EnergyCost;
        /// <summary>
        /// Index-aligned with MonsterAI and MonsterLV: the columns suffixed 01 to 05 map to indexes
        /// 0 to 4, so MonsterID03 (cell 11), MonsterAI03 (cell 17) and MonsterLV03 (cell 22) all
        /// sit at index 2.
        /// </summary>
        public int[] MonsterID = new int[5];
        /// <summary>
        /// A float from cell 14, unlike the integer MonsterLV entries.
        /// </summary>
        public float StageLV;
        public int[] MonsterAI = new int[5];
        public int[] MonsterLV = new int[5];
        public int FloorNum;
        public int NextID;
        /// <summary>
        /// Immune takes cells 27 to 34 and Debuff takes cells 35 to 41; these sizes must match the
        /// number of writes in Load.
        /// </summary>
        public int[] Immune = new int[8];
        public int[] Debuff = new int[7];
        public int Passive;
        public int PassiveRate;


        public static stage_abyssbreak_HDData Load(string[] parts)
        {
            int index = 0;

            stage_abyssbreak_HDData data = new stage_abyssbreak_HDData()
            {
                ID = int.Parse(parts[index++]),
                Release = int.Parse(parts[index++]),
            };

            data.BundleName[0] = parts[index++];
            data.PrefabFile[0] = parts[index++];
            data.BundleName[1] = parts[index++];
            data.PrefabFile[1] = parts[index++];
            data.ChapterID = int.Parse(parts[index++]);
            data.Name = parts[index++];
            data.EnergyCost = int.Parse(parts[index++]);

            data.MonsterID[0] = int.Parse(parts[index++]);
            data.MonsterID[1] = int.Parse(parts[index++]);
            data.MonsterID[2] = int.Parse(parts[index++]);
            data.MonsterID[3] = int.Parse(parts[index++]);
            data.MonsterID[4] = int.Parse(parts[index++]);
            // Parsed with the invariant culture, so 1.5 reads the same on any locale; its position
            // between the monster blocks keeps later cells aligned.
            data.StageLV = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture);
            data.MonsterAI[0] = int.Parse(parts[index++]);
            data.MonsterAI[1] = int.Parse(parts[index++]);
            data.MonsterAI[2] = int.Parse(parts[index++]);
            data.MonsterAI[3] = int.Parse(parts[index++]);
            data.MonsterAI[4] = int.Parse(parts[index++]);
            data.MonsterLV[0] = int.Parse(parts[index++]);
            data.MonsterLV[1] = int.Parse(parts[index++]);
            data.MonsterLV[2] = int.Parse(parts[index++]);
            data.MonsterLV[3] = int.Parse(parts[index++]);
            data.MonsterLV[4] = int.Parse(parts[index++]);
            data.FloorNum = int.Parse(parts[index++]);
            data.NextID = int.Parse(parts[index++]);
            data.Immune[0] = int.Parse(parts[index++]);
            data.Immune[1] = int.Parse(parts[index++]);
            data.Immune[2] = int.Parse(parts[index++]);
            data.Immune[3] = int.Parse(parts[index++]);
            data.Immune[4] = int.Parse(parts[index++]);
            data.Immune[5] = int.Parse(parts[index++]);
            data.Immune[6] = int.Parse(parts[index++]);
            data.Immune[7] = int.Parse(parts[index++]);
            data.Debuff[0] = int.Parse(parts[index++]);
            data.Debuff[1] = int.Parse(parts[index++]);
            data.Debuff[2] = int.Parse(parts[index++]);
            data.Debuff[3] = int.Parse(parts[index++]);
            data.Debuff[4] = int.Parse(parts[index++]);
            data.Debuff[5] = int.Parse(parts[index++]);
            data.Debuff[6] = int.Parse(parts[index++]);
            // Cells 42 and 43 end the row; any further cells are not read.
            data.Passive = int.Parse(parts[index++]);
            data.PassiveRate = int.Parse(parts[index++]);

            return data;
        }
    }
}
