/*
 * Shop tabs numbered 1 to 9 by currency or goods, with kNone at 0.
 */
namespace ExcelSheetData
{
    public enum ShopTabType
    {
        kNone = 0,
        kRuby = 1,
        kGold = 2,
        kConsumable = 3,
        kPackage = 4,
        kGacha = 5,
        kMileage = 6,
        kTopaz = 7,
        kPstone = 8,
        kMaterial = 9,
    }
}
