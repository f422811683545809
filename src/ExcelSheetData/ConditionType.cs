/*
 * Status conditions where zero is kNormal, so default values read as normal.
 */
namespace ExcelSheetData
{
	public enum ConditionType
	{
		kNormal = 0,
		kBurn = 1,
		kSilence = 2,
		kPoisoning = 3,
		kBleeding = 4,
		kStun = 5,
		kFrostbite = 6,
		kSlow = 7,
		kFear = 8,
		kCaptive = 9,
		kSuperarmor = 10,
		kUntouchable = 11,
		kInvisible = 12,
	}
}
