/*
 * Reward kinds: money at 1 and three item kinds at 2 to 4, with kNone at 0.
 */
namespace ExcelSheetData
{
    public enum RewardType
    {
        kNone = 0,
        kMoney = 1,
        kItem_Equip = 2,
        kItem_Pet = 3,
        kItem_Etc = 4,
    }
}
