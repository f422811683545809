/*
 * Plain data holder pairing an item id with a number, with no behaviour.
 */
using ExcelSheetData;

namespace TorsaLio
{
    public class item_make_material
    {
        public int ItemID;
        public int Num;
    }
}
