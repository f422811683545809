namespace TorsaLio.GameServer
{
    /// <summary>
    /// Both stage ids default to 0 until set.
    /// </summary>
    public class SkyAltarStage
    {
        public int challenge_stage_data_id = 0; // 층 API 248 호출 시 마지막 도전한 스테이지 data_id
        public int clear_stage_data_id = 0; // 층 API 248 호출 시 마지막 클리어한 스테이지 data_id
    }
}
