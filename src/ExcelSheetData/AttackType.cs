/*
 * Attack kinds numbered 0 to 5, with kNone as the zero default.
 */
namespace ExcelSheetData
{
	public enum AttackType
	{
		kNone = 0,
		kNormal = 1,
		kCharge = 2,
		kCombo = 3,
		kAccumulate = 4,
		kWaitCharge = 5,
	}
}
