namespace ExcelSheetData
{
    public class stage_abyssbreak_reward_HDData : stage_abyssbreak_rewardData
    {
        public static new stage_abyssbreak_reward_HDData Load(string[] parts)
        {
            return Fill(new stage_abyssbreak_reward_HDData(), parts);
        }
    }
}
