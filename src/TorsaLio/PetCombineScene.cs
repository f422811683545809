/*
 * Lets the selected hero choose five unlocked pet items as combine materials, shows their total
 * gold cost and a spirit-point meter, and sends the chosen item ids to the game server.
 * SmithSetting stores the hero and calls InitCombine, which empties the selection and rebuilds the
 * inventory grid through UpdateInvenItem; that then runs RefreshLockMark and RefreshSelectMark.
 * The filled entries of _material_item_icon are the selection itself, and RefreshSelectMark
 * recomputes cost, meter, effects and button lock from them after every change. When the combine
 * response arrives in ProcessReceivedMessage, user data and inventory are replaced and InitCombine
 * resets the screen.
 */
using DG.Tweening;
using ExcelSheetData;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using System;

namespace TorsaLio
{
	public class PetCombineScene : BaseScene, GameServer.Stub
	{
		/// <summary>
		/// Passed to SetActiveNewThumbnail in UpdateGridIconSetting, so grid icons do not show the
		/// new mark; the material and pstone icons switch it off one by one.
		/// </summary>
		const bool _use_new_mark = false;
		
		[Header("Left Frame")]
		[SerializeField]
		Transform[] _material_item_slots;
		[SerializeField]
		Transform _pstone_item_slot;
		/// <summary>
		/// A non-null entry at index i is a selected pet shown in _material_item_slots[i];
		/// AddMaterialPetItem uses the same index for both arrays, so the slot array needs at least
		/// kMaterialCountMax entries.
		/// </summary>
		ItemIcon[] _material_item_icon = new ItemIcon[kMaterialCountMax];
		/// <summary>
		/// Recreated on each UpdateInvenItem call; the old icon is destroyed first so icons do not
		/// pile up in the slot.
		/// </summary>
		ItemIcon _need_item_icon;
		
		
		[Header("Tab")]
		[SerializeField]
		Text _tab_count_text;	//탭에 달려있는 숫자
		[SerializeField]
		Text _havenot_title;

		[Header("Item List Content")]
		[SerializeField]
		GameObject _infinite_scroll_obj;
		InfiniteScroll _infinite_scroll;
		GridItemControllerLimited _grid_item_controller_limited;
		/// <summary>
		/// Filtered, sorted pet list given to the grid controller; the lock and select passes walk
		/// this list rather than the hero inventory.
		/// </summary>
		List<ItemBase> _item_bases = new List<ItemBase>();

		[Header("Spirit Point")]
		[SerializeField]
		Slider _spirit_point_slider;
		[SerializeField]
		Text _spirit_point_text;
		[SerializeField]
		GameObject[] _spirit_point_slider_fx;

		[Header("Under Frame")]
		[SerializeField]
		Text _under_cost_text;	// 강화레벨 지불 제니수
		[SerializeField]
		GameObject _under_btn_lock;		// 강화 버튼락
		[SerializeField]
		Image _run_btn_image;

		ItemSortingPopup.SortingOrder	_sorting_order;
		ItemSortingPopup.SortingType	_sorting_type;

		const int use_consumable_id = 20401;

		const int kMaterialCountMax = 5;
		
		/// <summary>
		/// Sum of CombinePrice over the selected pets; a value of 0 keeps the run button locked.
		/// </summary>
		int _combine_cost;
		/// <summary>
		/// Spirit points after both bonuses, clamped to PetCombineMeterMax.
		/// </summary>
		int _spirit_point;

		UserData.Hero _hero;

		#region Base
		void Awake()
		{
			// Both components sit on the same object and are read by every grid refresh.
			_infinite_scroll = _infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_grid_item_controller_limited = _infinite_scroll_obj.GetComponent<GridItemControllerLimited>();
		}

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			// Registers this scene to receive server responses in ProcessReceivedMessage;
			// OnDestroy detaches it.
			Hub.game_proxy.AttachStub(this);
		}

		void Update()
		{
			//BackKey
			EscapeManager.instance.UpdateSceneBackKey();
		}

