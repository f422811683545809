namespace TorsaLio.GameServer
{
    /// <summary>
    /// battle_hero has no initializer, so it is null until set.
    /// </summary>
    public class Ranker
    {
        public BattleHero battle_hero; //유저 정보
        public int rank_level = 0; //랭킹 등급
    }
}
