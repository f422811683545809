namespace ExcelSheetData
{
    public class store_package_dailyData
    {
        public int ID;
        public int[] RewardType = new int[2];
        public int[] DailyRewardType = new int[3];

        public static store_package_dailyData Load(string[] parts)
        {
            int idx = 0;
            var ret = new store_package_dailyData();
            ret.ID = int.Parse(parts[idx++]);
            ret.RewardType[0] = int.Parse(parts[idx++]);
            ret.RewardType[1] = int.Parse(parts[idx++]);
            ret.DailyRewardType[0] = int.Parse(parts[idx++]);
            ret.DailyRewardType[1] = int.Parse(parts[idx++]);
            ret.DailyRewardType[2] = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
