using System;
using ExcelSheetData;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// Hero state. Each energy kind is a triple of current value, max value and latest refresh
    /// time, so change the three together.
    /// </summary>
    public class Hero
    {
        public Int64 hero_id = 0;
        public string nickname = null;
        public int data_id = 0;// 클라이언트에서 사용하는 캐릭터 고유 id , DataID로 통일해서 사용
        public Int64 latest_change_job_time = 0; // 전직 시간 , 그냥 계정 생성시간으로 하자
        public int level = 0; //레벨 
        public int exp = 0; //경험치 
        /// <summary>
        /// trophy and dimension_stone are uint, so subtracting past zero wraps around in unchecked
        /// code instead of going negative.
        /// </summary>
        public uint trophy = 0; // 우호도 
        public uint dimension_stone = 0; // 차원석 
        public int story_energy = 0; // 스토리 에너지         
        public int max_story_energy = 0; // 스토리 에너지MAX    
        public Int64 latest_story_energy_refresh_time = 0; // 최근 스토리 에너지 시간            
        public int arena_1vs1_energy = 0; // 아레나 에너지        
        public int max_arena_1vs1_energy = 0; // 아레나 1대1 에너지 MAX           
        public Int64 latest_arena_1vs1_energy_refresh_time = 0; // 최근 아레나 1대1 에너지 시간                        
        public int arena_3vs3_energy = 0; // 아레나 3대3 에너지        
        public int max_arena_3vs3_energy = 0; // 아레나 3대3 에너지 MAX           
        public Int64 latest_arena_3vs3_energy_refresh_time = 0; // 최근 아레나 3대3 에너지 시간                        
        public int raid_energy = 0; // 레이드 에너지        
        public int max_raid_energy = 0; // 레이드 에너지 MAX        
        public Int64 latest_raid_energy_refresh_time = 0; // 최근 레이드 에너지 시간                        
        /// <summary>
        /// Challenge energy follows the same current, max and refresh-time pattern as the other
        /// energies.
        /// </summary>
        public int challenge_energy = 0; // 도전 과제 던전 에너지
        public int max_challenge_energy = 0; // 도전 과제 던전 에너지
        public Int64 latest_challenge_energy_refresh_time = 0; // 최근 도전 과제 던전 에너지       
        public int arcade_energy = 0; // 아케이드 에너지        
        public int max_arcade_energy = 0; // 아케이드 에너지 MAX        
        public Int64 latest_arcade_energy_refresh_time = 0; // 최근 아케이드 에너지 시간         
        public int world_gate_energy = 0; // 차원문 에너지        
        public int max_world_gate_energy = 0; // 차원문 에너지 MAX        
        public Int64 latest_world_gate_energy_refresh_time = 0; // 최근 차원문 에너지 시간         
        public int sky_altar_energy = 0; // 하늘섬 제단 에너지        
        public int max_sky_altar_energy = 0; // 하늘섬 제단 에너지 MAX        
        public Int64 latest_sky_altar_energy_refresh_time = 0; // 최근 하늘섬 제단 에너지 시간                    
        public int spirit_island_energy = 0; // 정령의 섬 에너지        
        public int max_spirit_island_energy = 0; // 정령의 섬 에너지 MAX        
        public Int64 latest_spirit_island_energy_refresh_time = 0; // 최근 정령의 섬 에너지 시간                    
        public int dungeon_energy = 0; // 결계 던전 에너지        
        public int max_dungeon_energy = 0; // 결계 던전 에너지 MAX        
        public Int64 latest_dungeon_energy_refresh_time = 0; // 최근 결계 던전 에너지 시간         
		public int chapter = 0; //팩션퀘스트 챕터  
    }
}
