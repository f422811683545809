using System;

using ExcelSheetData;


namespace TorsaLio.GameServer
{
    /// <summary>
    /// member_number is a stored count, not derived from any member list.
    /// </summary>
    public class Guild
    {
        public Int64 guild_id = 0; //길드 고유 번호
        public string guild_name = null; //길드 이름
        public string description = null; //길드 설명
        public string notice = null; //길드 공지
        public int icon = 0; //길드 아이콘
        public int score = 0;        //길드 점수
        public int member_number = 0;    //길드 인원 수
    }
}
