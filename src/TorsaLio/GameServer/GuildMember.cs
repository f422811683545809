using System;

using ExcelSheetData;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// hero_id and guild_member_id are long. guild_class defaults to GuildClass.NONE.
    /// </summary>
    public class GuildMember
    {
        public long hero_id = 0; //영웅 번호
        public int hero_class = 0; //영웅 클래스 Sinner, Wizard, Shaman
        public long guild_member_id = 0; //  길드원 번호
        public string nickname = null; //  닉네임
        public int hero_level = 0; //  레벨
        public int score = 0; //  점수
        public Int64 join_datetime = 0; // 가입 일시
        public GuildClass guild_class = GuildClass.NONE; // 길드 클래스
    }
}
