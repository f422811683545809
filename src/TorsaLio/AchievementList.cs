using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 업적 목록 한줄
    public class AchievementList : MonoBehaviour
    {
        [SerializeField] private Text _name_text;
        [SerializeField] private Text _progress_text;
        [SerializeField] private Transform _reward_icon_transform;
        [SerializeField] private Text _reward_count_text;
        [SerializeField] private GameObject _reward_button;
        [SerializeField] private GameObject _reward_lock;
        [SerializeField] private GameObject _complete_mark;

        private AchievementControllerLimited.OnClickEvent _click_delegate;
        private GameServer.Achievement _achievement;
        private ExcelSheetData.achievementData _achievement_data;
        private ItemIcon _reward_icon;

        public GameServer.Achievement achievement
        {
            get { return _achievement; }
        }

        void Start()
        {
            AssetBundleManager.TextFontRefresh(gameObject);
        }

        // 받을 보상이 있는 업적인가
        public static bool IsCanReward(GameServer.Achievement achievement)
        {
            return achievement != null && achievement.rewarded_achievement_id > 0;
        }

        // 표시하는 업적 데이터에 맞는 서버 업적 정보
        public static GameServer.Achievement FindAchievement(List<GameServer.Achievement> list, int achievement_id)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].reference_achievement_id == achievement_id || list[i].rewarded_achievement_id == achievement_id)
                    return list[i];
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].start_achievement_id == achievement_id)
                    return list[i];
            }
            return null;
        }

        public void Achievement_Update(int index, int tab, AchievementControllerLimited.OnClickEvent click_delegate)
        {
            _click_delegate = click_delegate;

            UserData.Hero hero = Hub.user._selected_hero;
            _achievement_data = hero.GetAchievementListData(tab)[index];
            _achievement = FindAchievement(hero.GetAchevementTabList(tab), _achievement_data.ID);

            _name_text.text = _achievement_data.Name;
            _progress_text.text = _achievement != null ? _achievement.achievement_param.ToString("n0") : "0";

            if (_reward_icon != null)
                Destroy(_reward_icon.gameObject);
            _reward_icon = ItemIcon.Create(_reward_icon_transform, _achievement_data.RewardID, null, false, false, false);
            _reward_icon.SetActiveNewThumbnail(false);
            _reward_count_text.text = string.Format("x{0:n0}", _achievement_data.RewardNum);

            bool is_can_reward = IsCanReward(_achievement);
            _reward_button.SetActive(is_can_reward);
            _reward_lock.SetActive(!is_can_reward && (_achievement == null || !_achievement.is_clear));
            _complete_mark.SetActive(!is_can_reward && _achievement != null && _achievement.is_clear);
        }

        public void OnClickReward()
        {
            if (IsCanReward(_achievement) && _click_delegate != null)
            {
                _click_delegate(this);
            }
        }
    }
}
