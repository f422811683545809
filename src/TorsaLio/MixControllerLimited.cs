/*
 * Lists mix entries in one InfiniteScroll with a fixed row count and a single highlighted entry.
 * OnPostSetupItems subscribes OnUpdateItem and sizes the content from _max. Each visible row is
 * refilled by MixList.UpdateItemMixInfo using the stored item-type filter, then marked if its item
 * ID matches the saved one. ItemTypeFilter and SaveItemInfo only change fields, so their effect
 * shows as rows are next refreshed. Clicks are relayed to the EventSetting delegate.
 */
using TorsaLio;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio {
    [RequireComponent(typeof(InfiniteScroll))]
    public class MixControllerLimited : UIBehaviour, IInfiniteScrollSetup {
        public delegate void OnClickEvent(MixList mix_list);
        OnClickEvent _click_delegate = null;

        [SerializeField]
        [Range(1, 999)]
        private int _max = 30;
        public int max {
            get { return _max; }
            set { _max = value; }
        }

        int _select_runeitemicon = 0;
        /// <summary>
        /// Left at the enum's default value until ItemTypeFilter is called.
        /// </summary>
        ExcelSheetData.ItemType _select_itemtype_filter;

        public void OnPostSetupItems() {
            var infiniteScroll = GetComponent<InfiniteScroll>();
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

            RectTransform parentRectTransform = GetComponent<RectTransform>();
            Vector2 parentSize = parentRectTransform.sizeDelta;
            if (GetComponentInParent<ScrollRect>().horizontal) {
                // Uses _max as it stands here, e.g. itemScale 110 × 30 = 3300.
                parentSize.x = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
            if (GetComponentInParent<ScrollRect>().vertical) {
                parentSize.y = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
        }

        public void OnUpdateItem(int itemCount, GameObject obj) {
            // Indices outside 0 to _max-1 come from recycled rows past the end and are hidden.
            if (itemCount < 0 || itemCount >= _max) {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(true);
            MixList mix_list = obj.GetComponentInChildren<MixList>();
            mix_list.UpdateItemMixInfo(itemCount, _select_itemtype_filter, OnBtnEvent);
            // The mark is set or cleared on every refresh, because a recycled row may still carry
            // the previous entry's mark. With a saved ID of 5, only the row reporting GetItemID 5
            // is marked.
            if (_select_runeitemicon == mix_list.GetItemID()) {
                mix_list.SelectMark(true);
            } else {
                mix_list.SelectMark(false);
            }
        }

        public void ItemTypeFilter(ExcelSheetData.ItemType item_type) {
            _select_itemtype_filter = item_type;
        }

        public void EventSetting(OnClickEvent click_delegate) {
            _click_delegate = click_delegate;
        }

        public void OnBtnEvent(MixList icon) {
            if (_click_delegate != null) {
                _click_delegate(icon);
            }
        }

        /// <summary>
        /// With no argument or null, the saved ID becomes 0, so the mark stays off unless a row's
        /// GetItemID returns 0.
        /// </summary>
        public void SaveItemInfo(MixList icon = null) {
            if(icon != null) {
                _select_runeitemicon = icon.GetItemID();
                return;
            }
            _select_runeitemicon = 0;
        }
    }
}
