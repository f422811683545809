/*
 * Parses one split row of the option list sheet into an option_listData, reading 22 cells in
 * header order through one running index. Integer cells go through int.Parse, fractional ones
 * through float.Parse with the invariant culture. Type cells are integer casts into enums and are
 * not range-checked.
 */
using UnityEngine;
using ExcelSheetData;

namespace ExcelSheetData
{
    public class option_listData
    {
        //ID;Balance;SkillType;Overlap;OverlapCode;TargetType;ApplyTarget;ReceiveTarget;Chance;HoldingTime;CoolingTime;ConditionHP;ConditionMP;EffectType;OptionType;OptionTypeParam01;OptionTypeParam02;PVPBonusParam01;PVPBonusParam02;BuffType;Description;Name

        public int ID;
        public float Balance;
        public SkillType SkillType;
        public int Overlap;
        public int OverlapCode;
        public TargetType TargetType;
        public int ApplyTarget;
        public int ReceiveTarget;
        public int Chance;
        /// <summary>
        /// HoldingTime, CoolingTime, ConditionHP and ConditionMP are cells 9 to 12 and accept
        /// decimals written with a dot.
        /// </summary>
        public float HoldingTime;
        public float CoolingTime;
        public float ConditionHP;
        public float ConditionMP;
        public EffectType EffectType;
        public int OptionType;
        /// <summary>
        /// Both pairs are two-slot float arrays filled in place by Load: OptionTypeParam from cells
        /// 15 and 16, PVPBonusParam from cells 17 and 18.
        /// </summary>
        public float[] OptionTypeParam = new float[2];
        public float[] PVPBonusParam = new float[2];
        /// <summary>
        /// The BuffType column is cast to AggroType, so its integer must follow that enum's
        /// numbering.
        /// </summary>
        public AggroType BuffType;
        /// <summary>
        /// The two text cells come last (20 and 21) and are stored verbatim; a row with fewer than
        /// 22 cells throws when Name is read.
        /// </summary>
        public string Description;
        public string Name;

        public static option_listData Load(string[] parts)
        {
            int index = 0;

            return new option_listData()
            {
                ID = int.Parse(parts[index++]),
                Balance = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                SkillType = (SkillType)int.Parse(parts[index++]),
                Overlap = int.Parse(parts[index++]),
                OverlapCode = int.Parse(parts[index++]),
                TargetType = (TargetType)int.Parse(parts[index++]),
                ApplyTarget = int.Parse(parts[index++]),
                ReceiveTarget = int.Parse(parts[index++]),
                Chance = int.Parse(parts[index++]),
                HoldingTime = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                CoolingTime = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                ConditionHP = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                ConditionMP = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                EffectType = (EffectType)int.Parse(parts[index++]),
                OptionType = int.Parse(parts[index++]),
                OptionTypeParam = { [0] = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture), [1] = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture) },
                PVPBonusParam = { [0] = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture), [1] = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture) },
                BuffType = (AggroType)int.Parse(parts[index++]),
                Description = parts[index++],
                Name = parts[index++],
            };
        }
    }
}
