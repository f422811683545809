using ExcelSheetData;
using TorsaLio;
using Xunit;

namespace Tests
{
    // DataManager.LoadDataAll reads the shipped, encrypted table bundle.
    [Collection("PlayerLoop")]
    public class DataTests
    {
        [Fact]
        public void LoadDataAllReadsTheShippedTables()
        {
            GameSetup.StartHub();
            DataManager data = DataManager.instance;
            Assert.Equal(ClassType.kSorceress, data.GetHeroData(1000).Class);
        }
    }
}
