namespace ExcelSheetData
{
    public class achievement_marketData
    {
        public int achievementID;

        public static achievement_marketData Load(string[] parts)
        {
            int idx = 0;
            var ret = new achievement_marketData();
            ret.achievementID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
