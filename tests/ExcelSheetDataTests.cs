using ExcelSheetData;
using Xunit;

namespace Tests
{
    // A table class reads the tab-separated columns of one row in order.
    public class ExcelSheetDataTests
    {
        [Fact]
        public void ItemRowLoadsItsColumnsInOrder()
        {
            string row = "1001\tsword\tsword_t\tIron Sword\t1\t1\t2\t5\t6\t7\t8\t150\t1.5\t0\t2.5\t0\t1\t0\t11\t12\t13\t14\t15\t16\t17\t18\t1\t1\tA plain sword\t1";
            itemData item = itemData.Load(row.Split('\t'));
            Assert.Equal(1001, item.ID);
            Assert.Equal("Iron Sword", item.Name);
            Assert.Equal((ItemGradeType)2, item.ItemGrade);
            Assert.Equal(new[] { 7, 8 }, item.TransOptionID);
            Assert.Equal(150, item.Sell);
            Assert.Equal(2.5f, item.AttackPowLV);
            Assert.Equal(new[] { 11, 12, 13, 14, 15, 16, 17, 18 }, item.OptionID);
            Assert.Equal("A plain sword", item.Description);
            Assert.Equal(1, item.Release);
        }
    }
}
