/*
 * Runs the set option change screen on top of the smithing base. A tab picks equipment or pets,
 * and the grid lists only items that pass IsSetOptionChangeTarget. Selecting an item shows its
 * current set option. Confirming sends an assign request for a pet without a set option, or a
 * transform request otherwise. The server reply is handled in ProcessReceivedMessage, which shows
 * the result popup, rebuilds the list and reselects the changed item.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 연금 세트 옵션 변경: 장비/펫의 세트 옵션을 다른 옵션으로 바꾼다 (세트 옵션이 없는 펫은 새로 부여).
	public class AlchemySetOptionChangeScene : SmithSceneBase
	{
		[Header("Left Frame")]
		[SerializeField] private Text _set_option_name_text;
		[SerializeField] private Text _set_option_desc_text;

		[Header("Tab")]
		[SerializeField] private GameObject[] _tab_objs;

		private bool _is_pet_tab;
		private ItemBase _select_item;

		public override void SmithSetting()
		{
			base.SmithSetting();
			// The screen opens on the equipment tab, which also fills the grid.
			ChangeTab(false);
		}

		// 변경할 수 있는지 (잠금/착용 제외)
		public static bool IsSetOptionChangeTarget(ItemBase item)
		{
			if (item.IsEquipTypeItem())
			{
				EquipmentItem equipment_item = item as EquipmentItem;
				return equipment_item.IsCanAlchemySetOptionChange() && equipment_item.is_lock == false && equipment_item.IsEquip() == false;
			}
			PetItem pet_item = item as PetItem;
			// Anything that is neither equipment nor a pet fails the null check and is left out of
			// the grid.
			return pet_item != null && pet_item.IsCanAlchemySetOptionChange() && pet_item.is_lock == false && pet_item.IsEquip() == false;
		}

		/// <summary>
		/// Assumes the item is equipment or a pet. A value of zero or less means the item has no
		/// set option.
		/// </summary>
		public static int GetSetOptionID(ItemBase item)
		{
			return item.IsEquipTypeItem() ? (item as EquipmentItem).set_option_id : (item as PetItem).set_option_id;
		}

		public void OnClickEquipmentTab()
		{
			ChangeTab(false);
		}

		public void OnClickPetTab()
		{
			ChangeTab(true);
		}

		private void ChangeTab(bool is_pet_tab)
		{
			_is_pet_tab = is_pet_tab;
			for (int i = 0; i < _tab_objs.Length; i++)
				_tab_objs[i].SetActive(i == (is_pet_tab ? 1 : 0));

			// The list is rebuilt from the hero's items, sorted with the current sort settings.
			// The selection is then cleared, since the old item may not appear in the new list.
			_item_bases.Clear();
			if (is_pet_tab)
				AddItems(_item_bases, _hero.PetItemSort(_sorting_order, _sorting_type), IsSetOptionChangeTarget);
			else
				AddItems(_item_bases, _hero.ItemSort(_sorting_order, _sorting_type, true), IsSetOptionChangeTarget);
			SetGridItemList(ItemIconGuideType.None, OnClickGridItem);

			SetSelectItem(null);
		}

		private void SetSelectItem(ItemBase item)
		{
			_select_item = item;
			SetTargetIcon(item, OnClickSelectItem);
			SelectGridItems(item);

			// With nothing selected, the guide text is shown and the run button is locked.
			_select_guide_text.gameObject.SetActive(item == null);
			_under_btn_lock.SetActive(item == null);

			if (item == null)
			{
				_set_option_name_text.text = "";
				_set_option_desc_text.text = "";
				return;
			}

			int set_option_id = GetSetOptionID(item);
			ExcelSheetData.item_set_optionData set_option_data = set_option_id > 0 ? Hub.data_mgr.GetItemSetOptionData(set_option_id) : null;
			_set_option_name_text.text = set_option_data != null ? set_option_data.Name : "";
			_set_option_desc_text.text = set_option_data != null ? EquipmentItem.GetSetItemStatDesc(set_option_data) : "";
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			SetSelectItem(grid_item.GetComponent<ItemIcon>().item);
		}

		private void OnClickSelectItem(ItemIcon item_icon)
		{
			SetSelectItem(null);
		}

		public void OnClickRunAlchemy()
		{
			if (_select_item == null)
				return;

			GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kDescriptionSetOptionChange), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunAlchemy);
		}

		private void RunAlchemy()
		{
			// A pet with no set option gets one assigned; every other item has its existing option
			// transformed.
			if (_select_item.IsPetTypeItem() && GetSetOptionID(_select_item) <= 0)
				Hub.game_proxy.AssignSetOptionPetItem(_select_item.item_id);
			else
				Hub.game_proxy.TransformSetOption(_select_item.item_id, _select_item.IsEquipTypeItem());
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kTransformSetOption && msg.rmi_id != GameServer.RmiID.kAssignSetOptionPetItem)
				return false;

			// A failed result is still reported as handled, but no popup is shown.
			if (ApplyResult(msg) == false)
				return true;

			ItemBase result_item = _is_pet_tab ? msg.cmd_result.pet_item : msg.cmd_result.equipment_item;
			AlchemyResultSetOptionPopup.Open(result_item, msg.rmi_id == GameServer.RmiID.kTransformSetOption);
			// ChangeTab clears the selection, so the changed item must be reselected after it to
			// show its new option.
			ChangeTab(_is_pet_tab);
			SetSelectItem(result_item);
			return true;
		}
	}
}
