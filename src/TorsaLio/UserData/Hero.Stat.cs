/*
 * Computes a hero's pre-battle stats and compares candidate items against the equipped ones.
 * CalculateStat starts from an initialized empty Stat, adds the sheet base values plus position
 * growth times level, then lets each equipped EquipmentItem or PetItem apply its own stats.
 * RefreshStat caches that result in _base_stat, which GetStatValue and GetBattlePower read. The
 * compare methods value an item as (grade value + level) times the item's per-level stat, then
 * subtract the candidate's value from the equipped item's value.
 */
using System.Collections.Generic;

namespace TorsaLio.UserData
{
    // 능력치와 전투력
    public partial class Hero
    {
        // 영웅 기본 능력치 + 장착 아이템 (전투 전 실제 데이터 수치)
        public Stat _base_stat = new Stat();

        public void RefreshStat()
        {
            _base_stat = CalculateStat(_data_id, _level, _equip_items.Values);
        }

        public float GetStatValue(StatType type)
        {
            return GetStatValue(_base_stat, type);
        }

        // 전투력 : 영웅 밸런스 + 장착 아이템의 전투력
        public float GetBattlePower()
        {
            // Returns the raw kBalance total in _base_stat with no formula applied, so any
            // kBalance that items added in CalculateStat is included.
            return _base_stat.Get(StatType.kBalance);
        }

        // 영웅 데이터와 성장치(레벨), 장착 아이템으로 능력치 계산
        public static Stat CalculateStat(int hero_data_id, int level, IEnumerable<ItemBase> equip_items)
        {
            Stat stat = new Stat();
            stat.Init();

            // For an unknown hero id, the base and growth values are skipped, and only item stats
            // are added to the initialized Stat.
            ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData(hero_data_id);
            if (hero_data != null)
                AddHeroStat(stat, hero_data, level);

            foreach (ItemBase item in equip_items)
            {
                EquipmentItem equipment = item as EquipmentItem;
                if (equipment != null)
                    equipment.ApplyStat(stat);

                PetItem pet = item as PetItem;
                if (pet != null)
                    pet.ApplyStat(stat);
            }

            return stat;
        }

        // 영웅 데이터에 성장치 x 레벨을 더한 기본 능력치 (전투 엔티티도 같은 값으로 시작한다)
        public static void AddHeroStat(Stat stat, ExcelSheetData.heroData hero_data, int level)
        {
            // Growth rows are looked up by the hero's Position, not by hero id. A missing row is
            // replaced by a freshly constructed one instead of failing.
            ExcelSheetData.hero_growthData growth = Hub.data_mgr.GetHeroGrowthData(hero_data.Position);
            if (growth == null)
                growth = new ExcelSheetData.hero_growthData();

            // The first seven stats scale as base + growth × level. The last five take the base
            // value only.
            stat.Add(StatType.kBalance,         hero_data.Balance       + growth.Balance        * level);
            stat.Add(StatType.kHpMax,           hero_data.HpMax         + growth.HpMax          * level);
            stat.Add(StatType.kMpMax,           hero_data.MpMax         + growth.MpMax          * level);
            // Example: Attack 50, growth 3 and level 10 add 50 + 30 = 80.
            stat.Add(StatType.kAttack,          hero_data.Attack        + growth.Attack         * level);
            stat.Add(StatType.kSpell,           hero_data.Spell         + growth.Spell          * level);
            stat.Add(StatType.kAttackDefense,   hero_data.AttackDefense + growth.AttackDefense  * level);
            stat.Add(StatType.kSpellDefense,    hero_data.SpellDefense  + growth.SpellDefense   * level);
            stat.Add(StatType.kMoveSpeed,       hero_data.MoveSpeed);
            stat.Add(StatType.kMaxDamageRate,   hero_data.MaxAttackRate);
            stat.Add(StatType.kCriticalRate,    hero_data.CriticalRate);
            stat.Add(StatType.kHpRegen,         hero_data.HpRegen);
            stat.Add(StatType.kMpRegen,         hero_data.MpRegen);
        }

