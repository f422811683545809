/*
 * Draws one mailbox row for a tab: it takes the mail at index from the list GetTabMailList builds
 * for that tab, then shows its title, reward icon and text, remaining time, and either the receive
 * or the check button. GetTabMailList and GetMailTitle are static, so other code can apply the
 * same tab split and title rule. The row keeps the delegate given to UpdateMail and calls it with
 * itself when OnClickReceive runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 우편함 목록 한줄
    public class MailFrame : MonoBehaviour
    {
        [SerializeField] private Transform _icon_transform;
        [SerializeField] private Text _title_text;
        [SerializeField] private Text _reward_text;
        [SerializeField] private Text _remain_time_text;
        [SerializeField] private GameObject _receive_button;
        [SerializeField] private GameObject _check_button;

        private MailControllerLimited.OnClickEvent _click_delegate;
        private ItemIcon _item_icon;
        private Mail _mail_data;

        // 0: 영웅 우편, 1: 계정 우편, 2: 메시지
        public int _mail_tab;

        public Mail mail_data
        {
            get { return _mail_data; }
        }

        void Start()
        {
            AssetBundleManager.TextFontRefresh(gameObject);
        }

        // MailPopup.SetMailSetting 의 탭별 개수와 같은 기준
        public static List<Mail> GetTabMailList(int mail_tab)
        {
            List<Mail> list = new List<Mail>();
            // The message tab lists the selected hero's message mails; the other two tabs split
            // the hero's regular mail list by hero_id.
            if (mail_tab == (int)MailPopup.Mail_Tab.Message_Tab)
            {
                list.AddRange(Hub.user._selected_hero._message_mail);
                return list;
            }

            List<Mail> mails = Hub.user._selected_hero._mail;
            for (int i = 0; i < mails.Count; i++)
            {
                // A hero_id of 0 or above means hero mail and exactly -1 means account mail; any
                // other negative hero_id lands in neither tab, and an unknown tab number gives an
                // empty list.
                if (mail_tab == (int)MailPopup.Mail_Tab.Hero_Tab && mails[i].hero_id >= 0)
                    list.Add(mails[i]);
                else if (mail_tab == (int)MailPopup.Mail_Tab.User_Tab && mails[i].hero_id == -1)
                    list.Add(mails[i]);
            }
            return list;
        }

        public static string GetMailTitle(Mail mail)
        {
            ExcelSheetData.GlobalText title;
            // Each package or delivery type uses a fixed text; any other type shows its own
            // message when it has one, else the service reward text.
            switch (mail.mail_type)
            {
                case ExcelSheetData.MailType.kPACKAGE_DAILY: title = ExcelSheetData.GlobalText.kMailPackageDaily; break;
                case ExcelSheetData.MailType.kPACKAGE_LEVEL: title = ExcelSheetData.GlobalText.kMailPackageLevel; break;
                case ExcelSheetData.MailType.kPACKAGE: title = ExcelSheetData.GlobalText.kMailPackageGoods; break;
                case ExcelSheetData.MailType.kDELIVERY: title = ExcelSheetData.GlobalText.kMailDeliveryGoods; break;
                default:
                    if (string.IsNullOrEmpty(mail.message) == false)
                        return mail.message;
                    title = ExcelSheetData.GlobalText.kMailServiceReward;
                    break;
            }
            if (string.IsNullOrEmpty(mail.message_param))
                return Hub.GetLang(title);
            // message_param fills the format slots of the looked-up text; when it is empty the
            // text is returned as is, with its slots unfilled.
            return string.Format(Hub.GetLang(title), mail.message_param);
        }

        public void UpdateMail(int index, int mail_tab, MailControllerLimited.OnClickEvent click_delegate)
        {
            _click_delegate = click_delegate;
            _mail_tab = mail_tab;
            // The list is rebuilt on every call, so index must be inside the current tab's count
            // or the indexer throws.
            _mail_data = GetTabMailList(mail_tab)[index];

            // The icon from an earlier call is destroyed so that repeated updates do not stack
            // icons under _icon_transform.
            if (_item_icon != null)
            {
                Destroy(_item_icon.gameObject);
                _item_icon = null;
            }

            _title_text.text = GetMailTitle(_mail_data);

            Reward reward = _mail_data.reward;
            // A reward counts only if its data_id has an item table row; otherwise no icon is made
            // and the reward text is empty.
            bool has_reward = reward != null && Hub.data_mgr.GetItemData(reward.data_id) != null;
            if (has_reward)
            {
                if (reward.equipment_item != null)
                    _item_icon = ItemIcon.Create(_icon_transform, reward.equipment_item);
                else if (reward.pet_item != null)
                    _item_icon = ItemIcon.Create(_icon_transform, reward.pet_item);
                else
                    _item_icon = ItemIcon.Create(_icon_transform, reward.data_id, null, false, false, true, reward.level > 0 ? reward.level : 1, (ExcelSheetData.ItemGradeType)reward.grade);
                _item_icon.SetActiveNewThumbnail(false);
                // For example num 1500 shows as the item name followed by x 1,500 under an English
                // culture.
                _reward_text.text = string.Format("{0} x {1:n0}", Hub.data_mgr.GetItemData(reward.data_id).Name, reward.num);
            }
            else
            {
                _reward_text.text = "";
            }

            // Remaining time is remove_time minus Utill.SendServerTime(); it goes to
            // ConvertMailTimeString even when negative, once remove_time has passed.
            long remain = _mail_data.remove_time - Utill.SendServerTime();
            _remain_time_text.text = Utill.ConvertMailTimeString(remain);

            // Message mails get only the check button; the other tabs get only the receive button.
            _receive_button.SetActive(mail_tab != (int)MailPopup.Mail_Tab.Message_Tab);
            _check_button.SetActive(mail_tab == (int)MailPopup.Mail_Tab.Message_Tab);
        }

        public void OnClickReceive()
        {
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }
    }
}
