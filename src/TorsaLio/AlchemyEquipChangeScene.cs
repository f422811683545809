/*
 * Drives the alchemy equipment-change screen: the player picks one Epic-or-higher item of the
 * selected hero, sees the items it could become, pays the cost and asks the server to transform
 * it. Init reads the costs and tab counts and picks a tab; ChangeTab and UpdateInvenItem rebuild
 * the grid list; SetSelectItem and OnClickSelectItem toggle the single selection, which
 * RefreshInvenItem reflects in marks and in the run button. OnClickRunAlchemy checks currencies,
 * then confirms and calls RunAlchemy. The server reply comes back through ProcessReceivedMessage,
 * which reloads everything with Init(false) and selects the resulting item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class AlchemyEquipChangeScene : BaseScene, GameServer.Stub
	{
		private const bool _use_new_mark = false;

		[Header("Left Frame")]
		[SerializeField] private GameObject _select_item_slot;
		[SerializeField] private Transform _change_list_icon_root;
		[SerializeField] private ScrollRect _change_list_scrollrect;

		[Header("Tab")]
		[SerializeField] private GameObject[] _tab_objs;
		[SerializeField] private Text[] _tab_count_text;
		[SerializeField] private Text _havenot_title;

		[Header("Item List Content")]
		[SerializeField] private GameObject _infinite_scroll_obj;

		private InfiniteScroll _infinite_scroll;
		private GridItemControllerLimited _grid_item_controller_limited;

		[Header("Under Frame")]
		[SerializeField] private GameObject _cost_gold_icon;
		[SerializeField] private GameObject _cost_ruby_icon;
		[SerializeField] private Text _cost_text;
		[SerializeField] private Text _pstone_cost_text;
		[SerializeField] private GameObject _under_btn_lock;
		[SerializeField] private Image _run_btn_image;

		private ExcelSheetData.Category _selected_category;
		private ItemSortingPopup.SortingOrder _sorting_order;
		private ItemSortingPopup.SortingType _sorting_type;
		private ItemIcon _select_item_icon;
		/// <summary>
		/// Icons of the items the selection could turn into. This scene creates and destroys them
		/// itself.
		/// </summary>
		private List<ItemIcon> _change_item_icon = new List<ItemIcon>();
		/// <summary>
		/// Filtered and sorted items shown in the grid; UpdateInvenItem refills it and hands it to
		/// the grid controller.
		/// </summary>
		private List<UserData.ItemBase> _item_bases = new List<UserData.ItemBase>();
		private int _gold_cost;
		private int _ruby_cost;
		private int _pstone_cost;
		private UserData.Hero _hero;
		/// <summary>
		/// Remembered at shortage time so OpenShop, which runs later, knows which currency shop to
		/// open.
		/// </summary>
		private NoticePopup.ShortageMode _short_mode;

		private void Awake()
		{	
			_infinite_scroll = _infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_grid_item_controller_limited = _infinite_scroll_obj.GetComponent<GridItemControllerLimited>();
		}

		private void Start()
		{
			// The stub is attached before Init, so the scene is registered to receive server
			// replies before any request can be sent.
			Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
			Hub.game_proxy.AttachStub(this);

			Init();
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		/// <summary>
		/// Can be called again after a transform. It destroys the previous selected and change-list
		/// icons first so no duplicates remain. With is_auto_tab false it keeps _selected_category
		/// instead of jumping to the first non-empty tab.
		/// </summary>
		private void Init(bool is_auto_tab = true)
		{
			_hero = Hub.user._selected_hero;

			if (_select_item_icon != null) Destroy(_select_item_icon.gameObject);
			_select_item_icon = null;

			for (int i = 0; i<_change_item_icon.Count; i++)
				Destroy(_change_item_icon[i].gameObject);
			_change_item_icon.Clear();

			ExcelSheetData.alchemy_basicData alchemy_basic_data = Hub.data_mgr.GetAlchemyBasicData();
			_gold_cost = alchemy_basic_data.EquipChangeGold;
			_ruby_cost = alchemy_basic_data.EquipChangeRuby;
			_pstone_cost = alchemy_basic_data.EquipChangePstone;
			RefreshCostUI();

			ExcelSheetData.Category tab_select = TabCountSetting();

			// Forced, because the list has to be rebuilt even when the tab stays the same.
			if(is_auto_tab) ChangeTab(tab_select, true);
			else ChangeTab(_selected_category, true);
		}

		/// <summary>
		/// Gold and ruby share _cost_text. If both costs are positive, the ruby block runs second
		/// and overwrites the text and icons. If neither is positive, the previous text stays. The
		/// amount the user holds is shown in red when it is below the cost, for example
		/// 1,200/5,000.
		/// </summary>
		private void RefreshCostUI()
		{
			if (_gold_cost > 0)
			{
				if (_gold_cost > Hub.user.gold)
					_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", Hub.user.gold, _gold_cost);
				else 
					_cost_text.text = string.Format("{0:n0}/{1:n0}",Hub.user.gold, _gold_cost);
				
				_cost_gold_icon.SetActive(true);
				_cost_ruby_icon.SetActive(false);
			}	

			if (_ruby_cost > 0)
			{
				if (_ruby_cost > Hub.user.ruby)
					_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}",Hub.user.ruby, _ruby_cost);
				else 
					_cost_text.text = string.Format("{0:n0}/{1:n0}",Hub.user.ruby, _ruby_cost);
				
				_cost_gold_icon.SetActive(false);
				_cost_ruby_icon.SetActive(true);
			}
			System.UInt32 user_pstone = Hub.user.pstone;
			if ((System.UInt32)_pstone_cost > user_pstone)
			{
				_pstone_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}",user_pstone, _pstone_cost);
			}
			else 
			{
				_pstone_cost_text.text = string.Format("{0:n0}/{1:n0}",user_pstone, _pstone_cost);
			}
		}

		/// <summary>
		/// Counts only items that pass IsCanAlchemyEquipChange. It returns the first non-empty tab
		/// in the order weapon, armor, accessory, and falls back to weapon when all three counts
		/// are zero.
		/// </summary>
		private ExcelSheetData.Category TabCountSetting()
		{
			int weapon = 0;
			int armer = 0;
			int accessory = 0;

			foreach (var item in _hero._item_inventory)
			{
				UserData.EquipmentItem equipment_item = item.Value;
				bool is_alchemy_change = equipment_item.IsCanAlchemyEquipChange();
				if (!is_alchemy_change) continue;

				switch (equipment_item.GetItemCategory())
				{
				case ExcelSheetData.Category.kInvenWeapon: weapon++;break;
				case ExcelSheetData.Category.kInvenArmor: armer++;break;
				case ExcelSheetData.Category.kInvenAccessory: accessory++;break;
				}
			}

			// Writes by category index, so _tab_count_text must be long enough to hold the
			// accessory index.
			_tab_count_text[(int)ExcelSheetData.Category.kInvenWeapon].text = weapon.ToString();
			_tab_count_text[(int)ExcelSheetData.Category.kInvenArmor].text = armer.ToString();
			_tab_count_text[(int)ExcelSheetData.Category.kInvenAccessory].text = accessory.ToString();
			UpdateTabCountColor(_tab_count_text[(int)ExcelSheetData.Category.kInvenWeapon], weapon);
			UpdateTabCountColor(_tab_count_text[(int)ExcelSheetData.Category.kInvenArmor], armer);
			UpdateTabCountColor(_tab_count_text[(int)ExcelSheetData.Category.kInvenAccessory], accessory);

			if (weapon > 0) return ExcelSheetData.Category.kInvenWeapon;
			else if(armer > 0) return ExcelSheetData.Category.kInvenArmor;
			else if(accessory > 0) return ExcelSheetData.Category.kInvenAccessory;

			return ExcelSheetData.Category.kInvenWeapon;
		}

		private void UpdateTabCountColor(Text text, int count)
		{
			if (count == 0) text.color = Color.gray;
			else text.color = Color.white;
		}

		public void OnClickWeaponTab()
		{
			ChangeTab(ExcelSheetData.Category.kInvenWeapon);
		}

		public void OnClickArmorTab()
		{
			ChangeTab(ExcelSheetData.Category.kInvenArmor);
		}

		public void OnClickAccessoryTab()
		{
			ChangeTab(ExcelSheetData.Category.kInvenAccessory);
		}

		public void OnClickAlchemyTip()
		{
			InfoBoxPopup.Open("["+Hub.GetLang(ExcelSheetData.GlobalText.kNotice)+"]", Hub.GetLang(ExcelSheetData.GlobalText.kGuideAlchemyUnable));
		}

		/// <summary>
		/// A repeated click on the active tab does nothing unless is_force is set. Null entries in
		/// _tab_objs are skipped.
		/// </summary>
		private void ChangeTab(ExcelSheetData.Category category, bool is_force = false)
		{
			if (!is_force && _selected_category == category) return;

			_selected_category = category;

			for (int i = 0; i < _tab_objs.Length; i++)
				if(_tab_objs[i] != null) _tab_objs[i].SetActive(false);

			if(_tab_objs[(int)_selected_category] != null) _tab_objs[(int)_selected_category].SetActive(true);

			UpdateInvenItem(category);
		}

		/// <summary>
		/// After a currency shop closes, the counts, list and cost colours are rebuilt, since the
		/// user's balances may have changed.
		/// </summary>
		public void CallbackCloseShop()
		{
			ExcelSheetData.Category tab_select = TabCountSetting();
			ChangeTab(tab_select, true);
			RefreshCostUI();
		}

		/// <summary>
		/// Rebuilds _item_bases from the hero's inventory as sorted by the current order and type.
		/// A category of value 0 lets every category through. Items below kEpic grade are dropped,
		/// so the list can be shorter than the tab count computed in TabCountSetting.
		/// </summary>
		private void UpdateInvenItem(ExcelSheetData.Category select_category)
		{
			if (_item_bases.Count > 0) _item_bases.Clear();

			int item_max = 0;
			Dictionary<long, UserData.EquipmentItem> sorted_item_inven = _hero.ItemSort(_sorting_order, _sorting_type, true);

			foreach (var item in sorted_item_inven)
			{
				UserData.EquipmentItem equipment_item = item.Value;
				ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(equipment_item.data_id);

				bool is_category = (int)select_category == 0 || item_data.Category == select_category;
				if (!is_category) continue;

				if (equipment_item.GetItemGradeType() < ExcelSheetData.ItemGradeType.kEpic) continue;

				item_max += 1;

				_item_bases.Add(item.Value);
			}

			// Shows the empty-list title only when no item passed the filters.
			_havenot_title.gameObject.SetActive(item_max > 0 ? false : true);

			UpdateGridIconSetting(item_max);
			RefreshInvenItem();
		}

		private void UpdateGridIconSetting(int item_max)
		{
			// Pushes the new count and list into the grid controller before _infinite_scroll.Init
			// rebuilds the visible rows, then wires the click and lock callbacks.
			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(ItemIconGuideType.None);
			_grid_item_controller_limited.SetGridItemMax(item_max);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();
			_grid_item_controller_limited.SetOnClickItemCallback(OnClickGridItem);
			_grid_item_controller_limited.SetItemLockAction(ItemLockAction);
			_grid_item_controller_limited.SetActiveNewThumbnail(false);
		}

		/// <summary>
		/// Lock and select marks are refreshed first. The run button lock overlay shows, and the
		/// button image is hidden, whenever nothing is selected.
		/// </summary>
		private void RefreshInvenItem()
		{
			RefreshLockMark();
			RefreshSelectMark();

			if (_select_item_icon != null)
			{
				_under_btn_lock.SetActive(false);
				_run_btn_image.enabled = true;
			}
			else 
			{
				_under_btn_lock.SetActive(true);
				_run_btn_image.enabled = false;
			}
		}

		/// <summary>
		/// Locked items and currently equipped items go into the controller's lock list. Only
		/// active rows and active cells of the infinite scroll are then updated, because those are
		/// the ones currently on screen.
		/// </summary>
		private void RefreshLockMark()
		{
			_grid_item_controller_limited.LockItemClear();

			for (int i=0; i<_item_bases.Count; i++)
			{
				if(_item_bases[i].IsEquipTypeItem() == false) continue;
				UserData.EquipmentItem equipment_item_data = _item_bases[i] as UserData.EquipmentItem;

				if(equipment_item_data.is_lock == true) _grid_item_controller_limited.LockItemList(equipment_item_data);
				else if(equipment_item_data.IsEquip() == true) _grid_item_controller_limited.LockItemList(equipment_item_data);
			}

			// The lock list is fetched on every row, and membership is tested with List.Contains
			// against each cell's item.
			LinkedList<RectTransform>.Enumerator rectTransforms = _infinite_scroll.itemList.GetEnumerator();
			while (rectTransforms.MoveNext())
			{
				List<UserData.ItemBase> getLockItemList = _grid_item_controller_limited.GetLockItemList();
				GridGroupItem grid_group = rectTransforms.Current.gameObject.GetComponent<GridGroupItem>();
				if(grid_group.gameObject.activeSelf)
				{
					for (int i=0; i < grid_group.GetGridItem.Length; i++)
					{
						if(grid_group.GetGridItem[i].gameObject.activeSelf) 
						{
							ItemIcon item_icon = grid_group.GetGridItem[i].GetComponent<ItemIcon>();
							if(getLockItemList.Contains(item_icon.item)) item_icon.SetColliderLock(true);
							else item_icon.SetColliderLock(false);
							item_icon.ApplyThumbnail();
						}
					}
				}
			}
		}

		/// <summary>
		/// Selection is matched by item_id, so at most the one item matching _select_item_icon gets
		/// a select mark, and none when nothing is selected.
		/// </summary>
		private void RefreshSelectMark()
		{
			_grid_item_controller_limited.SelectItemClear();
			
			for (int i=0; i<_item_bases.Count; i++)
			{
				UserData.EquipmentItem equipment_item_data = _item_bases[i] as UserData.EquipmentItem;

				if(_select_item_icon != null && _select_item_icon.item.item_id == equipment_item_data.item_id)
					_grid_item_controller_limited.SelectItem(equipment_item_data);
			}

			LinkedList<RectTransform>.Enumerator rectTransforms = _infinite_scroll.itemList.GetEnumerator();
			while (rectTransforms.MoveNext())
			{
				List<UserData.ItemBase> getSelecItemList = _grid_item_controller_limited.GetSelectItemList();
				GridGroupItem grid_group = rectTransforms.Current.gameObject.GetComponent<GridGroupItem>();
				if(grid_group.gameObject.activeSelf)
				{
					for (int i=0; i < grid_group.GetGridItem.Length; i++)
					{
						if(grid_group.GetGridItem[i].gameObject.activeSelf) 
						{
							if(getSelecItemList.Contains(grid_group.GetGridItem[i].GetComponent<ItemIcon>().item))
								grid_group.GetGridItem[i].GetComponent<ItemIcon>().SelectMark(true);
							else
								grid_group.GetGridItem[i].GetComponent<ItemIcon>().SelectMark(false);
						}
					}
				}
			}
		}

		private void ItemLockAction(ItemIcon item_icon)
		{
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			OnClickItem(grid_item.GetComponent<ItemIcon>());
		}

		private void OnClickItem(ItemIcon item_icon)
		{
			SetSelectItem(item_icon.item as UserData.EquipmentItem);
		}

		/// <summary>
		/// Choosing the item that is already selected clears the selection through
		/// OnClickSelectItem. Any other item replaces the selected icon and rebuilds the change
		/// list. Either way the grid marks and run button are refreshed at the end.
		/// </summary>
		public void SetSelectItem(UserData.EquipmentItem equipment_item)
		{
			if (_select_item_icon != null && _select_item_icon.item.item_id == equipment_item.item_id)
			{
				OnClickSelectItem(_select_item_icon);
			}
			else
			{	
				if (_select_item_icon != null) Destroy(_select_item_icon.gameObject);

				// The slot icon's click handler is OnClickSelectItem, so tapping the selected icon
				// also clears the selection.
				_select_item_icon = ItemIcon.Create(_select_item_slot.transform, equipment_item, OnClickSelectItem, false, false, false);
				_select_item_icon.SetActiveNewThumbnail(false);

				RefreshChangeItemList();
			}
			
			RefreshInvenItem();
		}

		/// <summary>
		/// Builds one icon per alchemy chance row with a positive EquipChangeID, walking the rows
		/// from last to first. Each icon takes the grade of the selected item.
		/// </summary>
		private void RefreshChangeItemList()
		{
			ClearChangeItemList();

			int class_type = (int)Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id).Class;
			UserData.EquipmentItem equip_item = _select_item_icon.item as UserData.EquipmentItem;
			List<ExcelSheetData.alchemy_chanceData> alchemy_chance_datas = Hub.data_mgr.GetAlchemyChanceData();
			for (int i=0; i<alchemy_chance_datas.Count; i++)
			{
				ExcelSheetData.alchemy_chanceData alchemy_chance_data = alchemy_chance_datas[alchemy_chance_datas.Count-1-i];
				if(alchemy_chance_data.EquipChangeID <= 0) continue;

				// For example, with class_type 2, EquipChangeID 15 and selected data_id 30001207:
				// 2*10000000 + 15*100 + 7 = 20001507. Only the last two digits of the selected
				// data_id are carried over.
				int target_itemid = class_type*10000000 + alchemy_chance_data.EquipChangeID*100 + _select_item_icon.item.data_id%100;

				// The selected item's own id is left out of its change list.
				if(target_itemid == equip_item.data_id) continue;

				ItemIcon change_item_icon = ItemIcon.Create(_change_list_icon_root, target_itemid, OnClickChangeItem, false, false, false, 1, (ExcelSheetData.ItemGradeType)equip_item.grade);
				_change_item_icon.Add(change_item_icon);
			}

			StartCoroutine(ScrollBottomSet());
		}

		/// <summary>
		/// Waits until the end of the frame so the position is set after this frame's icon changes.
		/// A horizontal value of 0 is the left end.
		/// </summary>
		private IEnumerator ScrollBottomSet()
		{
			yield return new WaitForEndOfFrame();
			_change_list_scrollrect.horizontalNormalizedPosition = 0f;
		}

		private void ClearChangeItemList()
		{
			for (int i=0; i<_change_item_icon.Count; i++)
				Destroy(_change_item_icon[i].gameObject);
			_change_item_icon.Clear();
		}

		private void OnClickChangeItem(ItemIcon item_icon)
		{
			ItemDetailInfoAllPopup.OpenTooltip(item_icon, item_icon.transform, null);
		}

		/// <summary>
		/// Clears the selection and its change list. RefreshInvenItem runs RefreshSelectMark again,
		/// so the marks are cleared twice.
		/// </summary>
		private void OnClickSelectItem(ItemIcon item_icon)
		{
			if (_select_item_icon != null) Destroy(_select_item_icon.gameObject);
			_select_item_icon = null;

			ClearChangeItemList();

			RefreshSelectMark();

			RefreshInvenItem();
		}

		public void OnClickOpenSortButton()
		{
			ItemSortingPopup.Open(_selected_category, _sorting_order, _sorting_type, OnClickSorting);
		}

		/// <summary>
		/// Re-sorts only the current tab. The selection is kept because marks are matched by
		/// item_id.
		/// </summary>
		private void OnClickSorting(ItemSortingPopup sorting_data)
		{
			_sorting_order = sorting_data.GetSortingOrder();
			_sorting_type = sorting_data.GetSortingType();

			UpdateInvenItem(_selected_category);
		}

		/// <summary>
		/// Checks gold, then ruby, then pstone, and stops at the first shortage by showing a notice
		/// whose callback opens the matching shop. Only when all checks pass does it show a
		/// confirmation, which calls RunAlchemy on confirm. When both gold and ruby costs are zero,
		/// no confirmation is shown.
		/// </summary>
		public void OnClickRunAlchemy()
		{
			if (_select_item_icon == null) return;
			if (_gold_cost > 0 && _gold_cost > Hub.user.gold)
			{
				_short_mode = NoticePopup.ShortageMode.Gold_Short;
				NoticePopup.OpenShortageMode(_short_mode, ShortPopup);
			}
			else if (_ruby_cost > 0 && _ruby_cost > Hub.user.ruby)
			{
				_short_mode = NoticePopup.ShortageMode.Ruby_Short;
				NoticePopup.OpenShortageMode(_short_mode, ShortPopup);
			}
			else if ((System.UInt32)_pstone_cost > Hub.user.pstone)
			{
				_short_mode = NoticePopup.ShortageMode.Pstone_Short;
				NoticePopup.OpenShortageMode(_short_mode, ShortPopup);
			}
			else
			{
				if (_gold_cost > 0)
					GeneralPopup.OpenUseGoldAndPStone(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmEquipChange), 
						Hub.GetLang(ExcelSheetData.GlobalText.kConfirm), Hub.GetLang(ExcelSheetData.GlobalText.kCancel), 
						delegate () { RunAlchemy(); }, null, _gold_cost, _pstone_cost, 0f);
				else if (_ruby_cost > 0)
					GeneralPopup.OpenUseRubyAndPStone(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmEquipChange), 
						Hub.GetLang(ExcelSheetData.GlobalText.kConfirm), Hub.GetLang(ExcelSheetData.GlobalText.kCancel), 
						delegate () { RunAlchemy(); }, null, _ruby_cost, _pstone_cost, 0f);
			}
		}

		/// <summary>
		/// Sends the transform request by item_id. The result arrives in ProcessReceivedMessage.
		/// </summary>
		private void RunAlchemy()
		{
			Hub.game_proxy.TransformEquipmentItem(_select_item_icon.item.item_id);
		}

		public void ShortPopup()
		{
			StartCoroutine(OpenShop());
		}

		/// <summary>
		/// Waits until the end of the frame before opening the shop, and uses the _short_mode
		/// stored when the shortage was found.
		/// </summary>
		private IEnumerator OpenShop()
		{
			yield return new WaitForEndOfFrame();
			if (_short_mode == NoticePopup.ShortageMode.Ruby_Short)
			{
				SceneManager.instance.header_ui.OnClickAddruby();
			}
			else if (_short_mode == NoticePopup.ShortageMode.Gold_Short)
			{
				SceneManager.instance.header_ui.OnClickAddGold();
			}
			else if (_short_mode == NoticePopup.ShortageMode.Pstone_Short)
			{
				SceneManager.instance.header_ui.OnClickAddPstone();
			}
		}

		/// <summary>
		/// Any error reply is shown and reported as handled (true), whatever its rmi_id. A
		/// successful transform updates the user and inventory, reloads the scene state on the
		/// current tab, selects the returned item and shows the result. Other rmi_ids return false.
		/// </summary>
		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.error_code != GameServer.ErrorCode.CS_RESULT_SUCCESS)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);

				return true;
			}

			switch (msg.rmi_id)
			{
			case GameServer.RmiID.kTransformEquipmentItem:
				{
					Hub.user.SetUserInfo(msg.cmd_result.user, true);
					Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);
					// Init(false) destroys the old selection and rebuilds the list before
					// SetSelectItem selects the new item, so the old icon cannot match it and
					// toggle it off.
					Init(false);
					SetSelectItem(msg.cmd_result.equipment_item);
					AlchemyResultEquipPartsPopup.Open(msg.cmd_result.equipment_item, Hub.GetLang(ExcelSheetData.GlobalText.kNoticeCodeChange));
				}
				return true;
			default:
				return false;
			}
		}
	}
}
