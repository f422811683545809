/*
 * Mail categories as integer codes, mostly spaced in blocks of hundreds so that related kinds
 * share a block.
 */
namespace ExcelSheetData
{
    public enum MailType
    {
        kNone = 0,
        kGM = 1,
        kEVENT = 2,
        kPROVIDE_ITEM = 3,
        /// <summary>
        /// The two attendance blocks each pair a base code with a bonus code one higher, for
        /// example 100 and 101.
        /// </summary>
        kATTENDANCE = 100,
        kATTENDANCE_BONUS = 101,
        kEVENT_ATTENDANCE = 200,
        kEVENT_ATTENDANCE_BONUS = 201,
        kARENA_1VS1_RANKING = 300,
        kARENA_3VS3_RANKING = 400,
        kWORLD_GATE_RANKING = 500,
        kSPECIAL_ACHIEVEMENT = 600,
        kFRIEND_PRESENT = 700,
        kPACKAGE_DAILY = 800,
        kPACKAGE_LEVEL = 801,
        kPACKAGE = 802,
        kDELIVERY = 803,
        /// <summary>
        /// Any integer can be cast to this enum, so an unlisted code such as 900 still converts but
        /// has no name.
        /// </summary>
        kGUILD_KICK_OUT = 1000,
        kGUILD_JOIN = 1001,
    }
}
