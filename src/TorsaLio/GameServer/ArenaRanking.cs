using System;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Basic arena ranking row with no guild emblem.
    /// </summary>
    public class ArenaRanking
    {
        public Int64 hero_id = 0; //영웅 번호
        public int hero_data_id = 0; //영웅 데이터 번호
        public int level = 0; //레벨
        public string nickname = null; //닉네임    
        public Int64 ranking = 0; //순위   
        public int score = 0; //점수    
    }
}
