namespace ExcelSheetData
{
    public class stage_abyssbreak_reward_NMData : stage_abyssbreak_rewardData
    {
        public static new stage_abyssbreak_reward_NMData Load(string[] parts)
        {
            stage_abyssbreak_reward_NMData ret = new stage_abyssbreak_reward_NMData();
            ret.Read(parts);
            return ret;
        }
    }
}
