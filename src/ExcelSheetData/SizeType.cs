/*
 * Size classes numbered 0 to 4 with no kNone member, so default(SizeType) is kSmall.
 */
namespace ExcelSheetData
{
    public enum SizeType
    {
        kSmall = 0,
        kNormal = 1,
        kBig = 2,
        kBoss = 3,
        kObject = 4,
    }
}
