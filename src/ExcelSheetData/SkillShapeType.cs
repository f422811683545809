/*
 * Skill area shapes numbered 1 to 6, with kNone at 0.
 */
namespace ExcelSheetData
{
    public enum SkillShapeType
    {
        kNone = 0,
        kCrash = 1,
        kZone = 2,
        kFollowzone = 3,
        kTimezone = 4,
        kProjectile = 5,
        kMine = 6,
    }
}
