namespace ExcelSheetData
{
    /// <summary>
    /// Sale kinds numbered 0 to 7 with no kNone member, so default(SalesType) is kSystem.
    /// </summary>
    public enum SalesType
    {
        kSystem = 0,
        kItem = 1,
        kPackage = 2,
        kGacha = 3,
        kModel = 4,
        kDailyPackage = 5,
        kLevelPackage = 6,
        kBuff = 7,
    }
}
