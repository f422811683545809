namespace ExcelSheetData
{
    public class store_trophyData
    {
        public int ID;

        public static store_trophyData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_trophyData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
