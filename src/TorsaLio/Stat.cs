/*
 * Holds one float per StatType in a flat array indexed by the enum's integer value, updated by
 * set, add, subtract and multiply calls and by whole-set copy and sum. Derived values combine a
 * base entry with a bonus entry as base times (1 + bonus). IsControlResist rolls a random value
 * against a resist entry. Static helpers map a type to its localised name and sort types into
 * percent, integer and float groups.
 */
using System;
using UnityEngine;

namespace TorsaLio
{
    public class Stat
    {
        /// <summary>
        /// Sized by StatType.Count, so Count must come after every real stat type and each stat
        /// value must be a valid index.
        /// </summary>
        private float[] _values = new float[(int)(StatType.Count)];

        /// <summary>
        /// A new Stat already starts at zero, so this matters only when an instance is reused.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < _values.Length; ++i)
            {
                _values[i] = 0.0f;
            }
        }

        public float Get(StatType type)
        {
            return _values[(int)type];
        }

        /// <summary>
        /// Bonus entries are fractions: a base of 1000 with a bonus of 0.25 gives 1250, and a bonus
        /// of -1 gives 0.
        /// </summary>
        public float GetMaxHp()
        {
            float result = _values[(int)StatType.kHpMax];
            result *= (1.0f + _values[(int)StatType.kHpMaxBonus]);
            return result;
        }

        public float GetMaxMp()
        {
            float result = _values[(int)StatType.kMpMax];
            result *= (1.0f + _values[(int)StatType.kMpMaxBonus]);
            return result;
        }

        public float GetMoveSpeed()
        {
            float result = _values[(int)StatType.kMoveSpeed];
            result *= (1.0f + _values[(int)StatType.kMoveSpeedBonus]);
            return result;
        }

        public void Set(StatType type, float value)
        {
            _values[(int)type] = value;
        }

        public void Add(StatType type, float value)
        {
            _values[(int)type] += value;
        }

        public void Del(StatType type, float value)
        {
            _values[(int)type] -= value;
        }

        public void Multiply(StatType type, float value)
        {
            _values[(int)type] *= value;
        }

        /// <summary>
        /// Both arrays have the same length because each is sized from StatType.Count; the values
        /// are copied rather than shared.
        /// </summary>
        public void CopyFrom(Stat stat)
        {
            Array.Copy(stat._values, _values, _values.Length);
        }

        /// <summary>
        /// Adds every entry, bonus entries included, so combining stats sums their bonuses rather
        /// than multiplying them.
        /// </summary>
        public void PlusStat(Stat stat)
        {
            for (int i = 0; i < _values.Length; ++i)
            {
                _values[i] += stat._values[i];
            }
        }

        /// <summary>
        /// Each formula adds a flat extra to the base and multiplies the result by one plus the
        /// percent and extra-bonus fractions. For kSumAttack, an attack of 100, kHpAdded 20,
        /// percent 0.1 and kHpAddedBonus 0.05 give 120 * 1.15 = 138. The attack and spell formulas
        /// use the Hp extras, while both defense formulas use the Mp extras. Unhandled formula
        /// types give 0.
        /// </summary>
        public float GetFormula(FormulaType type)
        {
            switch (type)
            {
                case FormulaType.kSumAttack:
                    return (_values[(int)StatType.kAttack] + _values[(int)StatType.kHpAdded]) * (1.0f + _values[(int)StatType.kAttackPercent] + _values[(int)StatType.kHpAddedBonus]);
                case FormulaType.kSumSpell:
                    return (_values[(int)StatType.kSpell] + _values[(int)StatType.kHpAdded]) * (1.0f + _values[(int)StatType.kSpellPercent] + _values[(int)StatType.kHpAddedBonus]);
                case FormulaType.kSumAttackDefense:
                    return (_values[(int)StatType.kAttackDefense] + _values[(int)StatType.kMpAdded]) * (1.0f + _values[(int)StatType.kAttackDefensePercent] + _values[(int)StatType.kMpAddedBonus]);
                case FormulaType.kSumSpellDefense:
                    return (_values[(int)StatType.kSpellDefense] + _values[(int)StatType.kMpAdded]) * (1.0f + _values[(int)StatType.kSpellDefensePercent] + _values[(int)StatType.kMpAddedBonus]);
            }
            return 0.0f;
        }

        public bool IsControlResist(StatType type)
        {
            // Unity's float Random.Range includes both ends. A stat of 0.3 therefore resists about
            // 30% of the time, while a roll of exactly 0 never resists and exactly 1 always
            // resists, whatever the stat.
            float value = UnityEngine.Random.Range(0.0f, 1.0f);

            if (value == 0.0f)
                return false;
            else if (value == 1.0f)
                return true;

            return _values[(int)type] > value;
        }

