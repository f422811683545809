/*
 * Character classes numbered 1 to 8, with kNone as the zero default.
 */
namespace ExcelSheetData
{
	public enum ClassType
	{
		kNone = 0,
		kSorceress = 1,
		kFighter = 2,
		kAssassin = 3,
		kSwordman = 4,
		kGunner = 5,
		kKnight = 6,
		kPriest = 7,
		kNecromancer = 8,
	}
}
