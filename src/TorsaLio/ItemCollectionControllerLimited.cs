/*
 * Shows a caller-supplied list of ItemBase entries in one InfiniteScroll. SetItemList stores the
 * list and makes its count the row limit. OnPostSetupItems then subscribes OnUpdateItem and sizes
 * the content to that limit, so the list should be set first. Each visible row gets its index and
 * the whole list from ItemCollectionListItem.UpdateItem. Clicks are relayed to the delegate from
 * EventSetting.
 */
using TorsaLio.UserData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio {
    [RequireComponent(typeof(InfiniteScroll))]
    public class ItemCollectionControllerLimited : UIBehaviour, IInfiniteScrollSetup {
        public delegate void OnClickEvent(ItemBase item);
        OnClickEvent _collection_delegate = null;

        [SerializeField]
        [Range(1, 999)]
        private int _max = 30;

        List<ItemBase> _item_bases;


        public void OnPostSetupItems() {
            var infiniteScroll = GetComponent<InfiniteScroll>();
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

            RectTransform parentRectTransform = GetComponent<RectTransform>();
            Vector2 parentSize = parentRectTransform.sizeDelta;
            if (GetComponentInParent<ScrollRect>().horizontal) {
                // Uses _max as it is when called: e.g. itemScale 80 with a 12-item list gives 960.
                // If SetItemList runs later, the content is not resized here.
                parentSize.x = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
            if (GetComponentInParent<ScrollRect>().vertical) {
                parentSize.y = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
        }

        public void OnUpdateItem(int itemCount, GameObject obj) {
            // Indices at or past the list count are hidden, so no row reads past the end of
            // _item_bases.
            if (itemCount < 0 || itemCount >= _max) {
                obj.SetActive(false);
                return;
            }

            obj.SetActive(true);
            ItemCollectionListItem item_collection = obj.GetComponentInChildren<ItemCollectionListItem>();
            item_collection.UpdateItem(itemCount, _item_bases, OnBtnEvent);
        }

        /// <summary>
        /// The list is stored by reference, not copied. An empty list makes _max 0, which leaves
        /// zero-length content and hides every row; [Range] only limits the inspector, not this
        /// setter.
        /// </summary>
        public void SetItemList(List<ItemBase> list) {
            _item_bases = list;
            _max = list.Count;
        }

        public void EventSetting(OnClickEvent collection_delegate) {
            _collection_delegate = collection_delegate;
        }

        public void OnBtnEvent(ItemBase item) {
            if(_collection_delegate != null) {
                _collection_delegate(item);
            }
        }
    }
}
