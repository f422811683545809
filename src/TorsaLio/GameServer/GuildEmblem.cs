using System;

namespace TorsaLio.GameServer
{
     /// <summary>
     /// Shared guild badge embedded in many ranking rows. guild_id is Int64.
     /// </summary>
     public class GuildEmblem
    {
        public Int64 guild_id = 0; //길드 고유 번호
        public int icon = 0; //길드 아이콘
        public string guild_name = null; //길드 이름
    }   
}
