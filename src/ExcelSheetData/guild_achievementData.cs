/*
 * Reads one nine-column row into a record, consuming parts in order with a running index, so each
 * field's column is fixed by its position in Load.
 */
namespace ExcelSheetData
{
    public class guild_achievementData
    {
        public int ID;
        public string Name;
        public string Description;
        public int IconIndex;
        public int QuestParam;
        public RewardType RewardType;
        public int RewardID;
        public int RewardNum;
        public int Release;

        public static guild_achievementData Load(string[] parts)
        {
            var ret = new guild_achievementData();
            int idx = 0;
            ret.ID = int.Parse(parts[idx++]);
            ret.Name = parts[idx++];
            ret.Description = parts[idx++];
            ret.IconIndex = int.Parse(parts[idx++]);
            ret.QuestParam = int.Parse(parts[idx++]);
            // RewardType comes from parts[5]; the cast does not check the value, so an integer
            // with no named member is stored unchanged.
            ret.RewardType = (RewardType)int.Parse(parts[idx++]);
            ret.RewardID = int.Parse(parts[idx++]);
            ret.RewardNum = int.Parse(parts[idx++]);
            ret.Release = int.Parse(parts[idx++]);
            return ret;

        }
    }
}