        // 화면에 보이는 값: 공격/방어는 Stat 의 합산 공식, 생명/마력/이동은 보너스 적용
        public static float GetStatValue(Stat stat, StatType type)
        {
            // Attack, spell and both defenses go through the Stat formulas, and HP, MP and move
            // speed through their getters. Any other type falls through to the raw stored value.
            switch (type)
            {
                case StatType.kAttack:
                    return stat.GetFormula(FormulaType.kSumAttack);
                case StatType.kSpell:
                    return stat.GetFormula(FormulaType.kSumSpell);
                case StatType.kAttackDefense:
                    return stat.GetFormula(FormulaType.kSumAttackDefense);
                case StatType.kSpellDefense:
                    return stat.GetFormula(FormulaType.kSumSpellDefense);
                case StatType.kHpMax:
                    return stat.GetMaxHp();
                case StatType.kMpMax:
                    return stat.GetMaxMp();
                case StatType.kMoveSpeed:
                    return stat.GetMoveSpeed();
            }

            return stat.Get(type);
        }

        // 아이템 한 개의 주 능력치 성장치
        static float GetItemStatLV(ExcelSheetData.itemData item_data, StatType type)
        {
            switch (type)
            {
                case StatType.kAttack:          return item_data.AttackPowLV;
                case StatType.kSpell:           return item_data.SpellPowLV;
                case StatType.kAttackDefense:   return item_data.AttackDefenseLV;
                case StatType.kSpellDefense:    return item_data.SpellDefenseLV;
                case StatType.kHpMax:           return item_data.HpMaxLV;
                case StatType.kMpMax:           return item_data.MpMaxLV;
            }

            return 0f;
        }

        static float GetItemStatValue(ItemBase item, int grade, int level, int grade_value_id, StatType type)
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(item.data_id);
            // GradeValue is indexed by grade - 1, so grades start at 1. Example: grade 3 reads
            // GradeValue[2]. If that entry is 4, with level 5 and AttackPowLV 2, the value is (4 +
            // 5) × 2 = 18. Types without a per-level column give 0.
            return (Hub.data_mgr.GetItemGradeValueData(grade_value_id).GradeValue[grade - 1] + level) * GetItemStatLV(item_data, type);
        }

        // 같은 부위에 장착한 장비와의 차이 (장착 값 - 이 장비의 level 값): 음수면 이 장비가 더 좋다
        public float ItemCompare(EquipmentItem item, int level, StatType type)
        {
            // The candidate's own ItemType picks the slot to compare against. If that slot is
            // empty or holds a non-equipment item, the equipped value is 0 and the result is the
            // negated candidate value.
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(item.data_id);
            float equip_value = 0f;
            ItemBase equip_item;
            if (_equip_items.TryGetValue(item_data.ItemType, out equip_item) && equip_item is EquipmentItem)
            {
                EquipmentItem equipment = (EquipmentItem)equip_item;
                equip_value = GetItemStatValue(equipment, equipment.grade, equipment.level, (int)GradeValueType.kEquipmentStatValue, type);
            }

            // The candidate is valued at the level argument rather than item.level, while its
            // grade stays item.grade.
            return equip_value - GetItemStatValue(item, item.grade, level, (int)GradeValueType.kEquipmentStatValue, type);
        }

        public float PetItemCompare(PetItem item, int level, StatType type)
        {
            float equip_value = 0f;
            ItemBase equip_item;
            // Pets are compared only against the kPet slot and use the pet grade-value table.
            // Otherwise this works like ItemCompare.
            if (_equip_items.TryGetValue(ExcelSheetData.ItemType.kPet, out equip_item) && equip_item is PetItem)
            {
                PetItem pet = (PetItem)equip_item;
                equip_value = GetItemStatValue(pet, pet.grade, pet.level, (int)GradeValueType.kPetStatValue, type);
            }

            return equip_value - GetItemStatValue(item, item.grade, level, (int)GradeValueType.kPetStatValue, type);
        }
    }
}
