/*
 * Holds the serialized parts of a small item slot from the slot_box_item_small prefab: background,
 * icon, lock, selection marks, level lock, up and down arrows, count text, a Spine icon effect and
 * separate click and tooltip hit areas. It also keeps a click callback, a tooltip object and the
 * item. The item can be read through the item property but cannot be set from outside.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ItemIconSmall : MonoBehaviour
    {
        public delegate void OnClickEvent(ItemIconSmall item_icon);

        private const string kSlotBoxBundlePath = "91_etc";
        private const string kResourcePath = "slot_box_item_small";
        /// <summary>
        /// Bundle and prefab name for the tooltip popup, kept separate from the slot prefab.
        /// </summary>
        private const string kTooltipBundlePath = "98_popup";
        private const string kTooltipPath = "pop_tooltip";

        [SerializeField]
        private Image _back_image;

        [SerializeField]
        private Image _icon_image;

        [SerializeField]
        private GameObject _lock_object;

        [SerializeField]
        private GameObject _selected_mark_object;

        [SerializeField]
        private GameObject _selected_mark_blind_object;

        [SerializeField]
        private GameObject _level_lock;

        [SerializeField]
        private Text _level_lock_text;

        [SerializeField]
        private GameObject _up_arrow;

        [SerializeField]
        private GameObject _down_arrow;

        [SerializeField]
        private Text _temp_item_num_text;

        // 클릭 범위.
        [SerializeField]
        private GameObject _collider_click;

        // 툴팁 띄우기 위한 범위.
        [SerializeField]
        private GameObject _collider_tooltip;

        [SerializeField]
        private GameObject _tooltip;

        [SerializeField]
        private Spine.Unity.SkeletonAnimation _icon_effect;

        private OnClickEvent _click_delegate;

        private GameObject _tooltip_obj;

        private UserData.ItemBase _item;

        public UserData.ItemBase item
        {
            get { return _item; }
        }
    }
}
