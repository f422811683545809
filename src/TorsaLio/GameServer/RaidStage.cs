/*
 * Per-raid progress: the stage data id being challenged and the one last cleared.
 */
namespace TorsaLio.GameServer
{
    public class RaidStage
    {
        public int raid_data_id = 0;
        public int challenge_stage_data_id = 0;
        public int clear_stage_data_id = 0;
    }
}
