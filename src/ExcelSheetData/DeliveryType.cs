/*
 * Delivery kinds, instant or mail, with kNone as the zero default.
 */
namespace ExcelSheetData
{
	public enum DeliveryType
	{
		kNone = 0,
		kInstant = 1,
		kMail = 2,
	}
}
