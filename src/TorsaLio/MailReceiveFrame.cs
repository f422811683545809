/*
 * Shows one row of the receive-all result: the mail at index in the selected hero's
 * _get_mail_list, an icon chosen by reward kind, the item table name and the count. The icon from
 * the previous call is destroyed before a new one is made, and the count uses n0 grouping, for
 * example x1,500.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 모두 받기 결과 목록 한줄
    public class MailReceiveFrame : MonoBehaviour
    {
        [SerializeField] private Transform _icon_transform;
        [SerializeField] private Text _name_text;
        [SerializeField] private Text _count_text;

        private ItemIcon _item_icon;

        public void UpdateMail(int index)
        {
            Mail mail = Hub.user._selected_hero._get_mail_list[index];
            Reward reward = mail.reward;

            if (_item_icon != null)
                Destroy(_item_icon.gameObject);

            // Equipment and pet rewards carry their own item objects; any other reward is built
            // from data_id alone, without the level and grade that MailFrame passes.
            if (reward.equipment_item != null)
                _item_icon = ItemIcon.Create(_icon_transform, reward.equipment_item);
            else if (reward.pet_item != null)
                _item_icon = ItemIcon.Create(_icon_transform, reward.pet_item);
            else
                _item_icon = ItemIcon.Create(_icon_transform, reward.data_id);
            _item_icon.SetActiveNewThumbnail(false);

            _name_text.text = Hub.data_mgr.GetItemData(reward.data_id).Name;
            _count_text.text = string.Format("x{0:n0}", reward.num);
        }
    }
}
