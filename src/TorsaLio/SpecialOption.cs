/*
 * Works out skill damage power and turns option table rows into stat effects or instant actions.
 * GetValue starts from a skill's flat and percentage damage, scales the percentage by the game
 * mode's PvP bonus, then applies its attack type's multiplier (charge time, hero combo count or
 * defender accumulation). The first GetOptionType overload maps an option id to a tracker line, a
 * stat type and two parameters, and GetStatusOption adds those results to a Stat for passive
 * status options. The second overload runs the one-shot effect when a tracked option fires, and
 * returns false when a condition is blocked. Every method reads the world, hero and data manager
 * through Hub.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
    /// <summary>
    /// Has no state; every member is static.
    /// </summary>
    public class SpecialOption
    {
        /// <summary>
        /// Results go out through the ref parameters, so the caller's existing values remain
        /// wherever a path does not assign them. defender is read only for its accumulation count.
        /// </summary>
        public static void GetValue(SkillState skill, Stat stat, ref float attack_power, ref float spell_power, ref int power_attribute, ref ExcelSheetData.SkillType skill_type, BaseEntity defender = null)
        {
            ExcelSheetData.skillData skillData = skill._skill_data;
            // Returning here leaves every ref output unchanged, skill_type included.
            if (skill._skill_data == null)
            {
                return;
            }
            // The combo count always comes from Hub's hero entity, whoever owns the skill, and
            // only the kCombo case uses it.
            int hit_combo_count = Hub.game_world.hero_entity.hit_combo_count;
            // With no defender the count is 0, so kAccumulate then multiplies by exactly 1.
            int enemy = ((defender == null) ? 0 : defender.sign_accumulation_count);
            skill_type = skill._skill_data.SkillType;
            // num and num2 are the multipliers applied to the summed attack and spell stats below.
            float num = skillData.AttackDamagePercent;
            float num2 = skillData.SpellDamagePercent;
            // Real-time PvP and arena AI share PVP1Bonus, 3vs3 arena uses PVP3Bonus, and other
            // modes keep the table percentages. Example: AttackDamagePercent 1.5 with PVP1Bonus
            // 0.8 gives num 1.2.
            if (Hub.game_world.game_mode == GameMode.kRealTimePvP || Hub.game_world.game_mode == GameMode.kArenaAI)
            {
                num *= skillData.PVP1Bonus;
                num2 *= skillData.PVP1Bonus;
            }
            else if (Hub.game_world.game_mode == GameMode.kArena3vs3)
            {
                num *= skillData.PVP3Bonus;
                num2 *= skillData.PVP3Bonus;
            }
            // An AttackType with no case here leaves attack_power and spell_power unchanged.
            switch (skillData.AttackType)
            {
                // kNone zeroes both powers and leaves power_attribute unchanged.
                case ExcelSheetData.AttackType.kNone:
                    attack_power = 0f;
                    spell_power = 0f;
                    break;
                case ExcelSheetData.AttackType.kNormal:
                    // Boss skills scale both powers from the larger of summed attack and summed
                    // spell. power_attribute records which one won: 0 for attack, ties included
                    // because the equality test checks attack first, and 1 for spell. Example:
                    // attack 300 and spell 500 give num3 500 and power_attribute 1.
                    if (skillData.SkillType == ExcelSheetData.SkillType.kBoss)
                    {
                        float formula7 = stat.GetFormula(FormulaType.kSumAttack);
                        float formula8 = stat.GetFormula(FormulaType.kSumSpell);
                        float num3 = Mathf.Max(formula7, formula8);
                        if (formula7 == num3)
                        {
                            power_attribute = 0;
                        }
                        else
                        {
                            power_attribute = 1;
                        }
                        attack_power = skillData.AttackDamageAdd + num * num3;
                        spell_power = skillData.SpellDamageAdd + num2 * num3;
                    }
                    else
                    {
                        // Non-boss normal skills scale each power from its own stat and do not
                        // touch power_attribute.
                        attack_power = skillData.AttackDamageAdd + num * stat.GetFormula(FormulaType.kSumAttack);
                        spell_power = skillData.SpellDamageAdd + num2 * stat.GetFormula(FormulaType.kSumSpell);
                    }
                    break;
                case ExcelSheetData.AttackType.kCharge:
                    // Charge skills multiply the base power by 1 + elapsed_time * AttackTypeParam.
                    // Example: base 100, elapsed 2 and param 0.25 give 100 * 1.5 = 150.
                    attack_power = (skillData.AttackDamageAdd + num * stat.GetFormula(FormulaType.kSumAttack)) * (1f + skill._elapsed_time * skillData.AttackTypeParam);
                    spell_power = (skillData.SpellDamageAdd + num2 * stat.GetFormula(FormulaType.kSumSpell)) * (1f + skill._elapsed_time * skillData.AttackTypeParam);
                    break;
                case ExcelSheetData.AttackType.kCombo:
                    // Combo skills grow linearly with the hero's hit combo. Example: combo 4 and
                    // param 0.1 multiply the base power by 1.4.
                    attack_power = (skillData.AttackDamageAdd + num * stat.GetFormula(FormulaType.kSumAttack)) * (1f + (float)hit_combo_count * skillData.AttackTypeParam);
                    spell_power = (skillData.SpellDamageAdd + num2 * stat.GetFormula(FormulaType.kSumSpell)) * (1f + (float)hit_combo_count * skillData.AttackTypeParam);
                    break;
                case ExcelSheetData.AttackType.kAccumulate:
                    // Accumulate skills grow with the defender's accumulated sign count, using the
                    // same linear form as charge and combo.
                    attack_power = (skillData.AttackDamageAdd + num * stat.GetFormula(FormulaType.kSumAttack)) * (1f + (float)enemy * skillData.AttackTypeParam);
                    spell_power = (skillData.SpellDamageAdd + num2 * stat.GetFormula(FormulaType.kSumSpell)) * (1f + (float)enemy * skillData.AttackTypeParam);
                    break;
            }
        }

        /// <summary>
        /// Returns true for every input and reads neither argument.
        /// </summary>
        public static bool IsApplyType(ExcelSheetData.option_listData option_list_data, SkillState skill_state)
        {
            return true;
        }

        /// <summary>
        /// Looks up the entity and the option row, and starts every output at kNone or at the row's
        /// first two parameters. The switch then sets the stat type and overrides parameters for
        /// some types. Option types without a case keep both tracker_line and stat_type at kNone.
        /// </summary>
        public static void GetOptionType(int entity_id, Stat status_stat, int option_id, out TrackerLine tracker_line, out StatType stat_type, out float param_0, out float param_1)
        {
            BaseEntity baseEntity = Hub.game_world.FindEntity(entity_id);
            ExcelSheetData.option_listData optionListData = Hub.data_mgr.GetOptionListData(option_id);
            tracker_line = TrackerLine.kNone;
            stat_type = StatType.kNone;
            // These defaults pass the table values through unless a case below replaces them.
            param_0 = optionListData.OptionTypeParam[0];
            param_1 = optionListData.OptionTypeParam[1];
            switch (optionListData.OptionType)
            {
                // 1010 goes to the condition tracker line and sets no stat type.
                case 1010:
                    tracker_line = TrackerLine.kCondition;
                    break;
                case 1030:
                    stat_type = StatType.kSuperarmor;
                    // 1030 and 1040 replace the table parameter with the fixed values 2 and 3.
                    param_0 = 2f;
                    break;
                case 1040:
                    stat_type = StatType.kUntouchable;
                    param_0 = 3f;
                    break;
                case 1050:
                    // The first parameter is a 1-based index into consecutive StatType values
                    // starting at 49, and the real value moves from param_1 to param_0. Example:
                    // param_0 3 gives (StatType)51. The float-to-int cast truncates toward zero.
                    stat_type = (StatType)(49 + (int)(param_0 - 1f));
                    param_0 = param_1;
                    break;
                case 1060:
                    // Same layout as 1050 but based at 58. Example: param_0 1 gives (StatType)58.
                    stat_type = (StatType)(58 + (int)(param_0 - 1f));
                    param_0 = param_1;
                    break;
                case 1080:
                    stat_type = StatType.kEnergyShieldRate;
                    break;
                case 1090:
                    stat_type = StatType.kDamageReflection;
                    break;
                case 1100:
                    stat_type = StatType.kMoveSpeedRate;
                    break;
                case 1110:
                    stat_type = StatType.kDamagePercent;
                    break;
                case 1111:
                    stat_type = StatType.kDamageDecreasePercent;
                    break;
                case 1112:
                    stat_type = StatType.kAttackDamagePercent;
                    break;
                case 1113:
                    stat_type = StatType.kAttackDamageDecreasePercent;
                    break;
                case 1114:
                    stat_type = StatType.kSpellDamagePercent;
                    break;
                case 1115:
                    stat_type = StatType.kSpellDamageDecreasePercent;
                    break;
                case 1120:
                    stat_type = StatType.kAllResist;
                    break;
                case 1130:
                    {
                        // Besides reporting kCooltimeLength, this case changes the entity's skill
                        // cooldowns at once, so calling the overload has a side effect. It does
                        // nothing more when no entity is found.
                        stat_type = StatType.kCooltimeLength;
                        if (!(baseEntity != null))
                        {
                            break;
                        }
                        int receiveTarget = optionListData.ReceiveTarget;
                        // ReceiveTarget -1 applies the first parameter to every slot that holds
                        // skill data.
                        if (receiveTarget == -1)
                        {
                            for (int j = 0; j < baseEntity.skills.Length; j++)
                            {
                                if (baseEntity.skills[j] != null && baseEntity.skills[j]._skill_data != null)
                                {
                                    baseEntity.skills[j].CoolingTimeControl(optionListData.OptionTypeParam[0]);
                                }
                            }
                            break;
                        }
                        for (int i = 0; i < baseEntity.skills.Length; i++)
                        {
                            // Targets 5, 7 and 8 match nothing. Target 6 affects only slot 5,
                            // chosen by position. Any other value is compared with each skill's
                            // data ID.
                            if (baseEntity.skills[i] != null && baseEntity.skills[i]._skill_data != null && receiveTarget != 7 && receiveTarget != 8 && receiveTarget != 5)
                            {
                                if (receiveTarget == 6)
                                {
                                    // The outer condition has already checked that slot 5 is
                                    // non-null when i is 5.
                                    if (i == 5 && baseEntity.skills[5]._skill_data != null)
                                    {
                                        baseEntity.skills[5].CoolingTimeControl(optionListData.OptionTypeParam[0]);
                                    }
                                }
                                else if (baseEntity.skills[i]._skill_data.ID == receiveTarget)
                                {
                                    baseEntity.skills[i].CoolingTimeControl(optionListData.OptionTypeParam[0]);
                                }
                            }
                        }
                        break;
                    }
                case 1140:
                    stat_type = StatType.kCooltimeSpeed;
                    break;
                case 2010:
                    stat_type = StatType.kAttack;
                    break;
                case 2020:
                    stat_type = StatType.kAttackPercent;
                    break;
                case 2030:
                    stat_type = StatType.kSpell;
                    break;
                case 2040:
                    stat_type = StatType.kSpellPercent;
                    break;
                case 2050:
                    stat_type = StatType.kAttackDefense;
                    break;
                case 2060:
                    stat_type = StatType.kAttackDefensePercent;
                    break;
                case 2070:
                    stat_type = StatType.kSpellDefense;
                    break;
                case 2080:
                    stat_type = StatType.kSpellDefensePercent;
                    break;
                case 2090:
                    stat_type = StatType.kAttackPenetration;
                    break;
                case 2100:
                    stat_type = StatType.kSpellPenetration;
                    break;
                case 2110:
                    stat_type = StatType.kCriticalDamage;
                    break;
                case 2120:
                    stat_type = StatType.kCriticalDefense;
                    break;
                case 2130:
                    stat_type = StatType.kCriticalRate;
                    break;
                case 2140:
                    stat_type = StatType.kHpMax;
                    break;
                case 2150:
                    stat_type = StatType.kHpMaxRate;
                    break;
                case 2160:
                    stat_type = StatType.kHpRegen;
                    break;
                case 2170:
                    stat_type = StatType.kHpRegenRate;
                    break;
                case 2180:
                    stat_type = StatType.kHPRegenHit;
                    break;
                case 2190:
                    stat_type = StatType.kMpMax;
                    break;
                case 2200:
                    stat_type = StatType.kMpMaxRate;
                    break;
                case 2210:
                    stat_type = StatType.kMpRegen;
                    break;
                case 2220:
                    stat_type = StatType.kMpRegenRate;
                    break;
                case 2230:
                    stat_type = StatType.kMPRegenHit;
                    break;
                case 2240:
                    stat_type = StatType.kBurnResist;
                    break;
                case 2250:
                    stat_type = StatType.kSilenceResist;
                    break;
                case 2260:
                    stat_type = StatType.kPoisonResist;
                    break;
                case 2270:
                    stat_type = StatType.kBleedingResist;
                    break;
                case 2280:
                    stat_type = StatType.kStunResist;
                    break;
                case 2290:
                    stat_type = StatType.kFrostbiteResist;
                    break;
                case 2300:
                    stat_type = StatType.kSlowResist;
                    break;
                case 2310:
                    stat_type = StatType.kFearResist;
                    break;
                case 2320:
                    stat_type = StatType.kCaptiveResist;
                    break;
                case 3010:
                    stat_type = StatType.kSkillAttackDamage;
                    break;
                case 3020:
                    stat_type = StatType.kSkillSpellDamage;
                    break;
                case 3030:
                    stat_type = StatType.kSkillRange;
                    break;
                case 3040:
                    stat_type = StatType.kSkillRangeRate;
                    break;
                case 3050:
                    stat_type = StatType.kCoolingTimeReduce;
                    break;
                case 3060:
                    stat_type = StatType.kCoolingTimeReduceRate;
                    break;
                case 3070:
                    stat_type = StatType.kSkillMpUse;
                    break;
                case 3080:
                    stat_type = StatType.kSkillMpUseRate;
                    break;
                case 3090:
                    stat_type = StatType.kSpRegen;
                    break;
                case 3100:
                    stat_type = StatType.kSpRegenRate;
                    break;
                case 3110:
                    stat_type = StatType.kSkillUse;
                    break;
                // 4010 and 4020 map to the same stat types as 1030 and 1040 but keep the table
                // value in param_0.
                case 4010:
                    stat_type = StatType.kSuperarmor;
                    break;
                case 4020:
                    stat_type = StatType.kUntouchable;
                    break;
                case 4070:
                    stat_type = StatType.kHpRegenPerMaxHpPerSec;
                    break;
                case 4080:
                    stat_type = StatType.kHpRegenPerCurrentHpPerSec;
                    break;
                case 4090:
                    stat_type = StatType.kHpRegenHitDamage;
                    break;
                case 4140:
                    stat_type = StatType.kMpRegenPerMaxMpPerSec;
                    break;
                case 4150:
                    stat_type = StatType.kMpRegenPerCurrentMpPerSec;
                    break;
                case 4160:
                    stat_type = StatType.kMpRegenHitDamage;
                    break;
                case 5040:
                    stat_type = StatType.kPower;
                    break;
                case 5050:
                    stat_type = StatType.kPowerPercent;
                    break;
                case 5060:
                    stat_type = StatType.kDefense;
                    break;
                case 5070:
                    stat_type = StatType.kDefensePercent;
                    break;
                case 5080:
                    // The arena damage stat types get no special handling here; they receive the
                    // table parameters unchanged.
                    stat_type = StatType.kArenaDamagePercent;
                    break;
                case 5090:
                    stat_type = StatType.kArenaDamageDecreasePercent;
                    break;
            }
        }

        /// <summary>
        /// Runs when a tracked option fires. It plays the option's effect animation and then
        /// applies any immediate effect for its type. It returns false only when a 1010 condition
        /// is blocked by immortality or full resistance, and true in every other case. damage is
        /// read only by 4060 and 4130, and rand_num is not read.
        /// </summary>
        public static bool GetOptionType(int entity_id, TrackerData track_data, float damage, float rand_num = 0f)
        {
            int optionId = track_data._option_id;
            BaseEntity baseEntity = Hub.game_world.FindEntity(entity_id);
            ExcelSheetData.option_listData optionListData = Hub.data_mgr.GetOptionListData(optionId);
            // The animation needs a nonzero EffectType that indexes into ConditionAnimation._name
            // and an existing entity. 1010 never plays one here, even when the condition goes
            // through.
            if (optionListData.OptionType != 1010 && optionListData.EffectType != 0 && (int)optionListData.EffectType < ConditionAnimation._name.Length && baseEntity != null)
            {
                Hub.animation_event_mgr.PlayEffectAnimation(entity_id, ConditionAnimation._name[(int)optionListData.EffectType], baseEntity.position);
            }
            switch (optionListData.OptionType)
            {
                case 1010:
                    {
                        // An entity of type kAllImmortal rejects every condition.
                        if (baseEntity != null && baseEntity.GetImmortalType() == ExcelSheetData.ImmortalType.kAllImmortal)
                        {
                            return false;
                        }
                        // The parameter is a 1-based condition index. Its resist stat is StatType
                        // 17 plus that index, and kAllResist is added to it. A total of 1 or more
                        // blocks the condition. Example: parameter 2 reads StatType 18, and 0.4
                        // plus 0.6 all-resist gives 1.0, so the method returns false. With no
                        // entity the condition is never blocked.
                        int num2 = (int)(optionListData.OptionTypeParam[0] - 1f);
                        if (baseEntity != null && baseEntity.final_stat.Get((StatType)(17 + num2)) + baseEntity.final_stat.Get(StatType.kAllResist) >= 1f)
                        {
                            return false;
                        }
                        break;
                    }
                case 1011:
                    if (baseEntity != null)
                    {
                        // Clears the single condition whose index is the 1-based parameter minus
                        // one.
                        baseEntity.tracker_executer.ClearUnusualCondition((UnusualCondition)(int)(optionListData.OptionTypeParam[0] - 1f));
                    }
                    break;
                case 1020:
                    if (baseEntity != null)
                    {
                        baseEntity.tracker_executer.ClearUnusualConditionAll();
                    }
                    break;
                // 1040 clears every condition, as 1020 does. The other overload also reports
                // kUntouchable for it.
                case 1040:
                    if (baseEntity != null)
                    {
                        baseEntity.tracker_executer.ClearUnusualConditionAll();
                    }
                    break;
                // Repeats the cooldown adjustment from the other overload, so each call to either
                // one applies the change again.
                case 1130:
                    if (baseEntity != null)
                    {
                        int receiveTarget = optionListData.ReceiveTarget;
                        if (receiveTarget == -1)
                        {
                            for (int j = 0; j < baseEntity.skills.Length; j++)
                            {
                                if (baseEntity.skills[j] != null && baseEntity.skills[j]._skill_data != null)
                                {
                                    baseEntity.skills[j].CoolingTimeControl(optionListData.OptionTypeParam[0]);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < baseEntity.skills.Length; i++)
                            {
                                if (baseEntity.skills[i] != null && baseEntity.skills[i]._skill_data != null && receiveTarget != 7 && receiveTarget != 8 && receiveTarget != 5)
                                {
                                    if (receiveTarget == 6)
                                    {
                                        if (i == 5 && baseEntity.skills[5]._skill_data != null)
                                        {
                                            baseEntity.skills[5].CoolingTimeControl(optionListData.OptionTypeParam[0]);
                                        }
                                    }
                                    else if (baseEntity.skills[i]._skill_data.ID == receiveTarget)
                                    {
                                        baseEntity.skills[i].CoolingTimeControl(optionListData.OptionTypeParam[0]);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 3090:
                    if (baseEntity != null)
                    {
                        // Adds the first parameter, scaled by 1 + kSpRegenRate, to the AP gauge.
                        // Example: 10 with rate 0.5 adds 15.
                        baseEntity.PlusApGage((optionListData.OptionTypeParam[0] * (1f + baseEntity.final_stat.Get(StatType.kSpRegenRate))));
                    }
                    break;
                case 4030:
                    if (baseEntity != null)
                    {
                        // Heals a fraction of max HP. Example: max 2000 with parameter 0.1 heals
                        // 200.
                        float num3 = baseEntity.final_stat.GetMaxHp() * optionListData.OptionTypeParam[0];
                        baseEntity.PlusHp(num3);
                    }
                    break;
                case 4040:
                    if (baseEntity != null)
                    {
                        // Heals a fraction of the entity's current HP, not its maximum.
                        baseEntity.PlusHp(baseEntity.hp * optionListData.OptionTypeParam[0]);
                    }
                    break;
                case 4050:
                    if (baseEntity != null)
                    {
                        // Heals a flat amount taken directly from the table.
                        float num4 = optionListData.OptionTypeParam[0];
                        baseEntity.PlusHp(num4);
                    }
                    break;
                case 4060:
                    if (baseEntity != null)
                    {
                        // Heals a fraction of the damage argument. Example: 0.2 of 500 damage
                        // heals 100.
                        baseEntity.PlusHp(damage * optionListData.OptionTypeParam[0]);
                    }
                    break;
                case 4100:
                    if (baseEntity != null)
                    {
                        // 4100 to 4130 mirror the HP cases 4030 to 4060 for MP: max, current, flat
                        // and damage-based.
                        baseEntity.PlusMp(baseEntity.final_stat.GetMaxMp() * optionListData.OptionTypeParam[0]);
                    }
                    break;
                case 4110:
                    if (baseEntity != null)
                    {
                        baseEntity.PlusMp(baseEntity.mp * optionListData.OptionTypeParam[0]);
                    }
                    break;
                case 4120:
                    if (baseEntity != null)
                    {
                        baseEntity.PlusMp(optionListData.OptionTypeParam[0]);
                    }
                    break;
                case 4130:
                    if (baseEntity != null)
                    {
                        baseEntity.PlusMp(damage * optionListData.OptionTypeParam[0]);
                    }
                    break;
                // These types have no immediate effect here. 4090 and 4160 act only as stat types
                // through the other overload.
                case 1070:
                case 4090:
                case 4160:
                    break;
            }
            return true;
        }

        /// <summary>
        /// For each id, only options whose row exists, whose SkillType is kStatus and whose
        /// ApplyTarget is -1 reach the stat. Because values are added, a duplicate id adds its
        /// value twice. An empty list changes nothing.
        /// </summary>
        public static void GetStatusOption(Stat stat, List<int> option_list)
        {
            for (int i = 0; i < option_list.Count; i++)
            {
                ExcelSheetData.option_listData optionListData = Hub.data_mgr.GetOptionListData(option_list[i]);
                if (optionListData != null && optionListData.SkillType == ExcelSheetData.SkillType.kStatus && optionListData.ApplyTarget == -1)
                {
                    TrackerLine tracker_line = TrackerLine.kNone;
                    StatType stat_type = StatType.kNone;
                    float param_ = 0f;
                    float param_2 = 0f;
                    // Passes entity id 0, and the returned tracker_line and param_1 are not read
                    // here.
                    GetOptionType(0, stat, option_list[i], out tracker_line, out stat_type, out param_, out param_2);
                    // Only a nonzero stat type is added, and it uses param_0. For 1050 and 1060,
                    // param_0 already holds the value moved from param_1.
                    if (stat_type != 0)
                    {
                        stat.Add(stat_type, param_);
                    }
                }
            }
        }
    }
}
