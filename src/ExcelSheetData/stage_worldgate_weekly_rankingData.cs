namespace ExcelSheetData
{
    public class stage_worldgate_weekly_rankingData
    {
        public int RankingID;
        public int StandardRanking;
        public int RewardItem;
        public int RewardValue;

        public static stage_worldgate_weekly_rankingData Load(string[] parts)
        {
            int idx = 0;
            var ret = new stage_worldgate_weekly_rankingData();
            ret.RankingID = int.Parse(parts[idx++]);
            ret.StandardRanking = int.Parse(parts[idx++]);
            ret.RewardItem = int.Parse(parts[idx++]);
            ret.RewardValue = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
