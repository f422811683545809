/*
 * Declares the consumable-item detail popup's bundle location, its right-side info panel and an
 * item icon field.
 */
using TorsaLio.UserData;
using UnityEngine;
namespace TorsaLio
{
	public class InventoryConsumableItemDetailInfoPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_inventory_consumable_item_detail_info";
		[SerializeField]
		private ConsumableItemDetailInfo _right_consumable_item;
		private ItemIcon _item_icon;
	}
}
