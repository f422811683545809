/*
 * Reads one split row of the monster_monorith sheet into a monster_monorithData, taking 11 cells
 * in header order through a running index.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class monster_monorithData
    {
        //ID;MarkType;AreaEffect;MarkSet;MarkTarget;MarkTime;SkillTrigger01;SkillIndex01;SkillTrigger02;SkillIndex02;DisappearTrigger

        public int ID;
        public int MarkType;
        public string AreaEffect;
        public int MarkSet;
        public int MarkTarget;
        public int MarkTime;
        /// <summary>
        /// Two-slot arrays filled after the initializer; the sheet interleaves them, so cells 6 and
        /// 7 give trigger and index for slot 0, and cells 8 and 9 for slot 1.
        /// </summary>
        public int[] SkillTrigger = new int[2];
        public int[] SkillIndex = new int[2];
        public int DisappearTrigger;

        public static monster_monorithData Load(string[] parts)
        {
            int index = 0;

            monster_monorithData data = new monster_monorithData()
            {
                ID = int.Parse(parts[index++]),
                MarkType = int.Parse(parts[index++]),
                AreaEffect = parts[index++],
                MarkSet = int.Parse(parts[index++]),
                MarkTarget = int.Parse(parts[index++]),
                MarkTime = int.Parse(parts[index++]),
            };

            // The arrays already exist from the field initializers, so Load writes into them
            // instead of allocating; DisappearTrigger then takes cell 10.
            data.SkillTrigger[0] = int.Parse(parts[index++]);
            data.SkillIndex[0] = int.Parse(parts[index++]);
            data.SkillTrigger[1] = int.Parse(parts[index++]);
            data.SkillIndex[1] = int.Parse(parts[index++]);
            data.DisappearTrigger = int.Parse(parts[index++]);

            return data;
        }
    }
}
