/*
 * Drives the inventory screen. The selected category decides which list GetCategoryItemList builds
 * for the grid. A grid click goes to the sell panel or the disassemble panel when one is open;
 * otherwise it opens the detail popup, whose equip, upgrade and lock callbacks send server
 * requests. Replies for equip, sell, disassemble, lock and expand come back through
 * ProcessReceivedMessage, which updates user and hero data and then calls ChangeTab to redraw the
 * tab counts and the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 인벤토리: 장비/펫/소비 탭, 아이템 상세(장착, 강화, 잠금), 판매와 분해.
	public class EquipmentScene : SmithSceneBase
	{
		[Header("Tab")]
		[SerializeField] private GameObject[] _tab_objs;
		[SerializeField] private Text[] _tab_count_text;

		[Header("Item List Content")]
		[SerializeField] private Text _havenot_title;

		[Header("Sell / Disassemble")]
		[SerializeField] private ItemSell _item_sell;
		[SerializeField] private ItemDisassemble _item_disassemble;

		/// <summary>
		/// This category also acts as the index into _tab_objs, so the tab objects must follow the
		/// category order.
		/// </summary>
		private ExcelSheetData.Category _selected_category = ExcelSheetData.Category.kInvenWeapon;

		public override void SmithSetting()
		{
			base.SmithSetting();
			ChangeTab(_selected_category);
		}

		// 탭에 보이는 아이템
		public static List<ItemBase> GetCategoryItemList(UserData.Hero hero, ExcelSheetData.Category category, ItemSortingPopup.SortingOrder sorting_order, ItemSortingPopup.SortingType sorting_type)
		{
			// Pet and consumable tabs take the hero's sorted lists whole; every other category is
			// cut from the sorted equipment list by GetItemCategory.
			List<ItemBase> list = new List<ItemBase>();
			if (category == ExcelSheetData.Category.kInvenPet)
			{
				foreach (var pair in hero.PetItemSort(sorting_order, sorting_type))
					list.Add(pair.Value);
			}
			else if (category == ExcelSheetData.Category.kInvenUseitem)
			{
				foreach (var pair in hero.ConsumableItemSort(sorting_order, sorting_type))
					list.Add(pair.Value);
			}
			else
			{
				foreach (var pair in hero.ItemSort(sorting_order, sorting_type, false))
				{
					if (pair.Value.GetItemCategory() == category)
						list.Add(pair.Value);
				}
			}
			return list;
		}

		public void OnClickTab(int category)
		{
			ChangeTab((ExcelSheetData.Category)category);
		}

		private void ChangeTab(ExcelSheetData.Category category)
		{
			_selected_category = category;
			// Only the tab object whose index equals the category number is shown.
			for (int i = 0; i < _tab_objs.Length; i++)
				_tab_objs[i].SetActive(i == (int)category);

			for (int i = 0; i < _tab_count_text.Length; i++)
			{
				ExcelSheetData.Category tab_category = (ExcelSheetData.Category)i;
				// Count text index i is read as a category, so index 0 is skipped when it is
				// kNone. Each count rebuilds that category's full list.
				if (tab_category != ExcelSheetData.Category.kNone)
					_tab_count_text[i].text = GetCategoryItemList(_hero, tab_category, _sorting_order, _sorting_type).Count.ToString();
			}

			UpdateInvenItem();
		}

		private void UpdateInvenItem()
		{
			// _item_bases must be set before SetGridItemList so the grid shows this tab's items;
			// an empty list shows the "have none" title.
			_item_bases = GetCategoryItemList(_hero, _selected_category, _sorting_order, _sorting_type);
			_havenot_title.gameObject.SetActive(_item_bases.Count == 0);

			SetGridItemList(ItemIconGuideType.None, OnClickGridItem, false, true);
			_grid_item_controller_limited.SetItemLockAction(ItemLockAction);
			_grid_item_controller_limited.RefreshShownMarks();
		}

		public void OnClickOpenSortButton()
		{
			ItemSortingPopup.Open(_selected_category, _sorting_order, _sorting_type, OnClickSorting);
		}

		private void OnClickSorting(ItemSortingPopup sorting_data)
		{
			_sorting_order = sorting_data.GetSortingOrder();
			_sorting_type = sorting_data.GetSortingType();
			UpdateInvenItem();
		}

		// 지금 탭의 인벤토리를 늘린다 (응답은 ProcessReceivedMessage 가 받는다).
		public void OnClickExpand()
		{
			if (_selected_category == ExcelSheetData.Category.kInvenPet)
				ExpendInventoryPopup.Open(ExpendInventoryPopup.SlotType.kPetItemInvantory);
			else if (_selected_category == ExcelSheetData.Category.kInvenUseitem)
				ExpendInventoryPopup.Open(ExpendInventoryPopup.SlotType.kConsumableItemInventory);
			else
				ExpendInventoryPopup.Open(ExpendInventoryPopup.SlotType.kEquipmentItemInventory);
		}

		public void OnClickSell()
		{
			_item_disassemble.gameObject.SetActive(false);
			_item_sell.Open(_infinite_scroll, _grid_item_controller_limited);
		}

		public void OnClickDisassemble()
		{
			_item_sell.gameObject.SetActive(false);
			_item_disassemble.Open(_infinite_scroll, _grid_item_controller_limited);
		}

		// 판매/분해 중이면 그 목록에 넣고 빼고, 아니면 상세 정보
		private void OnClickGridItem(GridItem grid_item)
		{
			ItemIcon item_icon = grid_item.GetComponent<ItemIcon>();

			// Sell mode is checked first. A click toggles the item in or out of the panel, and an
			// add is ignored once the panel is full.
			if (_item_sell.IsOpened())
			{
				if (_item_sell.IsContainsItem(item_icon)) _item_sell.RemoveItem(item_icon);
				else if (_item_sell.IsFull() == false) _item_sell.AddItem(item_icon);
				return;
			}
			if (_item_disassemble.IsOpened())
			{
				if (_item_disassemble.IsContainsItem(item_icon)) _item_disassemble.RemoveItem(item_icon);
				else if (_item_disassemble.IsFull() == false) _item_disassemble.AddItem(item_icon);
				return;
			}

			// The detail popup gets every inventory item in the active preset so it can show what
			// is worn now.
			List<ItemBase> equip_item_list = new List<ItemBase>();
			foreach (var pair in _hero._item_inventory)
			{
				if (pair.Value.IsActivePreset()) equip_item_list.Add(pair.Value);
			}
			ItemDetailInfoAllPopup.Open(item_icon, item_icon.transform, equip_item_list, OnEquipItem, OnUpgradeItem, OnLockItem);
		}

		/// <summary>
		/// Remembers the item whose lock was requested from this scene, so the reply can be applied
		/// to it.
		/// </summary>
		private ItemBase _lock_item;

		private void OnLockItem(ItemIcon item_icon)
		{
			_lock_item = item_icon.item;
			// 1 is sent for equipment and 2 for pets, each with the opposite of the current lock
			// state; other item types send nothing.
			if (item_icon.item.IsEquipTypeItem())
				Hub.game_proxy.ToggleItemLock(1, item_icon.item.item_id, !(item_icon.item as EquipmentItem).is_lock);
			else if (item_icon.item.IsPetTypeItem())
				Hub.game_proxy.ToggleItemLock(2, item_icon.item.item_id, !(item_icon.item as PetItem).is_lock);
		}

		private void ItemLockAction(ItemIcon item_icon)
		{
			item_icon.ApplyThumbnail();
		}

		private void OnUpgradeItem(ItemIcon item_icon)
		{
			if (item_icon.item.IsEquipTypeItem())
				GoToSmithPopup.Open(item_icon.item as EquipmentItem);
			else if (item_icon.item.IsPetTypeItem())
				GoToServantTrainingPopup.Open(item_icon.item as PetItem);
		}

		// 장착: 지금 프리셋의 같은 부위를 바꿔서 보낸다.
		public static void MakeEquipList(UserData.Hero hero, ItemBase item, List<long> equipment_item_id_list, out long pet_item_id)
		{
			Dictionary<ExcelSheetData.ItemType, ItemBase> preset = hero._equip_items;
			ExcelSheetData.ItemType equip_type = item.GetItemType();

			// The list is cleared first, so the caller's list holds only the new set.
			pet_item_id = 0;
			equipment_item_id_list.Clear();
			// Copies the current equipment, keeps the pet, and drops the slot of the new item's
			// type. Example: helmet A and weapon B are worn with pet P; equipping weapon C gives
			// [A, C] and pet P.
			foreach (var pair in preset)
			{
				if (pair.Key == ExcelSheetData.ItemType.kPet)
					pet_item_id = pair.Value.item_id;
				else if (pair.Key != equip_type)
					equipment_item_id_list.Add(pair.Value.item_id);
			}

			// A pet item replaces the pet id taken from the preset.
			if (item.IsPetTypeItem())
				pet_item_id = item.item_id;
			else
				equipment_item_id_list.Add(item.item_id);
		}

		private void OnEquipItem(ItemIcon item_icon)
		{
			List<long> equipment_item_id_list = new List<long>();
			long pet_item_id;
			MakeEquipList(_hero, item_icon.item, equipment_item_id_list, out pet_item_id);

			// These fields are set before EquipItems is called, and that call takes no arguments.
			_hero._save_preset_idx = _hero._active_preset_idx;
			_hero._save_equipment_item_id_list = equipment_item_id_list;
			_hero._save_pet_item_id = pet_item_id;
			Hub.game_proxy.EquipItems();
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			// Other replies return false so another stub can take them.
			switch (msg.rmi_id)
			{
				case GameServer.RmiID.kEquipItems:
				case GameServer.RmiID.kSellItems:
				case GameServer.RmiID.kDisassembleEquipmentItem:
				case GameServer.RmiID.kToggleItemLock:
				case GameServer.RmiID.kExpandInventorySlots:
					break;
				default:
					return false;
			}

			if (msg.error_code != GameServer.Error.kSuccess)
			{
				// The error is shown and the reply counts as handled, with no data changed.
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			// Each part of the result is applied only when present.
			if (msg.cmd_result.user != null)
				Hub.user.SetUserInfo(msg.cmd_result.user, true);
			if (msg.cmd_result.hero != null)
				_hero.Init(msg.cmd_result.hero);
			if (msg.cmd_result.item_inventory != null)
				_hero.ChangeInventory(msg.cmd_result.item_inventory);

			if (msg.rmi_id == GameServer.RmiID.kSellItems)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kItemSellSuccess));
				// Clearing the panels empties their selections once the server has accepted the
				// request.
				_item_sell.OnClickClear();
			}
			else if (msg.rmi_id == GameServer.RmiID.kDisassembleEquipmentItem)
			{
				_item_disassemble.OnClickClear();
				DisassembleResultPopup.Open(msg.cmd_result.reward_list);
			}

			// 툴팁에서 보낸 잠금은 ItemDetailInfoAllPopup 이 받는다.
			if (msg.rmi_id == GameServer.RmiID.kToggleItemLock)
			{
				// With no remembered item, the reply returns false here, after the user, hero and
				// inventory updates above have already been applied.
				if (_lock_item == null)
					return false;
				if (_lock_item is EquipmentItem) (_lock_item as EquipmentItem).is_lock = msg.cmd_result.is_lock;
				else if (_lock_item is PetItem) (_lock_item as PetItem).is_lock = msg.cmd_result.is_lock;
				_lock_item = null;
				_hero.RefreshSmithGuideMark();
				_hero.RefreshPetAcademyGuideMark();
			}

			// Redraws tab counts and the grid from the updated hero data.
			ChangeTab(_selected_category);
			return true;
		}
	}
}
