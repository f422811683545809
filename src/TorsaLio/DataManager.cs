/*
 * Holds the game's data tables in memory in one lazily created shared instance and answers lookups
 * from the rest of the game. LoadDataAll fetches each table asset through a LoadDecrypt overload,
 * which decrypts the text, splits it into tab-separated rows and hands each row to a per-table
 * handler that parses it and files it in a dictionary or list field. After the last table it
 * initialises several managers and the calculator constants, then marks the data as loaded.
 * Getters read those fields: some return null or an empty string for an unknown key, others index
 * directly and throw. ClearDataAll empties the tables and resets the loaded flag so that
 * LoadDataAll can fill them again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SecurityData;
using ExcelSheetData;
using TorsaLio;
using TorsaLio.UserData;
using TorsaLio.CalraroPlugin;

namespace TorsaLio {
    /// <summary>
    /// The constructor is private, so the static instance property is the only way to get an
    /// object. Every table lives in a field of this one object. Code elsewhere reaches it through
    /// that property or through Hub.data_mgr.
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// Created on first read of the instance property and never set back to null. ClearDataAll
        /// empties the tables of this same object instead of replacing it, so references held
        /// elsewhere stay valid.
        /// </summary>
        private static DataManager _instance;
        /// <summary>
        /// Becomes true only as the very last step of LoadDataAll, and ClearDataAll sets it back to
        /// false. If any table throws during loading, the flag stays false while the earlier tables
        /// are already filled. A further LoadDataAll call would then re-add their rows, so
        /// ClearDataAll has to run first.
        /// </summary>
        private bool _loaded;

        public const int BEGIN_EQUIP_ITEM_DATA_ID = 10000000;

        /// <summary>
        /// This field and the other single-object tables (guild global, alchemy basic, pet exp,
        /// hero exp) are null until loaded. Their handlers assign the field once per row, so when a
        /// file has several rows the last row is the one kept.
        /// </summary>
        private globalData _global_data;

        private item_pet_expData _item_pet_exp_data;

        private hero_expData _hero_exp_data;

        private guild_globalData _guild_global_data;

        private alchemy_basicData _alchemy_basic_data;

        /// <summary>
        /// The parameterless GetScenarioText overload looks text up in the set named by this key.
        /// The default names one of the sets that LoadDataAll loads. The setter does no check, so a
        /// key with no loaded set makes that overload throw KeyNotFoundException.
        /// </summary>
        private string _scenario_text_key = "text_boss";
        public string scenario_text_key
        {
            get { return _scenario_text_key; }
            set { this._scenario_text_key = value; }
        }

        /// <summary>
        /// Lazily creates the single instance on first access. Creating it does not load any data;
        /// LoadDataAll must still be called before the getters return anything useful.
        /// </summary>
        public static DataManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataManager();
                }
                return _instance;
            }
        }
        
        /// <summary>
        /// Keyed by each row's ID. Duplicate IDs in the file make the load throw ArgumentException,
        /// because the handler calls Add without a ContainsKey guard. Most tables below share that
        /// rule unless noted.
        /// </summary>
        private Dictionary<int, formula_dataData> _formula_data = new Dictionary<int, formula_dataData>();

        private Dictionary<int, item_pet_evolutionData> _item_pet_evolution_data = new Dictionary<int, item_pet_evolutionData>();

        private Dictionary<int, item_pet_combineData> _item_pet_combine_data = new Dictionary<int, item_pet_combineData>();
        
        /// <summary>
        /// Rows are appended in file order, so a row's position is its lookup index.
        /// GetGlobalTextData casts a GlobalText value to int and uses it as that index, so the
        /// enum's numbering must follow the row order of the global_text table.
        /// </summary>
        private List<string> _global_text_data = new List<string>();

        /// <summary>
        /// Outer key is the scenario set name passed to LoadDecrypt (for example "text_world_01");
        /// inner key is the row ID. Each inner dictionary is created and registered before its file
        /// is read, so the row handler can index it by name.
        /// </summary>
        private Dictionary<string, Dictionary<int, scenario_textData>> _scenario_text_set_data = new Dictionary<string, Dictionary<int, scenario_textData>>();

        /// <summary>
        /// Keys are not the raw HelpID but the string "k" followed by it, built in
        /// LoadTextHelpData. For example HelpID 12 is stored under "k12", so callers of GetTextHelp
        /// must pass "k12".
        /// </summary>
        private Dictionary<string, text_helpData> _text_help_data = new Dictionary<string, text_helpData>();

        /// <summary>
        /// Both word tables are keyed by the lower-cased except word. The forbidden-word checks
        /// lower-case their input and test it against these keys. Only the first row for a given
        /// lower-cased word is kept.
        /// </summary>
        private Dictionary<string, word_exceptData> _word_except_data = new Dictionary<string, word_exceptData>();
        private Dictionary<string, word_chat_exceptData> _word_chat_except_data = new Dictionary<string, word_chat_exceptData>();
        
        /// <summary>
        /// Keyed by the app name exactly as read, with no lower-casing, and only the first row per
        /// name is kept. The whole dictionary is handed out by GetCheatAppList.
        /// </summary>
        private Dictionary<string, word_cheatapp_exceptData> _word_cheatapp_except_data = new Dictionary<string, word_cheatapp_exceptData>();
        
        private Dictionary<int, heroData> _hero_data = new Dictionary<int, heroData>();
        
        /// <summary>
        /// One row per PositionType. GetHeroGrowthData indexes directly, so asking for a position
        /// the table lacks throws KeyNotFoundException.
        /// </summary>
        private Dictionary<PositionType, hero_growthData> _hero_growth_data = new Dictionary<PositionType, hero_growthData>();
        
        /// <summary>
        /// Only achievement rows with Release above 0 reach this table, so unreleased achievements
        /// are absent and GetAchievementData(id) returns null for them.
        /// </summary>
        private Dictionary<int, achievementData> _achievement_data = new Dictionary<int, achievementData>();
        private Dictionary<int, achievement_marketData> _achievement_market_data = new Dictionary<int, achievement_marketData>();
        
        private Dictionary<int, attendance_rewardData> _attendance_reward_data = new Dictionary<int, attendance_rewardData>();
        
        private Dictionary<int, event_attendance_rewardData> _event_attendance_reward_data = new Dictionary<int, event_attendance_rewardData>();

        private Dictionary<int, event_shortcutData> _event_shortcut_data = new Dictionary<int, event_shortcutData>();

        private Dictionary<int, monsterData> _monster_data = new Dictionary<int, monsterData>();
        private Dictionary<int, monster_LVData> _monster_lv_data = new Dictionary<int, monster_LVData>();
        private Dictionary<int, monster_phaseData> _monster_phase_data = new Dictionary<int, monster_phaseData>();
        private Dictionary<int, monster_monorithData> _monster_monorith_data = new Dictionary<int, monster_monorithData>();
        
        /// <summary>
        /// A list, not a dictionary: chapters are addressed by their zero-based position in file
        /// order. The row's own fields play no part in the lookup.
        /// </summary>
        private List<stage_story_chapterData> _chapter_data = new List<stage_story_chapterData>();
        /// <summary>
        /// The four story stage tables correspond to difficulty levels 0 to 3 in GetStoryStageData.
        /// The abyssbreak, story reward and abyssbreak reward groups below follow the same
        /// four-table pattern.
        /// </summary>
        private Dictionary<int, stage_storyData> _stage_story_data = new Dictionary<int, stage_storyData>();
        private Dictionary<int, stage_story_HDData> _stage_story_hd_data = new Dictionary<int, stage_story_HDData>();
        private Dictionary<int, stage_story_EXData> _stage_story_ex_data = new Dictionary<int, stage_story_EXData>();
        private Dictionary<int, stage_story_NMData> _stage_story_nm_data = new Dictionary<int, stage_story_NMData>();
        
        private Dictionary<int, stage_abyssbreakData> _stage_abyssbreak_data = new Dictionary<int, stage_abyssbreakData>();
        private Dictionary<int, stage_abyssbreak_HDData> _stage_abyssbreak_hd_data = new Dictionary<int, stage_abyssbreak_HDData>();
        private Dictionary<int, stage_abyssbreak_EXData> _stage_abyssbreak_ex_data = new Dictionary<int, stage_abyssbreak_EXData>();
        private Dictionary<int, stage_abyssbreak_NMData> _stage_abyssbreak_nm_data = new Dictionary<int, stage_abyssbreak_NMData>();

        private Dictionary<int, stage_spiritislandData> _stage_spiritisland_data = new Dictionary<int, stage_spiritislandData>();
        /// <summary>
        /// Kept as a list because several rows can share an OpenGroupID. GetSpiritIslandOpenData
        /// scans it in file order.
        /// </summary>
        private List<stage_spiritisland_openData> _stage_spiritisland_open_data = new List<stage_spiritisland_openData>();
        private Dictionary<int, stage_spiritisland_listData> _stage_spiritisland_list_data = new Dictionary<int, stage_spiritisland_listData>();
        private Dictionary<int, stage_spiritisland_rewardData> _stage_spiritisland_reward_data = new Dictionary<int, stage_spiritisland_rewardData>();
        
        private Dictionary<int, stage_story_rewardData> _stage_story_reward_data = new Dictionary<int, stage_story_rewardData>();
        private Dictionary<int, stage_story_reward_HDData> _stage_story_reward_hd_data = new Dictionary<int, stage_story_reward_HDData>();
        private Dictionary<int, stage_story_reward_EXData> _stage_story_reward_ex_data = new Dictionary<int, stage_story_reward_EXData>();
        private Dictionary<int, stage_story_reward_NMData> _stage_story_reward_nm_data = new Dictionary<int, stage_story_reward_NMData>();

        private Dictionary<int, stage_abyssbreak_rewardData> _stage_abyssbreak_reward_data = new Dictionary<int, stage_abyssbreak_rewardData>();
        private Dictionary<int, stage_abyssbreak_reward_HDData> _stage_abyssbreak_reward_hd_data = new Dictionary<int, stage_abyssbreak_reward_HDData>();
        private Dictionary<int, stage_abyssbreak_reward_EXData> _stage_abyssbreak_reward_ex_data = new Dictionary<int, stage_abyssbreak_reward_EXData>();
        private Dictionary<int, stage_abyssbreak_reward_NMData> _stage_abyssbreak_reward_nm_data = new Dictionary<int, stage_abyssbreak_reward_NMData>();
        
        private Dictionary<int, stage_skyaltarData> _stage_skyaltar_data = new Dictionary<int, stage_skyaltarData>();
        
        private Dictionary<int, stage_skyaltar_rewardData> _stage_skyaltar_reward_data = new Dictionary<int, stage_skyaltar_rewardData>();

        private Dictionary<int, stage_raid_listData> _stage_raid_list_data = new Dictionary<int, stage_raid_listData>();
        private Dictionary<int, stage_raidData> _stage_raid_stage_data = new Dictionary<int, stage_raidData>();
        private Dictionary<int, stage_raid_rewardData> _stage_raid_stage_reward_data = new Dictionary<int, stage_raid_rewardData>();

        private Dictionary<int, stage_arcade_listData> _stage_arcade_list_data = new Dictionary<int, stage_arcade_listData>();
        private Dictionary<int, stage_arcadeData> _stage_arcade_stage_data = new Dictionary<int, stage_arcadeData>();
        private Dictionary<int, stage_arcade_rewardData> _stage_arcade_stage_reward_data = new Dictionary<int, stage_arcade_rewardData>();

        private Dictionary<int, stage_dungeon_listData> _stage_dungeon_list_data = new Dictionary<int, stage_dungeon_listData>();
        private Dictionary<int, stage_dungeonData> _stage_dungeon_stage_data = new Dictionary<int, stage_dungeonData>();
        private Dictionary<int, stage_dungeon_rewardData> _stage_dungeon_stage_reward_data = new Dictionary<int, stage_dungeon_rewardData>();

        private Dictionary<int, stage_arenaData> _stage_arena_data = new Dictionary<int, stage_arenaData>();
        
        private Dictionary<int, stage_arena_weekly_rankingData> _stage_arena_weekly_ranking_data = new Dictionary<int, stage_arena_weekly_rankingData>();

        private Dictionary<int, stage_worldgateData> _stage_worldgate_data = new Dictionary<int, stage_worldgateData>();

        private Dictionary<int, stage_worldgate_weekly_rankingData> _stage_worldgate_weekly_ranking_data = new Dictionary<int, stage_worldgate_weekly_rankingData>();

        /// <summary>
        /// Keyed by item ID. GetItemData returns null for an unknown ID and logs an error when that
        /// ID is positive.
        /// </summary>
        private Dictionary<int, itemData> _item_data = new Dictionary<int, itemData>();

        /// <summary>
        /// The handler casts each row's numeric GradeID to ItemGradeType to build the key, so the
        /// table's grade numbers must line up with the enum's values.
        /// </summary>
        private Dictionary<ItemGradeType, item_equip_grade_expData> _item_equip_grade_exp_data = new Dictionary<ItemGradeType, item_equip_grade_expData>();
        
        private Dictionary<int, item_grade_valueData> _item_grade_value_data = new Dictionary<int, item_grade_valueData>();
        private Dictionary<int, item_level_valueData> _item_level_value_data = new Dictionary<int, item_level_valueData>();

        /// <summary>
        /// The set option dictionary and the list that follows receive every row, released or not.
        /// The dictionary serves lookup by ID; the list keeps file order for the position-based
        /// getters that filter on Release.
        /// </summary>
        private Dictionary<int, item_set_optionData> _item_set_option_data = new Dictionary<int, item_set_optionData>();
        /// <summary>
        /// Keyed by SetOptionType rather than by an ID, and only rows with Release above 0 are
        /// kept. A second released row for the same type makes the load throw.
        /// </summary>
        private Dictionary<int, item_set_option_carvingData> _item_set_option_carving_data = new Dictionary<int, item_set_option_carvingData>();
        private List<item_set_optionData> _item_set_option_data_list = new List<item_set_optionData>();

        private Dictionary<int, item_equip_modelData> _equip_model_data = new Dictionary<int, item_equip_modelData>();
        
        private Dictionary<int, item_equip_evolutionData> _item_equip_evolutionData = new Dictionary<int, item_equip_evolutionData>();
        
        /// <summary>
        /// Both grouped tables map an ID to every row sharing it, in file order. Their getters
        /// index directly, so an ID with no rows throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, List<item_set_option_randomData>> _item_set_option_random_data = new Dictionary<int, List<item_set_option_randomData>>();
        private Dictionary<int, List<item_disassembleData>> _item_disassemble_data = new Dictionary<int, List<item_disassembleData>>();

        /// <summary>
        /// Grouped like the tables above, but rows with Release equal to 0 are dropped at load.
        /// GetGachaListData returns null for a group with no kept rows.
        /// </summary>
        private Dictionary<int, List<gacha_listData>> _gacha_list_data = new Dictionary<int, List<gacha_listData>>();
        private Dictionary<int, gacha_rewardData> _gacha_reward_data = new Dictionary<int, gacha_rewardData>();

        /// <summary>
        /// The option drop dictionary and the list below receive the same row objects, one for
        /// lookup by ID and one in file order.
        /// </summary>
        private Dictionary<int, option_dropData> _option_drop_data = new Dictionary<int, option_dropData>();

        private List<option_dropData> _option_drop_list_data = new List<option_dropData>();

        /// <summary>
        /// Two versions of each option row, both keyed by ID. The second holds a copy whose
        /// parameters are multiplied by the PvP bonus at load time. GetOptionListData picks between
        /// them by the current game mode.
        /// </summary>
        private Dictionary<int, option_listData> _option_list_data = new Dictionary<int, option_listData>();
        private Dictionary<int, option_listData> _pvp_option_list_data = new Dictionary<int, option_listData>();

        private Dictionary<int, option_typeData> _option_type_data = new Dictionary<int, option_typeData>();

        private Dictionary<int, option_carvingData> _option_carving_data = new Dictionary<int, option_carvingData>();

        private Dictionary<int, skillData> _skill_data = new Dictionary<int, skillData>();

        private Dictionary<int, hero_skillData> _hero_skill_data = new Dictionary<int, hero_skillData>();

        private Dictionary<int, skill_animationData> _skill_animation_data = new Dictionary<int, skill_animationData>();
        /// <summary>
        /// Outer key is an animation set index, inner key the animation ID. LoadDataAll only
        /// creates set 0.
        /// </summary>
        private Dictionary<int, Dictionary<int, skill_animationData>> _skill_animation_set_data = new Dictionary<int, Dictionary<int, skill_animationData>>();

        private Dictionary<int, item_runeData> _item_rune_data = new Dictionary<int, item_runeData>();
        
        private Dictionary<int, item_materialData> _item_material_data = new Dictionary<int, item_materialData>();

        /// <summary>
        /// Keyed by the row's GroupID, not by an ID column, so two rows with the same GroupID make
        /// the load throw.
        /// </summary>
        private Dictionary<int, mission_listData> _mission_list_data = new Dictionary<int, mission_listData>();
        private Dictionary<int, mission_achievementData> _mission_achievement_data = new Dictionary<int, mission_achievementData>();

        private Dictionary<int, AIData> _ai_data = new Dictionary<int, AIData>();

        private Dictionary<int, store_steamData> _store_steam_data = new Dictionary<int, store_steamData>();
        private Dictionary<int, store_cashData> _store_cash_data = new Dictionary<int, store_cashData>();
        private Dictionary<int, store_systemData> _store_system_data = new Dictionary<int, store_systemData>();
        private Dictionary<int, store_packageData> _store_package_data = new Dictionary<int, store_packageData>();
        private Dictionary<int, store_package_dailyData> _store_package_daily_data = new Dictionary<int, store_package_dailyData>();
        private Dictionary<int, store_package_levelData> _store_package_level_data = new Dictionary<int, store_package_levelData>();
        /// <summary>
        /// Filled from the store_dimensionstone table and handed out by
        /// GetDimension_StoneStoreDataTable. The arena store field below holds the store_trophy
        /// rows for GetTrophyStoreDataTable. The buff field holds the store_buff rows.
        /// </summary>
        private Dictionary<int, store_dimensionstoneData> _stage_worldgate_store_data = new Dictionary<int, store_dimensionstoneData>();
        private Dictionary<int, store_trophyData> _stage_arena_store_data = new Dictionary<int, store_trophyData>();
        private Dictionary<int, store_buffData> _stage_buff_data = new Dictionary<int, store_buffData>();
        private Dictionary<int, guide_pathData> _guide_path_data = new Dictionary<int, guide_pathData>();
        private Dictionary<int, text_drop_pointData> _text_drop_point_data = new Dictionary<int, text_drop_pointData>();
        private Dictionary<int, server_listData> _server_list_data = new Dictionary<int, server_listData>();
        /// <summary>
        /// Lists keep every row in file order with no key. The two getters return these lists
        /// themselves, not copies.
        /// </summary>
        private List<http_error_skip_listData> _http_error_skip_list_data = new List<http_error_skip_listData>();
        private List<alchemy_chanceData> _alchemy_chance_data = new List<alchemy_chanceData>();

        private Dictionary<int, guild_iconData> _guild_icon_data = new Dictionary<int, guild_iconData>();
        
        private Dictionary<int, guild_memberData> _guild_member_data = new Dictionary<int, guild_memberData>();
        
        private Dictionary<int, guild_achievementData> _guild_achievement_data = new Dictionary<int, guild_achievementData>();

        private Dictionary<int, levelup_rewardData> _levelup_reward_data = new Dictionary<int, levelup_rewardData>();

        /// <summary>
        /// Private so instances exist only through the instance property.
        /// </summary>
        private DataManager()
        {
        }
        
        /// <summary>
        /// The single-object getters return whatever the last loaded row set, or null before
        /// LoadDataAll or after ClearDataAll.
        /// </summary>
        public globalData GetGlobalData()
        {
            return _global_data;
        }

        public guild_globalData GetGuildGlobalData()
        {
            return _guild_global_data;
        }

        public alchemy_basicData GetAlchemyBasicData()
        {
            return _alchemy_basic_data;
        }

        /// <summary>
        /// Indexes directly, so an unknown id throws KeyNotFoundException rather than returning
        /// null like the guarded getters.
        /// </summary>
        public formula_dataData GetFormulaData(int id)
        {
            return _formula_data[id];
        }

        public item_pet_expData GetItemPetExpData()
        {
            return _item_pet_exp_data;
        }

        /// <summary>
        /// Guards only the upper bound. With 10 loaded rows, id 9 returns the tenth row's name and
        /// id 10 returns "". A negative cast value passes this check and makes the list indexer
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public string GetGlobalTextData(GlobalText id)
        {
            if (_global_text_data.Count <= ((int)id)) {
                return "";
            }
            return _global_text_data[(int)id];
        }

        /// <summary>
        /// Looks up the set named by scenario_text_key. A missing row id gives ""; a key with no
        /// loaded set throws KeyNotFoundException from the outer lookup.
        /// </summary>
        public string GetScenarioText(int id)
        {
            if (!_scenario_text_set_data[_scenario_text_key].ContainsKey(id)) {
                return "";
            }
            return _scenario_text_set_data[_scenario_text_key][id].Text;
        }

        /// <summary>
        /// Same lookup as the overload above, but the set name comes from the caller and the stored
        /// key is left unchanged.
        /// </summary>
        public string GetScenarioText(string text_key, int id)
        {
            if (!_scenario_text_set_data[text_key].ContainsKey(id)) {
                return "";
            }
            return _scenario_text_set_data[text_key][id].Text;
        }

        /// <summary>
        /// Returns the set's own dictionary, not a copy, and throws KeyNotFoundException for an
        /// unknown set name.
        /// </summary>
        public Dictionary<int, scenario_textData> GetScenarioTextDic(string text_key)
        {
            return _scenario_text_set_data[text_key];
        }
        
        /// <summary>
        /// 湲덉튃?대쫫 泥댄겕
        /// </summary>
        public bool IsForbiddenWord(string word)
        {
            // Lower-cases the word with the current culture and removes plain spaces, then checks
            // whether any stored key occurs anywhere inside it. For example "Bad Word" becomes
            // "badword" and matches a key "badword", returning true. Returns at the first match; a
            // null word throws.
            string check_word = word.ToLower();
            check_word = check_word.Replace(" ", "");
            foreach (var obj in _word_except_data)
            {
                if (check_word.Contains(obj.Key))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// 梨꾪똿?닿툕 ?대쫫 湲덉튃 泥댄겕
        /// </summary>
        public string IsForbiddenChatWord(string word)
        {
            // Same normalising as IsForbiddenWord, but returns the matched key itself, or null
            // when nothing matches. When several keys occur in the text, whichever comes first in
            // the dictionary's enumeration is the one returned.
            string check_word = word.ToLower();
            check_word = check_word.Replace(" ", "");
            foreach (var obj in _word_chat_except_data)
            {
                if (check_word.Contains(obj.Key))
                {
                    return obj.Key;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Hands out the live dictionary; changes made by a caller alter the table itself.
        /// </summary>
        public Dictionary<string, word_cheatapp_exceptData> GetCheatAppList()
        {
            return _word_cheatapp_except_data;
        }

        /// <summary>
        /// The live hero dictionary; ClearDataAll empties this same object.
        /// </summary>
        public Dictionary<int, heroData> GetHeroList()
        {
            return _hero_data;
        }
        
        /// <summary>
        /// Guarded lookup: returns null for an unknown id instead of throwing.
        /// </summary>
        public heroData GetHeroData(int id)
        {
            if (!_hero_data.ContainsKey(id)) {
                return null;
            }
            return _hero_data[id];
        }

        /// <summary>
        /// Direct index: throws KeyNotFoundException for a position with no growth row.
        /// </summary>
        public hero_growthData GetHeroGrowthData(PositionType type)
        {
            return _hero_growth_data[type];
        }

        public hero_expData GetHeroExpData()
        {
            return _hero_exp_data;
        }
        
        public Dictionary<int, attendance_rewardData> GetAttendanceRewardData()
        {
            return _attendance_reward_data;
        }

        /// <summary>
        /// Returns null when no event attendance row has this id.
        /// </summary>
        public event_attendance_rewardData GetEvenetAttendanceRewardData(int id)
        {
            if (!_event_attendance_reward_data.ContainsKey(id)) {
                return null;
            }
            return _event_attendance_reward_data[id];
        }

        public Dictionary<int, event_shortcutData> GetEventShortCutData()
        {
            return _event_shortcut_data;
        }

        public Dictionary<int, achievementData> GetAchievementData()
        {
            return _achievement_data;
        }

        public Dictionary<int, achievement_marketData> GetAchievementMarketData()
        {
            return _achievement_market_data;
        }
        
        /// <summary>
        /// Returns null both for unknown ids and for achievements dropped at load because their
        /// Release was not above 0.
        /// </summary>
        public achievementData GetAchievementData(int id)
        {
            if (!_achievement_data.ContainsKey(id)) {
                return null;
            }
            return _achievement_data[id];
        }
        
        /// <summary>
        /// The four monster getters return null for an unknown id. The level and phase tables keep
        /// only the first row per ID.
        /// </summary>
        public monsterData GetMonsterData(int id)
        {
            if (!_monster_data.ContainsKey(id)) {
                return null;
            }
            return _monster_data[id];
        }
        
        public monster_LVData GetMonsterLvData(int id)
        {
            if (!_monster_lv_data.ContainsKey(id)) {
                return null;
            }
            return _monster_lv_data[id];
        }

        public monster_phaseData GetMonsterPhaseData(int id)
        {
            if (!_monster_phase_data.ContainsKey(id)) {
                return null;
            }
            return _monster_phase_data[id];
        }

        public monster_monorithData GetMonsterMonorithData(int id)
        {
            if (!_monster_monorith_data.ContainsKey(id)) {
                return null;
            }
            return _monster_monorith_data[id];
        }
        
        public List<stage_story_chapterData> GetChapterData()
        {
            return _chapter_data;
        }
        
        /// <summary>
        /// The argument is a zero-based position in the chapter list, not a chapter ID. An
        /// out-of-range value throws ArgumentOutOfRangeException.
        /// </summary>
        public stage_story_chapterData GetChapterData(int no)
        {
            return _chapter_data[no];
        }
        
        /// <summary>
        /// Maps difficulty 0 to the normal table, 1 to HD, 2 to EX and 3 to NM. For example (101,
        /// 1) reads key 101 of the HD table. Any other level, or a stage missing from the chosen
        /// table, gives null. Each hit wraps the row in a new
        /// stage_story_stage_difficulty_level_data.
        /// </summary>
        public stage_story_stage_difficulty_level_data GetStoryStageData(int no, int difficulty_level)
        {
            switch (difficulty_level) 
            {
                case 0 :
                    if (!_stage_story_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_difficulty_level_data(_stage_story_data[no]);
                case 1 :
                    if (!_stage_story_hd_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_difficulty_level_data(_stage_story_hd_data[no]);
                case 2 :
                    if (!_stage_story_ex_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_difficulty_level_data(_stage_story_ex_data[no]);
                    
                case 3:
                    if (!_stage_story_nm_data.ContainsKey(no))
                    {
                        return null;
                    }
                    return new stage_story_stage_difficulty_level_data(_stage_story_nm_data[no]);
            }
            return null;
        }
        
        /// <summary>
        /// Same four-way difficulty mapping as GetStoryStageData, applied to the abyssbreak tables
        /// and wrapped in stage_abyssbreak_difficulty_level_data.
        /// </summary>
        public stage_abyssbreak_difficulty_level_data GetAbyssBreakData(int no, int difficulty_level)
        {
            switch (difficulty_level) 
            {
                case 0 :
                    if (!_stage_abyssbreak_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_abyssbreak_difficulty_level_data(_stage_abyssbreak_data[no]);
                case 1 :
                    if (!_stage_abyssbreak_hd_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_abyssbreak_difficulty_level_data(_stage_abyssbreak_hd_data[no]);
                case 2 :
                    if (!_stage_abyssbreak_ex_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_abyssbreak_difficulty_level_data(_stage_abyssbreak_ex_data[no]);
                
                case 3:
                    if (!_stage_abyssbreak_nm_data.ContainsKey(no))
                    {
                        return null;
                    }
                    return new stage_abyssbreak_difficulty_level_data(_stage_abyssbreak_nm_data[no]);
            }
            return null;
        }
        
        /// <summary>
        /// Reads only the difficulty-0 abyssbreak table and returns the raw row, or null if absent.
        /// </summary>
        public stage_abyssbreakData GetAbyssBreakData(int no)
        {
            if (!_stage_abyssbreak_data.ContainsKey(no)) {
                return null;
            }
            return _stage_abyssbreak_data[no];
        }

        /// <summary>
        /// Scans every spirit island stage and collects those whose ListID equals the argument, in
        /// the dictionary's enumeration order. Returns an empty list when none match.
        /// </summary>
        public List<stage_spiritislandData> GetSpiritIslandStageList(int no)
        {
            List<stage_spiritislandData> ret = new List<stage_spiritislandData>();
            var list = _stage_spiritisland_data.GetEnumerator();
            while (list.MoveNext())
            {
                if (list.Current.Value.ListID == no)
                {
                    ret.Add(list.Current.Value);
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a new list holding every spirit island list row, so callers can change the list
        /// without touching the table.
        /// </summary>
        public List<stage_spiritisland_listData> GetSpiritIslandListData()
        {
            List<stage_spiritisland_listData> ret = new List<stage_spiritisland_listData>();
            var list = _stage_spiritisland_list_data.GetEnumerator();;
            while (list.MoveNext())
            {
                ret.Add(list.Current.Value);
            }
            return ret;
        }

        /// <summary>
        /// Direct index: an unknown stage id throws KeyNotFoundException. The reward getter below
        /// behaves the same way.
        /// </summary>
        public stage_spiritislandData GetSpiritIslandData(int no)
        {
            return _stage_spiritisland_data[no];
        }

        public stage_spiritisland_rewardData GetSpiritIslandRewardData(int no)
        {
            return _stage_spiritisland_reward_data[no];
        }

        /// <summary>
        /// Filters spirit island stages by GroupLevel instead of ListID, returning a new list that
        /// is empty when nothing matches.
        /// </summary>
        public List<stage_spiritislandData> GetSpiritIslandLevelData(int level)
        {
            List<stage_spiritislandData> list = new List<stage_spiritislandData>();
            var spirit_by_level = _stage_spiritisland_data.GetEnumerator();
            while (spirit_by_level.MoveNext())
            {
                if (spirit_by_level.Current.Value.GroupLevel == level)
                {
                    list.Add(spirit_by_level.Current.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// Collects every open row whose OpenGroupID equals the argument, keeping file order.
        /// </summary>
        public List<stage_spiritisland_openData> GetSpiritIslandOpenData(int no)
        {
            List<stage_spiritisland_openData> ret = new List<stage_spiritisland_openData>();
            for (int i = 0; i < _stage_spiritisland_open_data.Count; i++)
            {
                if (_stage_spiritisland_open_data[i].OpenGroupID == no)
                {
                    ret.Add(_stage_spiritisland_open_data[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Same difficulty mapping as GetStoryStageData, over the four story reward tables,
        /// returning null for an unknown level or stage.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data GetStoryStageRewardData(int no, int difficulty_level)
        {
            switch (difficulty_level) 
            {
                case 0 :
                    if (!_stage_story_reward_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_reward_difficulty_level_data(_stage_story_reward_data[no]);
                case 1 :
                    if (!_stage_story_reward_hd_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_reward_difficulty_level_data(_stage_story_reward_hd_data[no]);
                case 2 :
                    if (!_stage_story_reward_ex_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_reward_difficulty_level_data(_stage_story_reward_ex_data[no]);
                
                case 3:
                    if (!_stage_story_reward_nm_data.ContainsKey(no))
                    {
                        return null;
                    }
                    return new stage_story_stage_reward_difficulty_level_data(_stage_story_reward_nm_data[no]);
            }
            return null;
        }
        
        /// <summary>
        /// The abyssbreak reward rows are wrapped in the same
        /// stage_story_stage_reward_difficulty_level_data type used for story rewards, so callers
        /// handle both reward kinds through one type.
        /// </summary>
        public stage_story_stage_reward_difficulty_level_data GetAbyssBreakRewardData(int no, int difficulty_level)
        {
            switch (difficulty_level) 
            {
                case 0 :
                    if (!_stage_abyssbreak_reward_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_reward_difficulty_level_data(_stage_abyssbreak_reward_data[no]);
                case 1 :
                    if (!_stage_abyssbreak_reward_hd_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_reward_difficulty_level_data(_stage_abyssbreak_reward_hd_data[no]);
                case 2 :
                    if (!_stage_abyssbreak_reward_ex_data.ContainsKey(no)) {
                        return null;
                    }
                    return new stage_story_stage_reward_difficulty_level_data(_stage_abyssbreak_reward_ex_data[no]);
                
                case 3:
                    if (!_stage_abyssbreak_reward_nm_data.ContainsKey(no))
                    {
                        return null;
                    }
                    return new stage_story_stage_reward_difficulty_level_data(_stage_abyssbreak_reward_nm_data[no]);
            }
            return null;
        }
        
        
        /// <summary>
        /// ?ㅽ????ъ썽 ?곗씠??諛섑솚
        /// </summary>
        public stage_skyaltarData GetSkyAltarData(int no)
        {
            // Guarded lookup by stage number; null when no sky altar row has it.
            if (!_stage_skyaltar_data.ContainsKey(no)) {
                return null;
            }
            return _stage_skyaltar_data[no];
        }
        
        /// <summary>
        /// ?ㅽ????ъ썽 1痢묐떦 ?ㅽ뀒?댁? 媛쒖닔
        /// </summary>
        public int GetSkyAltarDataLength()
        {
            // The count of all loaded sky altar rows; it is not filtered by any floor or group
            // field.
            return _stage_skyaltar_data.Count;
        }
        
        /// <summary>
        /// ?ㅽ????ъ썽 蹂댁긽 ?곗씠??諛섑솚
        /// </summary>
        public stage_skyaltar_rewardData GetSkyAltarRewardData(int no)
        {
            // Returns null when no sky altar reward row has this number.
            if (!_stage_skyaltar_reward_data.ContainsKey(no)) {
                return null;
            }

            return _stage_skyaltar_reward_data[no];
        }
        
        public stage_raid_listData GetRaidListData(int no)
        {
            if (!_stage_raid_list_data.ContainsKey(no)) {
                return null;
            }
            return _stage_raid_list_data[no];
        }

        /// <summary>
        /// The live raid list dictionary, keyed by RaidID as set in LoadRaidListData.
        /// </summary>
        public Dictionary<int, stage_raid_listData> GetRaidListData()
        {
            return _stage_raid_list_data;
        }

        public stage_raidData GetRaidStageData(int no)
        {
            if (!_stage_raid_stage_data.ContainsKey(no)) {
                return null;
            }
            return _stage_raid_stage_data[no];
        }

        /// <summary>
        /// Scans every raid stage and keeps those whose RaidID equals the argument. Returns a new
        /// list, empty when none match.
        /// </summary>
        public List<stage_raidData> GetRaidStageDataList(int no)
        {
            List<stage_raidData> list = new List<stage_raidData>();
            var raid_raidid = _stage_raid_stage_data.GetEnumerator();
            while(raid_raidid.MoveNext())
            {
                if (raid_raidid.Current.Value.RaidID == no)
                {
                    list.Add(raid_raidid.Current.Value);
                }
            }

            return list;
        }
        
        public stage_raid_rewardData GetRaidStageRewardData(int no)
        {
            if (!_stage_raid_stage_reward_data.ContainsKey(no)) {
                return null;
            }
            return _stage_raid_stage_reward_data[no];
        }

        public stage_arcade_listData GetArcadeListData(int no)
        {
            if (!_stage_arcade_list_data.ContainsKey(no))
            {
                return null;
            }
            return _stage_arcade_list_data[no];
        }
        
        public Dictionary<int, stage_arcade_listData> GetArcadeListData()
        {
            return _stage_arcade_list_data;
        }

        /// <summary>
        /// Unlike GetStageArcadeStageData, this does not use the dictionary key. It returns the
        /// first stage in enumeration order whose ArcadeID matches, or null, so it picks one stage
        /// from an arcade rather than a stage by its own ID.
        /// </summary>
        public stage_arcadeData GetArcadeStageData(int no)
        {
            var iterator = _stage_arcade_stage_data.GetEnumerator();
            while (iterator.MoveNext())
            {
                if (iterator.Current.Value.ArcadeID == no)
                {
                    return iterator.Current.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Lookup by the stage's own ID, null when absent.
        /// </summary>
        public stage_arcadeData GetStageArcadeStageData(int no)
        {
            if (!_stage_arcade_stage_data.ContainsKey(no)) {
                return null;
            }
            return _stage_arcade_stage_data[no];
        }

        public stage_arcade_rewardData GetArcadeStageRewardData(int no)
        {
            if (!_stage_arcade_stage_reward_data.ContainsKey(no))
            {
                return null;
            }
            return _stage_arcade_stage_reward_data[no];
        }

        public stage_dungeon_listData GetDungeonListData(int no)
        {
            if (!_stage_dungeon_list_data.ContainsKey(no))
            {
                return null;
            }
            return _stage_dungeon_list_data[no];
        }
        
        /// <summary>
        /// The live dungeon list dictionary, keyed by DungeonID.
        /// </summary>
        public Dictionary<int, stage_dungeon_listData> GetDungeonListData()
        {
            return _stage_dungeon_list_data;
        }

        public stage_dungeonData GetDungeonStageData(int no)
        {
            if (!_stage_dungeon_stage_data.ContainsKey(no)) {
                return null;
            }
            return _stage_dungeon_stage_data[no];
        }

        /// <summary>
        /// Keeps stages matching both the dungeon ID and the group level. For example (3, 2)
        /// returns every stage of dungeon 3 whose GroupLevel is 2, as a new list.
        /// </summary>
        public List<stage_dungeonData> GetDungeonStageDataList(int listid, int grouplevel)
        {
            List<stage_dungeonData> list = new List<stage_dungeonData>();
            var iterator = _stage_dungeon_stage_data.GetEnumerator();
            while (iterator.MoveNext())
            {
                if (iterator.Current.Value.DungeonID == listid)
                {
                    if (iterator.Current.Value.GroupLevel == grouplevel)
                        list.Add(iterator.Current.Value);
                }
            }
            
            return list;
        }

        public stage_dungeon_rewardData GetDungeonStageRewardData(int no)
        {
            if (!_stage_dungeon_stage_reward_data.ContainsKey(no))
            {
                return null;
            }
            return _stage_dungeon_stage_reward_data[no];
        }

        /// <summary>
        /// Guarded lookup; null for an unknown arena id.
        /// </summary>
        public stage_arenaData GetArenaData(int no) {
            if (!_stage_arena_data.ContainsKey(no)) {
                return null;
            }
            return _stage_arena_data[no];
        }
        
        public Dictionary<int, stage_arena_weekly_rankingData> GetArenaWeeklyRankingData()
        {
            return _stage_arena_weekly_ranking_data;
        }
        
        public stage_arena_weekly_rankingData GetArenaWeeklyRankingData(int no)
        {
            if (!_stage_arena_weekly_ranking_data.ContainsKey(no)) {
                return null;
            }
            return _stage_arena_weekly_ranking_data[no];
        }

        /// <summary>
        /// Picks a weekly ranking row in two passes, then falls back. Both passes only consider the
        /// entry whose key equals rank_level; keys are unique RankingIDs, so at most one entry is
        /// tested.
        /// </summary>
        public stage_arena_weekly_rankingData GetArenaWeeklyRankingPoint(long ranking, int rank_level, int score)
        {
            // Only ranks 1 to 100 count as a ranking; anything else becomes -1. For example
            // ranking 5 stays 5, while ranking 250 becomes -1 and can match only a row whose
            // RankingMin is -1 or lower.
            long new_ranking = -1;
            if (ranking >= 1 && ranking <= 100) {
                new_ranking = ranking;
            }

            var list = _stage_arena_weekly_ranking_data.GetEnumerator();;
            while (list.MoveNext())
            {
                if (list.Current.Key == rank_level)
                {
                    // The rank must lie within RankingMin and StandardRanking inclusive. For
                    // example rank 5 against a row with RankingMin 1 and StandardRanking 10
                    // returns that row.
                    if (new_ranking >= list.Current.Value.RankingMin)
                    {
                        if (new_ranking <= list.Current.Value.StandardRanking)
                        {
                            return list.Current.Value;
                        }
                    }
                }
            }
                
            // Second pass: when the rank test failed, the same entry is chosen if the score
            // reaches its StandardPoint.
            var list2 = _stage_arena_weekly_ranking_data.GetEnumerator();;
            while (list2.MoveNext())
            {
                if (list2.Current.Key == rank_level)
                {
                    if (score >= list2.Current.Value.StandardPoint)
                    {
                        return list2.Current.Value;
                    }
                }
            }
            // When neither pass returns, the row keyed by the table count minus one is used. For
            // example with 20 rows that is key 19; if no row has that key the indexer throws
            // KeyNotFoundException.
            return _stage_arena_weekly_ranking_data[_stage_arena_weekly_ranking_data.Count - 1];
        }
        
        /// <summary>
        /// Guarded lookup; null for an unknown world gate id.
        /// </summary>
        public stage_worldgateData GetWorldGateData(int no) 
        {
            if (!_stage_worldgate_data.ContainsKey(no)) {
                return null;
            }
            return _stage_worldgate_data[no];
        }
        
        public Dictionary<int, stage_worldgate_weekly_rankingData> GetWorldGateWeeklyRankingData()
        {
            return _stage_worldgate_weekly_ranking_data;
        }

        public stage_worldgate_weekly_rankingData GetWorldGateWeeklyRankingData(int no)
        {
            if (!_stage_worldgate_weekly_ranking_data.ContainsKey(no)) {
                return null;
            }
            return _stage_worldgate_weekly_ranking_data[no];
        }

        /// <summary>
        /// The key must be in the "k" plus HelpID form built at load time. An unknown key gives "".
        /// </summary>
        public string GetTextHelp(string key)
        {
            if (!_text_help_data.ContainsKey(key)) {
                return "";
            }
            return _text_help_data[key].Name;
        }

        /// <summary>
        /// Returns the row for a known id. For an unknown id it logs an error only when the id is
        /// positive, so 0 and negative ids quietly give null.
        /// </summary>
        public itemData GetItemData(int no)
        {
            if (_item_data.ContainsKey(no))
            {
                return _item_data[no];
            } else {
                if (no > 0)
                {
                    UnityEngine.Debug.LogError("itemData(GetItemData) - KeyNotFoundException:" + no);
                }
            }
            return null;
        }
        
        public Dictionary<int, itemData> GetItemTable()
        {
            return _item_data;
        }

        /// <summary>
        /// Direct index by grade; a grade with no row throws KeyNotFoundException.
        /// </summary>
        public item_equip_grade_expData GetItemEquipGradeExpData(ItemGradeType grade)
        {
            return _item_equip_grade_exp_data[grade];
        }

        /// <summary>
        /// Both value getters index by ValueID directly and throw for an unknown value_id.
        /// </summary>
        public item_grade_valueData GetItemGradeValueData(int value_id)
        {
            return _item_grade_value_data[value_id];
        }

        public item_level_valueData GetItemLevelValueData(int value_id)
        {
            return _item_level_value_data[value_id];
        }

        public item_set_optionData GetItemSetOptionData(int no)
        {
            if (!_item_set_option_data.ContainsKey(no))
            {
                return null;
            }
            return _item_set_option_data[no];
        }

        /// <summary>
        /// The argument is a SetOptionType, since that is the key used at load. Unreleased or
        /// unknown types give null.
        /// </summary>
        public item_set_option_carvingData GetItemSetOptionCarvingData(int no)
        {
            if (!_item_set_option_carving_data.ContainsKey(no)) {
                return null;
            }
            return _item_set_option_carving_data[no];
        }

        /// <summary>
        /// The live list of all set option rows in file order, including those whose Release is not
        /// above 0.
        /// </summary>
        public List<item_set_optionData> GetSetOptionDataList()
        {
            return _item_set_option_data_list;
        }

        /// <summary>
        /// Builds a filtered list each call and returns its size. For example rows with Release 1,
        /// 0 and 2 give a count of 2.
        /// </summary>
        public int GetItemSetOptionDataListCount()
        {
            List<item_set_optionData> ret = new List<item_set_optionData>();

            for (int i = 0; i < _item_set_option_data_list.Count; i++)
                if (_item_set_option_data_list[i].Release > 0) ret.Add(_item_set_option_data_list[i]);
            
            return ret.Count;
        }

        /// <summary>
        /// Rebuilds the same released-only list and indexes it. With Release values 1, 0 and 2, no
        /// = 1 returns the third row. An index at or past the released count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public item_set_optionData GetItemSetOptionDataList(int no)
        {
            List<item_set_optionData> ret = new List<item_set_optionData>();

            for (int i = 0; i < _item_set_option_data_list.Count; i++)
                if (_item_set_option_data_list[i].Release > 0) ret.Add(_item_set_option_data_list[i]);
            
            return ret[no];
        }

        /// <summary>
        /// Counts items whose set_option_id equals setoptionid. Each item is checked as an
        /// EquipmentItem and as a PetItem, and other item types are ignored.
        /// </summary>
        public int GetSetItemEquipCount(int setoptionid, List<ItemBase> equip_item_list = null)
        {
            int count = 0;
            // With no list given, the count comes from the equipped items of
            // Hub.user._selected_hero, so that hero must be set.
            if (equip_item_list == null)
            {
                var iterator = Hub.user._selected_hero._equip_items.GetEnumerator();
                while (iterator.MoveNext())
                {
                    var equipment = iterator.Current.Value as EquipmentItem;
                    if (equipment != null) {
                        if (equipment.set_option_id == setoptionid) {
                            count++;
                        }
                    }
                    var pet = iterator.Current.Value as PetItem;
                    if (pet != null) {
                        if (pet.set_option_id == setoptionid) {
                            count++;
                        }
                    }
                }
            } else
            {
                // A supplied list, even an empty one, is used instead of the selected hero's
                // items; an empty list gives 0.
                foreach (var obj in equip_item_list)
                {
                    var equipment = obj as EquipmentItem;
                    if (equipment != null) {
                        
                        if (equipment.set_option_id == setoptionid) {
                            count++;
                        }
                    } 
                    var pet = obj as PetItem;
                    if (pet != null) {
                        
                        if (pet.set_option_id == setoptionid) {
                            count++;
                        }
                    }
                }
            }
            return count;
        }
        
        /// <summary>
        /// The live set option dictionary, including unreleased rows.
        /// </summary>
        public Dictionary<int, item_set_optionData> GetItemSetOptionDataList()
        {
            return _item_set_option_data;
        }
        
        public Dictionary<int, item_equip_modelData> GetEquipModelDataList()
        {
            return _equip_model_data;
        }
        
        /// <summary>
        /// Direct index into equip models. Only released models were stored, so an unreleased or
        /// unknown id throws KeyNotFoundException.
        /// </summary>
        public item_equip_modelData GetEquipModelData(int no)
        {
            return _equip_model_data[no];
        }

        public Dictionary<int, item_equip_evolutionData> GetEquipEvolutionDataDic()
        {
            return _item_equip_evolutionData;
        }
        
        /// <summary>
        /// Keyed by ItemTypeGrade from the row; the argument must be such a value, otherwise
        /// KeyNotFoundException. The pet evolution getter below works the same way with
        /// PetTypeGrade.
        /// </summary>
        public item_equip_evolutionData GetEquipEvolutionData(int type)
        {
            return _item_equip_evolutionData[type];
        }

        public Dictionary<int, item_pet_evolutionData> GetPetEvolutionDataDic()
        {
            return _item_pet_evolution_data;
        }

        public item_pet_evolutionData GetPetEvolutionData(int type)
        {
            return _item_pet_evolution_data[type];
        }

        /// <summary>
        /// Keyed by the pet item's ItemID; an unknown id throws.
        /// </summary>
        public item_pet_combineData GetPetCombineData(int id)
        {
            return _item_pet_combine_data[id];
        }

        public Dictionary<int, List<item_set_option_randomData>> GetItemSetOptionRandomDataDic()
        {
            return _item_set_option_random_data;
        }

        /// <summary>
        /// Returns the group's own list, not a copy, and throws KeyNotFoundException for a group
        /// with no rows. The disassemble getter below behaves the same way.
        /// </summary>
        public List<item_set_option_randomData> GetItemSetOptionRandomData(int group_id)
        {
            return _item_set_option_random_data[group_id];
        }


        public List<item_disassembleData> GetItemDisassembleData(int group_id)
        {
            return _item_disassemble_data[group_id];
        }

        /// <summary>
        /// Returns the group's own list or null; groups made only of rows with Release 0 were never
        /// created.
        /// </summary>
        public List<gacha_listData> GetGachaListData(int group_id)
        {
            if (!_gacha_list_data.ContainsKey(group_id)) {
                return null;
            }
            return _gacha_list_data[group_id];
        }

        public gacha_rewardData GetGachaRewardData(int no)
        {
            return _gacha_reward_data[no];
        }

        public Dictionary<int, option_dropData> GetOptionDropDataDic()
        {
            return _option_drop_data;
        }

        public List<option_dropData> GetOptionDropDataList()
        {
            return _option_drop_list_data;
        }

        /// <summary>
        /// Serves the PvP copy of the option row in real-time PvP, AI arena and 3vs3 arena modes,
        /// and the plain row in every other mode. Both paths return null for an unknown id. This
        /// reads Hub.game_world, so that must be set.
        /// </summary>
        public option_listData GetOptionListData(int no)
        {
            if (Hub.game_world.game_mode == GameMode.kRealTimePvP || Hub.game_world.game_mode == GameMode.kArenaAI || Hub.game_world.game_mode == GameMode.kArena3vs3)
            {
                if (!_pvp_option_list_data.ContainsKey(no))
                {
                    return null;
                }
                return _pvp_option_list_data[no];
            } else {
                if (!_option_list_data.ContainsKey(no))
                {
                    return null;
                }
                return _option_list_data[no];
            }
        }

        public option_typeData GetOptionTypeData(int no)
        {
            // Direct index; an unknown option type id throws KeyNotFoundException.
            return _option_type_data[no];
        }
        
        public option_carvingData GetOptionCarvingData(int no)
        {
            return _option_carving_data[no];
        }

        /// <summary>
        /// Always reads the plain option table, whatever the game mode. Negative ids give ""
        /// without logging; unknown non-negative ids log and give "". Newlines are removed,
        /// including those produced from the "\n" escapes at load. A two-line description thus
        /// comes back as one line.
        /// </summary>
        public string GetOptionListText(int no)
        {
            if (no < 0) return "";
            if (_option_list_data.ContainsKey(no))
            {
                return _option_list_data[no].Description.Replace("\n", "");
            }
            else {
                UnityEngine.Debug.LogError("option_listData - KeyNotFoundException:" + no);
            }
            return "";
        }

        /// <summary>
        /// Takes the last decimal digit as the level. For example 1023 gives 3 and 40 gives 0; a
        /// negative number gives a value from -9 to 0.
        /// </summary>
        public int GetOptionListLevel(int no)
        {
            return no % 10;
        }

        /// <summary>
        /// Joins two option descriptions with a comma. A negative second id leaves just the first
        /// text. For example (5, -1) gives only option 5's text, while (5, 7) gives "text5, text7".
        /// </summary>
        public string GetDuelOptionListText(int no1, int no2)
        {
            string text = "";
            text += GetOptionListText(no1);
            if (no2 >= 0) {
                text += ", ";
                text += GetOptionListText(no2);
            }
            return text;
        }

        public Dictionary<int, guild_iconData> GetGuildIconData()
        {
            return _guild_icon_data;
        }

        /// <summary>
        /// Guarded lookup; null for an unknown icon id.
        /// </summary>
        public guild_iconData GetGuildIconData(int no)
        {
            if (!_guild_icon_data.ContainsKey(no))
            {
                return null;
            }
            return _guild_icon_data[no];
        }
        
        public Dictionary<int, guild_achievementData> GetGuildAchievementData()
        {
            return _guild_achievement_data;
        }

        /// <summary>
        /// Both guild getters here index directly and throw KeyNotFoundException for unknown ids.
        /// </summary>
        public guild_achievementData GetGuildAchievementData(int no)
        {
            return _guild_achievement_data[no];
        }

        public guild_memberData GetGuildMemberData(int no)
        {
            return _guild_member_data[no];
        }

        private bool CheckMatch(List<int> list_01, List<int> list_02)
        {
            if (list_01.Count != list_02.Count)
            {
                return false;
            }
            for (int i = 0; i < list_01.Count; i++)
            {
                if (list_01[i] != list_02[i])
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Comparison for List.Sort that orders missions by Order, lowest first.
        /// </summary>
        private int EventMissionSort(mission_listData x, mission_listData y)
        {
            if (x.Order > y.Order) return 1;
            else if (x.Order < y.Order) return -1;
            return 0;
        }

        /// <summary>
        /// Copies every mission row into a new list and sorts it by Order. List.Sort is not stable,
        /// so rows with equal Order can come back in any relative order.
        /// </summary>
        public List<mission_listData> GetMissionListData()
        {
            List<mission_listData> ret = new List<mission_listData>();
            var iterator = _mission_list_data.GetEnumerator();;
            while (iterator.MoveNext())
            {
                ret.Add(iterator.Current.Value);
            }
            ret.Sort(EventMissionSort);
            return ret;
        }
        
        /// <summary>
        /// Keyed by GroupID, so the argument is a group ID; an unknown one throws.
        /// </summary>
        public mission_listData GetMissionListData(int no)
        {
            return _mission_list_data[no];
        }

        public mission_achievementData GetMissionAchievementData(int no)
        {
            return _mission_achievement_data[no];
        }


        /// <summary>
        /// Collects released mission achievements whose QuestClass equals the argument, into a new
        /// list.
        /// </summary>
        public List<mission_achievementData> GetMissionAchievementListData(int no)
        {
            List<mission_achievementData> ret = new List<mission_achievementData>();
            var iterator = _mission_achievement_data.GetEnumerator();
            while (iterator.MoveNext())
            {
                if (no == iterator.Current.Value.QuestClass)
                {
                    ret.Add(iterator.Current.Value);
                }
            }
            return ret;
        }
        
        public Dictionary<int, item_materialData> GetItemMaterialData()
        {
            return _item_material_data;
        }

        /// <summary>
        /// Only released materials are stored, so an unreleased or unknown id throws
        /// KeyNotFoundException.
        /// </summary>
        public item_materialData GetItemMaterialData(int no)
        {
            return _item_material_data[no];
        }
        
        public Dictionary<int, item_runeData> GetItemRuneData()
        {
            return _item_rune_data;
        }

        /// <summary>
        /// Keyed by the rune's ItemID; unknown ids throw.
        /// </summary>
        public item_runeData GetItemRuneData(int no)
        {
            return _item_rune_data[no];
        }

        /// <summary>
        /// Counts the rune's positive NeedsItemID entries whose item is not gold. For example needs
        /// {501, 0, 9} where 9 is gold gives 1. Each positive id must exist in the item table,
        /// since GetItemData's null result is used without a check.
        /// </summary>
        public int GetItemRuneNeedItemNum(int no)
        {
            int ret = 0;
            for (int i = 0; i < _item_rune_data[no].NeedsItemID.Length; i++)
            {
                if (_item_rune_data[no].NeedsItemID[i] > 0)
                {
                    if (Hub.data_mgr.GetItemData(_item_rune_data[no].NeedsItemID[i]).ItemType !=
                        ItemType.kGold)
                    {
                        ret++;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Guarded lookup; null for an unknown skill id.
        /// </summary>
        public skillData GetSkillData(int no)
        {
            if (!_skill_data.ContainsKey(no)) {
                return null;
            }
            return _skill_data[no];
        }

        /// <summary>
        /// Direct index; an unknown hero skill id throws.
        /// </summary>
        public hero_skillData GetHeroSkillData(int no)
        {
            return _hero_skill_data[no];
        }
        
        /// <summary>
        /// Set 0 is the only set LoadDataAll creates. Any other equip_set throws
        /// KeyNotFoundException from the outer lookup, while an unknown animation id within a set
        /// gives null.
        /// </summary>
        public skill_animationData GetSkillAnimationData(int no, int equip_set = 0)
        {
            if (!_skill_animation_set_data[equip_set].ContainsKey(no))
            {
                return null;
            }
            return _skill_animation_set_data[equip_set][no];
        }

        /// <summary>
        /// Collects hero skills whose Class equals class_type, as a new list.
        /// </summary>
        public List<hero_skillData> GetHeroSkillDataList(ClassType class_type)
        {
            List<hero_skillData> list = new List<hero_skillData>();
            var iterator = _hero_skill_data.GetEnumerator();;
            while(iterator.MoveNext())
            {
                if (class_type == iterator.Current.Value.Class)
                {
                    list.Add(iterator.Current.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// Direct index; an unknown AI id throws KeyNotFoundException.
        /// </summary>
        public AIData GetAIData(int no)
        {
            return (_ai_data[no]);
        }

        /// <summary>
        /// The three table getters hand out the live store dictionaries that the store managers are
        /// initialised from in LoadDataAll.
        /// </summary>
        public Dictionary<int, store_steamData> GetStoreSteamDataTable()
        {
            return _store_steam_data;
        }
        
        public Dictionary<int, store_cashData> GetStoreCashDataTable()
        {
            return _store_cash_data;
        }
        
        public Dictionary<int, store_systemData> GetStoreSystemDataTable()
        {
            return _store_system_data;
        }
        
        /// <summary>
        /// The single-row store getters index directly and throw for unknown ids. The IsContains
        /// methods below let callers check first.
        /// </summary>
        public store_steamData GetStoreSteamData(int no)
        {
            return _store_steam_data[no];
        }
        
        public store_cashData GetStoreCashData(int no)
        {
            return _store_cash_data[no];
        }
        
        public store_systemData GetStoreSystemData(int no)
        {
            return _store_system_data[no];
        }
        
        public store_packageData GetStorePackageData(int no)
        {
            return _store_package_data[no];
        }
        
        public store_package_dailyData GetStorePackageDailyData(int no)
        {
            return _store_package_daily_data[no];
        }
        
        public store_package_levelData GetStorePackageLevelData(int no)
        {
            return _store_package_level_data[no];
        }
        
        
        public bool IsContainsStoreSteamData(int no)
        {
            return _store_steam_data.ContainsKey(no);
        }
        
        public bool IsContainsStoreCashData(int no)
        {
            return _store_cash_data.ContainsKey(no);
        }
        
        public bool IsContainsStoreSystemData(int no)
        {
            return _store_system_data.ContainsKey(no);
        }

        /// <summary>
        /// The live trophy store table, read from the store_trophy asset.
        /// </summary>
        public Dictionary<int, store_trophyData> GetTrophyStoreDataTable()
        {
            return _stage_arena_store_data;
        }

        /// <summary>
        /// Direct index; an unknown buff id throws.
        /// </summary>
        public store_buffData GetStoreBuffData(int id)
        {
            return _stage_buff_data[id];
        }

        /// <summary>
        /// The live store table read from the store_dimensionstone asset.
        /// </summary>
        public Dictionary<int, store_dimensionstoneData> GetDimension_StoneStoreDataTable()
        {
            return _stage_worldgate_store_data;
        }

        /// <summary>
        /// Direct index; an unknown guide path id throws.
        /// </summary>
        public guide_pathData GetGuidePathData(int no)
        {
            return _guide_path_data[no];
        }

        /// <summary>
        /// Returns null for unknown ids and for ID 0, since rows with ID 0 are dropped at load.
        /// </summary>
        public text_drop_pointData GetTextDropPointData(int no)
        {
            if (_text_drop_point_data.ContainsKey(no))
            {
                return _text_drop_point_data[no];
            }
            return null;
        }

        /// <summary>
        /// Rows with ID 0 are never stored here. ServerListManager reads this table in LoadDataAll.
        /// </summary>
        public Dictionary<int, server_listData> GetServerListData()
        {
            return _server_list_data;
        }

        public List<http_error_skip_listData> GetHttpErrorSkipListData()
        {
            return _http_error_skip_list_data;
        }

        public List<alchemy_chanceData> GetAlchemyChanceData()
        {
            return _alchemy_chance_data;
        }
        
        /// <summary>
        /// Guarded lookup; null when no level-up reward row has this number.
        /// </summary>
        public levelup_rewardData GetLevelupRewardData(int no) {
            if (!_levelup_reward_data.ContainsKey(no)) {
                return null;
            }
            return _levelup_reward_data[no];
        }

        public string GetServerName(ServerList server_list)
        {
            foreach (var obj in Hub.data_mgr.GetServerListData())
            {
                if(obj.Value.ServerID.Equals(server_list.id))
                {
                    return server_list.name;
                }
            }
            return server_list.name;
        }

        /// <summary>
        /// Resets the loaded flag and empties every table so LoadDataAll can fill them again.
        /// Without this, reloading either returns at once or, with the flag false, throws on the
        /// first repeated Add. Dictionaries are cleared in place, so tables handed out earlier
        /// become empty too. scenario_text_key keeps its value.
        /// </summary>
        public void ClearDataAll()
        {
            _loaded = false;
            _global_data = null;
            _guild_global_data = null;
            _alchemy_basic_data = null;
            _formula_data.Clear();

            _item_pet_exp_data = null;
            _item_pet_evolution_data.Clear();
            _item_pet_combine_data.Clear();
            _global_text_data.Clear();
            _scenario_text_set_data.Clear();
            _text_help_data.Clear();
            _word_except_data.Clear();
            _word_chat_except_data.Clear();
            _word_cheatapp_except_data.Clear();
            _hero_data.Clear();
            _hero_growth_data.Clear();
            _hero_exp_data = null;
            _achievement_data.Clear();
            _achievement_market_data.Clear();
            _attendance_reward_data.Clear();
            _event_attendance_reward_data.Clear();
            _event_shortcut_data.Clear();
            _monster_data.Clear();
            _monster_lv_data.Clear();
            _monster_phase_data.Clear();
            _monster_monorith_data.Clear();
            _chapter_data.Clear();
            _stage_story_data.Clear();
            _stage_story_hd_data.Clear();
            _stage_story_ex_data.Clear();
            _stage_story_nm_data.Clear();
            _stage_abyssbreak_data.Clear();
            _stage_abyssbreak_hd_data.Clear();
            _stage_abyssbreak_ex_data.Clear();
            _stage_abyssbreak_nm_data.Clear();
            _stage_spiritisland_data.Clear();
            _stage_spiritisland_list_data.Clear();
            _stage_spiritisland_open_data.Clear();
            _stage_spiritisland_reward_data.Clear();
            _stage_story_reward_data.Clear();
            _stage_story_reward_hd_data.Clear();
            _stage_story_reward_ex_data.Clear();
            _stage_story_reward_nm_data.Clear();
            _stage_abyssbreak_reward_data.Clear();
            _stage_abyssbreak_reward_hd_data.Clear();
            _stage_abyssbreak_reward_ex_data.Clear();
            _stage_abyssbreak_reward_nm_data.Clear();
            _stage_skyaltar_data.Clear();
            _stage_skyaltar_reward_data.Clear();
            _stage_raid_list_data.Clear();
            _stage_raid_stage_data.Clear();
            _stage_raid_stage_reward_data.Clear();
            _stage_arcade_list_data.Clear();
            _stage_arcade_stage_data.Clear();
            _stage_arcade_stage_reward_data.Clear();
            _stage_dungeon_list_data.Clear();
            _stage_dungeon_stage_data.Clear();
            _stage_dungeon_stage_reward_data.Clear();
            _stage_arena_data.Clear();
            _stage_arena_weekly_ranking_data.Clear();
            _stage_worldgate_data.Clear();
            _stage_worldgate_weekly_ranking_data.Clear();
            _item_data.Clear();
            _item_equip_grade_exp_data.Clear();
            _item_grade_value_data.Clear();
            _item_level_value_data.Clear();
            _item_set_option_data.Clear();
            _item_set_option_data_list.Clear();
            _item_set_option_carving_data.Clear();
            _equip_model_data.Clear();
            _item_equip_evolutionData.Clear();
            _item_set_option_random_data.Clear();
            _item_disassemble_data.Clear();
            _gacha_list_data.Clear();
            _gacha_reward_data.Clear();
            _option_drop_data.Clear();
            _option_drop_list_data.Clear();
            _option_list_data.Clear();
            _pvp_option_list_data.Clear();
            _option_type_data.Clear();
            _option_carving_data.Clear();
            _skill_data.Clear();
            _item_rune_data.Clear();
            _item_material_data.Clear();
            _mission_list_data.Clear();
            _mission_achievement_data.Clear();
            _skill_animation_data.Clear();
            _skill_animation_set_data.Clear();
            _hero_skill_data.Clear();
            _ai_data.Clear();
            _store_steam_data.Clear();
            _store_cash_data.Clear();
            _store_system_data.Clear();
            _store_package_data.Clear();
            _store_package_daily_data.Clear();
            _store_package_level_data.Clear();
            _stage_worldgate_store_data.Clear();
            _stage_arena_store_data.Clear();
            _stage_buff_data.Clear();
            _guide_path_data.Clear();
            _text_drop_point_data.Clear();
            _server_list_data.Clear();
            _http_error_skip_list_data.Clear();
            _alchemy_chance_data.Clear();
            _guild_icon_data.Clear();
            _guild_member_data.Clear();
            _guild_achievement_data.Clear();
            _levelup_reward_data.Clear();
        }

        public void LoadDataAll()
        {
            // A second call after a full load does nothing; ClearDataAll must run first to reload.
            if (_loaded) return;
            // Each line loads one table asset, and the first argument is also the asset name. None
            // of these handlers reads another table, so the order only matters in that an
            // exception stops every later table from loading.
            LoadDecrypt("global", LoadGlobalData);
            LoadDecrypt("guild_global", LoadGuildGlobalData);
            LoadDecrypt("alchemy_basic", LoadAlchemyBasicData);
            LoadDecrypt("formula_data", LoadFormulaData);

            LoadDecrypt("item_pet_exp", LoadItemPetExpData);
            LoadDecrypt("item_pet_evolution", LoadPetEvolutionData);
            LoadDecrypt("item_pet_combine", LoadPetCombineData);

            LoadDecrypt("global_text", LoadGlobalTextData);
            
            // Each scenario set uses its asset name as its key too. A name repeated here would
            // throw ArgumentException from the dictionary Add inside LoadDecrypt.
            LoadDecrypt("text_town_01", LoadScenarioTextData, "text_town_01");
            LoadDecrypt("text_world_01", LoadScenarioTextData, "text_world_01");
            LoadDecrypt("text_world_02", LoadScenarioTextData, "text_world_02");
            LoadDecrypt("text_world_03", LoadScenarioTextData, "text_world_03");
            LoadDecrypt("text_world_04", LoadScenarioTextData, "text_world_04");
            LoadDecrypt("text_world_05", LoadScenarioTextData, "text_world_05");
            LoadDecrypt("text_world_06", LoadScenarioTextData, "text_world_06");
            LoadDecrypt("text_world_07", LoadScenarioTextData, "text_world_07");
            LoadDecrypt("text_world_08", LoadScenarioTextData, "text_world_08");
            LoadDecrypt("text_boss", LoadScenarioTextData, "text_boss");

            LoadDecrypt("text_help", LoadTextHelpData);
            LoadDecrypt("word_except", LoadWordExceptData);
            LoadDecrypt("word_chat_except", LoadWordChatExceptData);
            LoadDecrypt("word_cheatapp_except", LoadWordCheatAppExceptData);
            LoadDecrypt("hero", LoadHeroData);
            LoadDecrypt("hero_growth", LoadHeroGrowthData);
            LoadDecrypt("hero_exp", LoadHeroExpData);
            LoadDecrypt("achievement", LoadAchievementData);
            LoadDecrypt("achievement_market", LoadAchievementMarketData);
            LoadDecrypt("attendance_reward", LoadAttendanceRewardData);
            LoadDecrypt("event_attendance_reward", LoadEventAttendanceRewardData);
            LoadDecrypt("event_shortcut", LoadEventShortCutData);
            LoadDecrypt("monster", LoadMonsterData);
            LoadDecrypt("monster_LV", LoadMonsterLvData);
            LoadDecrypt("monster_phase", LoadMonsterPhaseData);
            LoadDecrypt("monster_monorith", LoadMonsterMonorithData);
            LoadDecrypt("stage_story_chapter", LoadChapterData);
            LoadDecrypt("stage_story", LoadStoryStageData);
            LoadDecrypt("stage_story_HD", LoadStoryStageHDData);
            LoadDecrypt("stage_story_EX", LoadStoryStageEXData);
            LoadDecrypt("stage_story_NM", LoadStoryStageNMData);
            LoadDecrypt("stage_abyssbreak", LoadAbyssBreakData);
            LoadDecrypt("stage_abyssbreak_HD", LoadAbyssBreakHDData);
            LoadDecrypt("stage_abyssbreak_EX", LoadAbyssBreakEXData);
            LoadDecrypt("stage_abyssbreak_NM", LoadAbyssBreakNMData);
            LoadDecrypt("stage_spiritisland", LoadSpiritIslandData);
            LoadDecrypt("stage_spiritisland_list", LoadSpiritIslandListData);
            LoadDecrypt("stage_spiritisland_open", LoadSpiritIslandOpenData);
            LoadDecrypt("stage_spiritisland_reward", LoadSpiritIslandRewardData);
            LoadDecrypt("stage_story_reward", LoadStoryStageRewardData);
            LoadDecrypt("stage_story_reward_HD", LoadStoryStageRewardHDData);
            LoadDecrypt("stage_story_reward_EX", LoadStoryStageRewardEXData);
            LoadDecrypt("stage_story_reward_NM", LoadStoryStageRewardNMData);
            LoadDecrypt("stage_abyssbreak_reward", LoadAbyssBreakRewardData);
            LoadDecrypt("stage_abyssbreak_reward_HD", LoadAbyssBreakRewardHDData);
            LoadDecrypt("stage_abyssbreak_reward_EX", LoadAbyssBreakRewardEXData);
            LoadDecrypt("stage_abyssbreak_reward_NM", LoadAbyssBreakRewardNMData);
            LoadDecrypt("stage_skyaltar", LoadSkyAltarData);
            LoadDecrypt("stage_skyaltar_reward", LoadSkyAltarRewardData);
            LoadDecrypt("stage_raid_list", LoadRaidListData);
            LoadDecrypt("stage_raid", LoadRaidStageData);
            LoadDecrypt("stage_raid_reward", LoadRaidStageRewardData);
            LoadDecrypt("stage_arcade_list", LoadArcadeListData);
            LoadDecrypt("stage_arcade", LoadArcadeStageData);
            LoadDecrypt("stage_arcade_reward", LoadArcadeStageRewardData);
            LoadDecrypt("stage_dungeon_list", LoadDungeonListData);
            LoadDecrypt("stage_dungeon", LoadDungeonStageData);
            LoadDecrypt("stage_dungeon_reward", LoadDungeonStageRewardData);
            LoadDecrypt("stage_arena", LoadArenaData);
            LoadDecrypt("stage_arena_weekly_ranking", LoadArenaWeeklyRankingData);
            LoadDecrypt("stage_worldgate", LoadWorldGateData);
            LoadDecrypt("stage_worldgate_weekly_ranking", LoadWorldGateWeeklyRankingData);
            LoadDecrypt("item", LoadItemData);
            LoadDecrypt("item_equip_grade_exp", LoadItemEquipGradeExpData);
            LoadDecrypt("item_grade_value", LoadItemGradeValueData);
            LoadDecrypt("item_level_value", LoadItemLevelValueData);
            LoadDecrypt("item_set_option", LoadItemSetOptionData);
            LoadDecrypt("item_set_option_carving", LoadItemSetOptionCarvingData);
            LoadDecrypt("item_equip_model", LoadEquipModelData);
            LoadDecrypt("item_equip_evolution", LoadEquipEvolutionData);
            LoadDecrypt("item_set_option_random", LoadItemSetOptionRandomData);
            LoadDecrypt("item_disassemble", LoadItemDisassembleData);
            LoadDecrypt("gacha_list", LoadGachaListData);
            LoadDecrypt("gacha_reward", LoadGachaRewardData);
            LoadDecrypt("option_drop", LoadOptionDropData);
            LoadDecrypt("option_list", LoadOptionListData);
            LoadDecrypt("option_carving", LoadOptionCarvingData);
            LoadDecrypt("skill", LoadSkillData);
            LoadDecrypt("item_rune", LoadItemRuneData);
            LoadDecrypt("item_material", LoadItemMaterialData);
            LoadDecrypt("mission_list", LoadMissionListData);
            LoadDecrypt("mission_achievement", LoadMissionAchievementData);
            // Loads the skill animation table as set 0, which GetSkillAnimationData uses by
            // default.
            LoadDecrypt("skill_animation", LoadSkillAnimationData, 0);
            LoadDecrypt("hero_skill", LoadHeroSkillData);
            LoadDecrypt("AI", LoadAIData);
            LoadDecrypt("store_steam", LoadStoreSteamData);
            LoadDecrypt("store_cash", LoadStoreCashData);
            LoadDecrypt("store_system", LoadStoreSystemData);
            LoadDecrypt("store_package", LoadStorePackageData);
            LoadDecrypt("store_package_daily", LoadStorePackageDailyData);
            LoadDecrypt("store_package_level", LoadStorePackageLevelData);
            LoadDecrypt("store_dimensionstone", LoadStageWorldGateStoreData);
            LoadDecrypt("store_trophy", LoadStageArenaStoreData);
            LoadDecrypt("store_buff", LoadStoreBuffData);
            LoadDecrypt("guide_path", LoadGuidePathData);
            LoadDecrypt("text_drop_point", LoadTextDropPointData);
            LoadDecrypt("server_list", LoadServerListData);
            LoadDecrypt("http_error_skip_list", LoadHttpErrorSkipData);
            LoadDecrypt("alchemy_chance", LoadAlchemyChanceData);
            LoadDecrypt("guild_icon", LoadGuildIconData);
            LoadDecrypt("guild_member", LoadGuildMemberData);
            LoadDecrypt("guild_achievement", LoadGuildAchievementData);
            LoadDecrypt("levelup_reward", LoadLevelupRewardData);
            
            // These calls run only after every table above is filled.
            StoreSteamManager.instance.Init();
            StoreCashManager.instance.Init();
            StoreSpecialManager.instance.Init();
            ServerListManager.instance.SetTableServerList();
            Calculater.CalculateRevisionConstant();

            // Set last, so the flag is true only when every table and every Init call above
            // completed.
            _loaded = true;
        }


        /// <summary>
        /// Handler shapes: a plain row handler, one that also receives a skill animation set index,
        /// and one that also receives a scenario set name.
        /// </summary>
        private delegate void LoadFunc(string[] parts);

        private delegate void LoadFuncIndex(string[] parts, int index);

        private delegate void LoadFuncStr(string[] parts, string name);
        
        /// <summary>
        /// Loads the named asset from the table data bundle, whose path gets the suffix from
        /// GetTableDataCheatName. It decrypts the whole text and passes each line, split on tabs,
        /// to func in file order. Every line, blank ones included, reaches the handler.
        /// </summary>
        private void LoadDecrypt(string file_name, LoadFunc func)
        {
            var text_asset = ResourcesBundleManager.instance.LoadAsset<UnityEngine.TextAsset>(AssetBundlePath.GetTableDataBundlePath() + GetTableDataCheatName(), file_name);
            string text;
            // SecurityManager decrypts the asset text as one string before any line is read;
            // StringReader then splits it on line breaks.
            using (var sr = new StringReader(SecurityManager.instance.DecryptString(text_asset.text))) {
                while ((text = sr.ReadLine()) != null) {
                    // Turns the two-character sequence backslash-n into a real newline, so table
                    // cells can hold multi-line text without breaking the line-per-row format.
                    text = text.Replace("\\n", "\n");
                    // Splitting on tab yields one array element per column; a line with no tabs
                    // becomes a one-element array.
                    func(text.Split('\t'));
                }
            }
        }
        
        /// <summary>
        /// Registers an empty animation dictionary under index before reading, so
        /// LoadSkillAnimationData can add to it. An index already present makes Add throw, which is
        /// why ClearDataAll also clears the set table.
        /// </summary>
        private void LoadDecrypt(string file_name, LoadFuncIndex func, int index)
        {
            var dictionary = new Dictionary<int, skill_animationData>();
            _skill_animation_set_data.Add(index, dictionary);

            var text_asset = ResourcesBundleManager.instance.LoadAsset<UnityEngine.TextAsset>(AssetBundlePath.GetTableDataBundlePath() + GetTableDataCheatName(), file_name);
            string text;
            using (var sr = new StringReader(SecurityManager.instance.DecryptString(text_asset.text))) {
                while ((text = sr.ReadLine()) != null) {
                    text = text.Replace("\\n", "\n");
                    func(text.Split('\t'), index);
                }
            }
        }
        
        /// <summary>
        /// Registers the scenario set under name before reading so LoadScenarioTextData can index
        /// it. This overload fetches the asset through TorsaLio.AssetBundleManager.Load rather than
        /// ResourcesBundleManager.
        /// </summary>
        private void LoadDecrypt(string file_name, LoadFuncStr func, string name)
        {
            var dictionary = new Dictionary<int, scenario_textData>();
            _scenario_text_set_data.Add(name, dictionary);

            var text_asset = TorsaLio.AssetBundleManager.Load<UnityEngine.TextAsset>(AssetBundlePath.GetTableDataBundlePath() + GetTableDataCheatName(), file_name);
            string text;
            using (var sr = new StringReader(SecurityManager.instance.DecryptString(text_asset.text))) {
                while ((text = sr.ReadLine()) != null) {
                    text = text.Replace("\\n", "\n");
                    func(text.Split('\t'), name);
                }
            }
        }

        /// <summary>
        /// Chooses the bundle name suffix from the publishing company setting. The development and
        /// kG2G settings get their own suffixes; QA, release and any other value get none.
        /// </summary>
        private string GetTableDataCheatName()
        {
            switch (Hub.instance._publishing_company)
            {
                case Hub.PublishingCompany.kDEV :
                    return "_dev";
                case Hub.PublishingCompany.kG2G :
                    return "_g2g";
                case Hub.PublishingCompany.kQA :
                    return "";
                case Hub.PublishingCompany.kRelease :
                    return "";
                default :
                    return "";
            }
        }

        /// <summary>
        /// Stores help text under "k" followed by HelpID, keeping the first row for each key and
        /// skipping later duplicates.
        /// </summary>
        private void LoadTextHelpData(string[] parts)
        {
            text_helpData data = text_helpData.Load(parts);
            string str = string.Format("k{0}", new object[]
            {
                data.HelpID
            });
            if (!_text_help_data.ContainsKey(str))
            {
                _text_help_data.Add(str, data);
            }
        }

        /// <summary>
        /// Lower-cases the word once for the existence check and again for the key, keeping only
        /// the first row per lower-cased word.
        /// </summary>
        private void LoadWordExceptData(string[] parts)
        {
            word_exceptData data = word_exceptData.Load(parts);
            if (!_word_except_data.ContainsKey(data.ExceptWord.ToLower()))
            {
                _word_except_data.Add(data.ExceptWord.ToLower(), data);
            }
        }

        private void LoadWordChatExceptData(string[] parts)
        {
            word_chat_exceptData data = word_chat_exceptData.Load(parts);
            if (!_word_chat_except_data.ContainsKey(data.ExceptWord.ToLower()))
            {
                _word_chat_except_data.Add(data.ExceptWord.ToLower(), data);
            }
        }

        /// <summary>
        /// Unlike the word tables, the app name is used exactly as read, and the first row per name
        /// wins.
        /// </summary>
        private void LoadWordCheatAppExceptData(string[] parts)
        {
            word_cheatapp_exceptData data = word_cheatapp_exceptData.Load(parts);
            if (!_word_cheatapp_except_data.ContainsKey(data.ExceptAppName))
            {
                _word_cheatapp_except_data.Add(data.ExceptAppName, data);
            }
        }

        private void LoadGlobalData(string[] parts)
        {
            _global_data = globalData.Load(parts);
        }
        
        private void LoadGuildGlobalData(string[] parts)
        {
            _guild_global_data = guild_globalData.Load(parts);
        }
        
        private void LoadAlchemyBasicData(string[] parts)
        {
            _alchemy_basic_data = alchemy_basicData.Load(parts);
        }
        
        private void LoadFormulaData(string[] parts)
        {
            formula_dataData data = formula_dataData.Load(parts);
            _formula_data.Add(data.ID, data);
        }

        private void LoadPetEvolutionData(string[] parts)
        {
            item_pet_evolutionData data = item_pet_evolutionData.Load(parts);
            _item_pet_evolution_data.Add(data.PetTypeGrade, data);
        }

        private void LoadPetCombineData(string[] parts)
        {
            item_pet_combineData data = item_pet_combineData.Load(parts);
            _item_pet_combine_data.Add(data.ItemID, data);
        }

        private void LoadItemPetExpData(string[] parts)
        {
            _item_pet_exp_data = item_pet_expData.Load(parts);
        }
        
        /// <summary>
        /// Appends names in file order; the row's position becomes the GlobalText index used by
        /// GetGlobalTextData.
        /// </summary>
        private void LoadGlobalTextData(string[] parts)
        {
            global_textData data = global_textData.Load(parts);
            _global_text_data.Add(data.Name);
        }
        
        /// <summary>
        /// Rows with ID 0 are skipped. Any other duplicate ID within a set throws
        /// ArgumentException. The set must already exist, which the string overload of LoadDecrypt
        /// ensures.
        /// </summary>
        private void LoadScenarioTextData(string[] parts, string name)
        {
            var data = scenario_textData.Load(parts);
            if (data.ID != 0) {
                
                _scenario_text_set_data[name].Add(data.ID, data);
            }
        }
        
        private void LoadHeroData(string[] parts)
        {
            heroData data = heroData.Load(parts);
            _hero_data.Add(data.ID, data);
        }
        
        /// <summary>
        /// Keyed by Position, so a second row for a position throws on Add.
        /// </summary>
        private void LoadHeroGrowthData(string[] parts)
        {
            hero_growthData data = hero_growthData.Load(parts);
            _hero_growth_data.Add(data.Position, data);
        }

        private void LoadHeroExpData(string[] parts)
        {
            _hero_exp_data = hero_expData.Load(parts);
        }
        
        private void LoadMonsterData(string[] parts)
        {
            monsterData data = monsterData.Load(parts);
            _monster_data.Add(data.ID, data);
        }

        /// <summary>
        /// Only rows with Release above 0 are stored; unreleased achievements vanish from every
        /// achievement getter.
        /// </summary>
        private void LoadAchievementData(string[] parts)
        {
            var data = achievementData.Load(parts);
            if (data.Release > 0)
            {
                _achievement_data.Add(data.ID, data);
            }
        }
        /// <summary>
        /// Keyed by achievementID, so the market row of an achievement is found by that
        /// achievement's id.
        /// </summary>
        private void LoadAchievementMarketData(string[] parts)
        {
            achievement_marketData data = achievement_marketData.Load(parts);
            _achievement_market_data.Add(data.achievementID, data);
        }
        
        private void LoadAttendanceRewardData(string[] parts)
        {
            attendance_rewardData data = attendance_rewardData.Load(parts);
            _attendance_reward_data.Add(data.ID, data);
        }
        
        private void LoadEventAttendanceRewardData(string[] parts)
        {
            event_attendance_rewardData data = event_attendance_rewardData.Load(parts);
            _event_attendance_reward_data.Add(data.ID, data);
        }
        
        private void LoadEventShortCutData(string[] parts)
        {
            event_shortcutData data = event_shortcutData.Load(parts);
            _event_shortcut_data.Add(data.ID, data);
        }

        /// <summary>
        /// Keeps the first row per ID and skips later duplicates, unlike the monster table, which
        /// throws on them.
        /// </summary>
        private void LoadMonsterLvData(string[] parts)
        {
            monster_LVData data = monster_LVData.Load(parts);
            if (!_monster_lv_data.ContainsKey(data.ID)) {
                _monster_lv_data.Add(data.ID, data);
            }
        }
        
        /// <summary>
        /// Skips rows with ID 0, then keeps only the first row per ID.
        /// </summary>
        private void LoadMonsterPhaseData(string[] parts)
        {
            monster_phaseData data = monster_phaseData.Load(parts);
            if (data.ID != 0) {
                if (!_monster_phase_data.ContainsKey(data.ID)) {
                    _monster_phase_data.Add(data.ID, data);
                }
            }
        }

        private void LoadMonsterMonorithData(string[] parts)
        {
            monster_monorithData data = monster_monorithData.Load(parts);
            _monster_monorith_data.Add(data.ID, data);
        }
        
        /// <summary>
        /// Appends without a key; file order decides each chapter's position index.
        /// </summary>
        private void LoadChapterData(string[] parts)
        {
            stage_story_chapterData data = stage_story_chapterData.Load(parts);
            _chapter_data.Add(data);
        }
        
        private void LoadStoryStageData(string[] parts)
        {
            stage_storyData data = stage_storyData.Load(parts);
            _stage_story_data.Add(data.ID, data);
        }
        
        private void LoadStoryStageHDData(string[] parts)
        {
            stage_story_HDData data = stage_story_HDData.Load(parts);
            _stage_story_hd_data.Add(data.ID, data);
        }
        
        private void LoadStoryStageEXData(string[] parts)
        {
            stage_story_EXData data = stage_story_EXData.Load(parts);
            _stage_story_ex_data.Add(data.ID, data);
        }
        
        private void LoadStoryStageNMData(string[] parts)
        {
            stage_story_NMData data = stage_story_NMData.Load(parts);
            _stage_story_nm_data.Add(data.ID, data);
        }
        
        private void LoadAbyssBreakData(string[] parts)
        {
            stage_abyssbreakData data = stage_abyssbreakData.Load(parts);
            _stage_abyssbreak_data.Add(data.ID, data);
        }
        
        private void LoadAbyssBreakHDData(string[] parts)
        {
            stage_abyssbreak_HDData data = stage_abyssbreak_HDData.Load(parts);
            _stage_abyssbreak_hd_data.Add(data.ID, data);
        }
        
        private void LoadAbyssBreakEXData(string[] parts)
        {
            stage_abyssbreak_EXData data = stage_abyssbreak_EXData.Load(parts);
            _stage_abyssbreak_ex_data.Add(data.ID, data);
        }
        
        private void LoadAbyssBreakNMData(string[] parts)
        {
            stage_abyssbreak_NMData data = stage_abyssbreak_NMData.Load(parts);
            _stage_abyssbreak_nm_data.Add(data.ID, data);
        }



        private void LoadSpiritIslandData(string[] parts)
        {
            stage_spiritislandData data = stage_spiritislandData.Load(parts);
            _stage_spiritisland_data.Add(data.ID, data);
        }
        
        /// <summary>
        /// Keyed by DungeonID rather than ID, so GetSpiritIslandListData returns one entry per
        /// dungeon.
        /// </summary>
        private void LoadSpiritIslandListData(string[] parts)
        {
            stage_spiritisland_listData data = stage_spiritisland_listData.Load(parts);
            _stage_spiritisland_list_data.Add(data.DungeonID, data);
        }
        
        private void LoadSpiritIslandOpenData(string[] parts)
        {
            stage_spiritisland_openData data = stage_spiritisland_openData.Load(parts);
            _stage_spiritisland_open_data.Add(data);
        }
        
        private void LoadSpiritIslandRewardData(string[] parts)
        {
            stage_spiritisland_rewardData data = stage_spiritisland_rewardData.Load(parts);
            _stage_spiritisland_reward_data.Add(data.ID, data);
        }
        
        
        private void LoadStoryStageRewardData(string[] parts)
        {
            stage_story_rewardData data = stage_story_rewardData.Load(parts);
            _stage_story_reward_data.Add(data.ID, data);
        }
        
        private void LoadStoryStageRewardHDData(string[] parts)
        {
            stage_story_reward_HDData data = stage_story_reward_HDData.Load(parts);
            _stage_story_reward_hd_data.Add(data.ID, data);
        }
        
        private void LoadStoryStageRewardEXData(string[] parts)
        {
            stage_story_reward_EXData data = stage_story_reward_EXData.Load(parts);
            _stage_story_reward_ex_data.Add(data.ID, data);
        }
        
        private void LoadStoryStageRewardNMData(string[] parts)
        {
            stage_story_reward_NMData data = stage_story_reward_NMData.Load(parts);
            _stage_story_reward_nm_data.Add(data.ID, data);
        }
        
        private void LoadAbyssBreakRewardData(string[] parts)
        {
            stage_abyssbreak_rewardData data = stage_abyssbreak_rewardData.Load(parts);
            _stage_abyssbreak_reward_data.Add(data.ID, data);
        }
        
        private void LoadAbyssBreakRewardHDData(string[] parts)
        {
            stage_abyssbreak_reward_HDData data = stage_abyssbreak_reward_HDData.Load(parts);
            _stage_abyssbreak_reward_hd_data.Add(data.ID, data);
        }
        
        private void LoadAbyssBreakRewardEXData(string[] parts)
        {
            stage_abyssbreak_reward_EXData data = stage_abyssbreak_reward_EXData.Load(parts);
            _stage_abyssbreak_reward_ex_data.Add(data.ID, data);
        }
        
        private void LoadAbyssBreakRewardNMData(string[] parts)
        {
            stage_abyssbreak_reward_NMData data = stage_abyssbreak_reward_NMData.Load(parts);
            _stage_abyssbreak_reward_nm_data.Add(data.ID, data);
        }
        
        private void LoadSkyAltarData(string[] parts)
        {
            stage_skyaltarData data = stage_skyaltarData.Load(parts);
            _stage_skyaltar_data.Add(data.ID, data);
        }
        
        private void LoadSkyAltarRewardData(string[] parts)
        {
            stage_skyaltar_rewardData data = stage_skyaltar_rewardData.Load(parts);
            _stage_skyaltar_reward_data.Add(data.ID, data);
        }
        
        /// <summary>
        /// Keyed by RaidID, which is also the value GetRaidStageDataList matches stages against.
        /// </summary>
        private void LoadRaidListData(string[] parts)
        {
            stage_raid_listData data = stage_raid_listData.Load(parts);
            _stage_raid_list_data.Add(data.RaidID, data);
        }
        
        private void LoadRaidStageData(string[] parts)
        {
            stage_raidData data = stage_raidData.Load(parts);
            _stage_raid_stage_data.Add(data.ID, data);
        }

        private void LoadRaidStageRewardData(string[] parts)
        {
            stage_raid_rewardData data = stage_raid_rewardData.Load(parts);
            _stage_raid_stage_reward_data.Add(data.ID, data);
        }
        
        /// <summary>
        /// Keyed by ArcadeID; GetArcadeStageData finds stages through that same field.
        /// </summary>
        private void LoadArcadeListData(string[] parts)
        {
            stage_arcade_listData data = stage_arcade_listData.Load(parts);
            _stage_arcade_list_data.Add(data.ArcadeID, data);
        }
        
        private void LoadArcadeStageData(string[] parts)
        {
            stage_arcadeData data = stage_arcadeData.Load(parts);
            _stage_arcade_stage_data.Add(data.ID, data);
        }

        private void LoadArcadeStageRewardData(string[] parts)
        {
            stage_arcade_rewardData data = stage_arcade_rewardData.Load(parts);
            _stage_arcade_stage_reward_data.Add(data.ID, data);
        }
        
        /// <summary>
        /// Keyed by DungeonID, matching the field GetDungeonStageDataList filters stages on.
        /// </summary>
        private void LoadDungeonListData(string[] parts)
        {
            stage_dungeon_listData data = stage_dungeon_listData.Load(parts);
            _stage_dungeon_list_data.Add(data.DungeonID, data);
        }
        
        private void LoadDungeonStageData(string[] parts)
        {
            stage_dungeonData data = stage_dungeonData.Load(parts);
            _stage_dungeon_stage_data.Add(data.ID, data);
        }

        private void LoadDungeonStageRewardData(string[] parts)
        {
            stage_dungeon_rewardData data = stage_dungeon_rewardData.Load(parts);
            _stage_dungeon_stage_reward_data.Add(data.ID, data);
        }
        
        private void LoadArenaData(string[] parts)
        {
            stage_arenaData data = stage_arenaData.Load(parts);
            _stage_arena_data.Add(data.ID, data);
        }
        
        /// <summary>
        /// Keyed by RankingID; GetArenaWeeklyRankingPoint compares these keys to its rank_level
        /// argument.
        /// </summary>
        private void LoadArenaWeeklyRankingData(string[] parts)
        {
            stage_arena_weekly_rankingData data = stage_arena_weekly_rankingData.Load(parts);
            _stage_arena_weekly_ranking_data.Add(data.RankingID, data);
        }
        
        private void LoadWorldGateData(string[] parts)
        {
            stage_worldgateData data = stage_worldgateData.Load(parts);
            _stage_worldgate_data.Add(data.ID, data);
        }
        
        private void LoadWorldGateWeeklyRankingData(string[] parts)
        {
            stage_worldgate_weekly_rankingData data = stage_worldgate_weekly_rankingData.Load(parts);
            _stage_worldgate_weekly_ranking_data.Add(data.RankingID, data);
        }
        
        private void LoadItemData(string[] parts)
        {
            itemData data = itemData.Load(parts);
            _item_data.Add(data.ID, data);
        }

        /// <summary>
        /// Casts the numeric GradeID to ItemGradeType for the key, so two rows with the same grade
        /// throw on Add.
        /// </summary>
        private void LoadItemEquipGradeExpData(string[] parts)
        {
            item_equip_grade_expData data = item_equip_grade_expData.Load(parts);
            _item_equip_grade_exp_data.Add((ItemGradeType)data.GradeID, data);
        }

        private void LoadItemGradeValueData(string[] parts)
        {
            item_grade_valueData data = item_grade_valueData.Load(parts);
            _item_grade_value_data.Add(data.ValueID, data);
        }

        private void LoadItemLevelValueData(string[] parts)
        {
            item_level_valueData data = item_level_valueData.Load(parts);
            _item_level_value_data.Add(data.ValueID, data);
        }

        /// <summary>
        /// Adds each row both to the ID dictionary and to the ordered list, with no Release filter;
        /// the list getters apply the filter later.
        /// </summary>
        private void LoadItemSetOptionData(string[] parts)
        {
            var data = item_set_optionData.Load(parts);
            _item_set_option_data.Add(data.ID, data);
            _item_set_option_data_list.Add(data);
        }

        /// <summary>
        /// Rows with Release not above 0 are dropped, and the rest are keyed by SetOptionType.
        /// </summary>
        private void LoadItemSetOptionCarvingData(string[] parts)
        {
            var data = item_set_option_carvingData.Load(parts);
            if (data.Release > 0)
            {
                _item_set_option_carving_data.Add(data.SetOptionType, data);
            }
        }
        
        /// <summary>
        /// Keeps only released models, and for each ID only the first released row.
        /// </summary>
        private void LoadEquipModelData(string[] parts)
        {
            item_equip_modelData data = item_equip_modelData.Load(parts);
            if (data.Release > 0) {
                
                if (!_equip_model_data.ContainsKey(data.ID)) {
                    _equip_model_data.Add(data.ID, data);
                }
            }
        }

        private void LoadEquipEvolutionData(string[] parts)
        {
            item_equip_evolutionData data = item_equip_evolutionData.Load(parts);
            _item_equip_evolutionData.Add(data.ItemTypeGrade, data);
        }
        
        /// <summary>
        /// Groups rows by ID: the first row of an ID creates its list and registers it, and later
        /// rows append to that same list in file order.
        /// </summary>
        private void LoadItemSetOptionRandomData(string[] parts)
        {
            item_set_option_randomData data = item_set_option_randomData.Load(parts);

            List<item_set_option_randomData> _item_set_option_random_data_list = null;

            if (_item_set_option_random_data.ContainsKey(data.ID))
            {
                _item_set_option_random_data_list = _item_set_option_random_data[data.ID];
            }
            else
            {
                _item_set_option_random_data_list = new List<item_set_option_randomData>();
                _item_set_option_random_data.Add(data.ID, _item_set_option_random_data_list);
            }
            
            _item_set_option_random_data_list.Add(data);
        }

        private void LoadItemDisassembleData(string[] parts)
        {
            item_disassembleData data = item_disassembleData.Load(parts);

            List<item_disassembleData> _item_disassemble_data_list = null;

            if (_item_disassemble_data.ContainsKey(data.ID))
            {
                _item_disassemble_data_list = _item_disassemble_data[data.ID];
            }
            else
            {
                _item_disassemble_data_list = new List<item_disassembleData>();
                _item_disassemble_data.Add(data.ID, _item_disassemble_data_list);
            }
            
            _item_disassemble_data_list.Add(data);
        }

        /// <summary>
        /// Rows with Release exactly 0 are dropped. This test differs from the Release &gt; 0 tests
        /// elsewhere, so a negative Release is kept. Kept rows are grouped by ID in file order.
        /// </summary>
        private void LoadGachaListData(string[] parts)
        {
            gacha_listData data = gacha_listData.Load(parts);
            if (data.Release == 0) {
                return;
            }

            List<gacha_listData> list_data = null;
            
            if (_gacha_list_data.ContainsKey(data.ID))
            {
                list_data = _gacha_list_data[data.ID];
            }
            else
            {
                list_data = new List<gacha_listData>();
                _gacha_list_data.Add(data.ID, list_data);
            }
            list_data.Add(data);
        }
        
        private void LoadGachaRewardData(string[] parts)
        {
            gacha_rewardData data = gacha_rewardData.Load(parts);
            _gacha_reward_data.Add(data.ID, data);
        }

        /// <summary>
        /// Adds the same row object to the ID dictionary and to the ordered list.
        /// </summary>
        private void LoadOptionDropData(string[] parts)
        {
            option_dropData data = option_dropData.Load(parts);
            _option_drop_data.Add(data.ID, data);
            _option_drop_list_data.Add(data);
        }

        private void LoadOptionListData(string[] parts)
        {
            //?꾩옱 ?곸슜?섎젮??媛믩쭔 ?ｊ퀬 ?덈떎. (?뚯씠釉붿뿉???곸슜?섎젮?섎뒗 媛믩쭔 ?ｌ뼱???5媛쒖씤 寃껋쓣 ?좏깮?댁꽌 ?ㅼ슜召먭낵 ?덇꼍??湲곗??쇰줈 1媛쒕줈 鍮뚮뱾異붽??硫?鍮좊Ⅴ寃?諛섏쁺???섎땲源?
            option_listData data = option_listData.Load(parts);
            // The unmodified row goes into the plain table used outside PvP and by
            // GetOptionListText.
            _option_list_data.Add(data.ID, data);
            
            // PvPMode???곸슜?섍린 ?꾪븳 由ъ뒪???앹꽦
            {
                // Builds the PvP version as a new object field by field. Any field not assigned
                // here keeps whatever the parameterless constructor gives it.
                option_listData pvp_data = new option_listData();
                
                pvp_data.ID = data.ID;
                pvp_data.Balance = data.Balance;
                pvp_data.SkillType = data.SkillType;
                pvp_data.Overlap = data.Overlap;
                pvp_data.OverlapCode = data.OverlapCode;
                pvp_data.TargetType = data.TargetType;
                pvp_data.ApplyTarget = data.ApplyTarget;
                pvp_data.ReceiveTarget = data.ReceiveTarget;
                pvp_data.Chance = data.Chance;
                pvp_data.HoldingTime = data.HoldingTime;
                pvp_data.CoolingTime = data.CoolingTime;
                pvp_data.ConditionHP = data.ConditionHP;
                pvp_data.ConditionMP = data.ConditionMP;
                pvp_data.EffectType = data.EffectType;
                pvp_data.OptionType = data.OptionType;
                // The main and grade parameters are multiplied by their PvP bonus. For example a
                // parameter of 10 with a bonus of 2 becomes 20 in the PvP copy, while the plain
                // row keeps 10.
                pvp_data.OptionTypeParam[(int)EquipState.kMain] = data.OptionTypeParam[(int)EquipState.kMain] * data.PVPBonusParam[(int)EquipState.kMain];
                pvp_data.OptionTypeParam[(int)EquipState.kGrade] = data.OptionTypeParam[(int)EquipState.kGrade] * data.PVPBonusParam[(int)EquipState.kGrade];
                // The bonuses themselves are copied unchanged, so the PvP row carries both the
                // scaled parameters and the factors used.
                pvp_data.PVPBonusParam[(int)EquipState.kMain] = data.PVPBonusParam[(int)EquipState.kMain];
                pvp_data.PVPBonusParam[(int)EquipState.kGrade] = data.PVPBonusParam[(int)EquipState.kGrade];
                
                pvp_data.Description = data.Description;
                
                // Keyed by the same ID as the plain row, so GetOptionListData can switch tables by
                // game mode with one id.
                _pvp_option_list_data.Add(pvp_data.ID, pvp_data);
            }
        }

        private void LoadOptionTypeData(string[] parts)
        {
            option_typeData data = option_typeData.Load(parts);
            _option_type_data.Add(data.ID, data);
        }

        private void LoadOptionCarvingData(string[] parts)
        {
            option_carvingData data = option_carvingData.Load(parts);
            _option_carving_data.Add(data.ID, data);
        }

        private void LoadSkillData(string[] parts)
        {
            skillData data = skillData.Load(parts);
            _skill_data.Add(data.ID, data);
        }

        private void LoadHeroSkillData(string[] parts)
        {
            hero_skillData data = hero_skillData.Load(parts);
            _hero_skill_data.Add(data.ID, data);
        }

        private void LoadItemRuneData(string[] parts)
        {
            item_runeData data = item_runeData.Load(parts);
            // Keyed by ItemID, the same key GetItemRuneNeedItemNum and GetItemRuneData use.
            _item_rune_data.Add(data.ItemID, data);
        }
        
        private void LoadItemMaterialData(string[] parts)
        {
            item_materialData data = item_materialData.Load(parts);
            // Only released materials are stored.
            if (data.Release > 0)
            {
                _item_material_data.Add(data.ItemID, data);
            }
        }
        
        private void LoadMissionListData(string[] parts)
        {
            mission_listData data = mission_listData.Load(parts);
            // Keyed by GroupID, so at most one mission row per group can load without throwing.
            _mission_list_data.Add(data.GroupID, data);
        }

        private void LoadMissionAchievementData(string[] parts)
        {
            mission_achievementData data = mission_achievementData.Load(parts);
            // Only released mission achievements are stored.
            if (data.Release > 0)
            {
                _mission_achievement_data.Add(data.ID, data);
            }
        }
        
        private void LoadGuildIconData(string[] parts)
        {
            guild_iconData data = guild_iconData.Load(parts);
            _guild_icon_data.Add(data.ID, data);
        }

        private void LoadGuildMemberData(string[] parts)
        {
            guild_memberData data = guild_memberData.Load(parts);
            _guild_member_data.Add(data.ID, data);
        }
        
        private void LoadGuildAchievementData(string[] parts)
        {
            guild_achievementData data = guild_achievementData.Load(parts);
            _guild_achievement_data.Add(data.ID, data);
        }
        
        /// <summary>
        /// Adds to the set created for this index just before the file was read, keyed by animation
        /// ID.
        /// </summary>
        private void LoadSkillAnimationData(string[] parts, int index)
        {
            skill_animationData data = skill_animationData.Load(parts);
            _skill_animation_set_data[index].Add(data.ID, data);
        }
        
        private void LoadAIData(string[] parts)
        {
            AIData data = AIData.Load(parts);
            _ai_data.Add(data.ID, data);
        }
        
        private void LoadStoreSteamData(string[] parts)
        {
            store_steamData data = store_steamData.Load(parts);
            _store_steam_data.Add(data.ID, data);
        }
        
        private void LoadStoreCashData(string[] parts)
        {
            store_cashData data = store_cashData.Load(parts);
            _store_cash_data.Add(data.ID, data);
        }
        
        private void LoadStoreSystemData(string[] parts)
        {
            store_systemData data = store_systemData.Load(parts);
            _store_system_data.Add(data.ID, data);
        }
        
        private void LoadStorePackageData(string[] parts)
        {
            store_packageData data = store_packageData.Load(parts);
            _store_package_data.Add(data.ID, data);
        }
        
        private void LoadStorePackageDailyData(string[] parts)
        {
            store_package_dailyData data = store_package_dailyData.Load(parts);
            _store_package_daily_data.Add(data.ID, data);
        }
        
        private void LoadStorePackageLevelData(string[] parts)
        {
            store_package_levelData data = store_package_levelData.Load(parts);
            _store_package_level_data.Add(data.ID, data);
        }
        
        private void LoadStageWorldGateStoreData(string[] parts)
        {
            store_dimensionstoneData data = store_dimensionstoneData.Load(parts);
            _stage_worldgate_store_data.Add(data.ID, data);
        }
        
        private void LoadStageArenaStoreData(string[] parts)
        {
            store_trophyData data = store_trophyData.Load(parts);
            _stage_arena_store_data.Add(data.ID, data);
        }
        
        private void LoadStoreBuffData(string[] parts)
        {
            store_buffData data = store_buffData.Load(parts);
            _stage_buff_data.Add(data.ID, data);
        }

        private void LoadGuidePathData(string[] parts)
        {
            guide_pathData data = guide_pathData.Load(parts);
            _guide_path_data.Add(data.ID, data);
        }

        private void LoadTextDropPointData(string[] parts)
        {
            text_drop_pointData data = text_drop_pointData.Load(parts);
            // Rows with ID 0 are skipped; every other ID must be unique or Add throws.
            if (data.ID != 0)
            {
                _text_drop_point_data.Add(data.ID, data);
            }
        }

        private void LoadServerListData(string[] parts)
        {
            server_listData data = server_listData.Load(parts);
            // Rows with ID 0 are skipped, so the server list never holds an entry keyed 0.
            if (data.ID != 0) {
                _server_list_data.Add(data.ID, data);
            }
        }

        private void LoadHttpErrorSkipData(string[] parts)
        {
            http_error_skip_listData data = http_error_skip_listData.Load(parts);
            _http_error_skip_list_data.Add(data);
        }

        private void LoadAlchemyChanceData(string[] parts)
        {
            alchemy_chanceData data = alchemy_chanceData.Load(parts);
            _alchemy_chance_data.Add(data);
        }

        
        private void LoadLevelupRewardData(string[] parts)
        {
            levelup_rewardData data = levelup_rewardData.Load(parts);
            _levelup_reward_data.Add(data.ID, data);
        }
    }
}
