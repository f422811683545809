namespace ExcelSheetData
{
    public class store_package_levelData
    {
        public int ID;

        public static store_package_levelData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_package_levelData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
