/*
 * Models the player's item instances and answers item questions for the UI and stat code, using
 * the data manager's static item tables looked up by data_id. ItemBase holds the shared id pair
 * and static helpers that map grades, option kinds and classes to colors, rich-text tags and text
 * keys. It also works out active set options and the boss skill from a list of equipped items.
 * PetItem adds grade, level, experience and ability slots, and turns them into stats, battle power
 * and tooltip rows. ConsumableItem adds a stack count and sort ranks; most instance checks read
 * the selected hero on Hub.user for presets and inventories.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;
using TorsaLio.GameServer;
namespace TorsaLio.UserData
{
    [Serializable]
    public class ItemBase : System.ICloneable
    {
        /// <summary>
        /// Key for the hero's inventory dictionaries and the value compared against preset slots in
        /// IsContainsInventory, so two items with the same data_id are still told apart by this.
        /// </summary>
        public long item_id;           // 아이템 고유 번호
        /// <summary>
        /// Every instance method re-reads the static item row with this id on each call, so it must
        /// name a row the data manager holds.
        /// </summary>
        public int data_id;            // 아이템 데이터 번호 equipment_data id or material_data id

        /// <summary>
        /// Size of one block of item ids in ConvertItemID; ids at or above it are treated as
        /// class-specific and moved into the block for the given class.
        /// </summary>
        private const int kStartIndexOfClassItem = 100000;



        /// <summary>
        /// Shallow copy: reference fields are shared with the source, so subclasses holding lists
        /// override this to copy them.
        /// </summary>
        public virtual System.Object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns true for any grade outside the seven listed ones, and false for those seven.
        /// </summary>
        public static bool IsGradeHide(ExcelSheetData.ItemGradeType grade)
        {
            switch (grade)
            {
                // 노말,매직,레어,에픽,레전드,엔션트,UR 일 경우
                case ExcelSheetData.ItemGradeType.kNormal:
                case ExcelSheetData.ItemGradeType.kMagic:
                case ExcelSheetData.ItemGradeType.kRare:
                case ExcelSheetData.ItemGradeType.kEpic:
                case ExcelSheetData.ItemGradeType.kLegend:
                case ExcelSheetData.ItemGradeType.kAncient:
                case ExcelSheetData.ItemGradeType.kUR:
                    break;
                default:
                    // 그레이드가 없으면 독자출력
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a grade to a fixed opaque Color32 for UI tinting; any grade not listed falls back
        /// to Color.white.
        /// </summary>
        public static Color GetColor(ExcelSheetData.ItemGradeType type)
        {
            switch (type)
            {
                case ExcelSheetData.ItemGradeType.kNormal:
                    return new Color32(208, 208, 208, 255);
                case ExcelSheetData.ItemGradeType.kMagic:
                    return new Color32(18, 130, 255, 255);
                case ExcelSheetData.ItemGradeType.kRare:
                    return new Color32(255, 195, 11, 255);
                case ExcelSheetData.ItemGradeType.kEpic:
                    return new Color32(180, 228, 14, 255);
                case ExcelSheetData.ItemGradeType.kLegend:
                    return new Color32(225, 5, 5, 255);
                case ExcelSheetData.ItemGradeType.kAncient:
                    return new Color32(213, 16, 255, 255);
                case ExcelSheetData.ItemGradeType.kUR:
                    return new Color32(255, 216, 0, 255);
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Works in two passes: first it gathers the distinct positive set ids of equipment and pet
        /// items, then for each set it checks all five tiers and adds the tier's option ids. Tiers
        /// are tested independently, so a set with four pieces and thresholds 2 and 4 adds both
        /// tier 1 and tier 2 options. An option id can appear more than once when two sets share
        /// it.
        /// </summary>
        public static List<int> GetActiveSetOptionList(List<ItemBase> equip_item_list)
        {
            List<int> ret_list = new List<int>();
            List<int> set_option_list = new List<int>();
            for (int i = 0; i < equip_item_list.Count; ++i)
            {
                // Stays 0 for items that are neither equipment nor pets, and the > 0 test below
                // then skips them; a pet's default of -1 is skipped the same way.
                int set_option_id = 0;

                if (equip_item_list[i].IsEquipTypeItem() == true)
                {
                    EquipmentItem equip_item = equip_item_list[i] as EquipmentItem;
                    if (equip_item != null)
                        set_option_id = equip_item.set_option_id;
                }
                else if (equip_item_list[i].IsPetTypeItem() == true)
                {
                    PetItem pet_item = equip_item_list[i] as PetItem;
                    if (pet_item != null)
                        set_option_id = pet_item.set_option_id;
                }
                
                // Contains keeps each set once, so a three-piece set is evaluated a single time,
                // not once per piece.
                if (set_option_id > 0 && set_option_list.Contains(set_option_id) == false)
                    set_option_list.Add(set_option_id);
            }

            for (int i = 0; i < set_option_list.Count; ++i)
            {
                int set_option_id = set_option_list[i];

                // The number of pieces worn is counted by the data manager over the whole list,
                // not from the loop above.
                int item_count = Hub.data_mgr.GetSetItemEquipCount(set_option_id, equip_item_list);
                ExcelSheetData.item_set_optionData item_set_option_data = Hub.data_mgr.GetItemSetOptionData(set_option_id);

                // Five tiers, each with a piece-count threshold in SetOptionCount[j] and a pair of
                // option ids in SetOption1 to SetOption5.
                for (int j = 0; j < 5; ++j)
                {
                    // A tier is active once the worn count reaches its threshold; for example, 3
                    // pieces meet thresholds 2 and 3 but not 4.
                    if (item_count >= item_set_option_data.SetOptionCount[j])
                    {
                        switch (j)
                        {
                            case 0:
                                for (int k = 0; k < 2; ++k)
                                {
                                    // Non-positive entries mark an empty slot in the pair and are
                                    // left out of the result.
                                    if (item_set_option_data.SetOption1[k] > 0)
                                        ret_list.Add(item_set_option_data.SetOption1[k]);
                                }
                                break;
                            case 1:
                                for (int k = 0; k < 2; ++k)
                                {
                                    if (item_set_option_data.SetOption2[k] > 0)
                                        ret_list.Add(item_set_option_data.SetOption2[k]);
                                }
                                break;
                            case 2:
                                for (int k = 0; k < 2; ++k)
                                {
                                    if (item_set_option_data.SetOption3[k] > 0)
                                        ret_list.Add(item_set_option_data.SetOption3[k]);
                                }
                                break;
                            case 3:
                                for (int k = 0; k < 2; ++k)
                                {
                                    if (item_set_option_data.SetOption4[k] > 0)
                                        ret_list.Add(item_set_option_data.SetOption4[k]);
                                }
                                break;
                            case 4:
                                for (int k = 0; k < 2; ++k)
                                {
                                    if (item_set_option_data.SetOption5[k] > 0)
                                        ret_list.Add(item_set_option_data.SetOption5[k]);
                                }
                                break;
                        }
                    }
                }
            }
            return ret_list;
        }

        /// <summary>
        /// Scans active set options in list order and returns OptionTypeParam[0] of the first
        /// option whose OptionType is 3110; returns 0 when no such option is active.
        /// </summary>
        public static int GetBossSkillID(List<ItemBase> equip_item_list)
        {
            int ret_skill_id = 0;

            List<int> option_id_list = GetActiveSetOptionList(equip_item_list);
            for (int i = 0; i < option_id_list.Count; ++i)
            {
                ExcelSheetData.option_listData option_data = Hub.data_mgr.GetOptionListData(option_id_list[i]);
                if (option_data != null)
                {
                    if (option_data.OptionType == 3110)
                    {
                        ret_skill_id = (int)option_data.OptionTypeParam[0];
                        break;
                    }
                }
            }
            return ret_skill_id;
        }

        /// <summary>
        /// Builds the same equipped-item list for a preset, its equipment plus its pet when one is
        /// set, and delegates to the list overload.
        /// </summary>
        public static int GetBossSkillID(ItemPreset item_preset)
        {
            List<ItemBase> equip_item_list = new List<ItemBase>();

            for (int i = 0; i < item_preset.equipment_item_list.Count; ++i)
            {
                EquipmentItem equip_item = item_preset.equipment_item_list[i];
                equip_item_list.Add(equip_item);
            }

            if (item_preset.pet_item != null)
                equip_item_list.Add(item_preset.pet_item);

            return GetBossSkillID(equip_item_list);
        }

        /// <summary>
        /// For ids at or above 100000 the offset within the first block is kept and the block is
        /// replaced by the class value. For example, with a class whose enum value is 3, id 100250
        /// becomes 250 + 300000 = 300250; ids below 100000 are returned unchanged.
        /// </summary>
        public static int ConvertItemID(ExcelSheetData.ClassType type, int item_id)
        {
            if (item_id >= kStartIndexOfClassItem)
            {
                return (item_id - kStartIndexOfClassItem) + ((int)type * kStartIndexOfClassItem);
            }
            else
            {
                return item_id;
            }
        }

        /// <summary>
        /// Wraps the localized grade name in a color tag whose hex matches GetColor's RGB for that
        /// grade; an unknown grade gives an empty string.
        /// </summary>
        public static string GetGradeText(ExcelSheetData.ItemGradeType type)
        {
            switch (type)
            {
                case ExcelSheetData.ItemGradeType.kNormal:
                    return string.Format("<color=#D0D0D0>{0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kNormal));
                case ExcelSheetData.ItemGradeType.kMagic:
                    return string.Format("<color=#1282FF>{0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kMagic));
                case ExcelSheetData.ItemGradeType.kRare:
                    return string.Format("<color=#FFC30B>{0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kRare));
                case ExcelSheetData.ItemGradeType.kEpic:
                    return string.Format("<color=#B4E40E>{0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kEpic));
                case ExcelSheetData.ItemGradeType.kLegend:
                    return string.Format("<color=#FF0505>{0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kLegend));
                case ExcelSheetData.ItemGradeType.kAncient:
                    return string.Format("<color=#D510FF>{0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kAncient));
                case ExcelSheetData.ItemGradeType.kUR:
                    return string.Format("<color=#FFD800>{0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kURgrade));
            }

            return "";
        }
        /// <summary>
        /// Returns only the opening tag with full alpha, so the caller must append the text and a
        /// closing &lt;/color&gt;, as GetName does; unknown grades get white.
        /// </summary>
        public static string GetGradeColorTag(ExcelSheetData.ItemGradeType type)
        {
            switch (type)
            {
                case ExcelSheetData.ItemGradeType.kNormal:
                    return "<color=#D0D0D0FF>";
                case ExcelSheetData.ItemGradeType.kMagic:
                    return "<color=#1282FFFF>";
                case ExcelSheetData.ItemGradeType.kRare:
                    return "<color=#FFC30BFF>";
                case ExcelSheetData.ItemGradeType.kEpic:
                    return "<color=#B4E40EFF>";
                case ExcelSheetData.ItemGradeType.kLegend:
                    return "<color=#FF0505FF>";
                case ExcelSheetData.ItemGradeType.kAncient:
                    return "<color=#D510FFFF>";
                case ExcelSheetData.ItemGradeType.kUR:
                    return "<color=#FFD800FF>";
            }

            return "<color=#FFFFFFFF>";
        }

        /// <summary>
        /// Color for an option line by option kind; any unlisted kind falls back to Color.white.
        /// </summary>
        public static Color GetOptionColor(ItemOptionType type)
        {
            switch (type)
            {
                case ItemOptionType.kRandom:
                    return new Color32(49, 77, 121, 255);

                case ItemOptionType.kStatic:
                    return new Color32(240, 240, 0, 255);

                case ItemOptionType.kHighStatic:
                    return new Color32(255, 50, 0, 255);

                case ItemOptionType.kSet:
                    return new Color32(145, 199, 0, 255);

                case ItemOptionType.kFashion:
                    return new Color32(159, 54, 208, 255);

                case ItemOptionType.kGray:
                    return new Color32(128, 128, 128, 255);

                case ItemOptionType.kWhite:
                    return new Color32(255, 255, 255, 255);
            }

            return Color.white;
        }

        /// <summary>
        /// Returns a format string with a {0} placeholder rather than finished text, so callers
        /// pass it to string.Format; an unknown kind returns an empty format, which formats to an
        /// empty string.
        /// </summary>
        public static string GetOptionText(ItemOptionType type)
        {
            switch (type)
            {
                case ItemOptionType.kRandom:
                    return "<color=#4b4ba7>{0}</color>";

                case ItemOptionType.kStatic:
                    return "<color=#f0f000>{0}</color>";

                case ItemOptionType.kHighStatic:
                    return "<color=#ff3200>{0}</color>";

                case ItemOptionType.kSet:
                    return "<color=#91c700>{0}</color>";

                case ItemOptionType.kFashion:
                    return "<color=#9f36d0>{0}</color>";

                case ItemOptionType.kGray:
                    return "<color=#808080>{0}</color>";

                case ItemOptionType.kWhite:
                    return "<color=#FFFFFF>{0}</color>";
            }

            return "";
        }

        /// <summary>
        /// Levels of 2 or less share one color and levels of 3 or more share another, so only the
        /// split between 2 and 3 changes the result.
        /// </summary>
        public static Color GetRandomOptionColor(int level)
        {
            /*
                grade 1 (Normal)
                grade 2 (Magic)
                grade 3 (Rare)
                grade 4 (Epic)
                grade 5 (Legend)
             */

            if (level <= 1)
            { 
                return new Color32(100, 150, 205, 255);
            }
            else if (level == 2) 
            { 
                return new Color32(100, 150, 205, 255);
            }
            else if (level == 3) 
            { 
                return new Color32(30, 220, 220, 255);
            }
            else
            {
                return new Color32(30, 220, 220, 255);
            }
            
        }

        /// <summary>
        /// Same level split as GetRandomOptionColor, returned as a {0} format string with matching
        /// hex colors.
        /// </summary>
        public static string GetRandomOptionText(int level)
        {
            /*
                grade 1 (Normal)
                grade 2 (Magic)
                grade 3 (Rare)
                grade 4 (Epic)
                grade 5 (Legend)
             */

            if (level <= 1) { return "<color=#6495cdff>{0}</color>"; }
            else if (level == 2) { return "<color=#6495cdff>{0}</color>"; }
            else if (level == 3) { return "<color=#1edcdcff>{0}</color>"; }
            else { return "<color=#1edcdcff>{0}</color>"; }
        }

        /// <summary>
        /// Returns the same format strings as GetRandomOptionText for every level.
        /// </summary>
        public static string GetRandomOptionLevelText(int level)
        {
            /*
                grade 1 (Normal)
                grade 2 (Magic)
                grade 3 (Rare)
                grade 4 (Epic)
                grade 5 (Legend)
             */

            if (level <= 1) { return "<color=#6495cdff>{0}</color>"; }
            else if (level == 2) { return "<color=#6495cdff>{0}</color>"; }
            else if (level == 3) { return "<color=#1edcdcff>{0}</color>"; }
            else { return "<color=#1edcdcff>{0}</color>"; }
        }

        /// <summary>
        /// Maps a class to its localized text key; any class not listed returns the kNormal text
        /// key.
        /// </summary>
        public static ExcelSheetData.GlobalText GetClassText(ExcelSheetData.ClassType type)
        {
            switch (type)
            {
                case ExcelSheetData.ClassType.kKnight:
                    return ExcelSheetData.GlobalText.kKnight;
                case ExcelSheetData.ClassType.kSwordman:
                    return ExcelSheetData.GlobalText.kSwordman;
                case ExcelSheetData.ClassType.kFighter:
                    return ExcelSheetData.GlobalText.kFighter;
                case ExcelSheetData.ClassType.kAssassin:
                    return ExcelSheetData.GlobalText.kAssassin;
                case ExcelSheetData.ClassType.kGunner:
                    return ExcelSheetData.GlobalText.kGunner;
                case ExcelSheetData.ClassType.kSorceress:
                    return ExcelSheetData.GlobalText.kSorceress;
            }
            return ExcelSheetData.GlobalText.kNormal;
        }

        /// <summary>
        /// No null check on the looked-up row, so data_id must exist in the item table.
        /// </summary>
        public ExcelSheetData.ItemType GetItemType()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);

            return item_data.ItemType;
        }

        public ExcelSheetData.Category GetItemCategory()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);

            return item_data.Category;
        }

        /// <summary>
        /// Keeps the tens digit of data_id and adds the grade as an int. For example, data_id 12345
        /// gives 45, then 4, then 40, and with a grade whose int value is 3 the result is 43.
        /// </summary>
        public int GetEvolutionTableID()
        {
            return ((data_id % 100) / 10 * 10) + (int)GetItemGradeType();
        }

        /// <summary>
        /// Equipment and pets carry their own mutable grade, which overrides the table grade; every
        /// other category uses ItemGrade from the table.
        /// </summary>
        public ExcelSheetData.ItemGradeType GetItemGradeType()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);

            if (IsEquipTypeItem() == true)
                return (ExcelSheetData.ItemGradeType)((this as EquipmentItem).grade);
            else if (IsPetTypeItem() == true)
                return (ExcelSheetData.ItemGradeType)((this as PetItem).grade);
            else
                return item_data.ItemGrade;
        }

        /// <summary>
        /// Equipment and pets scale the table price by grade and level; consumables use the table
        /// price as is; anything else sells for 0.
        /// </summary>
        public int GetSellPrice()
        {
            int sell_price = 0;

            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            if (IsEquipTypeItem() == true || IsPetTypeItem() == true)
            {
                int item_level = 0;
                if (IsEquipTypeItem() == true)
                    item_level = (this as EquipmentItem).level;
                else if (IsPetTypeItem() == true)
                    item_level = (this as PetItem).level;

                // Grade and level are used as 1-based indexes below, so both must be at least 1
                // and within their tables.
                int grade = (int)GetItemGradeType();
                ExcelSheetData.item_grade_valueData grade_value_data = DataManager.instance.GetItemGradeValueData(0);
                ExcelSheetData.item_level_valueData level_value_data = DataManager.instance.GetItemLevelValueData(0);
                // Integer arithmetic, divided by 10 at the end. For example, Sell 50, grade value
                // 2 and level value 3 give 50 * 2 * 3 / 10 = 30, and any remainder is dropped.
                sell_price = (item_data.Sell * grade_value_data.GradeValue[grade - 1] * level_value_data.LevelValue[item_level - 1]) / 10;
            }
            else if (IsConsumableTypeItem() == true)
            {
                sell_price = item_data.Sell;
            }
            return sell_price;
        }

        public string GetNameText()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            return item_data.Name;
        }

        /// <summary>
        /// Colors the table name with the current grade's tag, so upgrading an equipment or pet
        /// grade changes the color without changing the name.
        /// </summary>
        public string GetName()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            return string.Format("{0}{1}</color>", ItemBase.GetGradeColorTag(GetItemGradeType()), item_data.Name);
        }

        /// <summary>
        /// Checks only the hero selected on Hub.user. Equipment and pets are first matched by
        /// item_id in every preset slot and then looked up in their inventory; consumables use only
        /// their inventory. Any other category returns false.
        /// </summary>
        public bool IsContainsInventory()
        {
            Hero hero = Hub.user._selected_hero;

            if (this.IsEquipTypeItem() == true)
            {
                for (int i = 0; i < hero._preset_equip_items.Length; ++i)
                {
                    // Item types 1 through 6 are the preset slots checked for equipment; the pet
                    // slot is checked only in the pet branch.
                    for (int j = 1; j <= 6; ++j)
                    {
                        ExcelSheetData.ItemType check_type = (ExcelSheetData.ItemType)j;
                        if (hero._preset_equip_items[i].ContainsKey(check_type) == true)
                        {
                            EquipmentItem equip_item = hero._preset_equip_items[i][check_type] as EquipmentItem;
                            if (equip_item.item_id == this.item_id)
                                return true;
                        }
                    }
                }
                // Reached only when no preset slot holds this item_id.
                return hero._item_inventory.ContainsKey(this.item_id);
            }
            else if (this.IsPetTypeItem() == true)
            {
                for (int i = 0; i < hero._preset_equip_items.Length; ++i)
                {
                    if (hero._preset_equip_items[i].ContainsKey(ExcelSheetData.ItemType.kPet) == true)
                    {
                        PetItem equip_item = hero._preset_equip_items[i][ExcelSheetData.ItemType.kPet] as PetItem;
                        if (equip_item.item_id == this.item_id)
                            return true;
                    }
                }
                return hero._pet_item_inventory.ContainsKey(this.item_id);
            }
            else if (this.IsConsumableTypeItem() == true)
            {
                return hero._consumable_item_inventory.ContainsKey(this.item_id);
            }

            return false;
        }

        /// <summary>
        /// True for weapon, armor and accessory categories; the other category checks use the same
        /// table lookup on each call.
        /// </summary>
        public bool IsEquipTypeItem()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            if (item_data.Category == ExcelSheetData.Category.kInvenWeapon)
                return true;
            if (item_data.Category == ExcelSheetData.Category.kInvenArmor)
                return true;
            if (item_data.Category == ExcelSheetData.Category.kInvenAccessory)
                return true;

            return false;
        }

        public bool IsPetTypeItem()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            if (item_data.Category == ExcelSheetData.Category.kInvenPet)
                return true;

            return false;
        }

        public bool IsConsumableTypeItem()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            // The enum's zero value, which an unset field also holds, counts as consumable along
            // with kInvenUseitem.
            if (item_data.Category == ExcelSheetData.Category.kInvenUseitem ||
                item_data.Category == (ExcelSheetData.Category)0)
                return true;

            return false;
        }

        /// <summary>
        /// True for twelve item types listed here; all others get a tooltip.
        /// </summary>
        public bool IsNoTooltipItem()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            if (item_data.ItemType == ExcelSheetData.ItemType.kRuby ||
                item_data.ItemType == ExcelSheetData.ItemType.kGold ||
                item_data.ItemType == ExcelSheetData.ItemType.kEnergy ||
                item_data.ItemType == ExcelSheetData.ItemType.kInventory ||
                item_data.ItemType == ExcelSheetData.ItemType.kPreset ||
                item_data.ItemType == ExcelSheetData.ItemType.kUseItem ||
                item_data.ItemType == ExcelSheetData.ItemType.kBuffItem ||
                item_data.ItemType == ExcelSheetData.ItemType.kSpecialUse || 
                item_data.ItemType == ExcelSheetData.ItemType.kTrophy || 
                item_data.ItemType == ExcelSheetData.ItemType.kDimensionStone ||
                item_data.ItemType == ExcelSheetData.ItemType.kMileage ||
                item_data.ItemType == ExcelSheetData.ItemType.kTopaz)
            {
                return true;
            }

            return false;
        }

    }

    [Serializable]
    public class PetItem : ItemBase
    {
        /// <summary>
        /// Used as a 1-based index into the grade value table, so it must be at least 1.
        /// </summary>
        public int grade;          // 현재 등급 1~5
        public int level;           // 레벨
        public int exp;             // 현재 경험치
        /// <summary>
        /// Parallel to ability_item_grade_list: entry i of each list describes the same ability
        /// slot, and GetBattlePower reads both by the same index.
        /// </summary>
        public List<int> ability_item_data_id_list;
        public List<int> ability_item_grade_list;
        public int set_option_id;
        public bool is_lock;

        public PetItem()
        {
            // -1 marks no set; every set check here requires a value above 0.
            set_option_id = -1;
        }

        /// <summary>
        /// Gives the copy its own lists so editing a clone's ability slots leaves the source
        /// unchanged; both lists must be non-null.
        /// </summary>
        public override System.Object Clone()
        {
            PetItem copy = (PetItem)this.MemberwiseClone();

            copy.ability_item_data_id_list = new List<int>();
            for (int i = 0; i < this.ability_item_data_id_list.Count; ++i)
                copy.ability_item_data_id_list.Add(this.ability_item_data_id_list[i]);

            copy.ability_item_grade_list = new List<int>();
            for (int i = 0; i < this.ability_item_grade_list.Count; ++i)
                copy.ability_item_grade_list.Add(this.ability_item_grade_list[i]);

            return copy;
        }

        /// <summary>
        /// True when the selected hero's presets hold this pet, as decided by Hero.IsPresetItem.
        /// </summary>
        public bool IsEquip()
        {
            Hero hero = Hub.user._selected_hero;
            return hero.IsPresetItem(this);
        }

        public bool IsActivePreset()
        {
            Hero hero = Hub.user._selected_hero;
            return hero.IsActivePresetItem(this);
        }

        /// <summary>
        /// The only rule for upgrading is that the pet is below the maximum level.
        /// </summary>
        public bool IsCanUpgradeTarget()
        {
            if (IsMaxLevel() == true)
                return false;

            return true;
        }

        /// <summary>
        /// Any grade except kUR can still evolve.
        /// </summary>
        public bool IsCanEvolutionTarget()
        {
            if (this.GetItemGradeType() == ExcelSheetData.ItemGradeType.kUR)
                return false;

            return true;
        }

        /// <summary>
        /// Relies on the enum order: grades ordered below kLegend cannot be enchanted.
        /// </summary>
        public bool IsCanEnchantTarget()
        {
            if (this.GetItemGradeType() < ExcelSheetData.ItemGradeType.kLegend)
                return false;

            return true;
        }

        public bool IsCanAlchemySetOptionChange()
        {
            return true;
        }

        public int GetNextGradeExp()
        {
            return 9999;
        }

        /// <summary>
        /// Level is capped by PetMaxLv from the global data; at or above it the pet counts as
        /// maxed.
        /// </summary>
        public bool IsMaxLevel()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(this.data_id);
            if (this.level < Hub.data_mgr.GetGlobalData().PetMaxLv)
                return false;

            return true;
        }

        /// <summary>다음 레벨까지 경험치</summary>
        public int GetNextLevelExp()
        {
            // NextGradeExp[level - 1] is the experience needed to go from this level to the next.
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(this.data_id);
            ExcelSheetData.item_pet_expData pet_exp_data = Hub.data_mgr.GetItemPetExpData();

            // Level 0, negative levels and the max level return 0. For example, level 3 reads
            // index 2, and at PetMaxLv there is no next level.
            if (this.level > 0 && this.level < Hub.data_mgr.GetGlobalData().PetMaxLv)
                return pet_exp_data.NextGradeExp[this.level - 1];

            return 0;
        }

        //펫 현재레벨의 exp 합
        public int GetTotalLevelExp()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(this.data_id);
            ExcelSheetData.item_pet_expData pet_exp_data = Hub.data_mgr.GetItemPetExpData();
            int total_exp = 0;

            // Adds the cost of every level already passed, then the experience held toward the
            // next one. For example, at level 3 with costs 100 and 200 and exp 50 the total is
            // 350; at level 1 only exp counts.
            if (this.level > 1)
            {
                for (int i = 0; i < this.level-1; ++i)
                {
                    total_exp += pet_exp_data.NextGradeExp[i];
                }
            }
            total_exp += this.exp;
        

            return total_exp;
        }

        /// <summary>
        /// Every stat uses one base value, the grade's entry in grade value row 7 plus level,
        /// multiplied by the item's per-level coefficient for that stat. For example, a grade value
        /// of 10 at level 5 gives 15, and HpMaxLV 20 then adds 300 HP.
        /// </summary>
        public void ApplyStat(Stat stat)
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);

            float status_value = (float)Hub.data_mgr.GetItemGradeValueData(7).GradeValue[grade - 1] + level;

            // Battle power goes into the stat block under kBalance along with the six scaled
            // stats.
            stat.Add(StatType.kBalance, GetBattlePower());

            stat.Add(StatType.kHpMax, (float)(status_value * item_data.HpMaxLV));    // Life
            stat.Add(StatType.kMpMax, (float)(status_value * item_data.MpMaxLV));    // Mana

            stat.Add(StatType.kAttack, (float)(status_value * item_data.AttackPowLV));           // Str 물공
            stat.Add(StatType.kSpell, (float)(status_value * item_data.SpellPowLV));            // Int 마공

            stat.Add(StatType.kAttackDefense, (float)(status_value * item_data.AttackDefenseLV));    // 물방
            stat.Add(StatType.kSpellDefense, (float)(status_value * item_data.SpellDefenseLV));     // 마방
        }

        /// <summary>
        /// Starts from the same base value as ApplyStat, then adds the Balance of each of the pet's
        /// two table options and of each option on its ability items.
        /// </summary>
        public float GetBattlePower()
        {
            float ret_power = 0.0f;
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(this.data_id);
            ret_power = (float)Hub.data_mgr.GetItemGradeValueData(7).GradeValue[this.grade - 1] + level;

            int[] option_id_list = GetActiveSpecialOptionList(item_data, this.grade);
            for (int i = 0; i < option_id_list.Length; ++i)
            {
                // Negative ids mark an empty option slot and are skipped; a missing option row is
                // skipped as well.
                if (option_id_list[i] > -1)
                {
                    ExcelSheetData.option_listData option_data = Hub.data_mgr.GetOptionListData(option_id_list[i]);
                    if (option_data != null)
                        ret_power += (float)option_data.Balance;
                }
            }

            for (int i = 0; i < this.ability_item_data_id_list.Count; ++i)
            {
                // Positive data ids mark filled ability slots; the grade for slot i comes from the
                // parallel grade list, so that list must be at least as long.
                if (this.ability_item_data_id_list[i] > 0)
                {
                    ExcelSheetData.itemData ability_item_data = Hub.data_mgr.GetItemData(this.ability_item_data_id_list[i]);

                    if (ability_item_data != null)
                    {
                        // Ability items use EquipmentItem's option list, not the pet version
                        // above.
                        option_id_list = EquipmentItem.GetActiveSpecialOptionList(ability_item_data, this.ability_item_grade_list[i]);
                        for (int j = 0; j < option_id_list.Length; ++j)
                        {
                            if (option_id_list[j] > -1)
                            {
                                ExcelSheetData.option_listData option_data = Hub.data_mgr.GetOptionListData(option_id_list[j]);
                                if (option_data != null)
                                    ret_power += (float)option_data.Balance;
                            }
                        }
                    }
                }
            }

            return ret_power;
        }

        /// <summary>
        /// Fills one row of the three arrays at index, and does nothing when index is past the end
        /// of any of them. The value uses the same base as ApplyStat, cut to an int and shown with
        /// group separators. The compare text comes from the selected hero: a negative difference
        /// shows as a green up-arrow with its absolute value, a positive one as a red down-arrow,
        /// and zero as a gray dash.
        /// </summary>
        void MakeMainStatInfo(string[] stat_name, string[] stat_value, string[] stat_compare, int index, StatType stat_type, float type_value, int level, int grade)
        {
            if (index >= stat_name.Length || index >= stat_value.Length || index >= stat_compare.Length)
                return;

            float value = (Hub.data_mgr.GetItemGradeValueData(7).GradeValue[grade - 1] + level) * type_value;
            stat_name[index] = Stat.Name(stat_type);
            stat_value[index] = ((int)value).ToString("n0");

            float diff_value = Hub.user._selected_hero.PetItemCompare(this, level, stat_type);
            if (diff_value < 0)
            {
                stat_compare[index] = string.Format("<color=#92d050>(▲{0:n0})</color>", -diff_value);
            }
            else if (diff_value > 0)
            {
                stat_compare[index] = string.Format("<color=#ff0000>(▼{0:n0})</color>", diff_value);
            }
            else
            {
                stat_compare[index] = "<color=#808080>(-)</color>";
            }
        }

        /// <summary>
        /// Resets all three arrays, then fills rows in a fixed order (attack, spell, attack
        /// defense, spell defense, HP, MP), skipping stats whose coefficient is not positive. Rows
        /// are packed from index 0. Rows that do not fit are dropped, and unused rows keep "", "0"
        /// and "0".
        /// </summary>
        public void GetMainStatInfo(ExcelSheetData.itemData item_data, int level, int grade, string[] stat_name, string[] stat_value, string[] stat_compare)
        {
            int index = 0;
            for (int i = 0; i < stat_name.Length; ++i)
                stat_name[i] = "";
            for (int i = 0; i < stat_value.Length; ++i)
                stat_value[i] = "0";
            for (int i = 0; i < stat_compare.Length; ++i)
                stat_compare[i] = "0";

            if (item_data.AttackPowLV > 0)
            {
                this.MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kAttack, (float)item_data.AttackPowLV, level, grade);                    
                index++;
            }
            if (item_data.SpellPowLV > 0)
            {
                this.MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kSpell, (float)item_data.SpellPowLV, level, grade);
                index++;
            }
            if (item_data.AttackDefenseLV > 0)
            {
                this.MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kAttackDefense, (float)item_data.AttackDefenseLV, level, grade);
                index++;
            }
            if (item_data.SpellDefenseLV > 0)
            {
                this.MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kSpellDefense, (float)item_data.SpellDefenseLV, level, grade);
                index++;
            }
            if (item_data.HpMaxLV > 0)
            {
                this.MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kHpMax, (float)item_data.HpMaxLV, level, grade);
                index++;
            }
            if (item_data.MpMaxLV > 0)
            {
                this.MakeMainStatInfo(stat_name, stat_value, stat_compare, index, StatType.kMpMax, (float)item_data.MpMaxLV, level, grade);
                index++;
            }
        }

        /// <summary>
        /// Uses the pet's own data row, level and grade; the other overload lets a caller preview
        /// other levels or grades.
        /// </summary>
        public void GetMainStatInfo(string[] stat_name, string[] stat_value, string[] stat_compare)
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(this.data_id);
            this.GetMainStatInfo(item_data, this.level, this.grade, stat_name, stat_value, stat_compare);
        }

        public static int[] GetActiveSpecialOptionList(ExcelSheetData.itemData item_data, int grade)
        {
            return GetActiveSpecialOptionList(item_data, (ExcelSheetData.ItemGradeType)grade);
        }

        /// <summary>
        /// Returns a new two-element array with the table's first two option ids; callers treat
        /// non-positive or negative entries as empty.
        /// </summary>
        public static int[] GetActiveSpecialOptionList(ExcelSheetData.itemData item_data, ExcelSheetData.ItemGradeType grade)
        {
            return new int[2] { item_data.OptionID[0], item_data.OptionID[1] };
        }

        /// <summary>
        /// Clears the given list and adds the text of each positive option id, in table order.
        /// </summary>
        public void GetSpecialOptionInfoSteam(List<string> option_text_list)
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(this.data_id);
            if (option_text_list == null)
                option_text_list = new List<string>();
            else
                option_text_list.Clear();

            int[] option_id_list = GetActiveSpecialOptionList(item_data, this.grade);
            for (int i = 0; i < option_id_list.Length; ++i)
            {
                if (option_id_list[i] > 0)
                {
                    option_text_list.Add(Hub.data_mgr.GetOptionListText(option_id_list[i]));
                }
            }
        }

        /// <summary>
        /// From kEpic upward the dual option text is active and uses the static option color. Below
        /// kEpic it is inactive and shown in a muted color, prefixed with the localized
        /// need-epic-grade note.
        /// </summary>
        public void GetSpecialOptionInfo(out string option_text, out bool is_active)
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(this.data_id);
            if (this.GetItemGradeType() >= ExcelSheetData.ItemGradeType.kEpic)
            {
                is_active = true;
                option_text = string.Format(ItemBase.GetOptionText(ItemOptionType.kStatic), Hub.data_mgr.GetDuelOptionListText(item_data.OptionID[0], item_data.OptionID[1]));
            }
            else
            {
                is_active = false;
                option_text = "<color=#aa997f>[ " + Hub.GetLang(ExcelSheetData.GlobalText.kNeedEpicGrade) + " ] "
                    + Hub.data_mgr.GetDuelOptionListText(item_data.OptionID[0], item_data.OptionID[1])
                    + "</color>";
            }
        }

        /// <summary>
        /// Returns an empty string when the pet has no set or its set row is missing.
        /// </summary>
        public string GetSetOptionName()
        {
            if (this.set_option_id > 0)
            {
                ExcelSheetData.item_set_optionData set_option_data = Hub.data_mgr.GetItemSetOptionData(this.set_option_id);
                if (set_option_data != null)
                {
                    return set_option_data.Name;
                }
            }

            return "";
        }

        /// <summary>
        /// The piece count comes from the data manager for the given list, which defaults to null;
        /// the description is then built by EquipmentItem for that set and count.
        /// </summary>
        public string GetSetOptionStatDesc(List<ItemBase> equip_item_list = null)
        {
            string stat_desc = "";

            if (this.set_option_id > 0)
            {
                int count = Hub.data_mgr.GetSetItemEquipCount(this.set_option_id, equip_item_list);
                stat_desc = EquipmentItem.GetSetItemStatDesc(Hub.data_mgr.GetItemSetOptionData(this.set_option_id), count);
            }

            return stat_desc;
        }

        /// <summary>
        /// Sort key: 1 when any preset of the selected hero holds the pet, -1 otherwise.
        /// </summary>
        public int IsEquipSort()
        {
            Hero hero = Hub.user._selected_hero;
            if (hero.IsPresetItem(this))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }

    [Serializable]
    public class ConsumableItem : ItemBase
    {
        public int number;          // 개수

        /// <summary>
        /// A shallow copy is enough here because every field is a value type.
        /// </summary>
        public override System.Object Clone()
        {
            ConsumableItem copy = (ConsumableItem)this.MemberwiseClone();
            return copy;
        }
        /// <summary>
        /// Sort rank for stones and runes from 2 to 7; every other type ranks 0.
        /// </summary>
        public int IsTypeSort()        
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            if (item_data.ItemType == ExcelSheetData.ItemType.kEvolutionStone)
            {
                return 2;
            }
            if (item_data.ItemType == ExcelSheetData.ItemType.kUpgradeStone)
            {
                return 3;
            }
            if (item_data.ItemType == ExcelSheetData.ItemType.kCatalystStone)
            {
                return 4;
            }
            if (item_data.ItemType == ExcelSheetData.ItemType.kEssence)
            {
                return 5;
            }
            if (item_data.ItemType == ExcelSheetData.ItemType.kRune)
            {
                return 6;
            }
            if (item_data.ItemType == ExcelSheetData.ItemType.kKingRune)
            {
                return 7;
            }
            return 0;
        }

        /// <summary>
        /// Adds the number of every stack in the selected hero's consumable inventory with the same
        /// data_id, including this stack when it is stored there.
        /// </summary>
        public int GetSameIdCount()
        {
            int is_cnt = 0;

            var e = Hub.user._selected_hero._consumable_item_inventory.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.data_id == this.data_id)
                {
                    is_cnt += e.Current.Value.number;
                }
            }
            return is_cnt;
        }

        /// <summary>
        /// Only gacha and special-use items count as usable from the inventory.
        /// </summary>
        public bool IsUseableItem()
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(this.data_id);
            if (item_data.ItemType == ExcelSheetData.ItemType.kGacha ||
                item_data.ItemType == ExcelSheetData.ItemType.kSpecialUse)
                return true;

            return false;
        }
    }
}
