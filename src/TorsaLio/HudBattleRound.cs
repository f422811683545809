/*
 * Destroys this round HUD object, first clearing Hub.in_game_hud's reference only if it still
 * points to this instance.
 */
using UnityEngine;

namespace TorsaLio
{
    // 라운드 표시 HUD
    public class HudBattleRound : MonoBehaviour
    {
        public void Destroy()
        {
            if (Hub.in_game_hud != null && Hub.in_game_hud.hud_battle_round == this)
                Hub.in_game_hud.hud_battle_round = null;

            Destroy(gameObject);
        }
    }
}
