/*
 * Item slot icon. The static Create overloads load the slot prefab from an asset bundle, parent it
 * and set the click handler; CreateDataItem builds a bare equipment, pet or consumable item from a
 * table id for previews. Init draws the sprite, grade frame, level, count, compare arrows, tooltip
 * area and badges, and clears the selection and click lock marks, so callers set those after it.
 * The badge flags and guide type are kept, so ApplyThumbnail can redraw the new, equipped, locked
 * and guide badges at any time. OnClick forwards to the handler unless the lock overlay is
 * showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace TorsaLio
{
    // 아이템 슬롯 아이콘 (장비, 펫, 소비 아이템)
    public class ItemIcon : MonoBehaviour
    {
        public delegate void OnClickEvent(ItemIcon item_icon);

        private const string kSlotBoxBundlePath = "91_etc";
        private const string kResourcePath = "slot_box_item";

        [SerializeField] private Image _icon_image;
        [SerializeField] private GameObject _grade_object;
        [SerializeField] private GameObject[] _grade_mark_object;
        [SerializeField] private Text _level_text;
        [SerializeField] private Text _count_text;

        // 선택 표시
        [SerializeField] private GameObject _selected_mark_object;
        // 클릭 잠금 (선택할 수 없는 아이템)
        [SerializeField] private GameObject _lock_object;

        [SerializeField] private GameObject _new_thumbnail;
        [SerializeField] private GameObject _equip_thumbnail;
        [SerializeField] private GameObject _lock_thumbnail;
        [SerializeField] private GameObject _guide_mark;

        [SerializeField] private GameObject _up_arrow;
        [SerializeField] private GameObject _down_arrow;

        // 툴팁 띄우기 위한 범위.
        [SerializeField] private GameObject _collider_tooltip;
        [SerializeField] private ItemToolTip _tooltip;

        [SerializeField] private SkeletonAnimation _icon_effect;

        // 툴팁이 열리는 방향 (1: 아이콘이 왼쪽에 있으면 왼쪽, -1: 반대)
        [SerializeField] private int _tooltip_reverse = 1;

        /// <summary>
        /// Click handler; when null, clicks do nothing.
        /// </summary>
        private OnClickEvent _click_delegate;
        private UserData.ItemBase _item;

        /// <summary>
        /// Badge toggles start on and Init leaves them as they are, so a badge turned off stays off
        /// for every item shown later.
        /// </summary>
        private bool _is_new_thumbnail_active = true;
        private bool _is_equip_thumbnail_active = true;
        private bool _is_lock_thumbnail_active = true;
        /// <summary>
        /// Kept across Init so the guide mark is recomputed for each new item.
        /// </summary>
        private ItemIconGuideType _guide_mark_type = ItemIconGuideType.None;

        // 툴팁에서 장비 잠금/해제 했을때 알려준다.
        public Action<ItemIcon> _item_lock_action;

        public UserData.ItemBase item
        {
            get { return _item; }
        }

        public int tooltip_reverse
        {
            get { return _tooltip_reverse; }
        }

        public bool is_equip_thumbnail_active
        {
            get { return _is_equip_thumbnail_active; }
        }

        public bool is_lock_thumbnail_active
        {
            get { return _is_lock_thumbnail_active; }
        }

        public static ItemIcon Create(Transform parent, OnClickEvent click_delegate)
        {
            GameObject slot_box_icon_obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
            // Parenting with false keeps the prefab's local layout under parent.
            slot_box_icon_obj.transform.SetParent(parent, false);

            ItemIcon icon = slot_box_icon_obj.GetComponent<ItemIcon>();
            icon._click_delegate = click_delegate;

            return icon;
        }

        public static ItemIcon Create(Transform parent, UserData.ItemBase item, OnClickEvent click_delegate = null, bool bcompare = false, bool is_count = false, bool is_tooltip = true)
        {
            ItemIcon icon = Create(parent, click_delegate);
            icon.Init(item, bcompare, is_count, is_tooltip);

            return icon;
        }

        // 데이터 아이디만 있는 아이템 (보상, 재료 미리보기)
        public static ItemIcon Create(Transform parent, int data_id, OnClickEvent click_delegate = null, bool bcompare = false, bool is_count = false, bool is_tooltip = true,
            int level = 1, ExcelSheetData.ItemGradeType grade = ExcelSheetData.ItemGradeType.kNone)
        {
            // Builds a table-only item and passes it through the item overload, so it is drawn by
            // Init like an owned item.
            return Create(parent, CreateDataItem(data_id, level, grade), click_delegate, bcompare, is_count, is_tooltip);
        }

        public static UserData.ItemBase CreateDataItem(int data_id, int level, ExcelSheetData.ItemGradeType grade)
        {
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(data_id);
            // A grade other than kNone overrides the table grade; kNone keeps the table's
            // ItemGrade.
            int item_grade = grade != ExcelSheetData.ItemGradeType.kNone ? (int)grade : (int)item_data.ItemGrade;

            // Weapon, armor and accessory become EquipmentItem and pet becomes PetItem; every
            // other category becomes a ConsumableItem with number 1, and level and grade are not
            // used.
            switch (item_data.Category)
            {
                case ExcelSheetData.Category.kInvenWeapon:
                case ExcelSheetData.Category.kInvenArmor:
                case ExcelSheetData.Category.kInvenAccessory:
                    {
                        UserData.EquipmentItem equipment_item = new UserData.EquipmentItem();
                        equipment_item.data_id = data_id;
                        equipment_item.grade = item_grade;
                        equipment_item.level = level;
                        return equipment_item;
                    }
                case ExcelSheetData.Category.kInvenPet:
                    {
                        UserData.PetItem pet_item = new UserData.PetItem();
                        pet_item.data_id = data_id;
                        pet_item.grade = item_grade;
                        pet_item.level = level;
                        return pet_item;
                    }
                default:
                    {
                        UserData.ConsumableItem consumable_item = new UserData.ConsumableItem();
                        consumable_item.data_id = data_id;
                        consumable_item.number = 1;
                        return consumable_item;
                    }
            }
        }

        public void Init(UserData.ItemBase item, bool bcompare = false, bool is_count = false, bool is_tooltip = true)
        {
            _item = item;

            // Marks are cleared first so a reused icon never keeps the previous item's selection
            // or lock overlay.
            SelectMark(false);
            SetColliderLock(false);
            if (_icon_effect != null) _icon_effect.gameObject.SetActive(false);

            // An empty slot hides the sprite, frame, texts, arrows and tooltip area;
            // ApplyThumbnail then turns every badge off, because each check is false for a null
            // item.
            if (_item == null)
            {
                _icon_image.sprite = null;
                _icon_image.gameObject.SetActive(false);
                _grade_object.SetActive(false);
                _level_text.text = "";
                _count_text.text = "";
                _up_arrow.SetActive(false);
                _down_arrow.SetActive(false);
                _collider_tooltip.SetActive(false);
                ApplyThumbnail();
                return;
            }

            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(_item.data_id);

            // 아이콘
            if (item_data.ItemType == ExcelSheetData.ItemType.kPet)
            {
                // Pet icons come from the servant icon bundle.
                _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetServantIconBundlePath(), item_data.File);
            }
            else if (_item.data_id == 10210)   // 식사 아이템
            {
                // The index is the hero's class value minus 1, so a class value of 2 loads
                // "icon_10211_food".
                int index = ((int)Hub.user._selected_hero._hero_data.Class) - 1;
                _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), $"icon_1021{index}_food");
            }
            else
            {
                // Other items load from the bundle chosen by the item's class.
                _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
            }
            _icon_image.gameObject.SetActive(true);

            // 테두리
            ExcelSheetData.ItemGradeType grade = _item.GetItemGradeType();
            // The frame is hidden for grades that IsGradeHide reports.
            _grade_object.SetActive(!UserData.ItemBase.IsGradeHide(grade));
            for (int i = 0; i < _grade_mark_object.Length; ++i)
            {
                // Only the mark at grade value minus 1 is shown; a grade value of 3 shows
                // _grade_mark_object[2], and a value of 0 shows none.
                _grade_mark_object[i].SetActive((int)grade - 1 == i);
            }

            // 레벨
            if (_item.IsEquipTypeItem())
            {
                int level = (_item as UserData.EquipmentItem).level;
                // A level of 0 or less shows no text; level 5 shows "Lv.5".
                _level_text.text = level > 0 ? string.Format("Lv.{0}", level) : "";
            }
            else if (_item.IsPetTypeItem())
            {
                int level = (_item as UserData.PetItem).level;
                _level_text.text = level > 0 ? string.Format("Lv.{0}", level) : "";
            }
            else
            {
                _level_text.text = "";
            }

            // 개수
            if (is_count && _item is UserData.ConsumableItem)
            {
                SetCount((_item as UserData.ConsumableItem).number);
            }
            else
            {
                _count_text.text = "";
            }

            UpdateCompareArrow(bcompare);
            SetUseTooltip(is_tooltip);
            // Badges are applied last, once _item and the other parts are set.
            ApplyThumbnail();
        }

        // 착용중인 같은 부위 장비와 전투력 비교
        private void UpdateCompareArrow(bool bcompare)
        {
            _up_arrow.SetActive(false);
            _down_arrow.SetActive(false);

            UserData.EquipmentItem equipment_item = _item as UserData.EquipmentItem;
            // Arrows stay hidden unless comparison is asked for, the item is equipment and it is
            // not itself equipped.
            if (bcompare == false || equipment_item == null || equipment_item.IsEquip())
                return;

            ExcelSheetData.ItemType item_type = equipment_item.GetItemType();
            // The first active-preset item of the same type found is used for comparison; equal
            // power shows neither arrow.
            foreach (var iter in Hub.user._selected_hero._item_inventory)
            {
                UserData.EquipmentItem equip = iter.Value;
                if (equip.IsActivePreset() && equip.GetItemType() == item_type)
                {
                    float power = equipment_item.GetBattlePower();
                    float equip_power = equip.GetBattlePower();
                    _up_arrow.SetActive(power > equip_power);
                    _down_arrow.SetActive(power < equip_power);
                    return;
                }
            }

            // When no equipped item of that type is found, the up arrow shows.
            _up_arrow.SetActive(true);
        }

        public void SetOnClickEvent(OnClickEvent click_delegate)
        {
            _click_delegate = click_delegate;
        }

        public void SetUseTooltip(bool is_tooltip)
        {
            // The tooltip area needs the flag, an item, and an item that IsNoTooltipItem does not
            // exclude; the tooltip is initialised only when used.
            bool use = is_tooltip && _item != null && _item.IsNoTooltipItem() == false;
            _collider_tooltip.SetActive(use);
            if (use)
            {
                _tooltip.Init(this, transform);
            }
        }

        public void SetGuideMarkType(ItemIconGuideType guide_mark_type)
        {
            _guide_mark_type = guide_mark_type;
            // Updates the mark now; ApplyThumbnail recomputes it for later items.
            _guide_mark.SetActive(IsGuideTarget());
        }

        // 가이드 표시: 해당 기능의 대상이 될 수 있는 아이템
        private bool IsGuideTarget()
        {
            // Items without a positive item_id never get the guide mark, just as IsNewItem and
            // IsEquipItem return false for them.
            if (_item == null || _item.item_id <= 0)
                return false;

            UserData.EquipmentItem equipment_item = _item as UserData.EquipmentItem;
            UserData.PetItem pet_item = _item as UserData.PetItem;

            // Each guide type checks equipment or pets only, so the other kind of item returns
            // false.
            switch (_guide_mark_type)
            {
                case ItemIconGuideType.SmithUpgrade:
                    return equipment_item != null && equipment_item.IsCanUpgradeTarget();
                case ItemIconGuideType.SmithEvolution:
                    return equipment_item != null && equipment_item.IsCanEvolutionTarget();
                case ItemIconGuideType.SmithCustomize:
                    return equipment_item != null && equipment_item.IsCanCustomizeTarget();
                case ItemIconGuideType.SmithEnchant:
                    return equipment_item != null && equipment_item.IsCanEnchantTarget();
                case ItemIconGuideType.PetUpgrade:
                    return pet_item != null && pet_item.IsCanUpgradeTarget();
                case ItemIconGuideType.PetPromote:
                    return pet_item != null && pet_item.IsCanEvolutionTarget();
                case ItemIconGuideType.PetAbilityCarving:
                    return pet_item != null && pet_item.IsCanEnchantTarget();
                default:
                    return false;
            }
        }

        private bool IsNewItem()
        {
            if (_item == null || _item.item_id <= 0)
                return false;

            if (_item.IsEquipTypeItem())
                return NewItemChecker.Instance.IsNewEquipmentItem(_item.item_id);
            if (_item.IsPetTypeItem())
                return NewItemChecker.Instance.IsNewPetItem(_item.item_id);
            if (_item.IsConsumableTypeItem())
                return NewItemChecker.Instance.IsNewConsumableItem(_item.item_id);

            return false;
        }

        private bool IsEquipItem()
        {
            if (_item == null || _item.item_id <= 0)
                return false;
            if (_item is UserData.EquipmentItem)
                return (_item as UserData.EquipmentItem).IsEquip();
            if (_item is UserData.PetItem)
                return (_item as UserData.PetItem).IsEquip();
            return false;
        }

        /// <summary>
        /// Unlike the other badge checks, this does not look at item_id.
        /// </summary>
        private bool IsLockItem()
        {
            if (_item is UserData.EquipmentItem)
                return (_item as UserData.EquipmentItem).is_lock;
            if (_item is UserData.PetItem)
                return (_item as UserData.PetItem).is_lock;
            return false;
        }

        /// <summary>
        /// Public, so the new badge can be redrawn on its own after NewItemChecker's state changes.
        /// </summary>
        public void ApplyNewMarkThumbnail()
        {
            _new_thumbnail.SetActive(_is_new_thumbnail_active && IsNewItem());
        }

        public void ApplyThumbnail()
        {
            ApplyNewMarkThumbnail();
            _equip_thumbnail.SetActive(_is_equip_thumbnail_active && IsEquipItem());
            _lock_thumbnail.SetActive(_is_lock_thumbnail_active && IsLockItem());
            // The guide mark is recomputed too, so ApplyThumbnail refreshes all four badges.
            _guide_mark.SetActive(IsGuideTarget());
        }

        public void SetActiveNewThumbnail(bool is_active)
        {
            _is_new_thumbnail_active = is_active;
            ApplyNewMarkThumbnail();
        }

        public void SetActiveEquipThumbnail(bool is_active)
        {
            // Each badge setter stores its toggle and redraws only that badge.
            _is_equip_thumbnail_active = is_active;
            _equip_thumbnail.SetActive(_is_equip_thumbnail_active && IsEquipItem());
        }

        public void SetActiveLockThumbnail(bool is_active)
        {
            _is_lock_thumbnail_active = is_active;
            _lock_thumbnail.SetActive(_is_lock_thumbnail_active && IsLockItem());
        }

        public void SetColliderLock(bool is_lock)
        {
            // The lock overlay also makes OnClick ignore clicks.
            _lock_object.SetActive(is_lock);
        }

        public void SelectMark(bool mark)
        {
            _selected_mark_object.SetActive(mark);
        }

        public void SetCount(int count)
        {
            _count_text.text = string.Format("x{0:n0}", count);
        }

        // 보유 개수 / 필요 개수
        public void SetNeedCount(int have_count, int need_count)
        {
            // A short count uses Unity rich text in red: 3 held of 5 needed shows
            // "<color=red>3</color>/5", while 5 of 5 is plain "5/5".
            if (have_count < need_count)
                _count_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", have_count, need_count);
            else
                _count_text.text = string.Format("{0:n0}/{1:n0}", have_count, need_count);
        }

        public void PlayUpgradeFX()
        {
            // Needs _icon_effect assigned; it plays "icon_light" once on track 0 without looping.
            _icon_effect.gameObject.SetActive(true);
            _icon_effect.state.SetAnimation(0, "icon_light", false);
        }

        public void OnClick()
        {
            // A click lock shown by SetColliderLock blocks the handler.
            if (_lock_object.activeSelf)
                return;

            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }
    }
}
