/*
 * Bundles a game mode number, a stage uid and the in-game battle counters.
 */
namespace TorsaLio.GameServer
{
    public class EndP2PGameModeData
    {
        public int game_mode = 0;
        public string stage_uid = null;
        public InGameBattleCount in_game_battle_count = null;
    }
}
