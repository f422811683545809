namespace ExcelSheetData
{
    public class store_dimensionstoneData
    {
        public int ID;

        public static store_dimensionstoneData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_dimensionstoneData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
