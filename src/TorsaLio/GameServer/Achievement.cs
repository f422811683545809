/*
 * Plain record of one achievement's progress: ids, a numeric parameter and a completion flag.
 */
namespace TorsaLio.GameServer
{
    public class Achievement
    {
        public int start_achievement_id = 0;
        public int rewarded_achievement_id = 0;
        public int achievement_param = 0;

        public int reference_achievement_id = 0;
        
        public bool is_clear = false; //완료 여부

    }
}
