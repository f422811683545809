/*
 * Fills one item detail board: equipment items are handed to the ItemDetailInfo child, while every
 * other item gets a simple view of icon, name, grade and description built here. SetEvent and
 * SetFriendInfo must be called before Show, because Show reads the stored callbacks and the friend
 * flag to decide whether the equip, upgrade and lock buttons appear and which callbacks the detail
 * view receives. The click handlers pass the icon from the latest Show to the matching stored
 * callback and do nothing when that callback is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
    // 아이템 상세 정보 판 (ItemDetailInfoAllPopup 이 만든다). 장비는 ItemDetailInfo 가, 나머지는 판이 직접 보여준다.
    public class ItemInfoBoardAll : MonoBehaviour
    {
        [SerializeField] private ItemDetailInfo _item_detail_info;

        [Header("Pet / Consumable")]
        [SerializeField] private GameObject _simple_info_root;
        [SerializeField] private Transform _icon_transform;
        [SerializeField] private Text _name_text;
        [SerializeField] private Text _grade_text;
        [SerializeField] private Text _description_text;

        // 장착, 강화, 잠금 버튼 (툴팁/친구 정보에서는 숨긴다)
        [SerializeField] private GameObject _button_root;

        private Action<ItemIcon> _equip_event;
        private Action<ItemIcon> _item_upgrade_event;
        private Action<ItemIcon> _item_lock_event;
        private Action<ItemIcon> _close_event;
        /// <summary>
        /// When true, Show hides the action buttons even for an item in the inventory; set through
        /// SetFriendInfo.
        /// </summary>
        private bool _friend_info_flag;
        private ItemIcon _item_icon;
        /// <summary>
        /// Icon created inside this board; once it is set, the simple path of Show reuses it
        /// instead of creating another, while the ItemBase overload of Show creates a new one on
        /// each call.
        /// </summary>
        private ItemIcon _popup_icon;

        public void SetEvent(Action<ItemIcon> equip_event, Action<ItemIcon> item_upgrade_event, Action<ItemIcon> item_lock_event, Action<ItemIcon> close_event)
        {
            _equip_event = equip_event;
            _item_upgrade_event = item_upgrade_event;
            _item_lock_event = item_lock_event;
            _close_event = close_event;
        }

        public void SetFriendInfo(bool flag)
        {
            _friend_info_flag = flag;
        }

        // 아이콘 없이 아이템만 있을때
        public void Show(ItemBase item, bool is_tooltip, List<ItemBase> equip_item_list = null)
        {
            // The new icon is stored in _popup_icon before the call below, so the simple path
            // there finds it set and does not make a second icon; is_left is always false here.
            _popup_icon = ItemIcon.Create(_icon_transform, item, null, false, false, false);
            Show(_popup_icon, is_tooltip, false, equip_item_list);
        }

        public void Show(ItemIcon item_icon, bool is_tooltip, bool is_left, List<ItemBase> equip_item_list = null)
        {
            _item_icon = item_icon;
            // Buttons appear only when is_tooltip is false, the friend flag is off and
            // IsContainsInventory is true; for example a tooltip of an inventory item gets none.
            bool use_button = is_tooltip == false && _friend_info_flag == false && item_icon.item.IsContainsInventory();
            _button_root.SetActive(use_button);

            if (item_icon.item.IsEquipTypeItem())
            {
                _simple_info_root.SetActive(false);
                // Without buttons the detail view receives null for the three action callbacks,
                // but the close callback is passed in either case.
                _item_detail_info.SetEvent(use_button ? _equip_event : null, use_button ? _item_upgrade_event : null,
                    use_button ? _item_lock_event : null, _close_event);
                _item_detail_info.Show(item_icon, equip_item_list);
                return;
            }

            // The detail view is hidden so that only the simple view is visible for non-equipment
            // items.
            _item_detail_info.gameObject.SetActive(false);
            _simple_info_root.SetActive(true);

            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(item_icon.item.data_id);
            if (_popup_icon == null)
            {
                // Made with the fifth argument true, unlike the ItemBase overload, and then given
                // the source icon's equip and lock markers.
                _popup_icon = ItemIcon.Create(_icon_transform, item_icon.item, null, false, true, false);
                _popup_icon.SetActiveEquipThumbnail(item_icon.is_equip_thumbnail_active);
                _popup_icon.SetActiveLockThumbnail(item_icon.is_lock_thumbnail_active);
            }
            _name_text.text = item_icon.item.GetName();
            _grade_text.text = ItemBase.GetGradeText(item_icon.item.GetItemGradeType());
            _description_text.text = item_data.Description;
        }

        /// <summary>
        /// Each click handler hands the icon from the latest Show to the callback stored by
        /// SetEvent.
        /// </summary>
        public void OnClickEquip()
        {
            if (_equip_event != null)
                _equip_event(_item_icon);
        }

        public void OnClickItemUpgrade()
        {
            if (_item_upgrade_event != null)
                _item_upgrade_event(_item_icon);
        }

        public void OnClickLock()
        {
            if (_item_lock_event != null)
                _item_lock_event(_item_icon);
        }

        public void OnClickClose()
        {
            if (_close_event != null)
                _close_event(_item_icon);
        }
    }
}
