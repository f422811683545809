namespace ExcelSheetData
{
    public class gacha_listData
    {
        public int ID;
        public int Release;

        public static gacha_listData Load(string[] parts)
        {
            int idx = 0;
            var ret = new gacha_listData();
            ret.ID = int.Parse(parts[idx++]);
            ret.Release = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
