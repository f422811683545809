/*
 * Shadow sizes rising from kMini at 1 to kXlarge at 5, with kNone at 0.
 */
namespace ExcelSheetData
{
    public enum ShadowType
    {
        kNone = 0,
        kMini = 1,
        kSmall = 2,
        kMedium = 3,
        kLarge = 4,
        kXlarge = 5,
    }
}
