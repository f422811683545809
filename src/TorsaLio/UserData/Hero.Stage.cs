/*
 * Keeps a hero's story, abyss, raid, arcade, spirit island and arena state as received from the
 * server. ClearStoryStage and SetAbyssBreakInventory build the chapter list from chapter data on
 * first use, then push stage progress into each Chapter by its chapter id. IsClearStage combines
 * story, abyss and raid progress and drives the open counts for set options and material mixing.
 * Raid and arcade lists are sorted when entered and patched one group at a time; the Select
 * methods only store the player's choice.
 */
using System.Collections.Generic;
using TorsaLio.GameServer;

namespace TorsaLio.UserData
{
    // 스토리(챕터/난이도), 어비스, 레이드, 아케이드, 정령의 섬, 아레나
    public partial class Hero
    {
        /// <summary>
        /// Empty until CreateChapters runs; ChapterID and chapter_data_id values index straight
        /// into this list.
        /// </summary>
        public List<Chapter> _chapters = new List<Chapter>();
        /// <summary>
        /// Set on the first ClearStoryStage call and left alone by later calls.
        /// </summary>
        public Chapter _latest_chapter;
        public int _opened_difficulty_level;
        public int _playing_difficulty_level;
        public List<int> _last_opened_stage_data_id_list = new List<int>();
        public List<int> _last_play_stage_data_id_list = new List<int>();
        /// <summary>
        /// Replaced as a whole by ClearStoryStage; IsClearStage reads it.
        /// </summary>
        List<StoryStage> _story_stage_list = new List<StoryStage>();
        /// <summary>
        /// Replaced by SetAbyssBreakInventory; IsClearStage reads each entry's cleared stage ids.
        /// </summary>
        List<AbyssBreakStage> _abyss_break_list = new List<AbyssBreakStage>();

        // 레이드
        public List<RaidStage> _raid_stage_list = new List<RaidStage>();
        public List<RaidGroup> _raid_group_list = new List<RaidGroup>();
        public int _raid_group_id;
        public int _raid_stage_id;

        // 아케이드
        public List<ArcadeStage> _arcade_stage_list = new List<ArcadeStage>();
        public List<ArcadeGroup> _arcade_group_list = new List<ArcadeGroup>();
        public int _arcade_group_id;
        public int _arcade_stage_id;

        // 정령의 섬
        public int _spirit_island_open_group_id;
        public long _spirit_island_refresh_time;
        public SpiritIslandStageInventory _spirit_island_stage_inventory;
        public int _select_spirit_island_index;
        public int _select_spirit_island_stage_id;
        public List<BattleHero> _spirit_island_battle_hero_list = new List<BattleHero>();
        public List<long> _spirit_island_team_setting_id_list = new List<long>();

        // 아레나
        public string _arena_weekly_id;
        public long _arena_1vs1_open_time;
        public long _arena_1vs1_end_time;
        public long _arena_1vs1_weekly_close_time;
        public bool _arena_1vs1_weekly_reward;
        public Arena1vs1WeeklyRankReward _arena_1vs1_weekly_rank_reward;
        public long _arena_3vs3_weekly_close_time;
        public bool _arena_3vs3_weekly_reward;
        public Arena3vs3WeeklyRankReward _arena_3vs3_weekly_rank_reward;
        public List<BattleHero> _arena_3vs3_battle_hero_list = new List<BattleHero>();
        public List<long> _arena_3vs3_team_setting_id_list = new List<long>();

        public bool _is_opened_arena_mode
        {
            // Reaching ArenaOpenChapter exactly already counts as open.
            get { return _chapter >= Hub.data_mgr.GetGlobalData().ArenaOpenChapter; }
        }

        // 도전 모드: 도전 맵의 컨텐츠 중 하나라도 열렸을 때
        public bool _is_opened_challenge_mode
        {
            get
            {
                ExcelSheetData.globalData global = Hub.data_mgr.GetGlobalData();
                // Takes the smallest of six open chapters: with raid at 5 and the other five
                // higher, challenge mode opens at chapter 5.
                int open_chapter = System.Math.Min(System.Math.Min(global.RaidOpenChapter, global.ArcadeOpenChapter),
                    System.Math.Min(System.Math.Min(global.DungeonOpenChapter, global.SkyAltarOpenChapter),
                    System.Math.Min(global.SpiritIslandOpenChapter, global.WorldGateOpenChapter)));
                return _chapter >= open_chapter;
            }
        }

