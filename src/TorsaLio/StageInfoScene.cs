using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 스테이지 정보 (월드맵의 스테이지 노드 / 금지된 탑에서 들어온다)
    public class StageInfoScene : BaseScene, GameServer.Stub
    {
        const int kStageCount = 9;

        [SerializeField] private Text _title_text;
        [SerializeField] private Text _energy_text;
        [SerializeField] private Text _recommend_power_text;
        [SerializeField] private Text _clear_grade_text;
        [SerializeField] private Transform[] _monster_icon_transform = new Transform[5];
        [SerializeField] private Transform[] _reward_icon_transform = new Transform[3];
        [SerializeField] private GameObject _left_arrow_object;
        [SerializeField] private GameObject _right_arrow_object;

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

        public static int GetStageDataID()
        {
            if (_game_mode == GameMode.kAbyssBreak)
                return _chapter._chapter_data.AbyssBreakID + _stage_no;

            return _chapter._chapter_data.StageID[_stage_no];
        }

        public static StageClearState GetStageState(int no)
        {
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
            for (int i = 0; i < _icons.Count; i++)
                Destroy(_icons[i]);
            _icons.Clear();

            int difficulty_level = Hub.user._selected_hero._playing_difficulty_level;
            int stage_data_id = GetStageDataID();
            float hero_power = Hub.user._selected_hero.GetBattlePower();

            stage_story_stage_reward_difficulty_level_data reward_data;
            if (_game_mode == GameMode.kAbyssBreak)
            {
                ExcelSheetData.stage_abyssbreakData abyss_break_data = Hub.data_mgr.GetAbyssBreakData(stage_data_id);
                _title_text.text = abyss_break_data.Name;
                _energy_text.text = abyss_break_data.EnergyCost.ToString();
                _recommend_power_text.text = Utill.GetRecommendedHeroPowerText(abyss_break_data.StageLV, hero_power);
                _clear_grade_text.text = "";

                for (int i = 0; i < _monster_icon_transform.Length; i++)
                {
                    bool has_monster = i < abyss_break_data.MonsterID.Length && abyss_break_data.MonsterID[i] > 0;
                    _monster_icon_transform[i].gameObject.SetActive(has_monster);
                    if (has_monster)
                        _icons.Add(MonsterIcon.Create(_monster_icon_transform[i], abyss_break_data.MonsterID[i], abyss_break_data.MonsterLV[i]).gameObject);
                }

                reward_data = Hub.data_mgr.GetAbyssBreakRewardData(stage_data_id, difficulty_level);
                _left_arrow_object.SetActive(false);
                _right_arrow_object.SetActive(false);
            }
            else
            {
                _title_text.text = string.Format("{0} {1}-{2}", _chapter._chapter_data.Name, _chapter._chapter_data.Chapter + 1, _stage_no + 1);
                _energy_text.text = "";
                _recommend_power_text.text = hero_power.ToString("n0");

                StageClearState state = GetStageState(_stage_no);
                _clear_grade_text.text = state >= StageClearState.kClear_D ? state.ToString().Substring("kClear_".Length) : "";

                for (int i = 0; i < _monster_icon_transform.Length; i++)
                    _monster_icon_transform[i].gameObject.SetActive(false);

                reward_data = Hub.data_mgr.GetStoryStageRewardData(stage_data_id, difficulty_level);
                _left_arrow_object.SetActive(_stage_no > 0);
                _right_arrow_object.SetActive(_stage_no < kStageCount - 1 && GetStageState(_stage_no + 1) != StageClearState.kLock);
            }

            for (int i = 0; i < _reward_icon_transform.Length; i++)
            {
                int item_id = reward_data != null && i < reward_data.RewardInfoID.Length ? reward_data.RewardInfoID[i] : 0;
                _reward_icon_transform[i].gameObject.SetActive(item_id > 0);
                if (item_id <= 0)
                    continue;

                if (reward_data.RewardInfoType[i] == ExcelSheetData.RewardType.kItem_Equip)
                {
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
            if (_game_mode != GameMode.kStory || _stage_no <= 0)
                return;

            _stage_no -= 1;
            Init();
        }

        public void OnClickNext()
        {
            if (_game_mode != GameMode.kStory || _stage_no >= kStageCount - 1 || GetStageState(_stage_no + 1) == StageClearState.kLock)
                return;

            _stage_no += 1;
            Init();
        }

        public void OnClickStart()
        {
            UserData.Hero hero = Hub.user._selected_hero;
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

            if (_game_mode == GameMode.kAbyssBreak)
                Hub.game_proxy.StartAbyssBreakStage(GetStageDataID(), 0, false);
            else
                Hub.game_proxy.StartStoryStage(GetStageDataID());
        }

        // 스테이지 시작 응답은 GameWorld 가 받아서 전투로 들어간다.
        public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
        {
            if (msg.rmi_id != GameServer.RmiID.kStartStoryStage && msg.rmi_id != GameServer.RmiID.kStartAbyssBreakStage)
                return false;

            if (msg.error_code != GameServer.Error.kSuccess)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                return true;
            }

            return false;
        }
    }
}
