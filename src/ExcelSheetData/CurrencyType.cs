/*
 * Currencies where kNone is -1, so default(CurrencyType) is kKRW, not kNone.
 */
namespace ExcelSheetData
{
	public enum CurrencyType
	{
		kNone = -1,
		kKRW = 0,
		kUSD = 1,
		kRuby = 2,
		kGold = 3,
		kMileage = 4,
		kTrophy = 5,
		kDimensionStone = 6,
        kTopaz = 7,
		kCash = 8,
		kPstone = 9,
		kCashDiaABC = 10,
		kDiaABC = 11,
	}
}
