using System;


namespace TorsaLio.GameServer
{
    /// <summary>
    /// Friend entry. battle_hero and reward start null, and the times are Int64.
    /// </summary>
    public class Friend
    {
        public Int64 friend_hero_id = 0; //친구 영웅 번호
        public bool is_possible_to_use_in_abyss_break = false; //친구 영웅사용 가능여부
        public bool is_possible_to_give_present = false; //선물가능 여부
        public Int64 latest_play_time = 0; //최근 접속 시간
        public bool is_new = false; //친구 신청이 왔는지
        public BattleHero battle_hero = null; //배틀 영웅 정보
        public Reward reward = null;
    }
}
