/*
 * Shows a caller-supplied list of orb carving materials in one InfiniteScroll. SetMaterialItemList
 * stores the list and takes its count as the row limit. OnPostSetupItems subscribes OnUpdateItem
 * and sizes the content from that limit, so the list should come first. Each visible row gets its
 * index plus the full list from OrbCarvingMaterialListItem.UpdateItem. Row clicks arrive as
 * ConsumableItem and go to the EventSetting delegate.
 */
using TorsaLio.UserData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio {
    [RequireComponent(typeof(InfiniteScroll))]
    public class OrbCarvingMaterialControllerLimited : UIBehaviour, IInfiniteScrollSetup {
        public delegate void OnClickEvent(ConsumableItem consumable_item);
        OnClickEvent _carving_delegate = null;

        [SerializeField]
        [Range(1, 999)]
        private int _max = 30;

        List<ItemBase> _material_bases;


        public void OnPostSetupItems() {
            var infiniteScroll = GetComponent<InfiniteScroll>();
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

            RectTransform parentRectTransform = GetComponent<RectTransform>();
            Vector2 parentSize = parentRectTransform.sizeDelta;
            if (GetComponentInParent<ScrollRect>().horizontal) {
                // Content length is itemScale × _max as of this call, e.g. 70 × 8 materials = 560.
                parentSize.x = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
            if (GetComponentInParent<ScrollRect>().vertical) {
                parentSize.y = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
        }

        public void OnUpdateItem(int itemCount, GameObject obj) {
            // Keeps row indices within the list: with 8 materials, index 8 and above are hidden.
            if (itemCount < 0 || itemCount >= _max) {
                obj.SetActive(false);
                return;
            }

            obj.SetActive(true);
            OrbCarvingMaterialListItem item_carving = obj.GetComponentInChildren<OrbCarvingMaterialListItem>();
            item_carving.UpdateItem(itemCount, _material_bases, OnBtnEvent);
        }

        /// <summary>
        /// The list is kept by reference. An empty list sets _max to 0, which hides every row and
        /// gives zero-length content if set before setup.
        /// </summary>
        public void SetMaterialItemList(List<ItemBase> list) {
            _material_bases = list;
            _max = list.Count;
        }

        public void EventSetting(OnClickEvent carving_delegate) {
            _carving_delegate = carving_delegate;
        }

        public void OnBtnEvent(ConsumableItem consumable_item) {
            if (_carving_delegate != null) {
                _carving_delegate(consumable_item);
            }
        }
    }
}