        // 스토리 스테이지 현황 반영 (클리어 등급은 올라가기만 한다)
        public void ClearStoryStage(StoryStageInventory stage_inven)
        {
            if (stage_inven == null)
                return;

            // Difficulty levels are always overwritten, but the lists are replaced only when sent,
            // so a partial packet keeps the older lists.
            _opened_difficulty_level = stage_inven.opened_difficulty_level;
            _playing_difficulty_level = stage_inven.playing_difficulty_level;
            if (stage_inven.last_opened_stage_data_id_list != null)
                _last_opened_stage_data_id_list = stage_inven.last_opened_stage_data_id_list;
            if (stage_inven.last_play_stage_data_id_list != null)
                _last_play_stage_data_id_list = stage_inven.last_play_stage_data_id_list;
            if (stage_inven.story_stage_list != null)
                _story_stage_list = stage_inven.story_stage_list;

            // Chapters are created once, before any stage state is applied to them.
            if (_chapters.Count == 0)
                CreateChapters();

            foreach (StoryStage story_stage in _story_stage_list)
            {
                if (story_stage.clear_level_list == null)
                    continue;

                // Levels at or past LevelOfDifficulty.Length are ignored, so a longer clear list
                // cannot reach past the per-difficulty state lists built in CreateChapters.
                for (int level = 0; level < story_stage.clear_level_list.Count && level < (int)LevelOfDifficulty.Length; ++level)
                {
                    stage_story_stage_difficulty_level_data stage_data = Hub.data_mgr.GetStoryStageData(story_stage.data_id, level);
                    // A level with no stage data, or a ChapterID outside the chapter list, is
                    // skipped.
                    if (stage_data != null && stage_data.ChapterID >= 0 && stage_data.ChapterID < _chapters.Count)
                        _chapters[stage_data.ChapterID].Set_Stage_State(story_stage, level);
                }
            }

            if (_latest_chapter == null)
                _latest_chapter = GetLastPlayChapter();
        }

        void CreateChapters()
        {
            foreach (ExcelSheetData.stage_story_chapterData chapter_data in Hub.data_mgr.GetChapterData())
            {
                var chapter = new Chapter();
                chapter._chapter_data = chapter_data;
                chapter._s_clear_count = new List<int>() { 0, 0, 0, 0 };
                chapter._stage_state = new List<List<StageClearState>>();
                // Each difficulty gets one state per stage id in the chapter data, all starting
                // locked, so later progress can be set by index.
                for (int level = 0; level < (int)LevelOfDifficulty.Length; ++level)
                {
                    var states = new List<StageClearState>();
                    for (int i = 0; i < chapter_data.StageID.Length; ++i)
                        states.Add(StageClearState.kLock);
                    chapter._stage_state.Add(states);
                }
                _chapters.Add(chapter);
            }
        }

        // 진행중인 난이도에서 마지막으로 플레이한 스테이지의 챕터
        Chapter GetLastPlayChapter()
        {
            if (_chapters.Count == 0)
                return null;

            int chapter_id = 0;
            // Without an entry for the playing difficulty, chapter 0 is used.
            if (_playing_difficulty_level < _last_play_stage_data_id_list.Count)
            {
                int stage_data_id = _last_play_stage_data_id_list[_playing_difficulty_level];
                stage_story_stage_difficulty_level_data story_data = Hub.data_mgr.GetStoryStageData(stage_data_id, _playing_difficulty_level);
                // The id is looked up as a story stage first, then as an abyss stage; if both
                // miss, chapter 0 is used.
                if (story_data != null)
                {
                    chapter_id = story_data.ChapterID;
                }
                else
                {
                    stage_abyssbreak_difficulty_level_data abyss_data = Hub.data_mgr.GetAbyssBreakData(stage_data_id, _playing_difficulty_level);
                    if (abyss_data != null)
                        chapter_id = abyss_data.ChapterID;
                }
            }

            // Clamped into range: with 10 chapters an id of 12 gives chapter 9 and -3 gives
            // chapter 0.
            return _chapters[System.Math.Max(0, System.Math.Min(chapter_id, _chapters.Count - 1))];
        }

