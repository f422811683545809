/*
 * Carves a chosen set option onto equipment. The grid lists items that can take a carving, and a
 * scroll list offers every set option; picking one shows its name, stat text and required carving
 * materials. CheckEnchant drives both the button lock and the run action. A successful reply shows
 * the result popup and reselects the returned item while keeping the chosen set option.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 세트 옵션 각인: 장비에 고른 세트 옵션을 새긴다. 비용은 골드와 각인 재료.
	public class SmithMainEnchant : SmithSceneBase
	{
		[Header("Left Frame")]
		[SerializeField] private Text _set_option_name_text;
		[SerializeField] private Text _set_option_desc_text;

		[Header("Set Option List")]
		[SerializeField] private GameObject _set_option_scroll_obj;
		private InfiniteScroll _set_option_scroll;
		private SetItemControllerLimited _set_item_controller_limited;

		private EquipmentItem _target_item;
		private ExcelSheetData.item_set_optionData _select_set_option;

		protected override void Awake()
		{
			base.Awake();
			_set_option_scroll = _set_option_scroll_obj.GetComponent<InfiniteScroll>();
			_set_item_controller_limited = _set_option_scroll_obj.GetComponent<SetItemControllerLimited>();
		}

		// 바로가기(GotoSmithPopup)에서 장비를 넘기기 전에 먼저 불린다.
		public new void Start()
		{
			if (_is_setting)
				return;
			base.Start();
		}

		public override void SmithSetting()
		{
			base.SmithSetting();

			// The list size is the total set option count, so every set option is offered
			// regardless of the selected item.
			_set_item_controller_limited.max = Hub.data_mgr.GetItemSetOptionDataListCount();
			_set_option_scroll.Init();
			_set_item_controller_limited.EventSetting(OnClickSetOption);

			SetEnchantSelectItem(null);
		}

		// 각인 비용 (골드): 장비 등급의 각인 비용
		public static int GetEnchantCost(EquipmentItem target)
		{
			return GetGradeValue(GradeValueType.kSetOptionCarvingCost, target);
		}

		// 각인할 수 있는지: 안 되면 이유, 되면 kNone
		public static ExcelSheetData.GlobalText CheckEnchant(UserData.Hero hero, EquipmentItem target, ExcelSheetData.item_set_optionData set_option, uint have_gold)
		{
			// Checks run in order and stop at the first failure: a missing or ineligible target or
			// no option, then target grade below the option's InchantGrade, then not enough gold,
			// then missing carving materials.
			if (target == null || target.IsCanEnchantTarget() == false || set_option == null)
				return ExcelSheetData.GlobalText.kSelectUpgradeEquip;
			if (target.GetItemGradeType() < set_option.InchantGrade)
				return ExcelSheetData.GlobalText.kGuideSelectSgrade;
			if (GetEnchantCost(target) > have_gold)
				return ExcelSheetData.GlobalText.kNotEnoughGold;

			ExcelSheetData.item_set_option_carvingData carving_data = Hub.data_mgr.GetItemSetOptionCarvingData(set_option.InchantGroup);
			// When no carving row exists for the option's group, no materials are required.
			if (carving_data != null && HasNeedItems(hero, carving_data.NeedsItemID, carving_data.NeedsItemNum) == false)
				return ExcelSheetData.GlobalText.kSelectMaterialItemMsg;
			return ExcelSheetData.GlobalText.kNone;
		}

		public void SetEnchantSelectItem(EquipmentItem equipment_item)
		{
			// Runs Start on each selection; its _is_setting guard stops base.Start from repeating
			// once the flag is set.
			Start();

			_target_item = equipment_item;

			SetTargetIcon(_target_item, OnClickTargetItem);

			_item_bases.Clear();
			// The grid always lists carving targets, and the chosen one is highlighted rather than
			// the grid switching to a material list.
			AddItems(_item_bases, _hero.ItemSort(_sorting_order, _sorting_type, false), item => item.IsCanEnchantTarget());
			SetGridItemList(ItemIconGuideType.SmithEnchant, OnClickGridItem);
			SelectGridItems(_target_item);

			RefreshUI();
		}

		private void RefreshUI()
		{
			// Need-item icons are destroyed and rebuilt on each refresh from the selected option's
			// carving group.
			DestroyIcons(_need_item_icons);

			_select_guide_text.gameObject.SetActive(_target_item == null);
			if (_select_set_option != null)
			{
				_set_option_name_text.text = _select_set_option.Name;
				_set_option_desc_text.text = EquipmentItem.GetSetItemStatDesc(_select_set_option);

				ExcelSheetData.item_set_option_carvingData carving_data = Hub.data_mgr.GetItemSetOptionCarvingData(_select_set_option.InchantGroup);
				if (carving_data != null)
					AddNeedItemIcons(carving_data.NeedsItemID, carving_data.NeedsItemNum);
			}
			else
			{
				_set_option_name_text.text = "";
				_set_option_desc_text.text = "";
			}

			int cost = _target_item != null ? GetEnchantCost(_target_item) : 0;
			SetCostText(_cost_text, cost, Hub.user.gold);
			// The button lock uses the same check as OnClickRunEnchant, so locked cases and
			// rejected cases match.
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
			// Any reason other than kNone stops here, as decided by IsCheckPassed.
			if (IsCheckPassed(CheckEnchant(_hero, _target_item, _select_set_option, Hub.user.gold)) == false)
				return;

			GeneralPopup.OpenUseGold(Hub.GetLang(ExcelSheetData.GlobalText.kMagicSetOption), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunEnchant, null, GetEnchantCost(_target_item));
		}

		private void RunEnchant()
		{
			Hub.game_proxy.CarveSetOptionEquipmentItem(_target_item.item_id, _select_set_option.ID);
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kCarveSetOptionEquipmentItem)
				return false;

			if (ApplyResult(msg) == false)
				return true;

			EquipmentItemUpgradeResultPopup.Open().SettingEnchant(msg.cmd_result.equipment_item);
			_hero.RefreshSmithGuideMark();
			SetEnchantSelectItem(msg.cmd_result.equipment_item);
			return true;
		}
	}
}
