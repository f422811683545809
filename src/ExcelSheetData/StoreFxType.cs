/*
 * Store effect choices numbered 1 to 3, with kNone at 0.
 */
namespace ExcelSheetData
{
    public enum StoreFxType
    {
        kNone = 0,
        kEffect01 = 1,
        kEffect02 = 2,
        kEffect03 = 3,
    }
}