        public void SetAbyssBreakInventory(AbyssBreakStageInventory abyss_break_inven)
        {
            // A null packet or list leaves the old abyss state and chapters untouched.
            if (abyss_break_inven == null || abyss_break_inven.abyss_break_list == null)
                return;

            _abyss_break_list = abyss_break_inven.abyss_break_list;
            if (_chapters.Count == 0)
                CreateChapters();

            foreach (AbyssBreakStage abyss_break in _abyss_break_list)
            {
                // Entries whose chapter_data_id falls outside the chapter list are skipped.
                if (abyss_break.chapter_data_id >= 0 && abyss_break.chapter_data_id < _chapters.Count)
                    _chapters[abyss_break.chapter_data_id]._abyss_break_state = abyss_break;
            }
        }

        // 스테이지(스토리 보통 난이도, 어비스, 레이드)를 클리어 했는가
        bool IsClearStage(int stage_data_id)
        {
            // A story stage counts only when its first clear level entry is not NONE.
            foreach (StoryStage story_stage in _story_stage_list)
            {
                if (story_stage.data_id == stage_data_id && story_stage.clear_level_list != null && story_stage.clear_level_list.Count > 0
                    && story_stage.clear_level_list[0] != StageClearLevel.STATE_CLEAR_LEVEL_NONE)
                    return true;
            }

            foreach (AbyssBreakStage abyss_break in _abyss_break_list)
            {
                if (abyss_break.clear_stage_data_id_list != null && abyss_break.clear_stage_data_id_list.Contains(stage_data_id))
                    return true;
            }

            // Raid progress counts every stage id up to the recorded cleared id of the same raid:
            // with 3005 cleared, 3003 counts. A stage with no raid data never matches here.
            ExcelSheetData.stage_raidData raid_data = Hub.data_mgr.GetRaidStageData(stage_data_id);
            foreach (RaidStage raid_stage in _raid_stage_list)
            {
                if (raid_data != null && raid_data.RaidID == raid_stage.raid_data_id && raid_stage.clear_stage_data_id >= stage_data_id)
                    return true;
            }

            return false;
        }

        // 열린 세트 옵션 (세공 가능) 개수
        public int GetItemSetOptionDataListCount()
        {
            int count = 0;
            foreach (ExcelSheetData.item_set_optionData set_option_data in Hub.data_mgr.GetSetOptionDataList())
            {
                // OpenChapter is passed to IsClearStage as a stage data id, and only released
                // entries count.
                if (set_option_data.Release > 0 && IsClearStage(set_option_data.OpenChapter))
                    count++;
            }

            return count;
        }

        // 열린 재료 제련(심연의 틈) 목록 개수
        public int GetItemMixListCount()
        {
            int count = 0;
            foreach (ExcelSheetData.item_materialData material_data in Hub.data_mgr.GetItemMaterialData().Values)
            {
                // Same rule as GetItemSetOptionDataListCount, applied to material data.
                if (material_data.Release > 0 && IsClearStage(material_data.OpenChapter))
                    count++;
            }

            return count;
        }

        // 레이드 입장: 스테이지 현황과 그룹 (정렬 순서대로)
        public void EnterRaidStage(List<RaidStage> raid_stage_list, List<RaidGroup> raid_group_list)
        {
            // Each list is replaced only when given, and both are re-sorted in place on every
            // call.
            if (raid_group_list != null)
                _raid_group_list = raid_group_list;
            if (raid_stage_list != null)
                _raid_stage_list = raid_stage_list;

            _raid_group_list.Sort(new RaidGroupOrder());
            _raid_stage_list.Sort(new RaidStageOrder());
        }

