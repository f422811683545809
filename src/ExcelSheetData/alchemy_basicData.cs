namespace ExcelSheetData
{
    public class alchemy_basicData
    {
        public int EquipChangeGold;
        public int EquipChangeRuby;
        public int EquipChangePstone;
        public int PartsChangeGold;
        public int PartsChangeRuby;
        public int PartsChangePstone;

        public static alchemy_basicData Load(string[] parts)
        {
            int idx = 0;
            var ret = new alchemy_basicData();
            ret.EquipChangeGold = int.Parse(parts[idx++]);
            ret.EquipChangeRuby = int.Parse(parts[idx++]);
            ret.EquipChangePstone = int.Parse(parts[idx++]);
            ret.PartsChangeGold = int.Parse(parts[idx++]);
            ret.PartsChangeRuby = int.Parse(parts[idx++]);
            ret.PartsChangePstone = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
