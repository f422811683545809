/*
 * Runs a disassembly panel that selects up to 20 unlocked, unequipped equipment items from the
 * selected hero's inventory. Open stores the shared scroll and grid controller, swaps the bottom
 * UI for the right UI and runs ApplyFilter. ApplyFilter clears the selection and refills it with
 * the eligible items at or below the filter grade. Each selected item gets an icon under
 * _item_transform and is registered with the grid controller, and RefreshSelectMark mirrors the
 * controller's list onto the marks in the scroll rows. Clicking a selected icon removes it, and
 * closing clears the selection and restores the bottom UI.
 */
using ExcelSheetData;
using System;
using System.Collections.Generic;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TorsaLio
{
    public class ItemDisassemble : MonoBehaviour
    {
        [SerializeField]
        private GameObject _bottom_ui;

        [SerializeField]
        private GameObject _right_ui;

        [SerializeField]
        private Transform _item_transform;

        [SerializeField]
        private Text _item_disassemble_desc;

        /// <summary>
        /// Set by Open and shared with the surrounding list, whose rows carry the select marks.
        /// </summary>
        InfiniteScroll _infinite_scroll;
        GridItemControllerLimited _grid_item_controller_limited;
        /// <summary>
        /// Icons created for the current selection; its count drives the 20-item cap and the
        /// counter text.
        /// </summary>
        List<ItemIcon> _select_item_icon = new List<ItemIcon>();

        public void Open(InfiniteScroll infinite_scroll, GridItemControllerLimited grid_item_controller_limited)
        {
            this._infinite_scroll = infinite_scroll;
            this._grid_item_controller_limited = grid_item_controller_limited;

            gameObject.SetActive(true);
            _bottom_ui.SetActive(false);
            _right_ui.SetActive(true);

            Init();
        }
        private void Init()
        {
            ApplyFilter();
        }

        /// <summary>
        /// Clears the marks in every row, active or not, unlike RefreshSelectMark.
        /// </summary>
        void ClearSelectMark()
        {
            if (this._infinite_scroll != null && _infinite_scroll.itemList != null)
            {
                LinkedList<RectTransform>.Enumerator itemlist_iter = this._infinite_scroll.itemList.GetEnumerator();
                while (itemlist_iter.MoveNext() == true)
                {
                    GridGroupItem item = itemlist_iter.Current.gameObject.GetComponent<GridGroupItem>();

                    for (int i = 0; i < item.GetGridItem.Length; ++i)
                    {
                        item.GetGridItem[i].GetComponent<ItemIcon>().SelectMark(false);
                    }
                }
            }
        }

        /// <summary>
        /// Skips inactive rows and cells, and marks a cell when the controller's selection contains
        /// that cell's item.
        /// </summary>
        void RefreshSelectMark()
        {
            if (this._infinite_scroll != null && this._infinite_scroll.itemList != null)
            {
                LinkedList<RectTransform>.Enumerator itemlist_iter = this._infinite_scroll.itemList.GetEnumerator();
                while (itemlist_iter.MoveNext() == true)
                {
                    List<ItemBase> select_item = this._grid_item_controller_limited.GetSelectItemList();
                    GridGroupItem item = itemlist_iter.Current.gameObject.GetComponent<GridGroupItem>();

                    if(item.gameObject.activeSelf == false)
                    {
                        continue;
                    }

                    for (int i = 0; i < item.GetGridItem.Length; ++i)
                    {
                        if (item.GetGridItem[i].gameObject.activeSelf == false)
                        {
                            continue;
                        }

                        if ( select_item.Contains(item.GetGridItem[i].GetComponent<ItemIcon>().item) == true )
                        {
                            item.GetGridItem[i].GetComponent<ItemIcon>().SelectMark(true);
                        }
                        else
                        {
                            item.GetGridItem[i].GetComponent<ItemIcon>().SelectMark(false);
                        }
                    }
                }
            }
        }

        public void ApplyFilter()
        {
            

            ClearItem();

            // The filter grade is kNormal plus the stored index, and items at or below it are
            // kept; an index of 0, for example, keeps only grades not above kNormal.
            ItemGradeType filter_grade = ItemGradeType.kNormal + ItemDisassembleFilterData.Instance._data._filter_grade_index;

            Dictionary<long, EquipmentItem>.Enumerator gg = Hub.user._selected_hero._item_inventory.GetEnumerator();
            while (gg.MoveNext() == true)
            {
                if (gg.Current.Value.is_lock == true || gg.Current.Value.IsEquip() == true)
                {
                    continue;
                }

                // After 20 items, AddItem ignores the rest, so which items fit depends on the
                // inventory's enumeration order.
                if (gg.Current.Value.GetItemGradeType() <= filter_grade)
                {
                    AddItem(gg.Current.Value);
                }
            }

            // Runs after filling, so rows already on screen show the new selection.
            RefreshSelectMark();
        }
        
        private void ClearItem()
        {
            ClearSelectMark();
            _select_item_icon.Clear();

            if (_grid_item_controller_limited != null)
            {
                _grid_item_controller_limited.SelectItemClear();
            }

            // Destroy is deferred to the end of the frame, so childCount stays stable while this
            // loop runs.
            for (int i = 0; i < _item_transform.childCount; i++)
            {
                UnityEngine.Object.Destroy(_item_transform.GetChild(i).gameObject);
            }
            UpdateMessage();
        }

        private void UpdateMessage()
        {
            // The 20 in the text matches the cap in IsFull.
            _item_disassemble_desc.text = string.Format("{0} ({1}/20)", Hub.GetLang(GlobalText.kSelectDisassembleItem), _select_item_icon.Count);
        }

        private void AddItem(ItemBase item)
        {
            if (IsFull() == true)
            {
                return;
            }

            itemData item_data = Hub.data_mgr.GetItemData(item.data_id);

            // Locked and non-equipment items are skipped without notice, including when they
            // arrive through the public overload.
            if (item.IsEquipTypeItem() && (item as EquipmentItem).is_lock == false)
            {
                ItemIcon item_icon = ItemIcon.Create(_item_transform, item, OnClickItem, false, false, false);
                _select_item_icon.Add(item_icon);
                _grid_item_controller_limited.SelectItemList(item);
                UpdateMessage();
            }
        }

        public void AddItem(ItemIcon item_icon)
        {
            AddItem(item_icon.item);
            RefreshSelectMark();
        }

        public void RemoveItem(ItemIcon item_icon)
        {
            for (int i = 0; i < _select_item_icon.Count; ++i)
            {
                // Items match by item_id and data_id together, and only the first match is
                // removed.
                if (_select_item_icon[i].item.item_id == item_icon.item.item_id && _select_item_icon[i].item.data_id == item_icon.item.data_id)
                {
                    Destroy(_select_item_icon[i].gameObject);
                    _select_item_icon.RemoveAt(i);
                    _grid_item_controller_limited.SelectItemList(item_icon.item);
                    UpdateMessage();
                    RefreshSelectMark();
                    break;
                }
            }
        }

        public bool IsContainsItem(ItemIcon item_icon)
        {
            for (int i = 0; i < _select_item_icon.Count; ++i)
            {
                if (_select_item_icon[i].item.item_id == item_icon.item.item_id && _select_item_icon[i].item.data_id == item_icon.item.data_id)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsOpened()
        {
            return gameObject.activeSelf;
        }
        public bool IsFull()
        {
            if (_select_item_icon.Count >= 20)
            {
                return true;
            }

            return false;
        }

        private void OnClickItem(ItemIcon item_icon)
        {
            RemoveItem(item_icon);
        }

        public void OnClickDisassemble()
        {
            // Does nothing with an empty selection; otherwise the icon list itself goes to the
            // popup.
            if (_select_item_icon.Count > 0)
            {
                CheckSellPopup.OpenDisassembleItemMultiple(_select_item_icon, null); 
            }
        }

        public void OnClickClear()
        {
            ClearItem();
        }

        public void OnClickDisassembleOption()
        {
            ItemDisassembleFilterPopup.Open(this);
        }

        public void OnClickClose()
        {
            RunClose();
        }

        /// <summary>
        /// Clearing first also resets the controller's selection and the row marks before the panel
        /// hides.
        /// </summary>
        private void RunClose()
        {
            ClearItem();
            gameObject.SetActive(false);
            _bottom_ui.SetActive(true);
            _right_ui.SetActive(false);
        }
    }
}
