namespace ExcelSheetData
{
    public class store_cashData
    {
        public int ID;

        public static store_cashData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_cashData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
