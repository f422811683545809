/*
 * Models one owned equipment piece and derives the data the stat and UI code needs by looking up
 * its table row through Hub.data_mgr. Stat application and battle power share one base value: a
 * grade-indexed table entry plus the item's level. Battle power then adds the balance of random,
 * fixed, orb and transcendence options. The IsCan checks combine equipped state, lock flag, orb
 * carving and grade thresholds to gate each crafting use. The remaining methods fill arrays or out
 * strings supplied by the caller with rich-text stat and option lines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
    namespace UserData
    {
        // 유저가 소유한 장비 또는 장비된 장비
        [System.Serializable]
        public class EquipmentItem : ItemBase
        {
            // 아이템 등급
            public int   grade;
            // 아이템 레벨
            public int       level;
            /// <summary>
            /// Experience gathered toward the next level; GetTotalLevelExp adds it on top of the
            /// table amounts for the levels already passed.
            /// </summary>
            public int              exp;
            // 랜덤 옵션 ID리스트
            public List<int>        random_option_id_list;
            // 잠금여부
            public bool             is_lock;
            public int              model_id;
            /// <summary>
            /// Starts at -1. Any value of 0 or below means no set option, so GetSetOptionName and
            /// GetSetOptionStatDesc return empty text and set option alchemy is refused.
            /// </summary>
            public int              set_option_id;
            public int              orb_slot_num;
            /// <summary>
            /// Orb item ids by slot. A positive id marks a carved slot, and each carved slot adds
            /// its first option's balance to battle power.
            /// </summary>
            public List<int>        orb_list;
            // 초월여부
            public bool             is_transcendence;
            
            /// <summary>
            /// Only these two ids get a non-default start value; the lists stay null until
            /// assigned.
            /// </summary>
            public EquipmentItem()
            {
                model_id = -1;
                set_option_id = -1;
            }
            
            public override object Clone()
            {
                // MemberwiseClone copies list references as well as value fields, so both lists
                // are rebuilt below to keep the copy from sharing them with this item.
                EquipmentItem temp = (EquipmentItem)MemberwiseClone();

                // A null list stays null in the copy; otherwise the ids are copied one by one into
                // a new list.
                temp.random_option_id_list = random_option_id_list == null ? null : new List<int>();
                for (int i = 0; random_option_id_list != null && i < random_option_id_list.Count; i++)
                    temp.random_option_id_list.Add(random_option_id_list[i]);

                // When orb_list is null nothing happens here, and the copy keeps the null
                // reference that MemberwiseClone gave it.
                if (orb_list != null)
                {
                    temp.orb_list = new List<int>();
                    for (int i = 0; i < orb_list.Count; i++)
                        temp.orb_list.Add(orb_list[i]);                    
                }                   
                
                return temp;
            }
                       
            //장착 후순위 정렬 (장비, 코스툼)
            public int IsEquipSort()
            {
                // Items found by the selected hero's IsPresetItem get a rank by slot, from weapon
                // 6 down to wing 1. Items not found, and found items of any other type, return -1.
                if (Hub.user._selected_hero.IsPresetItem(this))
                {
                    var item_data = Hub.data_mgr.GetItemData(data_id);
                    switch (item_data.ItemType)
                    {
                        case ExcelSheetData.ItemType.kWeapon:
                            return 6;
                        case ExcelSheetData.ItemType.kHelmet:
                            return 5;
                        case ExcelSheetData.ItemType.kArmor:
                            return 4;
                        case ExcelSheetData.ItemType.kPants:
                            return 3;
                        case ExcelSheetData.ItemType.kBelt:
                            return 2;
                        case ExcelSheetData.ItemType.kWing:
                            return 1;
                    }
                }

                return -1;
            }

            public int IsTypeSort()
            {
                var item_data = Hub.data_mgr.GetItemData(data_id);

                // Returns the ItemType's own int value for the six equipment slot types, so every
                // other type shares the value 0.
                switch (item_data.ItemType)
                {
                    case ExcelSheetData.ItemType.kWeapon:
                        return (int)ExcelSheetData.ItemType.kWeapon;
                    case ExcelSheetData.ItemType.kHelmet:
                        return (int)ExcelSheetData.ItemType.kHelmet;
                    case ExcelSheetData.ItemType.kArmor:
                        return (int)ExcelSheetData.ItemType.kArmor;
                    case ExcelSheetData.ItemType.kPants:
                        return (int)ExcelSheetData.ItemType.kPants;
                    case ExcelSheetData.ItemType.kBelt:
                        return (int)ExcelSheetData.ItemType.kBelt;
                    case ExcelSheetData.ItemType.kWing:
                        return (int)ExcelSheetData.ItemType.kWing;
                }

                return 0;
            }

            // 초월 가능한 장비인가?
            public bool IsCanTransModel()
            {
                var item_data = Hub.data_mgr.GetItemData(data_id);
                
                // Only the first transcendence option id is checked; a positive id makes the item
                // a transcendence candidate.
                if (item_data.TransOptionID[0] > 0)
                    return true;

                return false;
            }

            // 장착중인가? 
            public bool IsEquip()
            {
                // The sell, upgrade-material, alchemy, crafting-material, extraction and pet
                // carving checks all use this. IsActivePreset asks IsActivePresetItem instead.
                return Hub.user._selected_hero.IsPresetItem(this);
            }

            // 보석조각이 세팅된 상태인가?
            public bool IsOrbCarving()
            {
                // A null list, or one holding only ids of 0 or below, counts as not carved.
                if (orb_list != null)
                {
                    for (int i = 0; i < orb_list.Count; i++)
                    {
                        if (orb_list[i] > 0)
                            return true;
                    }
                }

                return false;
            }

            // 선택된 프리셋의 장착중인가? 
            public bool IsActivePreset()
            {
                return Hub.user._selected_hero.IsActivePresetItem(this);
            }
            
            // 판매 가능 여부
            public bool IsCanSell()
            {
                // 장착중인지 체크
                if (IsEquip())
                    return false;

                // 잠금 여부
                if (is_lock)
                    return false;

                // Selling needs an item that is neither equipped nor locked; grade and orbs play
                // no part.
                return true;
            }
            
            // 강화 대상 아이템 사용 가능 여부
            public bool IsCanUpgradeTarget()
            {
                // 최대 레벨인지 체크
                if (IsMaxLevel())
                    return false;

                // The only rule for an upgrade target is not being at the global max level, so
                // locked or equipped items still qualify.
                return true;
            }

            // 진화 대상 아이템 사용 가능 여부
            public bool IsCanEvolutionTarget()
            {
                // 최고 등급인지 체크
                if (GetItemGradeType() == ExcelSheetData.ItemGradeType.kUR)
                    return false;

                // Every grade except kUR can be evolved, whether equipped or not.
                return true;
            }
            
            // 연금 장비 변경 재료 사용 여부
            public bool IsCanAlchemyEquipChange()
            {
                // 연금 가능한 장비인지 체크
                if ((int)GetItemGradeType() < (int)ExcelSheetData.ItemGradeType.kHero)
                    return false;

                // After passing the grade gate, which compares enum int values against kHero,
                // items that are equipped or locked are still refused.
                if (IsEquip() || is_lock)
                {
                    return false;
                }
                
                return true;
            }
            
            // 연금 부품 변경 재료 사용 여부
            public bool IsCanAlchemyPartsChange()
            {
                // 연금 가능한 장비인지 체크
                if ((int)GetItemGradeType() < (int)ExcelSheetData.ItemGradeType.kHero)
                    return false;

                // Unlike equipment change, parts change also refuses items with any orb carved.
                if (IsEquip() || is_lock || IsOrbCarving())
                {
                    return false;
                }

                return true;
            }
            
            // 보석 조각 세팅 가능 체크
            public bool IsCanOrbCarving()
            {
                // 장비 등급 체크
                if ((int)GetItemGradeType() < Hub.data_mgr.GetGlobalData().OrbOpenableGrade)
                    return false;

                // The threshold is the global OrbOpenableGrade, compared with the grade enum's int
                // value; equipped and locked state are not checked.
                return true;
            }
            
            // 연금 세트 옵션 변경 재료 사용 여부
            public bool IsCanAlchemySetOptionChange()
            {
                // 세트 옵션 체크
                if (set_option_id <= 0)
                    return false;

                // Only the set option id matters here; equipped or locked items still pass.
                return true;
            }
            
            // 강화 재료 사용 여부
            public bool IsCanUpgradeMaterial()
            {
                // 장착중인지 체크
                if (IsEquip())
                    return false;

                // 잠금 여부
                if (is_lock)
                    return false;

                // Same equipped and locked rule as selling.
                return true;
            }
            
            // 제작 대상 아이템 사용 가능 여부
            public bool IsCanCustomizeTarget()
            {
                // Always true: any equipment can be a crafting target.
                return true;
            }
            
            // 제작 재료 사용 가능 여부
            public bool IsCanCustomizeMaterial()
            {
                // 장착중인지 체크
                if (IsEquip())
                    return false;

                // 잠금 여부
                if (is_lock)
                    return false;

                // 재료 가능 등급인지 체크
                if ((int)GetItemGradeType() < (int)ExcelSheetData.ItemGradeType.kSE)
                    return false;

                // Crafting material also needs a grade value of at least kSE, on top of the
                // equipped and locked checks.
                return true;
            }
            
            // 부여 대상 아이템 사용 가능 여부
            public bool IsCanEnchantTarget()
            {
                // Always true: any equipment can be an enchant target.
                return true;
            }
            
            // 모델 추출 대상 아이템 사용 가능 여부
            public bool IsCanExtractModelTarget()
            {
                // 장착중인지 체크
                if (IsEquip())
                    return false;

                // 잠금 여부
                if (is_lock)
                    return false;

                // Same equipped and locked rule as selling.
                return true;
            }

            // 모델 봉인 대상 아이템 사용 가능 여부
            public bool IsCanWrapModelTarget()
            {
                // 잠금 여부
                if (is_lock)
                    return false;

                // Only the lock flag is checked, so equipped items can still be wrapped.
                return true;
            }

            // 펫 능력 각인 재료 사용 여부
            public bool IsCanPetAbilityCarvingMaterial()
            {
                // 장착중인지 체크
                if (IsEquip())
                    return false;

                // 잠금 여부
                if (is_lock)
                    return false;

                // 펫 능력 각인 가능 등급인지 체크
                if ((int)GetItemGradeType() < (int)ExcelSheetData.ItemGradeType.kUR)
                    return false;

                // Needs an unequipped, unlocked item whose grade value is at least kUR.
                return true;
            }    

            // 최대 레벨인가?
            public bool IsMaxLevel()
            {
                var item_data = Hub.data_mgr.GetItemData(data_id);

                // The cap is the single global EquipMaxLv, shared by every grade.
                if (level >= Hub.data_mgr.GetGlobalData().EquipMaxLv)
                {
                    return true;
                }
                
                return false;
            }
            
            public int GetNextLevelExp()
            {
                var grade_exp_data = Hub.data_mgr.GetItemEquipGradeExpData(GetItemGradeType());
                var level = this.level;
                var max_level = Hub.data_mgr.GetGlobalData().EquipMaxLv;
                // Levels 1 to max-1 read NextLevelExp[level - 1]; for example, level 3 reads index
                // 2. Level 0 or below and the max level both return 0.
                if (level > 0 && level < max_level)
                {
                    return grade_exp_data.NextLevelExp[level - 1];                    
                }
                return 0;
            }
            
            // 총 획득량.
            public int GetTotalLevelExp()
            {
                var grade_exp_data = Hub.data_mgr.GetItemEquipGradeExpData(GetItemGradeType());
                var total_exp = 0;
                // Sums the table amounts for every completed level, then adds the current exp. At
                // level 3 with a table starting 100, 200 and an exp of 50, the total is 100 + 200
                // + 50 = 350. At level 1 or below, only exp counts.
                if (level > 1)
                {
                    for (int i = 0; i < level - 1; i++)
                    {
                        total_exp += grade_exp_data.NextLevelExp[i];
                    }                    
                }
                total_exp += exp;

                return total_exp;
            }

            // 능력치에 반영
            public void ApplyStat(Stat stat)
            {
                var item_data = Hub.data_mgr.GetItemData(data_id);
                // The base is the grade value entry at index grade - 1 plus level, so grade must
                // be at least 1. For example, an entry of 10 at level 5 gives 15, and an HpMaxLV
                // of 20 then adds 300 max HP.
                var item_power = Hub.data_mgr.GetItemGradeValueData(6).GradeValue[grade - 1] + level;

                // 밸런스 : 장비 공식 테이블 참조
                stat.Add(StatType.kBalance, GetBattlePower());
                // 생명력 : {진화에 따른 생명력 공식} X {장비 고유의 성장치}
                stat.Add(StatType.kHpMax, item_power * item_data.HpMaxLV);
                // 마력 : {진화에 따른 생명력 공식} X {장비 고유의 성장치}
                stat.Add(StatType.kMpMax, item_power * item_data.MpMaxLV);
                // 물리 공격력
                stat.Add(StatType.kAttack, item_power * item_data.AttackPowLV);
                // 마법 공격력 
                stat.Add(StatType.kSpell, item_power * item_data.SpellPowLV);
                // 물리 방어력 
                stat.Add(StatType.kAttackDefense, item_power * item_data.AttackDefenseLV);
                // 마법 방어력 
                stat.Add(StatType.kSpellDefense, item_power * item_data.SpellDefenseLV);
            }

            // 전투력 구하기.
            public float GetBattlePower()
            {
                var battle_power = 0f;
                var item_data = Hub.data_mgr.GetItemData(data_id);
                // Same base as ApplyStat; a base of 15 starts battle power at 150.
                var  item_power = Hub.data_mgr.GetItemGradeValueData(6).GradeValue[grade-1] + level;
                //1. [아이템 전투력] = [아이템 표시 능력치 합] * 10
                battle_power = item_power * 10;
                //2. [아이템 전투력] = [아이템 전투력] + [옵션 1] 전투력
                //3. [아이템 전투력] = [아이템 전투력] + [옵션 2] 전투력
                //4. [아이템 전투력] = [아이템 전투력] + [옵션 3] 전투력
                for (int i = 0; random_option_id_list != null && i < random_option_id_list.Count; i++)
                {
                    // Only positive ids in slots 0 to 2 count, and later slots fall through the
                    // switch and add nothing. A continue inside the switch moves on to the next
                    // slot when no option row exists.
                    if (random_option_id_list[i] > 0)
                    {
                        switch (i)
                        {
                            case 0:
                            {
                                var option_list_data = Hub.data_mgr.GetOptionListData(random_option_id_list[i]);

                                if (option_list_data == null)
                                    continue;

                                battle_power += option_list_data.Balance;
                            }
                                break;
                            case 1:
                            {
                                var option_list_data = Hub.data_mgr.GetOptionListData(random_option_id_list[i]);

                                if (option_list_data == null)
                                    continue;
                               
                                battle_power += option_list_data.Balance;
                            }
                                break;
                            case 2:
                            {
                                var option_list_data = Hub.data_mgr.GetOptionListData(random_option_id_list[i]);

                                if (option_list_data == null)
                                    continue;

                                battle_power += option_list_data.Balance;
                            }
                                break;
                        }
                    }
                }

                //5. [아이템 전투력] = [아이템 전투력] + [특수옵션 1] 전투력
                var special_optrion_list = GetActiveSpecialOptionList(item_data, GetItemGradeType());
                // The special list is the item's first two fixed option ids. An id of -1 is
                // skipped, while 0 is still looked up and dropped only if no row is found.
                for (int i = 0; i < special_optrion_list.Length; i++)
                {
                    if (special_optrion_list[i] > -1)
                    {
                        var option_list_data = Hub.data_mgr.GetOptionListData(special_optrion_list[i]);

                        if (option_list_data == null)
                            continue;
                       
                        battle_power += option_list_data.Balance;
                    }
                }

                //6. [아이템 전투력] = [아이템 전투력] + [보석] 전투력
                if (orb_list != null)
                {
                    for (int i = 0; i < orb_list.Count; i++)
                    {
                        // Each carved orb is itself an item row. Its first option id supplies the
                        // balance added here, and missing item or option rows are skipped.
                        if (orb_list[i] > 0)
                        {
                            var item = Hub.data_mgr.GetItemData(orb_list[i]);

                            if (item != null)
                            {
                                var option_list = Hub.data_mgr.GetOptionListData(item.OptionID[0]);

                                if (option_list != null)
                                {                                    
                                    //보석 전투력에 추가한다.
                                    battle_power += option_list.Balance;
                                }
                            }
                        }
                    }
                }

                //7. [아이템 전투력] = [아이템 전투력] + [초월 옵션] 전투력
                if (is_transcendence)
                {
                    // Every transcendence option id adds its balance, but only once the item is
                    // transcended; ids without a row are skipped.
                    for (var i = 0; i < item_data.TransOptionID.Length; ++i)
                    {
                        var option_data = Hub.data_mgr.GetOptionListData(item_data.TransOptionID[i]);
                    
                        if(option_data == null)
                            continue;
                    
                        battle_power += option_data.Balance;
                    }
                }
                
                return battle_power;
            }
            
            private void MakeMainStatInfo(string[] stat_name, string[] stat_value, string[] stat_compare, 
                int index, StatType stat_type, float type_value, int level, int grade)
            {
                // Writes nothing when index is past the end of any of the three arrays, so extra
                // stats are dropped when the caller's arrays are short.
                if (index >= stat_name.Length || index >= stat_value.Length || index >= stat_compare.Length)
                    return;

                // Same base formula as ApplyStat, but it uses the passed level and grade, so the
                // shown value can be for a level or grade other than the item's own.
                float item_value =  (Hub.data_mgr.GetItemGradeValueData(6).GradeValue[grade-1] + level) * type_value;
                stat_name[index] = $"{Stat.Name(stat_type)}";
                // The value is truncated to int, then formatted with n0: thousands separators and
                // no decimals.
                stat_value[index] = $"{$"{(int)item_value:n0}"}";

                // A negative comparison value shows as a green up arrow with its absolute value, a
                // positive one as a red down arrow, and zero as a gray dash.
                var stat_compare_value = Hub.user._selected_hero.ItemCompare(this, level, stat_type);
                if (stat_compare_value < 0)
                {
                    stat_compare[index] =
                        $"<color=#92d050>(▲{-(int)stat_compare_value:n0})</color>";
                }
                else if (stat_compare_value > 0)
                {
                    stat_compare[index] =
                        $"<color=#ff0000>(▼{(int)stat_compare_value:n0})</color>";
                }
                else
                {
                    stat_compare[index] = "<color=#808080>(-)</color>";
                }
            }

            public void GetMainStatInfo(
                ExcelSheetData.itemData item_data, int level, int grade, string[] stat_name,
                string[] stat_value, string[] stat_compare)
            {
                // All three arrays are reset first: names to empty, values and comparisons to "0".
                // Slots not filled below keep those defaults.
                int index = 0;
                for (int i = 0; i < stat_name.Length; i++)
                {
                    stat_name[i] = "";
                }
                for (int i = 0; i < stat_value.Length; i++)
                {
                    stat_value[i] = "0";
                }
                for (int i = 0; i < stat_compare.Length; i++)
                {
                    stat_compare[i] = "0";
                }
                // Stats with a positive per-level factor are packed from index 0 in a fixed order:
                // attack, spell, attack defense, spell defense, max HP, max MP. An item with only
                // attack defense and HP factors fills slots 0 and 1.
                if (item_data.AttackPowLV > 0)
                {
                    MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kAttack,
                        item_data.AttackPowLV, level, grade);
                    index++;
                }

                if (item_data.SpellPowLV > 0)
                {
                    MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kSpell,
                        item_data.SpellPowLV, level, grade);
                    index++;
                }

                if (item_data.AttackDefenseLV > 0)
                {
                    MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kAttackDefense,
                        item_data.AttackDefenseLV, level, grade);
                    index++;
                }

                if (item_data.SpellDefenseLV > 0)
                {
                    MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kSpellDefense,
                        item_data.SpellDefenseLV, level, grade);
                    index++;
                }

                if (item_data.HpMaxLV > 0)
                {
                    MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kHpMax,
                        item_data.HpMaxLV, level, grade);
                    index++;
                }

                if (item_data.MpMaxLV > 0)
                {
                    MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kMpMax,
                        item_data.MpMaxLV, level, grade);
                    index++;
                }
            }

            public void GetMainStatInfo(string[] stat_name, string[] stat_value, string[] stat_compare)
            {
                var item_data = Hub.data_mgr.GetItemData(data_id);

                // Uses the item's own table row, level and grade.
                GetMainStatInfo(item_data, level, grade, stat_name, stat_value, stat_compare);
            }
            
            /// <summary>
            /// Builds one line per set tier with a positive piece count, joined by newlines. With
            /// the default set_count of -1, every tier uses the kSet format. Otherwise, tiers whose
            /// threshold is at most set_count use kSet and the rest kGray; set_count 3 with
            /// thresholds 2 and 4 shows the 2-piece tier active and the 4-piece tier gray.
            /// </summary>
            public static string GetSetItemStatDesc(ExcelSheetData.item_set_optionData set_option_data, int set_count = -1)
            {
                var desc_data = "";
                var option_text = "";
                for (var i = 0; i < set_option_data.SetOptionCount.Length; ++i)
                {
                    if (set_option_data.SetOptionCount[i] <= 0)
                        continue;

                    // Tier indexes 0 to 4 map to SetOption1 to SetOption5, each read as a pair of
                    // option ids.
                    if (i == 0)
                    {
                        option_text = Hub.data_mgr.GetDuelOptionListText(set_option_data.SetOption1[0], set_option_data.SetOption1[1]);
                    }
                    else if (i == 1)
                    {
                        option_text = Hub.data_mgr.GetDuelOptionListText(set_option_data.SetOption2[0], set_option_data.SetOption2[1]);
                    }
                    else if (i == 2)
                    {
                        option_text = Hub.data_mgr.GetDuelOptionListText(set_option_data.SetOption3[0], set_option_data.SetOption3[1]);
                    }
                    else if (i == 3)
                    {
                        option_text = Hub.data_mgr.GetDuelOptionListText(set_option_data.SetOption4[0], set_option_data.SetOption4[1]);
                    }
                    else if (i == 4)
                    {
                        option_text = Hub.data_mgr.GetDuelOptionListText(set_option_data.SetOption5[0], set_option_data.SetOption5[1]);
                    }

                    if (set_count == -1 || set_count >= set_option_data.SetOptionCount[i])
                    {
                        // A tier whose option text comes back empty adds no line.
                        if (string.IsNullOrEmpty(option_text) == false)
                        {
                            var desc_head = $"[{set_option_data.SetOptionCount[i]} {Hub.GetLang(ExcelSheetData.GlobalText.kSet)}]";
                            var option_text1 = $"{string.Format(ItemBase.GetOptionText(ItemOptionType.kSet), desc_head)}";
                            desc_data += $"{option_text1} {option_text}\n";
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(option_text) == false)
                        {
                            // For an inactive tier the option text goes inside the gray wrapper
                            // together with the header. An active tier keeps its text outside the
                            // kSet wrapper.
                            var desc_head = $"[{set_option_data.SetOptionCount[i]} {Hub.GetLang(ExcelSheetData.GlobalText.kSet)}] {option_text}";
                            var option_text1 = $"{string.Format(ItemBase.GetOptionText(ItemOptionType.kGray), desc_head)}";
                            desc_data += $"{option_text1}\n";
                        }
                    }
                }
                
                if (desc_data.Length > 0)
                    desc_data = desc_data.Substring(0, desc_data.Length - 1); 
                
                return desc_data;
            }
            
            /// <summary>
            /// option_text and is_active must be at least as long as the slots written, and
            /// option_level_color may be null.
            /// </summary>
            public void GetRandomOptionInfo(string[] option_text, bool[] is_active, Color[] option_level_color = null)
            {
                // With no random option list, up to the first three slots are marked inactive and
                // given the gray kSteamRandomOption text; slots past index 2 are left as they are.
                if (random_option_id_list == null)
                {
                    for (var i = 0; i < option_text.Length; ++i)
                    {
                        switch (i)
                        {
                        case 0:
                        {
                            is_active[i] = false;

                            option_text[i] =
                                $"<color=#808080>{Hub.GetLang(ExcelSheetData.GlobalText.kSteamRandomOption)}</color>";
                        }
                            break;
                        case 1:
                        {
                            is_active[i] = false;
                            option_text[i] =
                                $"<color=#808080>{Hub.GetLang(ExcelSheetData.GlobalText.kSteamRandomOption)}</color>";
                        }
                            break;
                        case 2:
                        {
                            is_active[i] = false;
                            option_text[i] =
                                $"<color=#808080>{Hub.GetLang(ExcelSheetData.GlobalText.kSteamRandomOption)}</color>";
                        }
                            break;
                        }
                    }

                    // Returns early so the id loop below never runs on a null list.
                    return;
                }
                
                var item_data = Hub.data_mgr.GetItemData(data_id);

                for (int i = 0; i < random_option_id_list.Count; i++)
                {
                    // Only positive ids in slots 0 to 2 are written. Slots with id 0 or below are
                    // not touched and keep whatever the caller put there.
                    if (random_option_id_list[i] > 0)
                    {
                        switch (i)
                        {
                            case 0:
                                {
                                    is_active[i] = true;
                                    // The option's level chooses the text format, the suffix
                                    // format and the optional color; level 3 appends " (Lv.3)"
                                    // through GetRandomOptionLevelText(3).
                                    var level = Hub.data_mgr.GetOptionListLevel(random_option_id_list[i]);
                                    option_text[i] = $"{string.Format(ItemBase.GetRandomOptionText(level), Hub.data_mgr.GetOptionListText(random_option_id_list[i]))}";
                                    var option_level_text = $" (Lv.{level})";
                                    option_text[i] += $"{string.Format(ItemBase.GetRandomOptionLevelText(level), option_level_text)}";
                                    if(option_level_color != null)
                                        option_level_color[i] = ItemBase.GetRandomOptionColor(level);
                                }
                                break;
                            case 1:
                                {
                                    is_active[i] = true; 
                                    var level = Hub.data_mgr.GetOptionListLevel(random_option_id_list[i]);
                                    option_text[i] = $"{string.Format(ItemBase.GetRandomOptionText(level), Hub.data_mgr.GetOptionListText(random_option_id_list[i]))}";
                                    var option_level_text = $" (Lv.{level})";
                                    option_text[i] += $"{string.Format(ItemBase.GetRandomOptionLevelText(level), option_level_text)}";
                                    if(option_level_color != null)
                                        option_level_color[i] = ItemBase.GetRandomOptionColor(level);
                                }
                                break;
                            case 2:
                                {
                                    is_active[i] = true; 
                                    var level = Hub.data_mgr.GetOptionListLevel(random_option_id_list[i]);
                                    option_text[i] = $"{string.Format(ItemBase.GetRandomOptionText(level), Hub.data_mgr.GetOptionListText(random_option_id_list[i]))}";
                                    var option_level_text = $" (Lv.{level})";
                                    option_text[i] += $"{string.Format(ItemBase.GetRandomOptionLevelText(level), option_level_text)}";
                                    if(option_level_color != null)
                                        option_level_color[i] = ItemBase.GetRandomOptionColor(level);
                                }
                                break;
                        }
                    }
                }
            }

            public static int[] GetActiveSpecialOptionList(ExcelSheetData.itemData item_data,  int grade)
            {
               // Casts the int to ItemGradeType and passes it to the enum overload.
               return GetActiveSpecialOptionList(item_data, (ExcelSheetData.ItemGradeType)grade);
            }
            
            public static int[] GetActiveSpecialOptionList(ExcelSheetData.itemData item_data,  ExcelSheetData.ItemGradeType grade)
            {
                // Returns the item's OptionID[0] and OptionID[1] in a new array on every call.
                return  new[] {item_data.OptionID[0], item_data.OptionID[1]};
            }
            
            public void GetSpecialOptionInfoSteam(List<string> option_text_list)
            {
                // Uses this item's own data id.
                GetSpecialOptionInfoSteam(option_text_list, data_id);
            }
            
            public Color GetSpecialOptionInfo(out string option_text, out bool is_active, bool is_white = false)
            {
                var color = Color.gray;
                var item_data = Hub.data_mgr.GetItemData(data_id);
                // is_active is always true here. is_white picks the kWhite format and color,
                // otherwise kStatic, and both show the two fixed option ids as one combined text.
                is_active = true;
                if (is_white)
                {
                    option_text = $"{string.Format(ItemBase.GetOptionText(ItemOptionType.kWhite), Hub.data_mgr.GetDuelOptionListText(item_data.OptionID[0], item_data.OptionID[1]))}";
                    color = ItemBase.GetOptionColor(ItemOptionType.kWhite);
                }
                else
                {
                    option_text = $"{string.Format(ItemBase.GetOptionText(ItemOptionType.kStatic), Hub.data_mgr.GetDuelOptionListText(item_data.OptionID[0], item_data.OptionID[1]))}";
                    color = ItemBase.GetOptionColor(ItemOptionType.kStatic);
                }

                return color;
            }

            public static void GetSpecialOptionInfoSteam(List<string> option_text_list, int item_data_id)
            {
                var item_data = Hub.data_mgr.GetItemData(item_data_id);

                // A list that is passed in is cleared, then gets the text of each positive id
                // among the first two fixed options.
                if (option_text_list != null)
                {
                    option_text_list.Clear();
                }
                else
                {
                    option_text_list = new List<string>();
                }
                for (int i = 0; i < 2; i++)
                {
                    if (item_data.OptionID[i] > 0)
                    {
                        option_text_list.Add(
                            $"{Hub.data_mgr.GetOptionListText(item_data.OptionID[i])}");
                    }
                }
            }

            public static void GetSpecialOptionInfo(out string option_text, int item_data_id,
                ExcelSheetData.ItemGradeType item_grade_type, bool is_not_color = false)
            {
                var item_data = Hub.data_mgr.GetItemData(item_data_id);
                // is_not_color returns the raw combined text of both fixed options; otherwise the
                // text is wrapped in the kStatic format.
                if (is_not_color)
                {
                    option_text = $"{Hub.data_mgr.GetDuelOptionListText(item_data.OptionID[0], item_data.OptionID[1])}";
                    
                }                
                else
                {
                    option_text = $"{string.Format(ItemBase.GetOptionText(ItemOptionType.kStatic), Hub.data_mgr.GetDuelOptionListText(item_data.OptionID[0], item_data.OptionID[1]))}";
                }
            }

            public Color GetTransOptionInfo(out string option_text, out bool is_active, bool is_white = false)
            {
                var color = Color.gray;

                var item_data = Hub.data_mgr.GetItemData(data_id);

                // No transcendence option gives empty, inactive text. An untranscended item gets
                // gray text prefixed by kNeedTranscendence and stays inactive. A transcended item
                // is active and shows white or the preset transcendence color.
                if (item_data.TransOptionID[0] > 0)
                {
                    if (is_transcendence)
                    {
                        is_active = true;
                        if (is_white)
                        {
                            option_text =
                                $"<color=white>{Hub.data_mgr.GetDuelOptionListText(item_data.TransOptionID[0], item_data.TransOptionID[1])}</color>";
                            color = Color.white;
                        }
                        else
                        {
                            option_text =
                                $"<color={Hub.color_preset.GetTransOptionColorHex()}>{Hub.data_mgr.GetDuelOptionListText(item_data.TransOptionID[0], item_data.TransOptionID[1])}</color>";
                            color = Hub.color_preset.GetTransOptionColor();                            
                        }
                    }
                    else
                    {
                        is_active = false;
                        option_text =
                            $"<color=grey>{Hub.GetLang(ExcelSheetData.GlobalText.kNeedTranscendence)} {Hub.data_mgr.GetDuelOptionListText(item_data.TransOptionID[0], item_data.TransOptionID[1])}</color>";
                        color = Color.gray;
                    }
                }
                else
                {
                    is_active = false;
                    option_text = "";
                }

                // is_white forces the returned color to white in every case, including the
                // inactive and empty ones, even though the text keeps its gray markup.
                if (is_white)
                {
                    color = Color.white;
                }

                return color;
            }
            
            public static void GetTransOptionText(out string option_text,
                int item_data_id, bool is_not_color = false)
            {
                var item_data = Hub.data_mgr.GetItemData(item_data_id);

                // Takes any item data id and never checks transcended state: text is empty when
                // the first transcendence id is 0 or below, otherwise plain or in the preset
                // color.
                if (item_data.TransOptionID[0] > 0)
                {
                    if (is_not_color)
                    {
                        option_text = $"{Hub.data_mgr.GetDuelOptionListText(item_data.TransOptionID[0], item_data.TransOptionID[1])}";
                    }
                    else
                    {
                        option_text =
                            $"<color={Hub.color_preset.GetTransOptionColorHex()}>{Hub.data_mgr.GetDuelOptionListText(item_data.TransOptionID[0], item_data.TransOptionID[1])}</color>";
                    }
                }
                else
                {
                    option_text = "";
                }
            }
            
            public string GetSetOptionName()
            {
                var desc_data = "";
                // Empty text unless the set option id is positive.
                if (set_option_id > 0)
                    desc_data = Hub.data_mgr.GetItemSetOptionData(set_option_id).Name;
                
                return desc_data;
            }
            
            public string GetSetOptionStatDesc(List<ItemBase> equip_item_list = null)
            {
                var desc_data = "";
                if (set_option_id > 0)
                {   
                    //장비 세트 옵션의 갯수와 장착하고 있는 세트 옵션의 갯수를 구해야 한다.
                    var set_count = Hub.data_mgr.GetSetItemEquipCount(set_option_id, equip_item_list);
                    desc_data = GetSetItemStatDesc(Hub.data_mgr.GetItemSetOptionData(set_option_id), set_count);   
                }
                
                return desc_data;
            }
        }
    }
}
