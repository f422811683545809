/*
 * Lets the player pick up to 20 inventory items to sell, and keeps a panel of chosen icons, a
 * running gold total and a count message in step with select marks on an external scrolling grid.
 * Open stores the scroll view and grid controller, swaps the bottom and right panels and runs
 * Init, which clears everything and calls ApplyFilter. ApplyFilter walks the selected hero's
 * equipment, pet and consumable inventories using the shared filter settings. It feeds each match
 * to AddItem, which creates an icon, registers the item with the grid controller and adds its
 * price to the total. RemoveItem and ClearItem undo this, and RunClose clears the selection before
 * hiding the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{

    public class ItemSell : MonoBehaviour
    {
        /// <summary>
        /// Open hides this panel and shows the right panel; RunClose restores the reverse state.
        /// </summary>
        [SerializeField]
        private GameObject _bottom_ui;
        [SerializeField]
        private GameObject _right_ui;
        /// <summary>
        /// Parent of the chosen-item icons; ClearItem destroys every child under it.
        /// </summary>
        [SerializeField]
        private Transform _item_transform;
        [SerializeField]
        private Text _item_sell_desc;
        [SerializeField]
        private Text _item_sell_total_gold_value;

        /// <summary>
        /// Both references are set only by Open. AddItem and RemoveItem call the grid controller
        /// without a null check, so Open must run before any item is added.
        /// </summary>
        private InfiniteScroll _infinite_scroll;
        private GridItemControllerLimited _grid_item_controller_limited;
        /// <summary>
        /// Sum of sell prices of the chosen items. AddItem raises it, RemoveItem lowers it and
        /// ClearItem resets it to 0. It is shown with thousands separators through the "n0" format.
        /// </summary>
        private int _total_sell_gold;
        /// <summary>
        /// The fields are assigned before Init because Init runs ApplyFilter, which passes items to
        /// the grid controller.
        /// </summary>
        public void Open(InfiniteScroll infinite_scroll, GridItemControllerLimited grid_item_controller_limited)
        {
            _infinite_scroll = infinite_scroll;
            _grid_item_controller_limited = grid_item_controller_limited;
            this.gameObject.SetActive(true);
            _bottom_ui.SetActive(false);
            _right_ui.SetActive(true);
            Init();
        }

        private ExcelSheetData.item_grade_valueData _item_grade_sell_value_data;
        private ExcelSheetData.item_level_valueData _item_level_sell_value_data;
        private void Init()
        {
            _item_grade_sell_value_data = DataManager.instance.GetItemGradeValueData(0);
            _item_level_sell_value_data = DataManager.instance.GetItemLevelValueData(0);
            ClearItem();
            ApplyFilter();
        }

        /// <summary>
        /// Turns off the select mark on every icon of every group in the scroll view, inactive ones
        /// included. Does nothing until Open has supplied the scroll view.
        /// </summary>
        private void ClearSelectMark()
        {
            if (_infinite_scroll != null)
            {
                if (_infinite_scroll.itemList != null)
                {
                    foreach (var iter in _infinite_scroll.itemList)
                    {
                        GridGroupItem grid_group_item = iter.gameObject.GetComponent<GridGroupItem>();
                        for (int j = 0; j < grid_group_item.GetGridItem.Length; j++)
                        {
                            grid_group_item.GetGridItem[j].GetComponent<ItemIcon>().SelectMark(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each visible grid icon's mark from the grid controller's selected list, so the
        /// marks match the selection after adds and removes. Inactive groups and inactive icons are
        /// skipped. The selected list is fetched again for every group.
        /// </summary>
        private void RefreshSelectMark()
        {
            if (_infinite_scroll != null)
            {
                if (_infinite_scroll.itemList != null)
                {
                    foreach (var iter in _infinite_scroll.itemList)
                    {
                        List<UserData.ItemBase> temp = _grid_item_controller_limited.GetSelectItemList();
                        GridGroupItem grid_group_item = iter.gameObject.GetComponent<GridGroupItem>();
                        if (grid_group_item.gameObject.activeSelf)
                        {
                            for (int j = 0; j < grid_group_item.GetGridItem.Length; j++)
                            {
                                if (grid_group_item.GetGridItem[j].gameObject.activeSelf)
                                {
                                    if (temp.Contains(grid_group_item.GetGridItem[j].GetComponent<ItemIcon>().item))
                                    {
                                        grid_group_item.GetGridItem[j].GetComponent<ItemIcon>().SelectMark(true);
                                    }
                                    else
                                    {
                                        grid_group_item.GetGridItem[j].GetComponent<ItemIcon>().SelectMark(false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region FilterAndItem

        /// <summary>
        /// Rebuilds the selection from scratch: ClearItem empties it, then matching items are added
        /// in inventory order, equipment first, then pets, then consumables. Because AddItem stops
        /// at 20, later categories get no slots once earlier ones have filled the limit.
        /// </summary>
        public void ApplyFilter()
        {
            ClearItem();

            // The stored grade index is offset by one to get the highest grade allowed. Index 2
            // gives grade type value 3, and items whose grade compares less than or equal to that
            // pass.
            ExcelSheetData.ItemGradeType item_grade_type =
                (ExcelSheetData.ItemGradeType)(1 + ItemSellFilterData.Instance._data._filter_grade_index);
         

            // Category flag 0 covers the selected hero's weapons, armor and accessories.
            if (ItemSellFilterData.Instance._data._category_flag[0])
            {
                // 내 무기
                foreach (var iter in Hub.user._selected_hero._item_inventory)
                {
                    ExcelSheetData.Category category = iter.Value.GetItemCategory();
                    if (category == ExcelSheetData.Category.kInvenWeapon || category == ExcelSheetData.Category.kInvenArmor ||
                        category == ExcelSheetData.Category.kInvenAccessory)
                    {
                        if (iter.Value.is_lock == true) // - 고정은 제외한다.
                        {
                            continue;
                        }

                        if (iter.Value.IsEquip() == true) // - 착용은 제외한다.
                        {
                            continue;
                        }

                        if (iter.Value.GetItemGradeType() <= item_grade_type)
                        {
                            AddItem(iter.Value);
                        }
                    }
                }
            }
            // Flag 1 covers pet gear; only items whose category is the pet inventory category
            // pass.
            if (ItemSellFilterData.Instance._data._category_flag[1])
            {
                // 펫 장비
                foreach (var iter in Hub.user._selected_hero._pet_item_inventory)
                {
                    ExcelSheetData.Category category = iter.Value.GetItemCategory();
                    if (category == ExcelSheetData.Category.kInvenPet)
                    {
                        if (iter.Value.is_lock == true) // - 고정은 제외한다.
                        {
                            continue;
                        }

                        if (iter.Value.IsEquip() == true) // - 착용은 제외한다.
                        {
                            continue;
                        }

                        if (iter.Value.GetItemGradeType() <= item_grade_type)
                        {
                            AddItem(iter.Value);
                        }
                    }
                }
            }
            // Flag 2 covers consumables. There is no lock or equipped check here; instead an item
            // must have a positive sell price.
            if (ItemSellFilterData.Instance._data._category_flag[2])
            {
                // 소비 아이템
                foreach (var iter in Hub.user._selected_hero._consumable_item_inventory)
                {
                    // 판매 가능 품목
                    if (iter.Value.GetItemCategory() == ExcelSheetData.Category.kInvenUseitem)
                    {
                        if (iter.Value.GetItemGradeType() <= item_grade_type)
                        {
                            if (iter.Value.GetSellPrice() > 0) // 판매액이 있음 
                            {
                                AddItem(iter.Value);
                            }
                        }
                    }
                }
            }

            // Marks are refreshed once after all additions rather than once per item.
            RefreshSelectMark();
        }

        /// <summary>
        /// Resets the selection. Marks go off, the icon list is emptied, the grid controller's
        /// selection is cleared if the controller is set, icons are destroyed, and the total and
        /// message go back to zero. Called by Init, ApplyFilter, the clear button and RunClose.
        /// </summary>
        private void ClearItem()
        {
            ClearSelectMark();
            _select_item_icon.Clear();
            if (_grid_item_controller_limited != null)
            {
                _grid_item_controller_limited.SelectItemClear();
            }
            // Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
            // during this loop and every child is visited.
            for (int i = 0; i < _item_transform.childCount; ++i)
            {
                UnityEngine.Object.Destroy(_item_transform.GetChild(i).gameObject);
            }
            _total_sell_gold = 0;
            _item_sell_total_gold_value.text = _total_sell_gold.ToString("n0");
            UpdateMessage();
        }

        /// <summary>
        /// Shows the localized prompt with the number of chosen items out of 20; for example, 7
        /// chosen items give "(7/20)".
        /// </summary>
        private void UpdateMessage()
        {
            _item_sell_desc.text = string.Format("{0} ({1}/20)", Hub.GetLang(ExcelSheetData.GlobalText.kRightSellItemSelectMsg), 
                _select_item_icon.Count);
        }

        public bool IsOpened()
        {
            return this.gameObject.activeSelf;
        }

        /// <summary>
        /// True once 20 icons are chosen; AddItem uses it to ignore any further items.
        /// </summary>
        public bool IsFull()
        {
            if (_select_item_icon.Count >= MaxSelectCount)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds one item to the selection, branching by item kind. Each branch creates an icon
        /// under the panel with OnClickItem as its click handler, records the icon, tells the grid
        /// controller and adds the price to the total. Items that match no kind, and locked
        /// equipment or pet items, are skipped silently.
        /// </summary>
        private void AddItem(UserData.ItemBase item)
        {
            if (IsFull())
            {
                return;    
            }

            ExcelSheetData.itemData data = Hub.data_mgr.GetItemData(item.data_id);

            if (item.IsEquipTypeItem())
            {
                // The equipment and pet branches check the lock flag again, so locked items stay
                // out even when this is reached from outside ApplyFilter.
                UserData.EquipmentItem equip_item = item as UserData.EquipmentItem;
            
                // 잠김은 제외
                if (equip_item.is_lock == false)
                {
                    ItemIcon item_icon = ItemIcon.Create(_item_transform, item, OnClickItem);
                    _select_item_icon.Add(item_icon);
                    _grid_item_controller_limited.SelectItemList(item);

                    int sell_gold = equip_item.GetSellPrice();
                    _total_sell_gold += sell_gold;
                    _item_sell_total_gold_value.text = _total_sell_gold.ToString("n0");
                    UpdateMessage();
                }
            }
            else if (item.IsPetTypeItem())
            {
                UserData.PetItem pet_item = item as UserData.PetItem;

                // 잠김은 제외
                if (pet_item.is_lock == false)
                {
                    ItemIcon item_icon = ItemIcon.Create(_item_transform, item, OnClickItem);
                    _select_item_icon.Add(item_icon);
                    _grid_item_controller_limited.SelectItemList(item);

                    int sell_gold = pet_item.GetSellPrice();
                    _total_sell_gold += sell_gold;
                    _item_sell_total_gold_value.text = _total_sell_gold.ToString("n0");
                    UpdateMessage();
                }
            }
            else if (item.IsConsumableTypeItem())
            {
                // Consumables count by stack: a price of 50 with number 12 adds 600 gold.
                UserData.ConsumableItem consu_item = item as UserData.ConsumableItem;
                ItemIcon item_icon = ItemIcon.Create(_item_transform, item, OnClickItem);
                _select_item_icon.Add(item_icon);
                _grid_item_controller_limited.SelectItemList(item);

                int sell_gold = item.GetSellPrice();
                _total_sell_gold += sell_gold * consu_item.number;
                _item_sell_total_gold_value.text = _total_sell_gold.ToString("n0");
                UpdateMessage();
            }
        }

        /// <summary>
        /// Entry point for outside callers that hold an icon. Marks are refreshed after adding
        /// because the private overload does not refresh them.
        /// </summary>
        public void AddItem(ItemIcon item_icon)
        {
            this.AddItem(item_icon.item);
            RefreshSelectMark();
        }

        /// <summary>
        /// Finds the first chosen icon whose item_id and data_id both match and subtracts the same
        /// kind-based amount AddItem added. It then destroys that icon, drops it from the list,
        /// passes the item to the grid controller and refreshes the message and marks. If nothing
        /// matches, nothing changes.
        /// </summary>
        public void RemoveItem(ItemIcon item_icon)
        {
            for (int i = 0; i < _select_item_icon.Count; ++i)
            {
                if (_select_item_icon[i].item.item_id == item_icon.item.item_id && 
                    _select_item_icon[i].item.data_id == item_icon.item.data_id)
                {
                    ExcelSheetData.itemData data = Hub.data_mgr.GetItemData(item_icon.item.data_id);

                    if (item_icon.item.IsConsumableTypeItem())
                    {
                        UserData.ConsumableItem consu_item = item_icon.item as UserData.ConsumableItem;
                        int sell_gold = item_icon.item.GetSellPrice();
                        _total_sell_gold -= sell_gold * consu_item.number;
                    }
                    else if (item_icon.item.IsEquipTypeItem())
                    {
                        UserData.EquipmentItem equip_item = item_icon.item as UserData.EquipmentItem;
                        int sell_gold = equip_item.GetSellPrice();
                        _total_sell_gold -= sell_gold;
                    }
                    else if (item_icon.item.IsPetTypeItem())
                    {
                        UserData.PetItem pet_item = item_icon.item as UserData.PetItem;
                        int sell_gold = pet_item.GetSellPrice();
                        _total_sell_gold -= sell_gold;
                    }
                    _item_sell_total_gold_value.text = _total_sell_gold.ToString("n0");
                    UnityEngine.Object.Destroy(_select_item_icon[i].gameObject);
                    _select_item_icon.RemoveAt(i);
                    _grid_item_controller_limited.SelectItemList(item_icon.item);

                    UpdateMessage();
                    RefreshSelectMark();
                    // Stops after the first match, so only one icon is removed even when
                    // duplicates exist.
                    break;
                }
            }
        }

        /// <summary>
        /// Matches by both item_id and data_id, the same test RemoveItem uses.
        /// </summary>
        public bool IsContainsItem(ItemIcon item_icon)
        {
            for (int i = 0; i < _select_item_icon.Count; ++i)
            {
                if (_select_item_icon[i].item.item_id == item_icon.item.item_id &&
                    _select_item_icon[i].item.data_id == item_icon.item.data_id)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion //#FilterAndItem

        /// <summary>
        /// Click handler given to each chosen icon, so tapping an icon in the panel takes it back
        /// out of the selection.
        /// </summary>
        private void OnClickItem(ItemIcon item_icon)
        {
            RemoveItem(item_icon);
        }

        /// <summary>
        /// Opens the sell confirmation with the current icon list, but only when at least one item
        /// is chosen.
        /// </summary>
        public void OnClickSell()
        {
            if (_select_item_icon.Count > 0)
            {
                CheckSellPopup.OpenSellItemMultiple(_select_item_icon, null);
            }
        }

        public void OnClickClear()
        {
            ClearItem();
        }

        public void OnClickSellOption()
        {
            // Opens the filter popup with this panel passed in.
            ItemSellFilterPopup.Open(this);
        }

        private List<ItemIcon> _select_item_icon = new List<ItemIcon>();
        /// <summary>
        /// Selection limit checked by IsFull; the message text writes the same 20 as a literal.
        /// </summary>
        const int MaxSelectCount = 20;

        public void OnClickClose()
        {
            RunClose();
        }

        /// <summary>
        /// Clears the selection before hiding, so no icons, marks or total carry over to the next
        /// Open.
        /// </summary>
        private void RunClose()
        {
            ClearItem();
            this.gameObject.SetActive(false);
            _bottom_ui.SetActive(true);
            _right_ui.SetActive(false);
        }
    }


}
