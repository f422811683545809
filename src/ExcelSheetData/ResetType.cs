/*
 * Reset periods numbered 0 to 6; k2Hours comes last at 6, so the numeric order does not follow
 * period length.
 */
namespace ExcelSheetData
{
    public enum ResetType
    {
        kNone = 0,
        kDaily = 1,
        kWeekly = 2,
        kMonthly = 3,
        k28Days = 4,
        kAccount = 5,
        k2Hours = 6,
    }
}
