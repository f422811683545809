/*
 * Holds item data id constants and helpers that classify item ids and item types. Currency and
 * resource ids are fixed constants. Equipment ids are packed decimals of the form class ×
 * 10,000,000 + equip × 100 + parts. The ClassCode, EquipCode and PartsCode helpers unpack those
 * fields, while ChangeEquipCode and ChangePartsCode rebuild an id with one field replaced.
 * eItemType groups spreadsheet item types into equipment, consumable, pet, rune and orb sets.
 */
namespace TorsaLio.GameServer
{
    public class eItemData
    {
        /// <summary>
        /// Also the divisor for the class field of a packed equipment id.
        /// </summary>
        public const int BEGIN_EQUIP_ITEM_DATA_ID = 10000000;

        public const int NONE                   = -1;

        public const int BONUS_RUBY             = 10000;
        public const int BUY_RUBY               = 10001;
        public const int MILEAGE                = 10010;
        public const int TOPAZ                  = 10020;
        public const int GOLD                   = 10100;
        public const int TROPHY                 = 10110;
        public const int DIMENSION_STONE        = 10120;

        public const int PSTONE                 = 20401;

        public const int STORY_ENERGY           = 10210;
        public const int RAID_ENERGY            = 10220;
        public const int ARENA_1VS1_ENERGY      = 10230;
        public const int ARENA_3VS3_ENERGY      = 10231;
        public const int CHALLENGE_ENERGY       = 10280;
        public const int ARCADE_ENERGY          = 10221;

        public const int EQUIPMENT_ITEM_SLOT    = 10310;
        public const int CONSUMABLE_ITEM_SLOT   = 10320;
        public const int PET_ITEM_SLOT          = 10330;

        public const int ITEM_PRESET            = 10401;
        public const int SKILL_PRESET           = 10402;
        public const int HERO_NICKNAME_CHANGING_TICKET = 10403;

        public const int CLEAR_TICKET           = 20501;

        public const int ORB_SLOT_MATERIAL      = 50001;

        /// <summary>
        /// True for the two rubies, mileage, topaz, gold and PSTONE; energies, slots, tickets and
        /// DIMENSION_STONE return false.
        /// </summary>
        public static bool IsUserDependentItem(int item_data_id)
        {
            if (item_data_id == BONUS_RUBY ||
                item_data_id == BUY_RUBY ||
                item_data_id == MILEAGE ||
                item_data_id == TOPAZ ||
                item_data_id == GOLD ||
                item_data_id == PSTONE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only GOLD, PSTONE and DIMENSION_STONE count as money here; rubies and topaz do not.
        /// </summary>
        public static bool IsMoney(int item_data_id)
        {
            switch (item_data_id)
            {
            case GOLD:
            case PSTONE:
            case DIMENSION_STONE:
                return true;
            }

            return false;
        }

        /// <summary>
        /// Integer division: 23045612 gives 2.
        /// </summary>
        public static int ClassCode(int data_id)
        {
            return data_id / BEGIN_EQUIP_ITEM_DATA_ID;
        }

        /// <summary>
        /// 23045612 % 10000000 is 3045612, and dividing by 100 gives 30456.
        /// </summary>
        public static int EquipCode(int data_id)
        {
            return (data_id % BEGIN_EQUIP_ITEM_DATA_ID) / 100;
        }

        /// <summary>
        /// The last two decimal digits: 23045612 gives 12.
        /// </summary>
        public static int PartsCode(int data_id)
        {
            return data_id % 100;
        }

        /// <summary>
        /// Example: ChangeEquipCode(23045612, 77) gives 20000000 + 7700 + 12 = 20007712.
        /// </summary>
        public static int ChangeEquipCode(int data_id, int equip_code)
        {
            int classCode = ClassCode(data_id) * BEGIN_EQUIP_ITEM_DATA_ID;
            int equipCode = equip_code * 100;
            int partsCode = PartsCode(data_id);
            return classCode + equipCode + partsCode;
        }

        /// <summary>
        /// Example: ChangePartsCode(23045612, 5) gives 20000000 + 3045600 + 5 = 23045605; a
        /// parts_code above 99 carries into the equip field.
        /// </summary>
        public static int ChangePartsCode(int data_id, int parts_code)
        {
            int classCode = ClassCode(data_id) * BEGIN_EQUIP_ITEM_DATA_ID;
            int equipCode = EquipCode(data_id) * 100;
            int partsCode = parts_code;
            return classCode + equipCode + partsCode;
        }
    }

    public class eItemType
    {
        public static bool IsEquipmentItem(ExcelSheetData.ItemType item_type)
        {
            if (item_type == ExcelSheetData.ItemType.kHelmet ||
                item_type == ExcelSheetData.ItemType.kArmor ||
                item_type == ExcelSheetData.ItemType.kWeapon ||
                item_type == ExcelSheetData.ItemType.kPants ||
                item_type == ExcelSheetData.ItemType.kBelt ||
                item_type == ExcelSheetData.ItemType.kWing)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runes and orbs are included, so this set overlaps IsRune and IsOrb.
        /// </summary>
        public static bool IsConsumableItem(ExcelSheetData.ItemType item_type)
        {
            if (item_type == ExcelSheetData.ItemType.kEvolutionStone ||
                item_type == ExcelSheetData.ItemType.kUpgradeStone ||
                item_type == ExcelSheetData.ItemType.kCatalystStone ||
                item_type == ExcelSheetData.ItemType.kEssence ||
                item_type == ExcelSheetData.ItemType.kRune ||
                item_type == ExcelSheetData.ItemType.kKingRune ||
                item_type == ExcelSheetData.ItemType.kMaterial ||
                item_type == ExcelSheetData.ItemType.kUseItem ||
                item_type == ExcelSheetData.ItemType.kGacha ||
                item_type == ExcelSheetData.ItemType.kSpecialUse ||
                item_type == ExcelSheetData.ItemType.kAttackOrb ||
                item_type == ExcelSheetData.ItemType.kDefenseOrb ||
                item_type == ExcelSheetData.ItemType.kUtilOrb)
            {
                return true;
            }

            return false;
        }

        public static bool IsPetItem(ExcelSheetData.ItemType item_type)
        {
            if (item_type == ExcelSheetData.ItemType.kPet)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for both normal and king runes.
        /// </summary>
        public static bool IsRune(ExcelSheetData.ItemType item_type)
        {
            return IsNormalRune(item_type) || IsKingRune(item_type);
        }

        public static bool IsNormalRune(ExcelSheetData.ItemType item_type)
        {
            return (item_type == ExcelSheetData.ItemType.kRune);
        }

        public static bool IsKingRune(ExcelSheetData.ItemType item_type)
        {
            return (item_type == ExcelSheetData.ItemType.kKingRune);
        }

        public static bool IsOrb(ExcelSheetData.ItemType item_type)
        {
            if (item_type == ExcelSheetData.ItemType.kAttackOrb ||
                item_type == ExcelSheetData.ItemType.kDefenseOrb ||
                item_type == ExcelSheetData.ItemType.kUtilOrb)
            {
                return true;
            }

            return false;
        }
    }
}
