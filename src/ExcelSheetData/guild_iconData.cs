/*
 * Parses a five-column row into one record: ID, two strings kept as given, a currency enum cast
 * from parts[3], and Price.
 */
namespace ExcelSheetData
{
    public class guild_iconData
    {
        public int ID;
        public string Name;
        public string IconFile;
        public CurrencyType CurrencyType;
        public int Price;

        public static guild_iconData Load(string[] parts)
        {
            int idx = 0;
            var ret = new guild_iconData();
            ret.ID = int.Parse(parts[idx++]);
            ret.Name = parts[idx++];
            ret.IconFile = parts[idx++];
            // A currency code outside the enum's named values is still accepted and stored as is.
            ret.CurrencyType = (CurrencyType)int.Parse(parts[idx++]);
            ret.Price = int.Parse(parts[idx++]);
            return ret;

        }
    }
}
