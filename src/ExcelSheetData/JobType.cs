/*
 * Job codes grouped by thousands, with six groups from 1000 to 6000. Each group has a base entry
 * at N000 followed by two entries at N001 and N002.
 */
namespace ExcelSheetData
{
    public enum JobType
    {
        kNone = 0,
        /// <summary>
        /// Integer division by 1000 gives the same group number for all three codes in a group, for
        /// example 1002 / 1000 = 1.
        /// </summary>
        kSorceress = 1000,
        kWizard = 1001,
        kIllusionist = 1002,
        kFighter = 2000,
        kMartialartist = 2001,
        kMonk = 2002,
        kAssassin = 3000,
        kNinja = 3001,
        kChakrasa = 3002,
        kSwordman = 4000,
        kMoonsabre = 4001,
        kSoulbreaker = 4002,
        kGunner = 5000,
        kRanger = 5001,
        kSniper = 5002,
        kKnight = 6000,
        kPaladin = 6001,
        kPhantomknight = 6002,
    }
}
