namespace ExcelSheetData
{
    public class store_buffData
    {
        public int ID;
        public string Name;
        public string Icon;
        public string Mode;
        public int BuffPeriod;
        public float ClearExp;
        public float ClearGold;
        public string Description;

        public static store_buffData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_buffData();
            ret.ID = int.Parse(parts[idx++]);
            ret.Name = parts[idx++];
            ret.Icon = parts[idx++];
            ret.Mode = parts[idx++];
            ret.BuffPeriod = int.Parse(parts[idx++]);
            ret.ClearExp = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.ClearGold = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.Description = parts[idx++];
            return ret;
        }
    }
}
