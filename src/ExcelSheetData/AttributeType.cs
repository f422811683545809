/*
 * Splits attributes into attack and spell, with kNone as the zero default.
 */
namespace ExcelSheetData
{
	public enum AttributeType
	{
		kNone = 0,
		kAttack = 1,
		kSpell = 2,
	}
}
