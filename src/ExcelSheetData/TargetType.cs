/*
 * Skill target scopes from 1 to 8, where each kZone variant follows its non-zone counterpart.
 */
namespace ExcelSheetData
{
    public enum TargetType
    {
        kNone = 0,
        kSelf = 1,
        kAlly = 2,
        kZoneAlly = 3,
        kEnemy = 4,
        kAllEnemy = 5,
        kZoneEnemy = 6,
        kAll = 7,
        kZoneAll = 8,
    }
}
