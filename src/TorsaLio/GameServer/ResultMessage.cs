using System;
using System.Collections.Generic;


using TorsaLio.UserData;

namespace TorsaLio.GameServer
{
    /// <summary>
    /// One payload type shared by all commands. A response fills only the fields it needs and
    /// leaves the rest at their defaults, so reference fields must be checked for null.
    /// </summary>
    public class ResultMessage
    {
        public string session_key = null;  //클라이언트와 서버 인증 키
        public Int64 account_id = 0;
        public string ds_user_name = null;
        public UserInfo user = null; // 계정 정보
        public List<SimpleHero> hero_list = null;
        public Hero hero = null; // 인 게임 케릭터 데이터
        public EquipmentItem equipment_item = null; // 인 게임 장착 아이템 데이터
        public PetItem pet_item = null; //  인 게임 장착  Pet 데이터
        public ConsumableItem consumable_item = null; //  인 게임 장착  소비 아이템 데이터
        public Skill skill = null;//  인 게임 장착 스킬데이터
        /// <summary>
        /// ranking and score are reused for both the overall and the weekly value, as the comments
        /// say.
        /// </summary>
        public Int64  ranking = 0; // 전체 랭킹, 주간 랭킹
        public int  score = 0; // 전체 경험치, 주간 경험치
        public ItemInventory item_inventory = null; // 장비 아이템(무기, 갑옷 , 투구, 장갑, 장화) 인벤토리
        public SkillInventory skill_inventory = null; // 스킬 인벤토리 
        public StoryStageInventory story_stage_inventory = null; //영웅의 시련 인벤토리
        public SkyAltarStage sky_altar_stage = null; // 하늘 제단 스테이지
        public List<int> buff_data_id_list = null; // 버프 데이터 아이디 리스트
        public bool is_clear = false;
        public int open_group_id = 0;
        public long refresh_time = 0;
        public long daily_refresh_time = 0;
        public long weekly_refresh_time = 0;
        public List<Achievement> achievement_list = null;
        public SpiritIslandStageInventory spirit_island_stage_inventory = null; // 정령의 섬 스테이지 인벤토리
        public WorldGateWeeklyRankReward world_gate_weekly_rank_reward = null; // 주간 차원문 랭킹 보상
        public WorldGateWeeklyRankingRecord world_gate_weekly_ranking_record = null; // 주간 차원문 랭킹 기록 정보
        public List<WorldGateRanking> world_gate_ranking_list = null; // 주간 차원문 랭킹 정보
        public Ranker ranker = null; // 주간 차원문 랭킹 보상(어비스파티, 레이드, 아레나)
        public List<SkyAltarRanking> sky_altar_ranking_list = null; // 하늘 제단 랭킹 리스트  
        /// <summary>
        /// server_time is long and gmt is int. Keep the two as separate values.
        /// </summary>
        public long server_time = 0;
        public int gmt = 0;
        public ClientConfig client_config = null;
        public StageReward stage_reward = null;
        public List<Product> product_list = null;
        public List<Reward> product_reward_list = null;
        public List<Mail> mail_list = null;
        public List<Reward> reward_list = null;
        public Reward reward = null;
        /// <summary>
        /// Despite its name, this is a string-to-string dictionary, not a list.
        /// </summary>
        public Dictionary<string, string> result_dto_list = null;
        public string global_switch = null;
        public int event_attendance_id = 0;
        public int attendance_count = 0;
        public bool is_new_reward = false;        
        public bool is_maintenance = false; // 서버 시간체크 결과 서버작업    
        public List<RaidStage> raid_stage_list = null;
        public List<RaidGroup> raid_group_list = null;
        /// <summary>
        /// No initializer, so it is null until set.
        /// </summary>
        public string multi_player_session_key;
        public RaidGroup raid_group;
        public List<ArcadeStage> arcade_stage_list = null;
        public List<ArcadeGroup> arcade_group_list = null;
        public string arcade_entry_server_ip = null;
        /// <summary>
        /// ushort is the same type as the UInt16 used for the other ports, range 0 to 65535.
        /// </summary>
        public ushort arcade_entry_server_port = 0;
        public ArcadeGroup arcade_group = null;
        /// <summary>
        /// No initializer, so it defaults to false.
        /// </summary>
        public bool is_take_reward;
        public string weekly_id = null;
        public string ghost_id = null;
        /// <summary>
        /// No initializer, so it is null until set.
        /// </summary>
        public string arena_stage_uid;
        public Int64 arena_1vs1_weekly_close_time = 0;
        public Int64 next_weekly_time_stamp = 0;
        public Int64 arena_1vs1_plan_start_time = 0;
        public Int64 arena_1vs1_plan_end_time = 0;
        public Arena1vs1WeeklyRankReward arena_1vs1_weekly_rank_reward = null;                                  //주간 아레나1vs1 랭킹 보상
        public Arena1vs1WeeklyRankRecord arena_1vs1_weekly_ranking_record = null;                            //주간 아레나1vs1 랭킹 기록
        public List<Arena1vs1WeeklyRanking> arena_1vs1_weekly_ranking_list = null;
        public List<Arena1vs1HonorRanking> arena_1vs1_honor_ranking_list = null;
        public Arena3vs3WeeklyRankReward arena_3vs3_weekly_rank_reward = null;                                  //주간 아레나3vs3 랭킹 보상
        public Arena3vs3WeeklyRankingRecord arena_3vs3_weekly_ranking_record = null;                            //주간 아레나3vs3 랭킹 기록
        public List<Arena3vs3WeeklyRanking> arena_3vs3_weekly_ranking_list = null;
        public List<Arena3vs3HonorRanking> arena_3vs3_honor_ranking_list = null;
        public List<BattleArchive> battle_archive_list = null;                                                                 //개인 대전 기록
        public int victory_point = 0;
        public int win_streak_bonus = 0;
        public List<Dungeon> dungeon_list = null;
        public List<BattleHero> battle_hero_list = null;
        public List<long> team_setting_id_list = null;
        /// <summary>
        /// A bare stage list and the inventory wrapping such a list are both carried. Either may be
        /// null.
        /// </summary>
        public List<AbyssBreakStage> abyss_break_list = null;                                    //어비스파티 스테이지 현황 리스트
        public AbyssBreakStageInventory abyss_break_inventory = null;                  //어비스파티 인벤토리
        public string arena_season_id = null;
        public List<ArenaRanking> arena_ranking_list = null;
        public ArenaRecord arena_record = null;
        public ArenaHeroEquipment arena_hero_info = null;
        public BattleHero battle_hero = null;
        public string arena_entry_server_ip = null;
        /// <summary>
        /// Arena, rank, practice, friendly match and raid each get their own ip and port pair.
        /// </summary>
        public UInt16 arena_entry_server_port = 0;

