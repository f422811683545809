/*
 * Progress of one guild achievement, with a numeric parameter and completion and reward-taken
 * flags.
 */
namespace TorsaLio.GameServer
{
    public class GuildAchievement
    {
        public int start_achievement_id = 0;
        public int achievement_param = 0;
        public bool is_clear = false; //완료 여부
        public bool is_take_reward = false;
    }
}
