/*
 * Two shortcut targets, where kShop at 0 is also the default value.
 */
namespace ExcelSheetData
{
    public enum ShortCut
    {
        kShop = 0,
        kRaid = 1,
    }
}
