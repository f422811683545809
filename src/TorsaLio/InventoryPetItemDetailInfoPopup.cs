/*
 * Declares the inventory servant detail popup with ServantDetailInfo panels on each side, its
 * bundle location, icon, lock item, and equip, upgrade and lock callbacks.
 */
using TorsaLio.UserData;
using System;
using UnityEngine;
namespace TorsaLio
{
	public class InventoryPetItemDetailInfoPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_inventory_servant_item_detail_info";
		[SerializeField]
		private ServantDetailInfo _left_servant_item;
		[SerializeField]
		private ServantDetailInfo _right_servant_item;
		private ItemIcon _item_icon;
		private UserData.ItemBase _select_lock_item;
		private Action<ItemIcon> _equip_event;
		private Action<ItemIcon> _item_upgrade_event;
		private Action<ItemIcon> _item_lock_event;
	}
}
