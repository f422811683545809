/*
 * Builds the stats of another player's hero from a server BattleHero. The preset's equipment list
 * and pet item are gathered into one list and passed, with the hero id and level, to
 * Hero.CalculateStat. The result is kept for battle power and for formatted stat text.
 */
using System.Collections.Generic;
using TorsaLio.UserData;

namespace TorsaLio
{
    // 다른 영웅(랭킹/길드원)의 BattleHero 로 계산한 능력치와 전투력
    public class BattleHeroData
    {
        Stat _stat;

        public static BattleHeroData GetBattleHeroData(GameServer.BattleHero battle_hero)
        {
            // A missing preset, list or pet just leaves those items out, so the stats may come
            // from no items at all.
            var equip_items = new List<ItemBase>();
            if (battle_hero.item_preset != null)
            {
                if (battle_hero.item_preset.equipment_item_list != null)
                    equip_items.AddRange(battle_hero.item_preset.equipment_item_list);
                if (battle_hero.item_preset.pet_item != null)
                    equip_items.Add(battle_hero.item_preset.pet_item);
            }

            var battle_hero_data = new BattleHeroData();
            battle_hero_data._stat = Hero.CalculateStat(battle_hero.hero_data_id, battle_hero.level, equip_items);
            return battle_hero_data;
        }

        public float GetBattlePower()
        {
            return _stat.Get(StatType.kBalance);
        }

        public string GetStatText(StatType type)
        {
            float value = Hero.GetStatValue(_stat, type);
            // Percent stats are scaled by 100 with up to one decimal, so 0.125 gives 12.5%. Float
            // stats get up to two decimals. Other stats are truncated to an int with group
            // separators, so 12345.7 gives 12,345.
            if (Stat.IsPercentValue(type))
                return string.Format("{0:0.#}%", value * 100f);
            if (Stat.IsFloatValue(type))
                return value.ToString("0.##");

            return ((int)value).ToString("n0");
        }
    }
}
