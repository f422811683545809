/*
 * Parses one split row of the monster level sheet into a monster_LVData stat block, reading 17
 * cells in header order with a running index.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class monster_LVData
    {
        //ID;Level;HpMax;Attack;Spell;AttackDefense;SpellDefense;HpRegen;AttackPenetration;SpellPenetration;CriticalDamage;CriticalDefense;CriticalRate;AllResist;Adamancy;Balance;AggroResearch

        public int ID;
        /// <summary>
        /// Cells 0 to 7, ID through HpRegen, are integers; a decimal such as 12.5 in any of them
        /// makes int.Parse throw FormatException.
        /// </summary>
        public int Level;
        public int HpMax;
        public int Attack;
        public int Spell;
        public int AttackDefense;
        public int SpellDefense;
        public int HpRegen;
        /// <summary>
        /// Cells 8 to 14, AttackPenetration through Adamancy, are fractional and parsed with the
        /// invariant culture, so 0.15 reads the same under any locale.
        /// </summary>
        public float AttackPenetration;
        public float SpellPenetration;
        public float CriticalDamage;
        public float CriticalDefense;
        public float CriticalRate;
        public float AllResist;
        public float Adamancy;
        /// <summary>
        /// Balance and AggroResearch, cells 15 and 16, return to integer parsing.
        /// </summary>
        public int Balance;
        public int AggroResearch;

        /// <summary>
        /// Needs at least 17 cells; anything after cell 16 is not read.
        /// </summary>
        public static monster_LVData Load(string[] parts)
        {
            int index = 0;

            return new monster_LVData()
            {
                ID = int.Parse(parts[index++]),
                Level = int.Parse(parts[index++]),
                HpMax = int.Parse(parts[index++]),
                Attack = int.Parse(parts[index++]),
                Spell = int.Parse(parts[index++]),
                AttackDefense = int.Parse(parts[index++]),
                SpellDefense = int.Parse(parts[index++]),
                HpRegen = int.Parse(parts[index++]),
                AttackPenetration = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                SpellPenetration = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                CriticalDamage = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                CriticalDefense = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                CriticalRate = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                AllResist = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                Adamancy = float.Parse(parts[index++], System.Globalization.CultureInfo.InvariantCulture),
                Balance = int.Parse(parts[index++]),
                AggroResearch = int.Parse(parts[index++])
            };
        }
    }
}