		void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}
		#endregion

		#region BaseFunc
		/// <summary>
		/// Must run before any refresh, because UpdateInvenItem reads _hero.
		/// </summary>
		public void SmithSetting()
		{
			_hero = Hub.user._selected_hero;
			InitCombine();
		}

		#endregion

		#region Private

		/// <summary>
		/// Clears every filled material slot by destroying its icon and nulling the entry, resets
		/// totals and hides all meter effects, then rebuilds the grid; with nothing selected
		/// RefreshSelectMark moves the slider back to 0.
		/// </summary>
		void InitCombine()
		{
			for (int i = 0; i < _material_item_icon.Length; i++)
			{
				if (_material_item_icon[i] != null)
				{
					Destroy(_material_item_icon[i].gameObject);
					_material_item_icon[i] = null;
				}
			}
			_combine_cost = 0;
			_spirit_point = 0;
			_under_cost_text.text = "0";
			for (int i = 0; i < _spirit_point_slider_fx.Length; i++)
			{
				if(_spirit_point_slider_fx[i] != null)
				{
					_spirit_point_slider_fx[i].SetActive(false);
				}
			}
			UpdateInvenItem();
		}

		void UpdateInvenItem()
		{
			// Rebuilt from scratch each time, so a re-sort leaves no stale entries, while the
			// chosen materials in _material_item_icon survive.
			if(_item_bases.Count > 0)
			{
				_item_bases.Clear();
			}

			int inven_max = 0;
			int havenot_max = 0;	// 미획득 갯수.

			//펫함정체개수
			foreach (KeyValuePair<long, UserData.PetItem> pair in _hero.PetItemSort(_sorting_order, _sorting_type))
			{
				// Keeps only items whose data category is kInvenPet; the others are not counted.
				if(Hub.data_mgr.GetItemData(pair.Value.data_id).Category != Category.kInvenPet)
					continue;

				inven_max++;
				_item_bases.Add(pair.Value);

				if (pair.Value.is_lock == false)
				{//잠금해제된 개수
					havenot_max++;
				}
			}

			//  텍스트 부분 활성/비활성
			_havenot_title.gameObject.SetActive(inven_max > 0 ? false : true);
			// The tab shows the number of unlocked pets, not the total.
			_tab_count_text.text = havenot_max.ToString();

			// The grid has to be set up and initialised before the mark passes walk
			// _infinite_scroll.itemList.
			UpdateGridIconSetting(inven_max);
			RefreshLockMark();
			RefreshSelectMark();

			//재료아이템
			int pstone_id = 20401;
			int pstone_count = Hub.data_mgr.GetGlobalData().PetCombinePstone;
			// The consumable icon appears only when the global data asks for a positive amount;
			// its count shows the amount held against the amount needed.
			if(pstone_count > 0)
			{
				int item_data_id = pstone_id;
				int per_count = pstone_count;

				if(_need_item_icon != null)
				{
					Destroy(_need_item_icon.gameObject);
				}
				_need_item_icon = ItemIcon.Create(_pstone_item_slot, item_data_id, OnClickNeedItem);
				_need_item_icon.SetActiveEquipThumbnail(false);
				_need_item_icon.SetActiveLockThumbnail(false);
				_need_item_icon.SetActiveNewThumbnail(false);


				int need_count = _hero.GetMaterialConsumableItemCount(item_data_id);
				_need_item_icon.SetNeedCount(need_count, per_count);
			}
		}
		
		void OnClickNeedItem(ItemIcon item_icon)
		{
			ItemDetailInfoAllPopup.OpenTooltip(item_icon, item_icon.transform, null);
		}

		//잠금마크 갱신
		void RefreshLockMark()
		{
			// Locking is rebuilt from scratch: first collected per pet, then pushed to the visible
			// icons.
			_grid_item_controller_limited.LockItemClear();

			// 잠금 갱신
			for (int i = 0; i < _item_bases.Count; i++)
			{
				if (_item_bases[i].IsPetTypeItem() == true)
				{
					UserData.PetItem pet_item = _item_bases[i] as UserData.PetItem;

					if (pet_item.is_lock == true)
					{//잠그면
						_grid_item_controller_limited.LockItemList(pet_item);
					}
					else
					{
						//승급불가등급 잠금
						item_pet_combineData pet_comb = Hub.data_mgr.GetPetCombineData(pet_item.data_id);
						// Grade types are 1-based, so grade type 3 reads element 2 of the
						// SpiritPoint and CombinePrice arrays.
						int pet_grade = (int)pet_item.GetItemGradeType() - 1;
						// A grade with zero spirit points or zero price cannot be combined, so the
						// pet is locked like a user-locked one; OnClickItem applies the same rule.
						if (pet_comb.SpiritPoint[pet_grade] == 0 || pet_comb.CombinePrice[pet_grade] == 0)
						{
							_grid_item_controller_limited.LockItemList(pet_item);
						}
					}
				}
			}
			// 잠금 적용
			foreach (RectTransform t in _infinite_scroll.itemList)
			{
				List<ItemBase> lock_list = _grid_item_controller_limited.GetLockItemList();
				GridGroupItem group = t.gameObject.GetComponent<GridGroupItem> ();

				if(group.gameObject.activeSelf == true)
				{
					for(int i = 0; i < group.GetGridItem.Length; i++)
					{
						if(group.GetGridItem[i].gameObject.activeSelf == true)
						{
							ItemIcon item_icon = group.GetGridItem[i].GetComponent<ItemIcon>();

							if(lock_list.Contains(item_icon.item))
							{	// 잠금 상태
								// A locked icon gets its collider lock set, which is meant to keep
								// it from being picked.
								item_icon.SetColliderLock(true);
							}
							else
							{
								item_icon.SetColliderLock(false);
							}
							item_icon.ApplyThumbnail();
						}
					}
				}
			}
		}

		//선택마크 갱신
		void RefreshSelectMark()
		{
			_combine_cost = 0;
			_spirit_point = 0;
			
			//성격보너스초기화
			int[] spirit_group = new int[kMaterialCountMax];
			// Five zero-filled slots: a slot with no selected pet stays 0, and 0 fails both bonus
			// checks, so fewer than five picks never earn a bonus.
			int[] spirit_attribute = new int[kMaterialCountMax];

			// 선택 적용
			_grid_item_controller_limited.SelectItemClear();
			int mat_count = 0;
			for (int i = 0; i < _item_bases.Count; i++)
			{
				if (_item_bases[i].IsPetTypeItem() == true)
				{
					UserData.PetItem pet_item = _item_bases[i] as UserData.PetItem;
					if (IsMaterialPetItemContains(pet_item) == true)
					{// 선택된것만
						_grid_item_controller_limited.SelectItemList(pet_item);

						item_pet_combineData pet_comb = Hub.data_mgr.GetPetCombineData(pet_item.data_id);
						int grade = (int)pet_item.GetItemGradeType() - 1;

						_combine_cost += pet_comb.CombinePrice[grade];
						_spirit_point += pet_comb.SpiritPoint[grade];
						
						if(mat_count < kMaterialCountMax)
						{
							spirit_group[mat_count] = pet_comb.SpiritGroup;
							spirit_attribute[mat_count] = pet_comb.SpiritAttribute;
							mat_count++;
						}
					}
				}
			}

			bool spirit_bonus = true;
			for (int i = 0; i < kMaterialCountMax; i++)
			{
				// Spirit bonus needs all five groups equal and non-zero; for example groups
				// 3,3,3,3,0 fail at the fifth slot.
				if (spirit_group[i] == 0 || spirit_group[i] != spirit_group[0])
				{
					spirit_bonus = false;
					break;
				}
			}
			bool property_bonus = true;
			for (int i = 0; i < kMaterialCountMax; i++)
			{
				if (spirit_attribute[i] == 0 || spirit_attribute[i] != spirit_attribute[0])
				{
					property_bonus = false;
					break;
				}
			}
			
			if (spirit_bonus == true)
			{
				_spirit_point = (int)(_spirit_point * Hub.data_mgr.GetGlobalData().PetCombineBonus);
			}
			// The two bonuses stack: 100 points with PetCombineBonus 1.5 and both matches gives
			// 150, then 225, with truncation to int after each step.
			if (property_bonus == true)
			{
				_spirit_point = (int)(_spirit_point * Hub.data_mgr.GetGlobalData().PetCombineBonus);
			}
			
			int spirit_point_max = Hub.data_mgr.GetGlobalData().PetCombineMeterMax;
			// Clamped here, so the slider rate below never goes above 1.
			if (_spirit_point >= spirit_point_max)
			{
				_spirit_point = spirit_point_max;
				_spirit_point_text.text = string.Format("{0}/{1} (MAX)", _spirit_point, spirit_point_max);
			}
			else
			{
				_spirit_point_text.text = string.Format("{0}/{1}", _spirit_point, spirit_point_max);
			}


			item_grade_valueData grade_values = DataManager.instance.GetItemGradeValueData(14);
			int msg_index = -1;
			// Scans the thresholds from the highest down, and the first one the points reach sets
			// msg_index to its index minus 1; reaching GradeValue[2] but not GradeValue[3] lights
			// effect 1, and reaching only index 0 gives -1, so no effect is lit.
			for(int i = grade_values.GradeValue.Length - 1; i >= 0; --i)
			{
				if(_spirit_point >= grade_values.GradeValue[i])
				{
					msg_index = (i-1);	// blue,green = -1
					break;
				}
			}
			

			for (int i = 0; i < _spirit_point_slider_fx.Length; i++)
			{
				if (msg_index == i)
				{
					if (_spirit_point_slider_fx[i] != null)
					{
						_spirit_point_slider_fx[i].SetActive(true);
					}
				}
				else
				{
					if (_spirit_point_slider_fx[i] != null)
					{
						_spirit_point_slider_fx[i].SetActive(false);
					}
				}
			}

			float spirit_rate =(float) _spirit_point / (float) spirit_point_max;
			// Tweens the slider to the new rate over 0.3 seconds instead of jumping.
			_spirit_point_slider.DOValue(spirit_rate, 0.3f).SetEase(Ease.OutCubic);

			//재료아이템표기
			foreach (RectTransform t in _infinite_scroll.itemList)
			{
				List<ItemBase> select_list = _grid_item_controller_limited.GetSelectItemList();
				GridGroupItem group = t.gameObject.GetComponent<GridGroupItem> ();

				if(group.gameObject.activeSelf == true)
				{
					for(int i = 0; i < group.GetGridItem.Length; i++)
					{
						if(group.GetGridItem[i].gameObject.activeSelf == true)
						{
							ItemIcon item_icon = group.GetGridItem[i].GetComponent<ItemIcon>();

							if(select_list.Contains(item_icon.item))
							{
								item_icon.SelectMark(true);
							}
							else
							{
								item_icon.SelectMark(false);
							}
						}
					}
				}
			}

			long total_gold = Hub.user.gold;
			uint src = Hub.user.pstone;
			uint dst = (uint)Hub.data_mgr.GetGlobalData().PetCombinePstone;
			// The button stays locked when gold or pstone is short, the cost is zero, or fewer
			// than five pets are chosen.
			if (_combine_cost > total_gold || src < dst || _combine_cost == 0 || GetMaterialPetCount() < kMaterialCountMax)
			{
				_under_btn_lock.SetActive(true);
				_run_btn_image.enabled = false;
			}
			else
			{
				_under_btn_lock.SetActive(false);
				_run_btn_image.enabled = true;
			}

			if (_combine_cost > total_gold)
			{
				// The rich-text colour tag turns the cost red when it is unaffordable; "n0" adds
				// group separators with no decimals.
				_under_cost_text.text = string.Format("<color=red>{0:n0}</color>", _combine_cost);
			}
			else
			{
				_under_cost_text.text = _combine_cost.ToString("n0");
			}
		}
		//End. 선택마크

		void UpdateGridIconSetting(int item_max)
		{
			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(ItemIconGuideType.PetPromote);
			// The maximum and the list are set before Init so the scroll builds its rows from the
			// new data.
			_grid_item_controller_limited.SetGridItemMax(item_max);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();

			_grid_item_controller_limited.SetOnClickItemCallback(new GridItem.DelegateOnClickItem(OnClickGridItem));
			_grid_item_controller_limited.SetItemLockAction(new Action<ItemIcon>(ItemLockAction));

			_grid_item_controller_limited.SetActiveNewThumbnail(_use_new_mark);
		}

		void ItemLockAction(ItemIcon item_icon)
		{
			UpdateUpgrade_LockIcon(item_icon);
		}

		void UpdateUpgrade_LockIcon(ItemIcon item_icon)
		{
		}

		void OnClickGridItem(GridItem grid_item)
		{
			OnClickItem(grid_item.GetComponent<ItemIcon>());
		}

		/// <summary>
		/// Also the click handler of the material slot icons, so clicking a slot icon deselects
		/// that pet.
		/// </summary>
		void OnClickItem(ItemIcon item_icon)
		{
			UserData.PetItem pet_item = item_icon.item as UserData.PetItem;

			//잠금체크
			bool lock_check = false;

			//승급불가등급 잠금
			item_pet_combineData pet_comb = Hub.data_mgr.GetPetCombineData(pet_item.data_id);
			int pet_grade = (int)pet_item.GetItemGradeType() - 1;
			if (pet_comb.SpiritPoint[pet_grade] == 0 || pet_comb.CombinePrice[pet_grade] == 0)
			{
				lock_check = true;
			}
			if (pet_item.is_lock == true)
			{//잠그면
				lock_check = true;
			}

			if(lock_check == false)
			{
				if (IsMaterialPetItemContains(pet_item) == false)
				{//펫이 선택되지 않았으면
					// When five are already chosen, clicks on further pets add nothing, but the
					// marks are still refreshed.
					if (GetMaterialPetCount() < kMaterialCountMax)
					{//강화할수있는 펫개수 kMaterialCountMax
						AddMaterialPetItem(pet_item);
					}
				}
				else
				{//해제
					RemoveMaterialPetItem(pet_item);
				}

				RefreshSelectMark();
			}
		}

		void AddMaterialPetItem(UserData.PetItem pet_item)
		{
			// Fills the first empty slot, so after a removal the next pick takes the lowest free
			// slot.
			for (int i = 0; i < _material_item_icon.Length; i++)
			{
				if (_material_item_icon[i] == null)
				{
					_material_item_icon[i] = ItemIcon.Create(_material_item_slots[i], pet_item, OnClickItem);
					_material_item_icon[i].SetActiveNewThumbnail(false);
					break;
				}
			}
		}

		int GetMaterialPetCount()
		{
			int count = 0;
			for (int i = 0; i < _material_item_icon.Length; i++)
			{
				if (_material_item_icon[i] != null)
				{
					count++;
				}
			}
			return count;
		}

		void RemoveMaterialPetItem(UserData.PetItem pet_item)
		{
			for (int i = 0; i < _material_item_icon.Length; i++)
			{
				if (_material_item_icon[i] != null)
				{
					UserData.PetItem item = _material_item_icon[i].item as UserData.PetItem;
					// Matched by item_id, so a different ItemBase object for the same item still
					// matches.
					if(item != null && item.item_id == pet_item.item_id)
					{
						Destroy(_material_item_icon[i].gameObject);
						_material_item_icon[i] = null;
						break;
					}
				}
			}
		}

		bool IsMaterialPetItemContains(UserData.PetItem item)
		{
			for (int i = 0; i < _material_item_icon.Length; i++)
			{
				if (_material_item_icon[i] != null)
				{
					// Compares item_id, so it still holds after UpdateInvenItem rebuilds the item
					// objects.
					if (_material_item_icon[i].item.item_id == item.item_id)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Callback
		public void CallbackCloseShop()
		{
			// Rebuilds the grid after the shop closes but keeps the current selection.
			UpdateInvenItem();
		}

		public void OnClickOpenSortButton()
		{
			ItemSortingPopup.Open(Category.kInvenPet, _sorting_order, _sorting_type, OnClickSorting);
		}
		void OnClickSorting(ItemSortingPopup sorting_data)
		{
			// Stored so that later rebuilds, including the one after a combine, use the same
			// order.
			_sorting_order = sorting_data.GetSortingOrder();
			_sorting_type = sorting_data.GetSortingType();

			UpdateInvenItem();
		}

		public void OnClickSpiritPointTip()
		{
			InfoBoxPopup.Open("[Tip]", Hub.data_mgr.GetTextHelp("kHelp00509"));
		}

		//조합버튼
		public void OnClickBtn()
		{
			//버튼이 잠겨있으면
			if (_under_btn_lock.activeSelf == true)
			{
				return;
			}
			//골드가부족하면 
			if (_combine_cost > Hub.user.gold)
			{
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Gold_Short, ShortPopupGold);
				return;
			}
			//재료아이템이 없으면
			
			uint src = Hub.user.pstone;
			int dst = Hub.data_mgr.GetGlobalData().PetCombinePstone;
			if (src < dst)
			{
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Pstone_Short, ShortPopupPstone);
				return;
			}
			// The confirm popup shows the gold cost and the pstone amount; confirming runs
			// RunCombine.
			GeneralPopup.OpenUseGoldAndPStone(Hub.GetLang(GlobalText.kPetCombineRunMsg)
			                                          , Hub.GetLang(GlobalText.kConfirm)
			                                          , Hub.GetLang(GlobalText.kCancel)
			                                          , RunCombine
			                                          , null
			                                          , _combine_cost
			                                          , dst);
		}

		public void ShortPopupGold()
		{
			StartCoroutine(OpenShopGold());
		}
		IEnumerator OpenShopGold()
		{
			// Runs the shop call at the end of the frame, not inside the notice popup callback.
			yield return new WaitForEndOfFrame();
			SceneManager.instance.header_ui.OnClickAddGold();
		}
		public void ShortPopupPstone()
		{
			StartCoroutine(OpenShopPstone());
		}
		IEnumerator OpenShopPstone()
		{
			yield return new WaitForEndOfFrame();
			SceneManager.instance.header_ui.OnClickAddPstone();
		}

		/// <summary>
		/// Sends the selected item ids in slot order; nothing changes locally until the server
		/// answers.
		/// </summary>
		private void RunCombine()
		{
			List<long> combine_item_ids = new List<long>();
			for (int i = 0; i < _material_item_icon.Length; i++)
			{
				if (_material_item_icon[i] != null)
				{
					combine_item_ids.Add(_material_item_icon[i].item.item_id);
				}
			}

			Hub.game_proxy.CombinePetItem(combine_item_ids);
		}


		#endregion

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.error_code != GameServer.ErrorCode.kSuccess)
			{//에러
				// Any error response opens the error popup and counts as handled, whatever its rmi
				// id.
				NoticePopup.OpenError(msg.error_code, msg.error_msg);
				return true;
			}
			switch (msg.rmi_id)
			{
				case RmiID.kCombinePetItem:
				{
					PelneRelChatting.instance.AnnounceGetItemMessage(msg.cmd_result.pet_item, AnnounceGetItemType.AcademyCombine);
                    PetCombineResultPopup.Open(msg.cmd_result.pet_item);

					// User info and inventory are replaced before InitCombine so the rebuilt grid
					// and totals use the new data.
					Hub.user.SetUserInfo(msg.cmd_result.user);
					Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);

					InitCombine();
					return true;
				}
			}
			// Other message ids return false, as not handled here.
			return false;
		}
	}
}