        public string arena_rank_entry_server_ip = null;
        public UInt16 arena_rank_entry_server_port = 0;

        public string arena_practice_entry_server_ip = null;
        public UInt16 arena_practice_entry_server_port = 0;

        public string arena_friendly_match_entry_server_ip = null; //친선 대전
        public UInt16 arena_friendly_match_entry_server_port = 0;

        public string raid_entry_server_ip = null;
        public UInt16 raid_entry_server_port = 0;
        /// <summary>
        /// No initializer, so it defaults to false.
        /// </summary>
        public bool is_share_raid_room;
        public List<long> take_mail_id_list = null; //이미 수령한 메일 리스트

        /// <summary>
        /// These lists have no initializer and are null until set.
        /// </summary>
        public List<int> achievement_clear_id_list;
        public List<int> released_model_id_list;                                                                                    //오픈 컨텐츠 영웅사전 모델
        //길드
        public Guild guild;
        public GuildEmblem guild_emblem = null; //길드 엠블렘
        public GuildRanking guild_ranking = null; //길드 랭킹

        public List<Guild> guild_list;
        public List<Int64> applying_guild_id_list;
        public List<int> guild_icon_list;
        public List<GuildMember> guild_member_list;
        public List<GuildAchievement> guild_achievement_list;
        public List<JoinGuild> join_guild_list;
        public List<GuildRanking> guild_ranking_list;
        public List<MissionGroup> mission_group_list = null; //미션 그룹 리스트
        public List<MissionAchievement> mission_achievement_list = null; //미션 업적 리스트

