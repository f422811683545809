/*
 * Declares the inventory equipment detail popup: its bundle location, left and right equipment
 * panels, the selected icon and lock item, and equip, upgrade and lock callbacks.
 */
using System;
using UnityEngine;
namespace TorsaLio
{
	public class InventoryItemDetailInfoPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_inventory_item_detail_info";
		[SerializeField]
		private ItemDetailInfo _left_equipment_item;
		[SerializeField]
		private ItemDetailInfo _right_equipment_item;
		private ItemIcon _item_icon;
		private UserData.ItemBase _select_lock_item;
		private Action<ItemIcon> _equip_event;
		private Action<ItemIcon> _item_upgrade_event;
		private Action<ItemIcon> _item_lock_event;
	}
}
