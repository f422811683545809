/*
 * Shows one stage before entry. The static fields written by Set carry the mode, chapter and stage
 * index into the scene. Init reads them to fill the title, energy, recommended power, clear grade,
 * monster icons and rewards from either abyss break or story data. Story mode steps between stages
 * with the arrows by changing _stage_no and rerunning Init, which first destroys the icons kept in
 * _icons. The start button checks the inventories and requests the stage; the mopup buttons spend
 * clear tickets. ProcessReceivedMessage handles errors for all three requests and fully handles
 * only the ticket result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 스테이지 정보 (월드맵의 스테이지 노드 / 금지된 탑에서 들어온다)
    public class StageInfoScene : BaseScene, GameServer.Stub
    {
        /// <summary>
        /// Stages per story chapter; bounds the arrows and OnClickNext.
        /// </summary>
        const int kStageCount = 9;
        const int kMopup1Count = 1;
        const int kMopup2Count = 5;

        [SerializeField] private Text _title_text;
        [SerializeField] private Text _energy_text;
        [SerializeField] private Text _recommend_power_text;
        [SerializeField] private Text _clear_grade_text;
        [SerializeField] private Transform[] _monster_icon_transform = new Transform[5];
        [SerializeField] private Transform[] _reward_icon_transform = new Transform[3];
        [SerializeField] private GameObject _left_arrow_object;
        [SerializeField] private GameObject _right_arrow_object;
        [SerializeField] private GameObject _mop_up_lock_1;
        [SerializeField] private GameObject _mop_up_lock_2;

        /// <summary>
        /// Static so the selection outlives the scene load. Set must run before Start calls Init,
        /// or _chapter is null there.
        /// </summary>
        static GameMode _game_mode = GameMode.kStory;
        static UserData.Chapter _chapter;
        static int _stage_no;

        private List<GameObject> _icons = new List<GameObject>();

        // 다음에 열리는 스테이지 정보 화면이 보여줄 스테이지
        public static void Set(GameMode game_mode, UserData.Chapter chapter, int no)
        {
            _game_mode = game_mode;
            _chapter = chapter;
            _stage_no = no;
        }

        /// <summary>
        /// Abyss break ids are consecutive from AbyssBreakID (500 + stage 2 → 502). Story ids come
        /// from the chapter's StageID array.
        /// </summary>
        public static int GetStageDataID()
        {
            if (_game_mode == GameMode.kAbyssBreak)
                return _chapter._chapter_data.AbyssBreakID + _stage_no;

            return _chapter._chapter_data.StageID[_stage_no];
        }

        public static StageClearState GetStageState(int no)
        {
            // Indexed first by the hero's playing difficulty, then by stage number.
            return _chapter._stage_state[Hub.user._selected_hero._playing_difficulty_level][no];
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            Hub.game_proxy.AttachStub(this);

            Init();
        }

        void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        void Init()
        {
            // Init reruns on arrow clicks, so the old icons must go or they would stack.
            for (int i = 0; i < _icons.Count; i++)
                Destroy(_icons[i]);
            _icons.Clear();

            int difficulty_level = Hub.user._selected_hero._playing_difficulty_level;
            int stage_data_id = GetStageDataID();
            float hero_power = Hub.user._selected_hero.GetBattlePower();

            stage_story_stage_reward_difficulty_level_data reward_data;
            bool is_cleared;
            if (_game_mode == GameMode.kAbyssBreak)
            {
                ExcelSheetData.stage_abyssbreakData abyss_break_data = Hub.data_mgr.GetAbyssBreakData(stage_data_id);
                _title_text.text = abyss_break_data.Name;
                _energy_text.text = abyss_break_data.EnergyCost.ToString();
                _recommend_power_text.text = Utill.GetRecommendedHeroPowerText(abyss_break_data.StageLV, hero_power);
                // Abyss break stages show no grade and have no arrows.
                _clear_grade_text.text = "";

                for (int i = 0; i < _monster_icon_transform.Length; i++)
                {
                    // A slot is shown only if its index is inside MonsterID and the id is
                    // positive; MonsterLV is read at the same index.
                    bool has_monster = i < abyss_break_data.MonsterID.Length && abyss_break_data.MonsterID[i] > 0;
                    _monster_icon_transform[i].gameObject.SetActive(has_monster);
                    if (has_monster)
                        _icons.Add(MonsterIcon.Create(_monster_icon_transform[i], abyss_break_data.MonsterID[i], abyss_break_data.MonsterLV[i]).gameObject);
                }

                reward_data = Hub.data_mgr.GetAbyssBreakRewardData(stage_data_id, difficulty_level);
                // A missing state or list counts as not cleared.
                is_cleared = _chapter._abyss_break_state != null && _chapter._abyss_break_state.clear_stage_data_id_list != null
                    && _chapter._abyss_break_state.clear_stage_data_id_list.Contains(stage_data_id);
                _left_arrow_object.SetActive(false);
                _right_arrow_object.SetActive(false);
            }
            else
            {
                stage_story_stage_difficulty_level_data story_data = Hub.data_mgr.GetStoryStageData(stage_data_id, difficulty_level);
                // Chapter and stage are zero-based, so chapter 0, stage 2 shows "1-3".
                _title_text.text = string.Format("{0} {1}-{2}", _chapter._chapter_data.Name, _chapter._chapter_data.Chapter + 1, _stage_no + 1);
                _energy_text.text = story_data.EnergyCost.ToString();
                _recommend_power_text.text = Utill.GetRecommendedHeroPowerText(story_data.StageLV, hero_power);

                StageClearState state = GetStageState(_stage_no);
                // Strips the enum name prefix, so kClear_S shows "S". States ordered below
                // kClear_D show nothing.
                _clear_grade_text.text = state >= StageClearState.kClear_D ? state.ToString().Substring("kClear_".Length) : "";

                for (int i = 0; i < _monster_icon_transform.Length; i++)
                {
                    bool has_monster = i < story_data.MonsterID.Length && story_data.MonsterID[i] > 0;
                    _monster_icon_transform[i].gameObject.SetActive(has_monster);
                    if (has_monster)
                        _icons.Add(MonsterIcon.Create(_monster_icon_transform[i], story_data.MonsterID[i], story_data.MonsterLV[i]).gameObject);
                }

                reward_data = Hub.data_mgr.GetStoryStageRewardData(stage_data_id, difficulty_level);
                // Story mopup needs an S clear, not just any clear.
                is_cleared = state == StageClearState.kClear_S;
                _left_arrow_object.SetActive(_stage_no > 0);
                // The bound check comes first, so stage 9's state is never read.
                _right_arrow_object.SetActive(_stage_no < kStageCount - 1 && GetStageState(_stage_no + 1) != StageClearState.kLock);
            }

            // 소탕은 클리어한 (스토리는 S 등급) 스테이지만
            _mop_up_lock_1.SetActive(!is_cleared);
            // These lock objects also gate OnClickMopup1/2 through activeSelf.
            _mop_up_lock_2.SetActive(!is_cleared);

            for (int i = 0; i < _reward_icon_transform.Length; i++)
            {
                // An id of 0 (no reward data or index past the array) hides the slot.
                int item_id = reward_data != null && i < reward_data.RewardInfoID.Length ? reward_data.RewardInfoID[i] : 0;
                _reward_icon_transform[i].gameObject.SetActive(item_id > 0);
                if (item_id <= 0)
                    continue;

                if (reward_data.RewardInfoType[i] == ExcelSheetData.RewardType.kItem_Equip)
                {
                    // Keeps the last seven digits and replaces the leading part with the hero's
                    // class. Example: class 2, id 10012345 → 20000000 + 12345 = 20012345.
                    item_id = (int)Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id).Class * 10000000 + item_id % 10000000;
                }
                ItemIcon icon = ItemIcon.Create(_reward_icon_transform[i], item_id, OnClickRewardItem, false, false, false, reward_data.DropLevel, reward_data.RewardInfoGrade[i]);
                icon.SetActiveEquipThumbnail(false);
                icon.SetActiveLockThumbnail(false);
                _icons.Add(icon.gameObject);
            }
        }

        private void OnClickRewardItem(ItemIcon item_icon)
        {
            ItemDetailInfoAllPopup.OpenTooltip(item_icon, item_icon.transform);
        }

        public void OnClickPrev()
        {
            // Mirrors the left arrow's visibility, so a click with the arrow hidden does nothing.
            if (_game_mode != GameMode.kStory || _stage_no <= 0)
                return;

            _stage_no -= 1;
            Init();
        }

        public void OnClickNext()
        {
            // Same conditions as the right arrow in Init.
            if (_game_mode != GameMode.kStory || _stage_no >= kStageCount - 1 || GetStageState(_stage_no + 1) == StageClearState.kLock)
                return;

            _stage_no += 1;
            Init();
        }

        public void OnClickStart()
        {
            UserData.Hero hero = Hub.user._selected_hero;
            // The inventories are checked in order, and only the first full one is reported.
            if (hero.IsInventoryFull() == true)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kShortEquipInven));
                return;
            }
            if (hero.IsPetInventoryFull() == true)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kShortServantInven));
                return;
            }
            if (hero.IsConsumableInventoryFull() == true)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kShortConsumableInven));
                return;
            }

            // The stage is recorded locally before the request goes out.
            Hub.game_world.SetStage(_game_mode, GetStageDataID());
            if (_game_mode == GameMode.kAbyssBreak)
                Hub.game_proxy.StartAbyssBreakStage(GetStageDataID(), 0, false);
            else
                Hub.game_proxy.StartStoryStage(GetStageDataID());
        }

        // 소탕: 클리어 티켓으로 전투 없이 보상을 받는다.
        public void OnClickMopup1()
        {
            if (!_mop_up_lock_1.activeSelf)
                Mopup(kMopup1Count);
        }

        public void OnClickMopup2()
        {
            if (!_mop_up_lock_2.activeSelf)
                Mopup(kMopup2Count);
        }

        private void Mopup(int clear_ticket_num)
        {
            // Any mode other than abyss break is sent as STORY.
            GameServer.WebGameMode game_mode = (_game_mode == GameMode.kAbyssBreak) ? GameServer.WebGameMode.ABYSS_BREAK : GameServer.WebGameMode.STORY;
            Hub.game_proxy.UseClearTicket(game_mode, GetStageDataID(), clear_ticket_num);
        }

        // 스테이지 시작 응답은 GameWorld 가 받아서 전투로 들어간다.
        public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
        {
            if (msg.rmi_id != GameServer.RmiID.kStartStoryStage && msg.rmi_id != GameServer.RmiID.kStartAbyssBreakStage && msg.rmi_id != GameServer.RmiID.kUseClearTicket)
                return false;

            // An error on any of the three requests is shown and consumed here.
            if (msg.error_code != GameServer.Error.kSuccess)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                return true;
            }

            // A successful stage start is left unhandled so it reaches the stub that enters
            // battle.
            if (msg.rmi_id != GameServer.RmiID.kUseClearTicket)
                return false;

            // 소탕 결과: 영웅(레벨, 경험치)과 인벤토리(쓴 티켓)를 반영하고 결과 팝업을 연다.
            UserData.Hero hero = Hub.user._selected_hero;
            // The level is captured before Init overwrites the hero, so a level-up from mopup exp
            // can be detected. The HUD effect runs only if a HUD exists.
            int last_level = hero._level;
            hero.Init(msg.cmd_result.hero);
            hero.ChangeInventory(msg.cmd_result.item_inventory);
            if (hero._level > last_level && Hub.in_game_hud != null)
                Hub.in_game_hud.StartMopupLevelUp(hero._level);

            // Null lists become empty ones. The mopup handlers and lock objects are passed on so
            // the result popup can repeat the mopup.
            MopupResultPopup.Open(msg.cmd_result.clear_ticket_num, msg.cmd_result.clear_reward_hero_exp, msg.cmd_result.reward_list ?? new List<GameServer.Reward>(),
                msg.cmd_result.buff_data_id_list ?? new List<int>(), OnClickMopup1, OnClickMopup2, _mop_up_lock_1, _mop_up_lock_2);
            return true;
        }
    }
}
