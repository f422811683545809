/*
 * Lists set-item icons in one InfiniteScroll with a fixed row count and one selected icon.
 * OnPostSetupItems subscribes OnUpdateItem and sizes the content from _max. Each visible row is
 * refilled by SetItemIcon.UpdateSetItem with its index and the click callback. Its selection mark
 * is then set by comparing item IDs with the one saved by SaveItemInfo. Clicks reach the delegate
 * given to EventSetting.
 */
using TorsaLio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio {
    [RequireComponent(typeof(InfiniteScroll))]
    public class SetItemControllerLimited : UIBehaviour, IInfiniteScrollSetup {
        public delegate void OnClickEvent(SetItemIcon item_icon);
        OnClickEvent _click_delegate = null;

        [SerializeField]
        [Range(1, 999)]
        private int _max = 30;
        public int max {
            get { return _max; }
            set { _max = value; }
        }

        int _select_setitemicon = 0;

        public void OnPostSetupItems() {
            var infiniteScroll = GetComponent<InfiniteScroll>();
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

            RectTransform parentRectTransform = GetComponent<RectTransform>();
            Vector2 parentSize = parentRectTransform.sizeDelta;
            if (GetComponentInParent<ScrollRect>().horizontal) {
                // Length is itemScale times _max as of this call, e.g. 100 × 30 = 3000. Both sides
                // are set when the ScrollRect scrolls both ways.
                parentSize.x = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
            if (GetComponentInParent<ScrollRect>().vertical) {
                parentSize.y = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
        }

        public void OnUpdateItem(int itemCount, GameObject obj) {
            // Indices past the last row, or negative, are hidden. With _max 30, index 30 is
            // hidden.
            if (itemCount < 0 || itemCount >= _max) {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(true);
            SetItemIcon setitem_icon = obj.GetComponentInChildren<SetItemIcon>();
            setitem_icon.UpdateSetItem(itemCount, OnBtnEvent);
            // The mark is set on or off each refresh, so a recycled icon never keeps the previous
            // item's mark. The ID is read after UpdateSetItem, so it belongs to the item just
            // loaded.
            if (_select_setitemicon == setitem_icon.getitemdata.ID) {
                setitem_icon.SelectMark(true, false);
            } else {
                setitem_icon.SelectMark(false, false);
            }
        }

        public void EventSetting(OnClickEvent click_delegate) {
            _click_delegate = click_delegate;
        }

        public void OnBtnEvent(SetItemIcon icon) {
            if (_click_delegate != null) {
                _click_delegate(icon);
            }
        }

        /// <summary>
        /// Requires a non-null icon with item data. The new mark shows only as rows are next
        /// refreshed.
        /// </summary>
        public void SaveItemInfo(SetItemIcon icon) {
            _select_setitemicon = icon.getitemdata.ID;
        }
    }
}
