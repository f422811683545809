namespace ExcelSheetData
{
    public class stage_abyssbreak_reward_EXData : stage_abyssbreak_rewardData
    {
        public static new stage_abyssbreak_reward_EXData Load(string[] parts)
        {
            stage_abyssbreak_reward_EXData ret = new stage_abyssbreak_reward_EXData();
            ret.Read(parts);
            return ret;
        }
    }
}
