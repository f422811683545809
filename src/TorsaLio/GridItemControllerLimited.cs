/*
 * Drives an InfiniteScroll whose recycled rows each hold several GridItem cells, mapping row and
 * column to a flat index into the item list, capped by _max. OnPostSetupItems must run first: it
 * hooks OnUpdateItem and sizes the content from the row count. When a row comes into use,
 * OnUpdateItem fills its cells through ApplyItemIcon from the stored settings and the selection
 * and lock lists. Each setter stores its value and pushes it to the cells now on screen, so
 * visible and later-filled cells agree. The selection and lock lists live here and are returned by
 * reference.
 */
using System;
using System.Collections.Generic;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio {
    // 인벤토리 그리드: 한줄(GridGroupItem)에 여러칸(GridItem)
    [RequireComponent(typeof(InfiniteScroll))]
    public class GridItemControllerLimited : UIBehaviour, IInfiniteScrollSetup {
        /// <summary>
        /// _max caps the number of cells regardless of list length; the row count and content size
        /// come from it, so cells past the list end are hidden but still take up space.
        /// </summary>
        [SerializeField]
        [Range(1, 999)]
        private int _max = 30;

        List<ItemBase> _item_bases = new List<ItemBase>();
        List<ItemBase> _select_item_list = new List<ItemBase>();
        List<ItemBase> _lock_item_list = new List<ItemBase>();

        GridItem.DelegateOnClickItem _click_delegate = null;
        Action<ItemIcon> _item_lock_action = null;
        bool _use_tooltip = true;
        bool _active_new_thumbnail = true;
        ItemIconGuideType _guide_mark_type = ItemIconGuideType.None;

        // 한줄의 칸 수
        int GetColumnCount() {
            // Reads the column count from the first row's cells; before any row exists, or if that
            // row has no cells, it falls back to 1.
            var infiniteScroll = GetComponent<InfiniteScroll>();
            if (infiniteScroll.itemList.Count > 0) {
                GridGroupItem group = infiniteScroll.itemList.First.Value.GetComponent<GridGroupItem>();
                if (group != null && group.GetGridItem.Length > 0)
                    return group.GetGridItem.Length;
            }
            return 1;
        }

        int GetRowCount() {
            int column = GetColumnCount();
            // Ceiling division: with _max 30 and 4 columns, (30 + 3) / 4 = 8 rows, and the last
            // row holds 2 cells.
            return (_max + column - 1) / column;
        }

        public void OnPostSetupItems() {
            var infiniteScroll = GetComponent<InfiniteScroll>();
            // AddListener appends, so each call registers OnUpdateItem one more time.
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

            RectTransform parentRectTransform = GetComponent<RectTransform>();
            Vector2 parentSize = parentRectTransform.sizeDelta;
            // Along each enabled scroll axis the content length is itemScale times the row count,
            // for example 8 rows at itemScale 100 give 800; the other axis keeps its size.
            if (GetComponentInParent<ScrollRect>().horizontal) {
                parentSize.x = infiniteScroll.itemScale * GetRowCount();
                parentRectTransform.sizeDelta = parentSize;
            }
            if (GetComponentInParent<ScrollRect>().vertical) {
                parentSize.y = infiniteScroll.itemScale * GetRowCount();
                parentRectTransform.sizeDelta = parentSize;
            }
        }

        public void OnUpdateItem(int itemCount, GameObject obj) {
            // itemCount is the row number here, not a count; rows outside 0 to rowCount - 1 are
            // hidden instead of filled.
            if (itemCount < 0 || itemCount >= GetRowCount()) {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(true);

            GridGroupItem group = obj.GetComponent<GridGroupItem>();
            for (int i = 0; i < group.GetGridItem.Length; i++) {
                // Flat index is row times columns plus column, so row 2 with 4 columns covers
                // indices 8 to 11.
                int index = itemCount * group.GetGridItem.Length + i;
                GridItem grid_item = group.GetGridItem[i];
                // Cells past _max or past the end of the list are hidden, which leaves the last
                // row partly filled.
                if (index >= _max || index >= _item_bases.Count) {
                    grid_item.gameObject.SetActive(false);
                    continue;
                }

                grid_item.gameObject.SetActive(true);
                // Rebinds the recycled cell to its new index and the current click handler before
                // its icon is redrawn.
                grid_item.Setting(index, _click_delegate);
                ApplyItemIcon(grid_item.GetComponent<ItemIcon>(), _item_bases[index]);
            }
        }

        void ApplyItemIcon(ItemIcon item_icon, ItemBase item) {
            // Init clears the selection and lock marks, so the list lookups below must come after
            // it.
            item_icon.Init(item, false, true, _use_tooltip);
            item_icon._item_lock_action = _item_lock_action;
            item_icon.SetGuideMarkType(_guide_mark_type);
            item_icon.SetActiveNewThumbnail(_active_new_thumbnail);
            item_icon.SelectMark(_select_item_list.Contains(item));
            item_icon.SetColliderLock(_lock_item_list.Contains(item));
        }

        // 지금 보이는 칸들
        void ForEachShownItem(Action<GridItem> action) {
            // Inactive rows and hidden cells are skipped, so changes reach only what is on screen;
            // other cells pick up the stored values in OnUpdateItem.
            foreach (RectTransform row in GetComponent<InfiniteScroll>().itemList) {
                if (row.gameObject.activeSelf == false)
                    continue;
                GridGroupItem group = row.GetComponent<GridGroupItem>();
                for (int i = 0; i < group.GetGridItem.Length; i++) {
                    if (group.GetGridItem[i].gameObject.activeSelf)
                        action(group.GetGridItem[i]);
                }
            }
        }

        // 선택/잠금 목록을 지금 보이는 칸에 다시 표시한다.
        public void RefreshShownMarks() {
            // The selection and lock methods only change the lists, so call this afterwards to
            // redraw the marks on visible cells.
            ForEachShownItem(grid_item => {
                ItemIcon item_icon = grid_item.GetComponent<ItemIcon>();
                item_icon.SelectMark(_select_item_list.Contains(item_icon.item));
                item_icon.SetColliderLock(_lock_item_list.Contains(item_icon.item));
            });
        }

        /// <summary>
        /// This only stores the value; the content size is set only in OnPostSetupItems, while row
        /// hiding reads _max again on every row update.
        /// </summary>
        public void SetGridItemMax(int max) {
            _max = max;
        }

        public void SetGridItemBaseList(List<ItemBase> item_bases) {
            // Keeps the caller's list reference, so later changes to that list show up on the next
            // row update.
            _item_bases = item_bases;
        }

        public void SetUseTooltip(bool use_tooltip) {
            _use_tooltip = use_tooltip;
        }

        public void SetGuideMarkType(ItemIconGuideType guide_mark_type) {
            _guide_mark_type = guide_mark_type;
            ForEachShownItem(grid_item => grid_item.GetComponent<ItemIcon>().SetGuideMarkType(_guide_mark_type));
        }

        public void SetOnClickItemCallback(GridItem.DelegateOnClickItem click_delegate) {
            _click_delegate = click_delegate;
            // Rebinds the visible cells with their current index so the new handler works without
            // scrolling.
            ForEachShownItem(grid_item => grid_item.Setting(grid_item.index, _click_delegate));
        }

        public void SetItemLockAction(Action<ItemIcon> item_lock_action) {
            _item_lock_action = item_lock_action;
            // Assigns the action straight to each visible icon, as ApplyItemIcon does for newly
            // filled cells.
            ForEachShownItem(grid_item => grid_item.GetComponent<ItemIcon>()._item_lock_action = _item_lock_action);
        }

        public void SetActiveNewThumbnail(bool is_active) {
            _active_new_thumbnail = is_active;
            ForEachShownItem(grid_item => grid_item.GetComponent<ItemIcon>().SetActiveNewThumbnail(_active_new_thumbnail));
        }

        // 선택 목록: 있으면 빼고 없으면 넣는다.
        public void SelectItemList(ItemBase item) {
            // Unlike SelectItem, which only adds, this toggles; neither method redraws marks.
            if (_select_item_list.Contains(item))
                _select_item_list.Remove(item);
            else
                _select_item_list.Add(item);
        }

        public void SelectItem(ItemBase item) {
            if (_select_item_list.Contains(item) == false)
                _select_item_list.Add(item);
        }

        public void SelectItemClear() {
            _select_item_list.Clear();
        }

        /// <summary>
        /// Returns the live list, so callers that change it change the selection directly.
        /// </summary>
        public List<ItemBase> GetSelectItemList() {
            return _select_item_list;
        }

        /// <summary>
        /// Lock entries are only added, never removed singly; LockItemClear empties the list.
        /// </summary>
        public void LockItemList(ItemBase item) {
            if (_lock_item_list.Contains(item) == false)
                _lock_item_list.Add(item);
        }

        public void LockItemClear() {
            _lock_item_list.Clear();
        }

        public List<ItemBase> GetLockItemList() {
            return _lock_item_list;
        }
    }
}
