/*
 * Fills one row of an orb carving material list from a consumable item and passes the row's
 * carving click on to a caller-supplied delegate. UpdateItem must run before OnClickCarving,
 * because it stores the delegate and creates the icon whose item the click hands back. Calling
 * UpdateItem again replaces both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TorsaLio;
using TorsaLio.UserData;

namespace TorsaLio
{
	public class OrbCarvingMaterialListItem : MonoBehaviour
	{
		public delegate void OnClickEvent(ConsumableItem consumable_item);

		/// <summary>
		/// Set by UpdateItem and invoked by OnClickCarving.
		/// </summary>
		OnClickEvent _carving_delegate = null;
		[SerializeField] Transform _icon_transform;
		[SerializeField] Text _item_name;     // 아이템 이름
		[SerializeField] Text _item_desc;    // 아이템 설명
		[SerializeField] GameObject _enchant_button;  //마법부여하기 버튼
		[SerializeField] GameObject _extract_button;  //정수추출하기 버튼

		ItemIcon _item_icon = null;

		void Start()
		{
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		/// <summary>
		/// count indexes material_bases, and the entry is cast with as, so a non-consumable entry
		/// yields null. Any previous icon is destroyed first, so repeated updates keep one icon
		/// under _icon_transform.
		/// </summary>
		public void UpdateItem(int count, List<ItemBase> material_bases, OnClickEvent carving_delegate)
		{
			_carving_delegate = carving_delegate;
			ConsumableItem item = material_bases[count] as ConsumableItem;

			if (_item_icon != null)
				Destroy(_item_icon.gameObject);
			
			// 아이템 생성
			_item_icon = ItemIcon.Create(_icon_transform, item, null, false, true, false);

			// Only the first option ID in the item's data drives the description. For example,
			// option text "X" at level 3 becomes "X (Lv.3)", and the level also picks the text
			// color.
			ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(item.data_id);
			int orb_option_level = Hub.data_mgr.GetOptionListLevel(item_data.OptionID[0]);
			string orb_option_text = Hub.data_mgr.GetOptionListText(item_data.OptionID[0]);
			string str_option = string.Format("{0} (Lv.{1})", orb_option_text, orb_option_level);

			_item_name.text = item.GetName();
			_item_desc.text = str_option;
			_item_desc.color = Hub.color_preset.GetOrbOptionLevelColor(orb_option_level);

			// A positive item_id shows the enchant button. Zero or a negative value shows the
			// extract button instead, so exactly one of the two is active.
			if (item.item_id > 0)
			{
				_enchant_button.SetActive(true);
				_extract_button.SetActive(false);
			}
			else {
				_enchant_button.SetActive(false);
				_extract_button.SetActive(true);
			}
		}

		public void OnClickCarving()
		{
			_carving_delegate(_item_icon.item as ConsumableItem);
		}
	}
}
