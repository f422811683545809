/*
 * Seven integer counters for play events, such as attacks or shifts, skill uses, obstacle crashes
 * and clears, all starting at zero.
 */
namespace TorsaLio.GameServer
{
    public class InGameAchievementCount
    {
        public int attack_or_shift_count = 0;
        public int active_skill_count = 0;
        public int super_skill_count = 0;
        public int boss_skill_count = 0;
        public int obstacle_crash_count = 0;
        public int monster_clear_count = 0;
        public int torsalio_clear_count = 0;
    }
}
