namespace ExcelSheetData
{
    public class store_steamData
    {
        public int ID;
        public int OpenChapter;

        public static store_steamData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_steamData();
            ret.ID = int.Parse(parts[idx++]);
            ret.OpenChapter = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
