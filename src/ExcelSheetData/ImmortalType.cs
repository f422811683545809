/*
 * Names the immortality states as integer codes from 0 to 4; kAllImmortal's 3 equals kHitImmortal
 * plus kControlImmortal.
 */
namespace ExcelSheetData
{
    public enum ImmortalType
    {
        kNone = 0,
        kHitImmortal = 1,
        kControlImmortal = 2,
        kAllImmortal = 3,
        kImmortal = 4,
    }
}