        /// <summary>
        /// Types without a case return an empty string.
        /// </summary>
        public static string Name(StatType type)
        {
            switch (type)
            {
                case StatType.kAttack:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatAttack);
                case StatType.kSpell:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatSpell);
                case StatType.kAttackDefense:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatAttackDefense);
                case StatType.kSpellDefense:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatSpellDefense);
                case StatType.kMoveSpeed:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatMoveSpeed);
                case StatType.kAttackPenetration:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatAttackPenetration);
                case StatType.kSpellPenetration:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatSpellPenetration);
                case StatType.kCriticalDamage:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatCriticalDamage);
                case StatType.kCriticalDefense:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatCriticalDefense);
                case StatType.kCriticalRate:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatCriticalRate);
                case StatType.kAdamancy:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatAdamancy);
                case StatType.kMaxDamageRate:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatMaxDamageRate);
                case StatType.kHpMax:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatHpMax);
                case StatType.kHpRegen:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatHpRegen);
                case StatType.kMpMax:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatMpMax);
                case StatType.kMpRegen:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatMpRegen);
                case StatType.kBurnResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatBurnResist);
                case StatType.kSilenceResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatSilenceResist);
                case StatType.kPoisonResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatPoisonResist);
                case StatType.kBleedingResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatBleedingResist);
                case StatType.kStunResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatStunResist);
                case StatType.kFrostbiteResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatFrostbiteResist);
                case StatType.kSlowResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatSlowResist);
                case StatType.kFearResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatFearResist);
                case StatType.kCaptiveResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatCaptiveResist);
                case StatType.kAttackPercent:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatAttackPercent);
                case StatType.kSpellPercent:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatSpellPercent);
                case StatType.kAttackDefensePercent:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatAttackDefensePercent);
                case StatType.kSpellDefensePercent:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatSpellDefensePercent);
                case StatType.kDamagePercent:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatDamagePercent);
                case StatType.kKnockbackResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatKnockbackResist);
                case StatType.kKnockdownResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatKnockdownResist);
                case StatType.kUpperResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatUpperResist);
                case StatType.kAirhitResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatAirhitResist);
                case StatType.kNormalKnockdownResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatNormalKnockdownResist);
                case StatType.kNormalUpperResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatNormalUpperResist);
                case StatType.kBehitResist:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatBehitResist);
                case StatType.kCoolingTimeReduce:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatCoolingTimeReduce);
                case StatType.kDamageDecreasePercent:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kStatDamageDecreasePercent);
                case StatType.kHPRegenHit:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kNewText02);
                case StatType.kMPRegenHit:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kNewText03);
                case StatType.kSkillMpUseRate:
                    return Hub.GetLang(ExcelSheetData.GlobalText.kNecessaryMP);
            }

            return "";
        }

        /// <summary>
        /// The three groups are separate lists, and some types fall in none of them, such as
        /// kAdamancy, kMaxDamageRate and kAttackPercent.
        /// </summary>
        public static bool IsPercentValue(StatType type)
        {
            switch (type)
            {
                case StatType.kAttackPenetration:
                case StatType.kSpellPenetration:
                case StatType.kCriticalDamage:
                case StatType.kCriticalDefense:
                case StatType.kCriticalRate:
                case StatType.kBurnResist:
                case StatType.kSilenceResist:
                case StatType.kPoisonResist:
                case StatType.kBleedingResist:
                case StatType.kStunResist:
                case StatType.kFrostbiteResist:
                case StatType.kSlowResist:
                case StatType.kFearResist:
                case StatType.kCaptiveResist:
                case StatType.kDamagePercent:
                case StatType.kCoolingTimeReduce:
                case StatType.kDamageDecreasePercent:
                case StatType.kSkillMpUseRate:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// These are the base stats and per-hit regen amounts.
        /// </summary>
        public static bool IsIntValue(StatType type)
        {
            switch (type)
            {
                case StatType.kAttack:
                case StatType.kSpell:
                case StatType.kAttackDefense:
                case StatType.kSpellDefense:
                case StatType.kHpMax:
                case StatType.kMpMax:
                case StatType.kHPRegenHit:
                case StatType.kMPRegenHit:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only move speed and the two regen rates are in this group.
        /// </summary>
        public static bool IsFloatValue(StatType type)
        {
            switch (type)
            {
                case StatType.kMoveSpeed:
                case StatType.kHpRegen:
                case StatType.kMpRegen:
                    return true;
            }

            return false;
        }
    }
}
