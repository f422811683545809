/*
 * Event tags numbered 0 to 5, with kNone as the zero default.
 */
namespace ExcelSheetData
{
	public enum EventTagType
	{
		kNone = 0,
		kNew = 1,
		kHot = 2,
		kSale = 3,
		kEvent = 4,
		kLimitedEdition = 5,
	}
}
