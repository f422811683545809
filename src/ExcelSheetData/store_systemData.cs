namespace ExcelSheetData
{
    public class store_systemData
    {
        public int ID;
        public CurrencyType CurrencyType;
        public int Price;
        public string Description;

        public static store_systemData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_systemData();
            ret.ID = int.Parse(parts[idx++]);
            ret.CurrencyType = (CurrencyType)int.Parse(parts[idx++]);
            ret.Price = int.Parse(parts[idx++]);
            ret.Description = parts[idx++];
            return ret;
        }
    }
}
