/*
 * Position roles numbered 0 to 5 with no kNone member, so default(PositionType) is
 * kDefensePosition.
 */
namespace ExcelSheetData
{
    public enum PositionType
    {
        kDefensePosition = 0,
        kAttackPosition = 1,
        kKillerPosition = 2,
        kShootingPosition = 3,
        kMagicPosition = 4,
        kSupportPosition = 5,
    }
}
