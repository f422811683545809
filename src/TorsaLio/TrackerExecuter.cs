/*
 * Applies timed options (stat buffs, debuffs, unusual conditions) to one entity and undoes them
 * when they expire. Options come from a skill's option list through three entry points: skill use,
 * a hit, and condition options on hit enemies. Each passes the chosen options to the target's
 * AddTracker. AddTracker runs the immediate effect and resistance check, drops non-stacking
 * trackers with the same overlap code, then sets a condition multiplier or adds a stat bonus and
 * attaches status icons. Update counts durations down, and Remove reverses exactly what each
 * tracker applied.
 */
using System.Collections.Generic;
using UnityEngine;
using ExcelSheetData;

namespace TorsaLio
{
    // 개체의 옵션(스킬 옵션, 버프/디버프, 상태 이상)을 걸고 시간이 지나면 푼다.
    public class TrackerExecuter
    {
        /// <summary>
        /// Options of this type are unusual conditions. Only SetDebufOption applies them; the other
        /// two entry points skip them.
        /// </summary>
        private const int kConditionOptionType = 1010;
        private const float kConditionValue = 0.5f;     // 상태 이상 중인 배율 (1: 정상)

        private BaseEntity _owner;
        private List<TrackerData> _trackers = new List<TrackerData>();

        public TrackerExecuter(BaseEntity owner)
        {
            _owner = owner;
        }

        // 스킬을 쓸 때 걸리는 옵션
        public void SetActiveOption(int entity_id, int skill_id)
        {
            skillData skill_data = Hub.data_mgr.GetSkillData(skill_id);
            if (skill_data == null)
                return;

            for (int i = 0; i < skill_data.OptionID.Length; ++i)
            {
                option_listData option = Hub.data_mgr.GetOptionListData(skill_data.OptionID[i]);
                // Hit, status and struck options belong to other paths, and condition options and
                // failed chance rolls are skipped as well.
                if (option == null || option.SkillType == SkillType.kHit || option.SkillType == SkillType.kStatus ||
                    option.SkillType == SkillType.kStruck || option.OptionType == kConditionOptionType || !IsChance(option))
                    continue;

                List<BaseEntity> targets;
                Hub.game_world.GetTargetEntities(entity_id, option.TargetType, out targets);
                for (int j = 0; j < targets.Count; ++j)
                {
                    // Damage is 0 here because nothing has been hit yet.
                    targets[j].tracker_executer.AddTracker(option, 0.0f);
                }
            }
        }

        // 스킬이 맞았을 때 걸리는 옵션 (흡혈 등)
        public void SetHitOption(int entity_id, SkillState skill, float damage, List<BaseEntity> targets)
        {
            for (int i = 0; i < skill._skill_data.OptionID.Length; ++i)
            {
                option_listData option = Hub.data_mgr.GetOptionListData(skill._skill_data.OptionID[i]);
                if (option == null || option.SkillType != SkillType.kHit || option.OptionType == kConditionOptionType || !IsChance(option))
                    continue;

                // Self and ally target types go on this executer's owner, the attacker, and
                // receive the hit damage. Every other target type goes on each hit target.
                if (option.TargetType == TargetType.kSelf || option.TargetType == TargetType.kAlly || option.TargetType == TargetType.kZoneAlly)
                {
                    _owner.tracker_executer.AddTracker(option, damage);
                }
                else
                {
                    for (int j = 0; j < targets.Count; ++j)
                    {
                        targets[j].tracker_executer.AddTracker(option, damage);
                    }
                }
            }
        }

        // 맞은 적에게 거는 상태 이상: 한 번 발동에 한 적에게 한 번만
        public void SetDebufOption(int entity_id, SkillState skill, float damage, List<BaseEntity> targets)
        {
            for (int i = 0; i < skill._skill_data.OptionID.Length; ++i)
            {
                option_listData option = Hub.data_mgr.GetOptionListData(skill._skill_data.OptionID[i]);
                if (option == null || option.OptionType != kConditionOptionType)
                    continue;

                // OptionTypeParam[0] holds the condition counted from 1, so 1 maps to index 0.
                // Values that map outside 0 to kMax-1 are skipped.
                int condition = (int)option.OptionTypeParam[0] - 1;
                if (condition < 0 || condition >= (int)UnusualCondition.kMax)
                    continue;

                List<int> debuffed = skill._debuf_target_list[condition];
                for (int j = 0; j < targets.Count; ++j)
                {
                    if (targets[j].is_death || debuffed.Contains(targets[j].entity_id) || !IsChance(option))
                        continue;

                    // The id is recorded before AddTracker, so a target that resists still counts
                    // as done for this activation. The chance roll happens separately for each
                    // target.
                    debuffed.Add(targets[j].entity_id);
                    targets[j].tracker_executer.AddTracker(option, damage);
                }
            }
        }

