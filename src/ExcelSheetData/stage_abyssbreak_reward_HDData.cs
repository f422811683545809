namespace ExcelSheetData
{
    public class stage_abyssbreak_reward_HDData : stage_abyssbreak_rewardData
    {
        public static new stage_abyssbreak_reward_HDData Load(string[] parts)
        {
            stage_abyssbreak_reward_HDData ret = new stage_abyssbreak_reward_HDData();
            ret.Read(parts);
            return ret;
        }
    }
}
