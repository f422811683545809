namespace TorsaLio.GameServer
{
    /// <summary>
    /// Both ids default to 0 until a stage is recorded.
    /// </summary>
    public class DungeonStage
    {
        public int challenge_stage_data_id = 0; // 도전중인 던전 스테이지 데이터 아이디
        public int clear_stage_data_id = 0; // 클리어한 던전 스테이지 데이터 아이디
    }
}