        private static bool IsChance(option_listData option)
        {
            // Chance is a percentage. 100 or more always passes. For 30, Random.Range(0, 100)
            // returns 0 to 99, so the roll passes for 0 to 29, about 30% of the time.
            return option.Chance >= 100 || Random.Range(0, 100) < option.Chance;
        }

        private void AddTracker(option_listData option, float damage)
        {
            TrackerData tracker = new TrackerData();
            tracker._option_id = option.ID;
            tracker._option_data = option;
            tracker._over_lap_code = option.OverlapCode;
            tracker._duration = option.HoldingTime;

            // 즉시 효과와 저항 판정
            if (!SpecialOption.GetOptionType(_owner.entity_id, tracker, damage))
                return;

            // Options with no holding time stop after their immediate effect and are never stored.
            if (option.HoldingTime <= 0.0f)
                return;

            // Overlap 0 means the option does not stack, so every tracker with the same overlap
            // code is removed first, which also undoes its effect. Walking backwards keeps indexes
            // valid while removing.
            if (option.Overlap == 0)
            {
                for (int i = _trackers.Count - 1; i >= 0; --i)
                {
                    if (_trackers[i]._over_lap_code == tracker._over_lap_code)
                        Remove(i);
                }
            }

            if (option.OptionType == kConditionOptionType)
            {
                tracker._condition = (int)option.OptionTypeParam[0] - 1;
                // Remove puts this back to 1 only when no other tracker still holds the same
                // condition.
                _owner.unusual_condition[tracker._condition] = kConditionValue;
                // 기절: 하던 행동(추적 등)을 끊고 그로기로 선다. 풀리면 Stun 노드가 기본 노드로 돌린다.
                if (tracker._condition == (int)UnusualCondition.kFainting)
                    _owner.behavior_tree.SetStunNode();
            }
            else
            {
                TrackerLine line;
                float param_0, param_1;
                // SpecialOption reports which stat this option changes. Only param_0 is applied,
                // and it is stored so Remove subtracts the same amount.
                SpecialOption.GetOptionType(_owner.entity_id, _owner.final_stat, option.ID, out line, out tracker._stat_type, out param_0, out param_1);
                if (tracker._stat_type != StatType.kNone)
                {
                    tracker._stat_value = param_0;
                    _owner.final_stat.Add(tracker._stat_type, param_0);
                }
            }

            _trackers.Add(tracker);

            // 이 개체를 보이는 상태 창에 아이콘을 단다 (Remove 가 남은 시간을 0 으로 하면 아이콘이 스스로 사라진다).
            foreach (HeroStatusInfo status_info in Object.FindObjectsOfType<HeroStatusInfo>())
            {
                if (status_info.GetEntity() == _owner && status_info.GetConditionIconParent() != null)
                    ConditionIcon.Create(status_info.GetConditionIconParent(), tracker);
            }
        }

        public void Update(float delta_time)
        {
            for (int i = _trackers.Count - 1; i >= 0; --i)
            {
                // A tracker expires on the first frame its duration reaches 0 or below. For
                // example, 0.5 s at 0.2 s per frame ends on the third frame.
                _trackers[i]._duration -= delta_time;
                if (_trackers[i]._duration <= 0.0f)
                    Remove(i);
            }
        }

        private void Remove(int index)
        {
            TrackerData tracker = _trackers[index];
            _trackers.RemoveAt(index);
            tracker._duration = 0.0f;

            if (tracker._stat_type != StatType.kNone)
            {
                _owner.final_stat.Del(tracker._stat_type, tracker._stat_value);
            }

            if (tracker._condition >= 0)
            {
                // A second tracker of the same condition, such as one with another overlap code,
                // keeps the 0.5 value until it is removed too.
                bool still = false;
                for (int i = 0; i < _trackers.Count; ++i)
                {
                    still |= _trackers[i]._condition == tracker._condition;
                }
                if (!still)
                {
                    _owner.unusual_condition[tracker._condition] = 1.0f;
                }
            }
        }

        public void Clear()
        {
            // Going through Remove means every stat bonus and condition value is undone, not just
            // dropped.
            for (int i = _trackers.Count - 1; i >= 0; --i)
            {
                Remove(i);
            }
        }

        public void ClearUnusualCondition(UnusualCondition condition)
        {
            for (int i = _trackers.Count - 1; i >= 0; --i)
            {
                // Only trackers of the given condition are removed; stat trackers stay.
                if (_trackers[i]._condition == (int)condition)
                    Remove(i);
            }
        }

        public void ClearUnusualConditionAll()
        {
            for (int i = _trackers.Count - 1; i >= 0; --i)
            {
                // Removes every condition tracker regardless of type, so all condition values
                // return to 1.
                if (_trackers[i]._condition >= 0)
                    Remove(i);
            }
        }
    }
}
