/*
 * Several small holders: smithing and raid totals, a per-hero raid clear list, an achievement
 * value with a clear flag, raid clear times and a list of entered hero ids.
 */
using System.Collections.Generic;

using ExcelSheetData;


namespace TorsaLio.GameServer
{
    public class IntegratedData
    {
        //장비 관련
        public int Smith_Upgrade_Count = 0;
        public int Smith_Compose_Count = 0;
        public int Smith_SetOptionCarving_Count = 0;
        public int Smith_Mix_Count = 0;
        //강화 횟수
        public int Smith_Upgrade_Value = 0;
        //승급 횟수
        public List<int> Smith_Compose_Value = null;
        //레이드   
        public int Raid_Clear_Count = 0;
        public int Raid_Clear_MVP_Count = 0;
        public int Raid_Clear_Random_Count = 0;
        public int Raid_Lose_Count = 0;
        //레이드 목록
        public List<int> Raid_Clear_ID_List = null;
        //몬스터
        public int TorsaLio_Clear_Count = 0;
    }
    

    /// <summary>
    /// Carries only the raid clear id list, the same field IntegratedData also has.
    /// </summary>
    public class HeroIntegratedData
    {
        //레이드 목록
        public List<int> Raid_Clear_ID_List = null;
    }

    /// <summary>
    /// Used as the value type of UserInfo._clear_achievement_data, which is keyed by string.
    /// </summary>
    public class AchievementValueData
    {
        public int value;
        public bool is_clear;
    }

    public class RaidClearTime
    {
        /// <summary>
        /// No initializers, so both times start at zero.
        /// </summary>
        public int Single_Raid_Clear_Time;
        public int Multi_Raid_Clear_Time;
    }

    public class RaidEnterHeroData
    {
        /// <summary>
        /// Starts null because no initializer is given.
        /// </summary>
        public List<int> Raid_Enter_Hero_List;
    }
}
