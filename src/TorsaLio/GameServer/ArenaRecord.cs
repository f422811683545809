using System;


namespace TorsaLio.GameServer
{
    /// <summary>
    /// Arena record. Unlike the weekly records, it also tracks lose_streak_count.
    /// </summary>
    public class ArenaRecord
    {
        public Int64 ranking = 0; //몇 등?
        public float ranking_percent = 0.0f;
        public int score = 0; //최종 점수
        public int win_count = 0; //승
        public int lose_count = 0; //패
        public int win_streak_count = 0; //연승
        public int lose_streak_count = 0;
        public int rank_level = 0; //몇 등급? 미사용
    }
}
