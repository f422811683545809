using System;


namespace TorsaLio.GameServer
{
    /// <summary>
    /// Join request. request_datetime is Int64.
    /// </summary>
    public class JoinGuild
    {
        public Int64 hero_id = 0; //요청 번호
        public Int64 join_guild_id = 0; //길드 고유번호
        public string hero_nickname = null; //닉네임
        public int hero_class = 0; //영웅 직업
        public int hero_level = 0; //영웅 레벨     
        public int hero_battle_power = 0; //영웅 전투력
        public Int64 request_datetime = 0; //요청 일시
    }
}
