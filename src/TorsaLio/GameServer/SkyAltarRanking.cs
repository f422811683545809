using System;


namespace TorsaLio.GameServer
{
    /// <summary>
    /// Sky altar ranking row. The ranking and clear time are Int64.
    /// </summary>
    public class SkyAltarRanking
    {
        public Int64 hero_id = 0; //영웅 고유번호
        public int hero_data_id = 0; //영웅 데이터 번호
        public string nickname = null; //닉네임
        public int level = 0; //레벨
        public Int64 sky_altar_ranking = 0; //랭킹
        public int sky_altar_clear_floor = 0; //클리어 층
        public Int64 sky_altar_clear_time = 0; //클리어 시간
    }
}
