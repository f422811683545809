namespace ExcelSheetData
{
    public class achievementData
    {
        public int ID;
        public int Category;
        public string Name;
        public int RewardID;
        public int RewardNum;
        public int Release;

        public static achievementData Load(string[] parts)
        {
            int idx = 0;
            var ret = new achievementData();
            ret.ID = int.Parse(parts[idx++]);
            ret.Category = int.Parse(parts[idx++]);
            ret.Name = parts[idx++];
            ret.RewardID = int.Parse(parts[idx++]);
            ret.RewardNum = int.Parse(parts[idx++]);
            ret.Release = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
