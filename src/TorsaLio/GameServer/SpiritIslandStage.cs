namespace TorsaLio.GameServer
{
    /// <summary>
    /// is_first_clear starts false.
    /// </summary>
    public class SpiritIslandStage
    {
        public int data_id = 0; // 진행중 정령 스테이지의 고유 id
        public bool is_first_clear = false; // 스테이지 첫 클리어 여부
    }
}
