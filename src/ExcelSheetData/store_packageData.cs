namespace ExcelSheetData
{
    public class store_packageData
    {
        public int ID;

        public static store_packageData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_packageData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
