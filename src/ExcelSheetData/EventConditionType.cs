/*
 * Event conditions numbered 0 to 4, with knone as the zero default.
 */
namespace ExcelSheetData
{
	public enum EventConditionType
	{
		knone = 0,
		kStageclear = 1,
		kSciptend = 2,
		kLvup = 3,
		kJobchage = 4,
	}
}
