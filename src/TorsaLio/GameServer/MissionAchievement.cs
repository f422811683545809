/*
 * Achievement progress with the same fields as Achievement, plus a list of cleared achievement ids
 * that stays null until assigned.
 */
using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    public class MissionAchievement
    {
        public int start_achievement_id = 0;
        public int rewarded_achievement_id = 0;
        public int achievement_param = 0;
        public int reference_achievement_id = 0;
        public bool is_clear = false; //완료 여부
        public List<int> achievement_clear_id_list = null;
    }
}
