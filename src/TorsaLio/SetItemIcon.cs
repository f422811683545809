/*
 * Builds and drives one set-option emblem icon. The Create overloads load a prefab from the asset
 * bundle, parent it and store an optional click delegate, and two of them then fill it through
 * Init. CreateTooltip makes an unclickable variant by passing a null delegate and swapping which
 * collider is active. UpdateSetItem rebinds an existing icon to a set option, replacing the
 * delegate and locking or unlocking it by clear progress. The remaining methods toggle marks,
 * arrows, the lock overlay and a one-shot light effect.
 */
using TorsaLio.UserData;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class SetItemIcon : MonoBehaviour
    {
        /// <summary>
        /// The callback receives the clicked icon.
        /// </summary>
        public delegate void OnClickEvent(SetItemIcon item_icon);

        private const string kSlotBoxBundlePath = "91_etc";
        private const string kResourcePath = "slot_box_setitem";

        [SerializeField] private Image _back_image;
        [SerializeField] private Image _icon_image;
        [SerializeField] private Text _level_text;
        [SerializeField] private Text _count_text;
        [SerializeField] private GameObject _lock_object;
        [SerializeField] private GameObject _selected_mark_object;
        [SerializeField] private GameObject _selected_mark_blind_object;

        [SerializeField] private GameObject _level_lock;

        [SerializeField] private GameObject _up_arrow;
        [SerializeField] private GameObject _down_arrow;

        [SerializeField] private Text _temp_item_num_text;

        [SerializeField] private GameObject _collider_click;
        [SerializeField] private GameObject _collider_tooltip;

        [SerializeField] private GameObject _tooltip;

        [SerializeField] private SkeletonAnimation _icon_effect;

        /// <summary>
        /// Null means OnClick does nothing. CreateTooltip relies on this.
        /// </summary>
        private OnClickEvent _click_delegate = null;
        private GameObject _tooltip_obj = null;


        /// <summary>
        /// Stays null until Init or UpdateSetItem runs. getitemdata returns it as is.
        /// </summary>
        private ExcelSheetData.item_set_optionData _item_setoption_data = null;

        /// <summary>
        /// The base overload the others build on. Parenting with worldPositionStays false keeps the
        /// prefab's local layout under the new parent.
        /// </summary>
        public static SetItemIcon Create(Transform parent, OnClickEvent click_delegate)
        {
            GameObject slot_box_icon_obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;

            slot_box_icon_obj.transform.SetParent(parent, false);

            SetItemIcon icon = slot_box_icon_obj.GetComponent<SetItemIcon>();

            icon._click_delegate = click_delegate;

            return icon;
        }

        /// <summary>
        /// Same as the base overload, then loads the set option data and emblem sprite for data_id.
        /// </summary>
        public static SetItemIcon Create(Transform parent, int data_id, OnClickEvent click_delegate)
        {
            SetItemIcon icon = Create(parent, click_delegate);

            icon.Init(data_id);

            return icon;
        }

        public static SetItemIcon Create(Transform parent, ItemBase item, OnClickEvent click_delegate, bool bcompare = false)
        {
            SetItemIcon icon = Create(parent, click_delegate);

            return icon;
        }

        /// <summary>
        /// 툴팁용. 클릭할 수 없다.
        /// </summary>
        public static SetItemIcon CreateTooltip(Transform parent, int data_id)
        {
            // The null delegate makes OnClick a no-op. The click collider is switched off and the
            // tooltip collider on, so this icon only shows a tooltip.
            SetItemIcon icon = Create(parent, null);
            
            ItemBase item = new ItemBase();
            item.item_id = 0;
            item.data_id = data_id;
            icon.Init(data_id);
            icon._collider_click.SetActive(false);
            icon._collider_tooltip.SetActive(true);

            return icon;
        }

        public ExcelSheetData.item_set_optionData getitemdata
        {
            get { return _item_setoption_data; }
        }

        /// <summary>
        /// This overload looks up data with GetItemSetOptionDataList(index), while Init uses
        /// GetItemSetOptionData(index). It overwrites any earlier delegate.
        /// </summary>
        public void UpdateSetItem(int index, OnClickEvent click_delegate)
        {
            Hero server_hero = Hub.user._selected_hero;
            _click_delegate = click_delegate;

            _item_setoption_data = Hub.data_mgr.GetItemSetOptionDataList(index);
            
            // Unlocks when stage 0 of OpenChapter has any clear level other than NONE, or when
            // OpenChapter appears in the raid clear list. Otherwise the level-lock overlay stays
            // on.
            if (GameServer.LocalData.GetStageClearLevel(0, _item_setoption_data.OpenChapter) != StageClearLevel.STATE_CLEAR_LEVEL_NONE ||
                GameServer.LocalData._hero_save_data._hero_integrated_data.Raid_Clear_ID_List.Contains(_item_setoption_data.OpenChapter))
            {
                SetLock(false);
            }
            else
            {
                SetLock(true);
            }
            // The emblem sprite comes from the emblem bundle under the set option's Icon name. A
            // null data result throws here and at the lock check above.
            _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetEmblemBundlePath(), _item_setoption_data.Icon);
        }

        public void Init(int index)
        {
            Hero server_hero = Hub.user._selected_hero;

            _item_setoption_data = Hub.data_mgr.GetItemSetOptionData(index);

            _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetEmblemBundlePath(), _item_setoption_data.Icon);
        }

        /// <summary>
        /// Activates the effect object and plays "icon_light" once on track 0, without looping.
        /// </summary>
        public void IconEffect()
        {
            _icon_effect.gameObject.SetActive(true);
            _icon_effect.state.SetAnimation(0, "icon_light", false);
        }

        public void OnClick()
        {
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }

        public void HideUpDownArrow()
        {
            _up_arrow.gameObject.SetActive(false);
            _down_arrow.gameObject.SetActive(false);
        }

        /// <summary>
        /// blind defaults to false, so a call with one argument always hides the blind overlay.
        /// </summary>
        public void SelectMark(bool mark, bool blind = false)
        {
            _selected_mark_object.gameObject.SetActive(mark);
            _selected_mark_blind_object.SetActive(blind);
        }

        public void SetLock(bool is_lock)
        {
            _level_lock.SetActive(is_lock);
        }

        /// <summary>
        /// Flips the mark's current active state. Two calls in a row restore the original.
        /// </summary>
        public void SelectSelfMark()
        {
            _selected_mark_object.gameObject.SetActive(!_selected_mark_object.activeSelf);
        }
    }
}