        public void ResetRaidGroup(RaidGroup raid_group)
        {
            if (raid_group == null)
                return;

            // Replaces the group with the same raid_data_id or appends it. The list is not
            // re-sorted, so an appended group sits at the end.
            int index = _raid_group_list.FindIndex(x => x.raid_data_id == raid_group.raid_data_id);
            if (index >= 0)
                _raid_group_list[index] = raid_group;
            else
                _raid_group_list.Add(raid_group);
        }

        public int GetRaidOrder(int raid_data_id)
        {
            RaidGroup raid_group = _raid_group_list.Find(x => x.raid_data_id == raid_data_id);
            // Unknown raids get int.MaxValue, so they come after every known raid when this is
            // used as a sort key.
            return raid_group != null ? raid_group.order_idx : int.MaxValue;
        }

        public void SelectRaidGroupID(int raid_group_id)
        {
            _raid_group_id = raid_group_id;
        }

        public void SelectRaidStage(int raid_stage_id)
        {
            _raid_stage_id = raid_stage_id;
        }

        public void EnterArcadeStage(List<ArcadeStage> arcade_stage_list, List<ArcadeGroup> arcade_group_list)
        {
            // Same replace-then-sort scheme as EnterRaidStage.
            if (arcade_group_list != null)
                _arcade_group_list = arcade_group_list;
            if (arcade_stage_list != null)
                _arcade_stage_list = arcade_stage_list;

            _arcade_group_list.Sort(new ArcadeGroupOrder());
            _arcade_stage_list.Sort(new ArcadeStageOrder());
        }

        public void ResetArcadeGroup(ArcadeGroup arcade_group)
        {
            if (arcade_group == null)
                return;

            // Replaces by arcade_data_id or appends at the end, without re-sorting.
            int index = _arcade_group_list.FindIndex(x => x.arcade_data_id == arcade_group.arcade_data_id);
            if (index >= 0)
                _arcade_group_list[index] = arcade_group;
            else
                _arcade_group_list.Add(arcade_group);
        }

        public int GetArcadeOrder(int arcade_data_id)
        {
            ArcadeGroup arcade_group = _arcade_group_list.Find(x => x.arcade_data_id == arcade_data_id);
            // Unknown arcades get int.MaxValue, placing them last when sorted by this order.
            return arcade_group != null ? arcade_group.order_idx : int.MaxValue;
        }

        public void SelectArcadeGroupID(int arcade_group_id)
        {
            _arcade_group_id = arcade_group_id;
        }

        public void SelectArcadeStage(int arcade_stage_id)
        {
            _arcade_stage_id = arcade_stage_id;
        }

        public void EnterSpiritIsland(int open_group_id, long refresh_time, SpiritIslandStageInventory spirit_island_stage_inventory)
        {
            _spirit_island_open_group_id = open_group_id;
            _spirit_island_refresh_time = refresh_time;
            _spirit_island_stage_inventory = spirit_island_stage_inventory;
        }

        public void EnterSpiritIslandHeroInfo(List<BattleHero> battle_hero_list, List<long> team_setting_id_list)
        {
            // Null inputs become empty lists, so readers never see null.
            _spirit_island_battle_hero_list = battle_hero_list ?? new List<BattleHero>();
            _spirit_island_team_setting_id_list = team_setting_id_list ?? new List<long>();
        }

        // 선택한 섬 (던전 ID, 끝자리가 섬 번호)
        public void SelectSpiritIsland(int spirit_island_id)
        {
            _select_spirit_island_index = spirit_island_id;
        }

        public void SelectSpiritIslandStage(int stage_id)
        {
            _select_spirit_island_stage_id = stage_id;
        }

        public void SetArena1vs1OpenTime(long start_time, long end_time)
        {
            _arena_1vs1_open_time = start_time;
            _arena_1vs1_end_time = end_time;
        }

        public void Enter3vs3ArenaBattleHeroList(List<BattleHero> battle_hero_list)
        {
            // A null input becomes an empty list.
            _arena_3vs3_battle_hero_list = battle_hero_list ?? new List<BattleHero>();
        }

        public void Enter3vs3ArenaTeamSettingList(List<long> team_setting_id_list)
        {
            _arena_3vs3_team_setting_id_list = team_setting_id_list ?? new List<long>();
        }
    }
}
