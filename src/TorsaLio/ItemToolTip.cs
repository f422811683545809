/*
 * Turns a press held on an item icon into a detail tooltip. Pressing starts a coroutine that waits
 * 0.3 seconds, and releasing clears the flag and stops that coroutine, so only a long press opens
 * the popup. Init must supply the icon first; until then both pointer handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ExcelSheetData;

namespace TorsaLio
{

    public class ItemToolTip : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
    {
        private bool _is_pointer_down = false;   // - 점을 찍은 상황인가.
        private ItemIcon _item_icon = null;
        private Transform _owner_icon;

        public void Init(ItemIcon item_icon, Transform owner_icon)
        {
            _item_icon = item_icon;
            _owner_icon = owner_icon;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (_item_icon != null)
            {
                _is_pointer_down = true;
                // Started by name so OnPointerUp can stop this same coroutine by name.
                StartCoroutine("CheckToolTip");
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (_item_icon != null)
            {
                _is_pointer_down = false;
                StopCoroutine("CheckToolTip");
            }
        }

        IEnumerator CheckToolTip()
        {
            yield return new WaitForSeconds(0.3f);

            if (_is_pointer_down == true)
            {
                // Only equipment, pet and consumable items open the popup. The icon's lock action,
                // if set, is passed on so the popup can lock or unlock the item.
                if (_item_icon.item.IsEquipTypeItem() || _item_icon.item.IsPetTypeItem() || _item_icon.item.IsConsumableTypeItem())
                {
                    ItemDetailInfoAllPopup popup = ItemDetailInfoAllPopup.OpenTooltip(_item_icon, _owner_icon);

                    // - 장비 잠금/ 해제 이벤트 맵핑해준다.
                    if (_item_icon._item_lock_action != null)
                    {
                        popup.SetItemLockAction(_item_icon._item_lock_action);
                    }
                }
            }
        }
    }


}
