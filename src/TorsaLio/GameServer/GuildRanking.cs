namespace TorsaLio.GameServer
{
    /// <summary>
    /// guild_emblem starts null.
    /// </summary>
    public class GuildRanking
    {
        public int ranking = 0; //순위
        public int score = 0; //길드 점수
        public GuildEmblem guild_emblem = null; //길드 엠블렘
    }
}
