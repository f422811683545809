/*
 * Casting modes numbered 0 to 6, with kNone as the zero default.
 */
namespace ExcelSheetData
{
	public enum CastingType
	{
		kNone = 0,
		kInstant = 1,
		kFixed = 2,
		kControl = 3,
		kTimeOut = 4,
		kRapid = 5,
		kType3 = 6,
	}
}
