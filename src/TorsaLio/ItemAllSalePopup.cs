/*
 * Declares the sell-all popup loaded from the town bundle. It holds title, description and
 * total-gold texts, a transform for item icons, the hero, and whether equipment or servants are
 * listed. It also keeps the shown icons, the selected icons and an escape-close flag.
 */
using TorsaLio.GameServer;
using TorsaLio.UserData;
using Hero = TorsaLio.UserData.Hero;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace TorsaLio
{
	public class ItemAllSalePopup : MonoBehaviour
	{
		public enum InvenType
		{
			kEquipment,
			kServant
		}
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_check_sell_item_set";
		[SerializeField]
		private Text _item_sale_title;
		[SerializeField]
		private Text _item_sale_desc;
		[SerializeField]
		private Text _item_sale_total_gold;
		[SerializeField]
		private Text _item_sale_total_gold_value;
		[SerializeField]
		private Transform _item_transform;
		private bool _is_escape_close_apply
		{
			get;
			set;
		}
		private Hero _hero;
		private ItemAllSalePopup.InvenType _inven_type;
		private List<ItemIcon> _item_icons = new List<ItemIcon>();
		private List<ItemIcon> _select_item_icon = new List<ItemIcon>();
	}
}
