using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 세트 옵션 각인: 장비에 고른 세트 옵션을 새긴다. 비용은 골드와 각인 재료.
	public class SmithMainEnchant : BaseScene, GameServer.Stub
	{
		[Header("Left Frame")]
		[SerializeField] private Transform _select_item_slot;
		[SerializeField] private Transform[] _need_item_slot = new Transform[5];
		[SerializeField] private Text _set_option_name_text;
		[SerializeField] private Text _set_option_desc_text;
		[SerializeField] private Text _select_guide_text;

		[Header("Item List Content")]
		[SerializeField] private GameObject _infinite_scroll_obj;
		private InfiniteScroll _infinite_scroll;
		private GridItemControllerLimited _grid_item_controller_limited;

		[Header("Set Option List")]
		[SerializeField] private GameObject _set_option_scroll_obj;
		private InfiniteScroll _set_option_scroll;
		private SetItemControllerLimited _set_item_controller_limited;

		[Header("Under Frame")]
		[SerializeField] private Text _cost_text;
		[SerializeField] private GameObject _under_btn_lock;

		private UserData.Hero _hero;
		private EquipmentItem _target_item;
		private ExcelSheetData.item_set_optionData _select_set_option;
		private ItemIcon _target_icon;
		private List<ItemIcon> _need_item_icons = new List<ItemIcon>();
		private List<ItemBase> _item_bases = new List<ItemBase>();
		private ItemSortingPopup.SortingOrder _sorting_order;
		private ItemSortingPopup.SortingType _sorting_type;
		private bool _is_started;

		private void Awake()
		{
			_infinite_scroll = _infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_grid_item_controller_limited = _infinite_scroll_obj.GetComponent<GridItemControllerLimited>();
			_set_option_scroll = _set_option_scroll_obj.GetComponent<InfiniteScroll>();
			_set_item_controller_limited = _set_option_scroll_obj.GetComponent<SetItemControllerLimited>();
		}

		// 바로가기(GotoSmithPopup)에서 장비를 넘기기 전에 먼저 불린다.
		public void Start()
		{
			if (_is_started)
				return;
			_is_started = true;

			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Hub.game_proxy.AttachStub(this);

			_hero = Hub.user._selected_hero;

			_set_item_controller_limited.max = Hub.data_mgr.GetItemSetOptionDataListCount();
			_set_option_scroll.Init();
			_set_item_controller_limited.EventSetting(OnClickSetOption);

			SetEnchantSelectItem(null);
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		// 각인 비용 (골드): 장비 등급의 각인 비용
		public static int GetEnchantCost(EquipmentItem target)
		{
			return Hub.data_mgr.GetItemGradeValueData((int)GradeValueType.kSetOptionCarvingCost).GradeValue[(int)target.GetItemGradeType() - 1];
		}

		// 각인할 수 있는지: 안 되면 이유, 되면 kNone
		public static ExcelSheetData.GlobalText CheckEnchant(UserData.Hero hero, EquipmentItem target, ExcelSheetData.item_set_optionData set_option, uint have_gold)
		{
			if (target == null || target.IsCanEnchantTarget() == false || set_option == null)
				return ExcelSheetData.GlobalText.kSelectUpgradeEquip;
			if (target.GetItemGradeType() < set_option.InchantGrade)
				return ExcelSheetData.GlobalText.kGuideSelectSgrade;
			if (GetEnchantCost(target) > have_gold)
				return ExcelSheetData.GlobalText.kNotEnoughGold;

			ExcelSheetData.item_set_option_carvingData carving_data = Hub.data_mgr.GetItemSetOptionCarvingData(set_option.InchantGroup);
			if (carving_data != null)
			{
				for (int i = 0; i < carving_data.NeedsItemID.Length; i++)
				{
					if (carving_data.NeedsItemID[i] > 0 && hero.GetMaterialConsumableItemCount(carving_data.NeedsItemID[i]) < carving_data.NeedsItemNum[i])
						return ExcelSheetData.GlobalText.kSelectMaterialItemMsg;
				}
			}
			return ExcelSheetData.GlobalText.kNone;
		}

		public void SetEnchantSelectItem(EquipmentItem equipment_item)
		{
			Start();

			_target_item = equipment_item;

			if (_target_icon != null) Destroy(_target_icon.gameObject);
			_target_icon = null;
			if (_target_item != null)
			{
				_target_icon = ItemIcon.Create(_select_item_slot, _target_item, OnClickTargetItem, false, false, false);
				_target_icon.SetActiveNewThumbnail(false);
			}

			_item_bases.Clear();
			foreach (var pair in _hero.ItemSort(_sorting_order, _sorting_type, true))
			{
				if (pair.Value.IsCanEnchantTarget())
					_item_bases.Add(pair.Value);
			}

			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(ItemIconGuideType.SmithEnchant);
			_grid_item_controller_limited.SetGridItemMax(_item_bases.Count);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();
			_grid_item_controller_limited.SetOnClickItemCallback(OnClickGridItem);
			_grid_item_controller_limited.SetActiveNewThumbnail(false);
			_grid_item_controller_limited.SelectItemClear();
			if (_target_item != null)
				_grid_item_controller_limited.SelectItem(_target_item);
			_grid_item_controller_limited.RefreshShownMarks();

			RefreshUI();
		}

		private void RefreshUI()
		{
			for (int i = 0; i < _need_item_icons.Count; i++)
				Destroy(_need_item_icons[i].gameObject);
			_need_item_icons.Clear();

			_select_guide_text.gameObject.SetActive(_target_item == null);
			if (_select_set_option != null)
			{
				_set_option_name_text.text = _select_set_option.Name;
				_set_option_desc_text.text = EquipmentItem.GetSetItemStatDesc(_select_set_option);

				ExcelSheetData.item_set_option_carvingData carving_data = Hub.data_mgr.GetItemSetOptionCarvingData(_select_set_option.InchantGroup);
				for (int i = 0; carving_data != null && i < carving_data.NeedsItemID.Length && i < _need_item_slot.Length; i++)
				{
					if (carving_data.NeedsItemID[i] <= 0)
						continue;
					ItemIcon need_icon = ItemIcon.Create(_need_item_slot[i], carving_data.NeedsItemID[i], null, false, false, true);
					need_icon.SetActiveNewThumbnail(false);
					need_icon.SetNeedCount(_hero.GetMaterialConsumableItemCount(carving_data.NeedsItemID[i]), carving_data.NeedsItemNum[i]);
					_need_item_icons.Add(need_icon);
				}
			}
			else
			{
				_set_option_name_text.text = "";
				_set_option_desc_text.text = "";
			}

			int cost = _target_item != null ? GetEnchantCost(_target_item) : 0;
			_cost_text.text = cost > Hub.user.gold ? string.Format("<color=red>{0:n0}</color>", cost) : cost.ToString("n0");
			_under_btn_lock.SetActive(CheckEnchant(_hero, _target_item, _select_set_option, Hub.user.gold) != ExcelSheetData.GlobalText.kNone);
		}

		private void OnClickSetOption(SetItemIcon set_item_icon)
		{
			_select_set_option = set_item_icon.getitemdata;
			_set_item_controller_limited.SaveItemInfo(set_item_icon);
			RefreshUI();
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			SetEnchantSelectItem(grid_item.GetComponent<ItemIcon>().item as EquipmentItem);
		}

		private void OnClickTargetItem(ItemIcon item_icon)
		{
			SetEnchantSelectItem(null);
		}

		public void OnClickRunEnchant()
		{
			ExcelSheetData.GlobalText check = CheckEnchant(_hero, _target_item, _select_set_option, Hub.user.gold);
			if (check != ExcelSheetData.GlobalText.kNone)
			{
				ToastPopup.Open(Hub.GetLang(check));
				return;
			}

			GeneralPopup.OpenUseGold(Hub.GetLang(ExcelSheetData.GlobalText.kMagicSetOption), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunEnchant, null, GetEnchantCost(_target_item));
		}

		private void RunEnchant()
		{
			Hub.game_proxy.CarveSetOptionEquipmentItem(_target_item.item_id, _select_set_option.ID);
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kCarveSetOptionEquipmentItem)
				return false;

			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			Hub.user.SetUserInfo(msg.cmd_result.user, true);
			_hero.ChangeInventory(msg.cmd_result.item_inventory);
			EquipmentItemUpgradeResultPopup.Open().SettingEnchant(msg.cmd_result.equipment_item);
			_hero.RefreshSmithGuideMark();
			SetEnchantSelectItem(msg.cmd_result.equipment_item);
			return true;
		}
	}
}
