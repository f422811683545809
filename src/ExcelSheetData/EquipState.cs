namespace ExcelSheetData
{
    public enum EquipState
    {
        kMain = 0,
        kGrade = 1,
    }
}
