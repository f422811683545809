namespace TorsaLio.GameServer
{
    // 로컬 저장 데이터의 업적 기록 (스팀 업적과 함께 쓴다)
    public static class AchievementManager
    {
        // 스팀 업적을 초기화한 뒤 로컬 업적 기록도 지운다.
        public static void AchievementClear()
        {
            LocalData._user_save_data._user_info._clear_achievement_data.Clear();
            LocalData.Save();
        }
    }
}
