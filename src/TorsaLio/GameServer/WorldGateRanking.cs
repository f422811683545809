using System;

using ExcelSheetData;

namespace TorsaLio.GameServer
{
    //실제 게임에서 표시하는 랭킹
    public class WorldGateRanking
    {
        /// <summary>
        /// Ranking row. hero_class is an int, and guild_emblem starts null.
        /// </summary>
        public Int64 hero_id = 0; //영웅 고유번호
        public int hero_data_id = 0;
        public string nickname = null; //닉네임
        public int level = 0; //레벨
        public int hero_class = 0; //클래스
        public Int64 ranking = 0; //랭킹
        public int clear_round = 0; //클리어한 라운드
        public Int64 clear_time = 0; //라운드 클리어 시간
        public GuildEmblem guild_emblem = null; //길드 엠블렘
    }
}