        public List<Friend> friend_list = null;  //친구 리스트
        public List<Friend> receiving_friend_request_list = null; //친구 요청 받은 리스트
        public List<Friend> sending_friend_request_list = null; //친구 요청 한 리스트
        public List<Friend> recommend_friend_list = null; //친구 추천 리스트

        /// <summary>
        /// A single entry, separate from the lists above. It starts null.
        /// </summary>
        public Friend friend = null; //친구 리스트
        public bool is_friend = false; //친구 여부
        public bool is_friend_request_from = false; //내 게 친구 요청 했는지 여부
        public bool is_friend_request_to = false; //상대 방에게 내가 친구 요청했는지 여부
        /// <summary>
        /// Count of friends for whom both sides can receive a reward.
        /// </summary>
        public int success_count = 0; //서로 보상받을 수 있는 친구 수

        public Friend recommend_friend = null; //친구 추천 목록

        /// <summary>
        /// No initializer, so it is null until set.
        /// </summary>
        public RaidRewardPair raid_reward_pair;

        public Servant servant = null;

        //매물 보상
        public Int64 reservation_ticket_id = 0;

        // 메일 수신
        public bool is_new_mail = false;

        /// <summary>
        /// All is_new and is_possible flags start false.
        /// </summary>
        public bool is_new_achievement = false;
        public bool is_new_attendance = false;
        public bool is_new_event_attendance = false;
        public bool is_new_friend = false;
        public bool is_new_friend_request = false;
        public bool is_possible_to_give_present = false;
        public bool is_possible_to_new_product = false;
        public bool is_possible_to_get_package = false;
        public bool is_new_guild_achievement = false;
        public bool is_new_join_guild = false;
        public bool is_new_mission_achievement = false;

        public List<Buff> personal_buff_list = null; //사용자 버프 리스트
        public List<Buff> hottime_buff_list = null; //핫타임 버프 리스트
        public int toggle_item_type = 0;

        /// <summary>
        /// No initializer, so it defaults to false.
        /// </summary>
        public bool is_lock;

        public LatestClient latest_client;

        public ServerMaintenance server_maintenance;

        /// <summary>
        /// Keys travel as plain strings in the response.
        /// </summary>
        public string memory_encrypt_key = null; //SaveLoad 암호화 키
        public string cdn_encrypt_key;

        /// <summary>
        /// A single entry, separate from product_buy_count_list below.
        /// </summary>
        public ProductBuyCount product_buy_count;

        public Product product;
        public List<ProductBuyCount> product_buy_count_list = null;
        
        /// <summary>
        /// Starts null. It holds order ids as strings.
        /// </summary>
        public List<string> remind_order_id_list = null;

        public List<DailyPackage> daily_package_list;
        public List<LevelPackage> level_package_list;
        public DailyPackage daily_package;
        public LevelPackage level_package;
        /// <summary>
        /// No initializer, so it defaults to 0.
        /// </summary>
        public int echo_product_id;

        /// <summary>
        /// order_id is null until set. is_reminded and is_first_purchase start false.
        /// </summary>
        public string order_id;
        public bool is_reminded = false;
        public bool is_first_purchase = false;

        //스토리 
        public int clear_reward_hero_exp;
        /// <summary>
        /// Both story values default to 0.
        /// </summary>
        public int clear_ticket_num;
    }    
}
