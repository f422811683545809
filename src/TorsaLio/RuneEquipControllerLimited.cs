/*
 * Lists runes for equipping in one InfiniteScroll, with a fixed row count and one highlighted
 * rune. OnPostSetupItems hooks OnUpdateItem into the scroll and sizes the content from _max. Each
 * visible row is refilled by RuneList.UpdateRuneEquipInfo using the item type saved by
 * SaveItemType. Its mark is then set from a comparison with the stored rune ID. Clicks are relayed
 * to the delegate from EventSetting.
 */
using TorsaLio;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio {
    [RequireComponent(typeof(InfiniteScroll))]
    public class RuneEquipControllerLimited : UIBehaviour, IInfiniteScrollSetup {
        public delegate void OnClickEvent(RuneList rune_list);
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
        /// Holds the enum's default value until SaveItemType runs, and is read on every row
        /// refresh.
        /// </summary>
        ExcelSheetData.ItemType _item_type;

        public void OnPostSetupItems() {
            var infiniteScroll = GetComponent<InfiniteScroll>();
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

            RectTransform parentRectTransform = GetComponent<RectTransform>();
            Vector2 parentSize = parentRectTransform.sizeDelta;
            if (GetComponentInParent<ScrollRect>().horizontal) {
                // Uses _max at this moment, e.g. itemScale 100 × 30 = 3000.
                parentSize.x = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
            if (GetComponentInParent<ScrollRect>().vertical) {
                parentSize.y = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
        }

        public void OnUpdateItem(int itemCount, GameObject obj) {
            // Row indices outside 0 to _max-1 are hidden instead of filled.
            if (itemCount < 0 || itemCount >= _max) {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(true);
            RuneList rune_list = obj.GetComponentInChildren<RuneList>();
            rune_list.UpdateRuneEquipInfo(itemCount, _item_type, OnBtnEvent);
            // The mark is explicitly set on or off every time, so a recycled row does not keep the
            // mark from the rune it showed before. A row is marked when its GetRuneID equals
            // _select_runeitemicon.
            if(_select_runeitemicon == rune_list.GetRuneID()) {
                rune_list.SelectMark(true);
            } else {
                rune_list.SelectMark(false);
            }
        }

        public void EventSetting(OnClickEvent click_delegate) {
            _click_delegate = click_delegate;
        }

        public void OnBtnEvent(RuneList icon) {
            if (_click_delegate != null) {
                _click_delegate(icon);
            }
        }

        /// <summary>
        /// Affects only rows refreshed after this call.
        /// </summary>
        public void SaveItemType(ExcelSheetData.ItemType item_type) {
            _item_type = item_type;
        }
    }
}
