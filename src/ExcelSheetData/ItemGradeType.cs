/*
 * Item grades as integer codes, ranked 1 to 7, plus kFirstOrder at 99 and three alias names that
 * reuse existing values.
 */
namespace ExcelSheetData
{
    public enum ItemGradeType
    {
        kNone = 0,
        kNormal = 1,
        kMagic = 2,
        kRare = 3,
        kEpic = 4,
        kLegend = 5,
        kAncient = 6,
        kUR = 7,
        kFirstOrder = 99,
        /// <summary>
        /// kSecondOrder and kSE share 5 with kLegend, and kHero shares 4 with kEpic, so converting
        /// 5 or 4 to a string may yield any name with that value.
        /// </summary>
        kSecondOrder = kLegend,
        kHero = kEpic,
        kSE = kLegend,
    }
}
