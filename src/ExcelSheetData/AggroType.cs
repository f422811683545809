/*
 * Kinds of aggro source, with kNone as the zero default.
 */
namespace ExcelSheetData
{
	public enum AggroType
	{
		kNone = 0,
		kDamage = 1,
		kHeal = 2,
		kBuff = 3,
		kDebuff = 4,
	}
}
