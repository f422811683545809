/*
 * Declares the item detail popup with left and right panels for equipment, servant and consumable
 * items. It also holds the icon, the item awaiting a lock change, a lock callback and a flag that
 * ignores lock events.
 */
using TorsaLio.GameServer;
using System;
using UnityEngine;
namespace TorsaLio
{
	public class ItemDetailInfoPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_item_detail_info";
		[SerializeField]
		private ItemDetailInfo _left_equipment_item;
		[SerializeField]
		private ServantDetailInfo _left_servant_item;
		[SerializeField]
		private ConsumableItemDetailInfo _left_consumable_item;
		[SerializeField]
		private ItemDetailInfo _right_equipment_item;
		[SerializeField]
		private ServantDetailInfo _right_servant_item;
		[SerializeField]
		private ConsumableItemDetailInfo _right_consumable_item;
		private ItemIcon _item_icon;
		private UserData.ItemBase _select_lock_item;
		private Action<ItemIcon> _item_lock_action;
		private bool _not_use_lock_event;
	}
}
