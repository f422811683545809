namespace ExcelSheetData
{
    public class stage_abyssbreak_reward_NMData : stage_abyssbreak_rewardData
    {
        public static new stage_abyssbreak_reward_NMData Load(string[] parts)
        {
            return Fill(new stage_abyssbreak_reward_NMData(), parts);
        }
    }
}
