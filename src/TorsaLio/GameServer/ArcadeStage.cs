namespace TorsaLio.GameServer
{
    /// <summary>
    /// Progress for one arcade: the stage being challenged and the stage last cleared. Both are 0
    /// until set.
    /// </summary>
    public class ArcadeStage
    {
        public int arcade_data_id = 0; // 아케이드 데이터 아이디
        public int challenge_stage_data_id = 0; // 도전중인 아케이드 스테이지 데이터 아이디
        public int clear_stage_data_id = 0; // 클리어한 아케이드 스테이지 데이터 아이디
    }
}
