/*
 * Fills one reward cell of the sweep result and attaches it under the given parent, keeping its
 * local layout because SetParent is called with worldPositionStays false. SettingRewardGold shows
 * gold as the GOLD item, and SettingReward picks the icon from the reward's equipment, pet or
 * data_id, with level at least 1 and the reward's grade.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 소탕 결과 보상 한칸
    public class MopupResultNode : MonoBehaviour
    {
        [SerializeField] private Transform _icon_transform;
        [SerializeField] private Text _name_text;
        [SerializeField] private Text _count_text;

        public void SettingRewardGold(Transform parent, int gold)
        {
            transform.SetParent(parent, false);

            ItemIcon icon = ItemIcon.Create(_icon_transform, eItemData.GOLD, null, false, false, false);
            icon.SetActiveNewThumbnail(false);

            _name_text.text = Hub.data_mgr.GetItemData(eItemData.GOLD).Name;
            _count_text.text = string.Format("x{0:n0}", gold);
        }

        public void SettingReward(Transform parent, Reward reward)
        {
            transform.SetParent(parent, false);

            ItemIcon icon;
            if (reward.equipment_item != null)
                icon = ItemIcon.Create(_icon_transform, reward.equipment_item);
            else if (reward.pet_item != null)
                icon = ItemIcon.Create(_icon_transform, reward.pet_item);
            else
                icon = ItemIcon.Create(_icon_transform, reward.data_id, null, false, false, true, reward.level > 0 ? reward.level : 1, (ExcelSheetData.ItemGradeType)reward.grade);
            icon.SetActiveNewThumbnail(false);

            // The name is read from the created icon's item, so it follows the equipment or pet
            // object when one was given.
            _name_text.text = icon.item.GetName();
            _count_text.text = string.Format("x{0:n0}", reward.num);
        }
    }
}
