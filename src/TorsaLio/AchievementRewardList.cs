/*
 * Builds one row of the result list shown when all achievement rewards are claimed. Create loads
 * the row prefab from an asset bundle and parents it without keeping its world position. Init then
 * fills the row with the achievement name, an icon for the reward item and the reward amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 업적 보상 모두 받기 결과 한줄
    public class AchievementRewardList : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "list_achievement_reward";

        [SerializeField] private Text _name_text;
        [SerializeField] private Transform _icon_transform;
        [SerializeField] private Text _reward_text;

        public static AchievementRewardList Create(Transform parent, ExcelSheetData.achievementData achievement_data)
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            obj.transform.SetParent(parent, false);

            AchievementRewardList reward_list = obj.GetComponent<AchievementRewardList>();
            reward_list.Init(achievement_data);

            return reward_list;
        }

        void Init(ExcelSheetData.achievementData achievement_data)
        {
            ExcelSheetData.itemData reward = Hub.data_mgr.GetItemData(achievement_data.RewardID);

            _name_text.text = achievement_data.Name;
            ItemIcon.Create(_icon_transform, achievement_data.RewardID, null, false, false, false).SetActiveNewThumbnail(false);
            // The item data is looked up only for the reward's name, while the icon is built
            // straight from the same RewardID. The amount gets thousands separators, so RewardNum
            // 12000 shows as "<name> x12,000".
            _reward_text.text = string.Format("{0} x{1:n0}", reward.Name, achievement_data.RewardNum);
        }
    }
}
