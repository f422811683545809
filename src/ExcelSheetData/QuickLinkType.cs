/*
 * Quick-link targets, where kField1_1 at 1 is the only value besides kNone.
 */
namespace ExcelSheetData
{
    public enum QuickLinkType
    {
        kNone = 0,
        kField1_1 = 1,
    }
}
