namespace ExcelSheetData
{
    public class gacha_rewardData
    {
        public int ID;

        public static gacha_rewardData Load(string[] parts)
        {
            int idx = 0;
            var ret = new gacha_rewardData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
