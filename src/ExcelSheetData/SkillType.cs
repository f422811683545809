/*
 * Skill categories numbered 1 to 9, with kNone at 0.
 */
namespace ExcelSheetData
{
    public enum SkillType
    {
        kNone = 0,
        kCharacteristic = 1,
        kActive = 2,
        kPassive = 3,
        kSuper = 4,
        kHit = 5,
        kStatus = 6,
        kStruck = 7,
        kBoss = 8,
        kNormal = 9,
    }
}
