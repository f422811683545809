/*
 * Converts one split row of the skill sheet into a skillData record of damage, cost, casting,
 * targeting and projectile settings. Load reads 32 cells left to right with a running index that
 * follows the header comment, so any reordering of fields or columns shifts every later value.
 * Fractional cells use float.Parse with the invariant culture, whole-number cells use int.Parse,
 * and type cells become enums through unchecked casts.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class skillData
    {
        //ID;Class;SkillType;AttackType;AttackTypeParam;AttackDamageAdd;AttackDamagePercent;SpellDamageAdd;SpellDamagePercent;BnHitCount;PVP1Bonus;PVP3Bonus;OptionID01;OptionID02;CoolingTime;MpUse;HitSucessPoint;AggroType;AggroParam;CastingType;CastingTime;Immortal;SkillShape;AttackTargetType;ObjectTime;Trajectory;RangeMin;RangeMax;ProjectileSpeed;PenetrationNum;Ydepth;SkillMove

        public int ID;
        /// <summary>
        /// Class, SkillType and AttackType come from cells 1 to 3 as enum casts; an integer outside
        /// the enum still loads.
        /// </summary>
        public ClassType Class;
        public SkillType SkillType;
        public AttackType AttackType;
        /// <summary>
        /// AttackTypeParam and AttackDamageAdd (cells 4 and 5) must be whole numbers, while
        /// AttackDamagePercent in cell 6 may be fractional; the spell pair follows the same
        /// int-then-float pattern in cells 7 and 8.
        /// </summary>
        public int AttackTypeParam;
        public int AttackDamageAdd;
        public float AttackDamagePercent;
        public int SpellDamageAdd;
        public float SpellDamagePercent;
        public int BnHitCount;
        public float PVP1Bonus;
        public float PVP3Bonus;
        /// <summary>
        /// Two option IDs from cells 12 and 13, written into this two-slot array in place.
        /// </summary>
        public int[] OptionID = new int[2];
        public float CoolingTime;
        public int MpUse;
        public float HitSucessPoint;
        /// <summary>
        /// Cells 17 to 23 hold AggroType, AggroParam, CastingType and CastingTime, then Immortal,
        /// SkillShape and AttackTargetType as three enum casts in a row.
        /// </summary>
        public AggroType AggroType;
        public float AggroParam;
        public CastingType CastingType;
        public float CastingTime;
        public ImmortalType Immortal;
        public SkillShapeType SkillShape;
        public TargetType AttackTargetType;
        public float ObjectTime;
        public int Trajectory;
        /// <summary>
        /// RangeMin and RangeMax are cells 26 and 27; Load does not check that the minimum is below
        /// the maximum.
        /// </summary>
        public float RangeMin;
        public float RangeMax;
        public float ProjectileSpeed;
        public int PenetrationNum;
        public float Ydepth;
        public float SkillMove;

        /// <summary>
        /// Needs at least 32 cells; SkillMove in cell 31 is the last one read.
        /// </summary>
        public static skillData Load(string[] parts)
        {
            int index = 0;

            return new skillData()
            {
                ID = int.Parse(parts[index++]),
                Class = (ClassType)int.Parse(parts[index++]),
                SkillType = (SkillType)int.Parse(parts[index++]),
                AttackType = (AttackType)int.Parse(parts[index++]),
				AttackTypeParam = int.Parse(parts[index++]),
				AttackDamageAdd = int.Parse(parts[index++]),
                AttackDamagePercent = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                SpellDamageAdd = int.Parse(parts[index++]),
                SpellDamagePercent = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                BnHitCount = int.Parse(parts[index++]),
                PVP1Bonus = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                PVP3Bonus = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                OptionID = { [0] = int.Parse(parts[index++]), [1] = int.Parse(parts[index++]) },
                CoolingTime = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                MpUse = int.Parse(parts[index++]),
                HitSucessPoint = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                AggroType = (AggroType)int.Parse(parts[index++]),
                AggroParam = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                CastingType = (CastingType)int.Parse(parts[index++]),
                CastingTime = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                Immortal = (ImmortalType)int.Parse(parts[index++]),
                SkillShape = (SkillShapeType)int.Parse(parts[index++]),
                AttackTargetType = (TargetType)int.Parse(parts[index++]),
                ObjectTime = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                Trajectory = int.Parse(parts[index++]),
                RangeMin = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                RangeMax = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                ProjectileSpeed = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                PenetrationNum = int.Parse(parts[index++]),
                Ydepth = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                SkillMove = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
            };
        }
    }
}
