/*
 * Holds a user's currencies, stage list and shared data, and computes collection completion
 * percentages. Each Get method returns 0 unless Hub.user and its selected hero are set, then walks
 * every entry of the item table from Hub.data_mgr, skipping entries whose Release is 0. For one
 * category it counts items that LocalData reports as collected against all items of that category,
 * and returns count * 100 / total_count with integer division, or 0 when the category has no
 * items, which avoids dividing by zero.
 */
using System;
using System.Collections.Generic;

using TorsaLio.UserData;
using ExcelSheetData;

namespace TorsaLio.GameServer
{
    public class UserInfo
    {
        public Int64 user_id = 0;
        public UInt32 gold = 0;
        public UInt32 ruby = 0; // 보석(기간산적, 무과금 RUBY)
        public UInt32 topaz = 0; // 보석(과금, 유료)
        public UInt32 mileage = 0;
        public UInt32 pstone = 0;
        public List<int> stage_id_list = null; //유저가 도전했던 모든 스테이지, 아카이브용 리스트

        public IntegratedData _integrated_data;
        public Dictionary<string, AchievementValueData> _clear_achievement_data;
        public List<SimpleHero> simple_heroes;        
        public List<ProductBuyCount> product_buy_count_list = null;
        public Dictionary<string, string> collection_item_dic;

        /// <summary>
        /// Equipment means weapon, armor, pants, helmet, belt and wing, and only items whose Class
        /// matches the selected hero's class count toward either number.
        /// </summary>
        public int GetCollectionEquipmentPercent()
        {
            if (Hub.user == null || Hub.user._selected_hero == null)
            {
                return 0;
            }
            var hero = Hub.user._selected_hero;
            int count = 0;
            int total_count = 0;
            foreach (var item_data in Hub.data_mgr.GetItemTable())
            {
                if (item_data.Value.Release == 0)
                    continue;

                if (LocalData.IsCollectedOpenItem(item_data.Value.ID))
                {
                    switch (item_data.Value.ItemType)
                    {
                        case ItemType.kWeapon:
                        case ItemType.kArmor:
                        case ItemType.kPants:
                        case ItemType.kHelmet:
                        case ItemType.kBelt:
                        case ItemType.kWing:
                            {
                                // This continue targets the foreach, not the switch, so a class
                                // mismatch skips the rest of the iteration; the total switch below
                                // would reject the same item anyway.
                                if (item_data.Value.Class != hero._hero_data.Class)
                                    continue;
                                ++count;
                            }
                            break;
                    }
                }

                // Runs for collected and uncollected items alike, so total_count covers every item
                // that count can include.
                switch (item_data.Value.ItemType)
                {
                    case ItemType.kWeapon:
                    case ItemType.kArmor:
                    case ItemType.kPants:
                    case ItemType.kHelmet:
                    case ItemType.kBelt:
                    case ItemType.kWing:
                        {
                            if (item_data.Value.Class != hero._hero_data.Class)
                                continue;
                            ++total_count;
                        }
                        break;                    
                }                
            }
            
            // Integer division truncates: 7 collected of 20 gives 700 / 20 = 35, and 2 of 3 gives
            // 66.
            return total_count > 0 ? count * 100 / total_count   : 0;
        }

        /// <summary>
        /// Pets are counted whatever their class; the selected hero is only needed for the null
        /// check.
        /// </summary>
        public int GetCollectionPetPercent()
        {
            if (Hub.user == null || Hub.user._selected_hero == null)
            {
                return 0;
            }

            var hero = Hub.user._selected_hero;

            int count = 0;
            int total_count = 0;
            foreach (var item_data in Hub.data_mgr.GetItemTable())
            {
                if (item_data.Value.Release == 0)
                    continue;

                if (LocalData.IsCollectedOpenItem(item_data.Value.ID))
                {
                    if (item_data.Value.ItemType == ItemType.kPet)
                        count++;
                }

                if (item_data.Value.ItemType == ItemType.kPet)
                    total_count++;
            }

            return total_count > 0 ? count * 100 / total_count : 0;
        }

        /// <summary>
        /// Runes here are the kFaireEye and kCrack item types, also counted whatever their class.
        /// </summary>
        public int GetCollectionRunePercent()
        {
            if (Hub.user == null || Hub.user._selected_hero == null)
            {
                return 0;
            }

            var hero = Hub.user._selected_hero;

            int count = 0;
            int total_count = 0;
            foreach (var item_data in Hub.data_mgr.GetItemTable())
            {
                if (item_data.Value.Release == 0)
                    continue;

                if (LocalData.IsCollectedOpenItem(item_data.Value.ID))
                {
                    switch (item_data.Value.ItemType)
                    {
                        case ItemType.kFaireEye:
                        case ItemType.kCrack:
                            count++;
                            break;
                    }
                }

                switch (item_data.Value.ItemType)
                {
                    case ItemType.kFaireEye:
                    case ItemType.kCrack:
                        total_count++;
                        break;
                }
            }

            return total_count > 0 ? count * 100 / total_count : 0;
        }
    }
}
