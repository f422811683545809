using System.Collections.Generic;
using AssetBundles;
using Xunit;

namespace Tests
{
    // The patch list that the game downloads names each bundle with its version, CRC, size and optional MD5.
    public class AssetBundleTests
    {
        [Fact]
        public void PatchListReadsFourAndFiveFieldLinesAndSkipsOthers()
        {
            var list = new List<PatchData>();
            Utility.ReadVersion(list, "3||table_data_eng||abc||1200\r\n4||00_common||def||99||md5x\nbroken line\n");
            Assert.Equal(2, list.Count);
            Assert.Equal(3, list[0]._version);
            Assert.Equal("table_data_eng", list[0]._file);
            Assert.Equal(1200, list[0]._size);
            Assert.Equal("", list[0]._md5);
            Assert.Equal("md5x", list[1]._md5);
        }
    }
}
