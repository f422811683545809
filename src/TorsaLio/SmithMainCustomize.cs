/*
 * Rerolls the random options of an equipment item in two stages: the grid first lists items that
 * can be customized, then, once a target is chosen, the materials valid for it. Up to two of the
 * three options can be locked, and each lock raises the gold cost. RefreshUI redraws everything
 * from the fields. A successful compose reply shows a before/after popup and reselects the
 * returned item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 장비 합성: 같은 부위의 재료 장비로 대상 장비의 랜덤 옵션을 바꾼다. 잠근 옵션은 유지하고 비용이 늘어난다.
	public class SmithMainCustomize : SmithSceneBase
	{
		public const int kRandomOptionCount = 3;

		[Header("Left Frame")]
		[SerializeField] private Text[] _option_text = new Text[kRandomOptionCount];
		[SerializeField] private GameObject[] _option_lock_mark = new GameObject[kRandomOptionCount];

		private EquipmentItem _target_item;
		private EquipmentItem _material_item;
		private ItemIcon _material_icon;
		// true: 바꿀 옵션, false: 잠가서 유지할 옵션
		private List<bool> _opened_slot_list = new List<bool> { true, true, true };

		// 합성 비용: 대상 등급의 합성 비용, 잠근 옵션 하나마다 CustomizeConditionAddCost 배 만큼 더한다.
		public static int GetCustomizeCost(EquipmentItem target, List<bool> opened_slot_list)
		{
			// Example: a base cost of 1000, a CustomizeConditionAddCost of 0.5 and two locked
			// slots give 1000 × (1 + 0.5 × 2) = 2000; the float result is truncated to int.
			int base_cost = GetGradeValue(GradeValueType.kComposeCost, target);
			int lock_count = 0;
			for (int i = 0; i < opened_slot_list.Count; i++)
			{
				if (opened_slot_list[i] == false) lock_count++;
			}
			return (int)(base_cost * (1f + Hub.data_mgr.GetGlobalData().CustomizeConditionAddCost * lock_count));
		}

		// 재료로 쓸 수 있는지: 같은 부위, 합성 재료 조건
		public static bool IsCustomizeMaterial(EquipmentItem target, EquipmentItem material)
		{
			// A material must be a different item instance of the same item type that allows being
			// used as a customize material.
			return material.item_id != target.item_id && material.GetItemType() == target.GetItemType() && material.IsCanCustomizeMaterial();
		}

		public override void SmithSetting()
		{
			base.SmithSetting();
			SetCustomizeSelectItem(null);
		}

		public void SetCustomizeSelectItem(EquipmentItem equipment_item)
		{
			// Choosing a new target, or none, clears the material and unlocks every option.
			_target_item = equipment_item;
			_material_item = null;
			for (int i = 0; i < _opened_slot_list.Count; i++)
				_opened_slot_list[i] = true;

			SetTargetIcon(_target_item, OnClickTargetItem);

			_item_bases.Clear();
			// With no target the grid lists possible targets, and with one it lists materials for
			// it; the third ItemSort argument is true only in material mode.
			AddItems(_item_bases, _hero.ItemSort(_sorting_order, _sorting_type, _target_item != null), item => _target_item == null ? item.IsCanCustomizeTarget() : IsCustomizeMaterial(_target_item, item));
			SetGridItemList(_target_item == null ? ItemIconGuideType.SmithCustomize : ItemIconGuideType.None, OnClickGridItem);

			RefreshUI();
		}

		private void RefreshUI()
		{
			if (_material_icon != null) Destroy(_material_icon.gameObject);
			_material_icon = null;
			if (_material_item != null)
				_material_icon = ItemIcon.Create(_material_item_slot, _material_item, OnClickMaterialItem, false, false, false);

			SelectGridItems(_material_item);

			_select_guide_text.gameObject.SetActive(_target_item == null);
			string[] option_desc = new string[kRandomOptionCount];
			bool[] option_open = new bool[kRandomOptionCount];
			if (_target_item != null)
				_target_item.GetRandomOptionInfo(option_desc, option_open, null);
			for (int i = 0; i < kRandomOptionCount; i++)
			{
				_option_text[i].text = option_desc[i] ?? "";
				_option_lock_mark[i].SetActive(_opened_slot_list[i] == false);
			}

			int cost = _target_item != null ? GetCustomizeCost(_target_item, _opened_slot_list) : 0;
			SetCostText(_cost_text, cost, Hub.user.gold);
			// The button stays locked until both items are chosen and gold covers the cost.
			_under_btn_lock.SetActive(_target_item == null || _material_item == null || cost > Hub.user.gold);
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			EquipmentItem item = grid_item.GetComponent<ItemIcon>().item as EquipmentItem;
			if (_target_item == null)
			{
				SetCustomizeSelectItem(item);
				return;
			}

			// Tapping the current material again deselects it, and any other item replaces it.
			_material_item = _material_item == item ? null : item;
			RefreshUI();
		}

		private void OnClickTargetItem(ItemIcon item_icon)
		{
			SetCustomizeSelectItem(null);
		}

		private void OnClickMaterialItem(ItemIcon item_icon)
		{
			_material_item = null;
			RefreshUI();
		}

		// 옵션 잠금/해제 (하나는 바꿔야 한다)
		public void OnClickOptionLock(int slot)
		{
			if (_target_item == null)
				return;

			// Opening a slot is always allowed, but locking is refused when this is the last open
			// slot, so at least one option is rerolled.
			if (_opened_slot_list[slot] && _opened_slot_list.FindAll(x => x).Count <= 1)
				return;

			_opened_slot_list[slot] = !_opened_slot_list[slot];
			RefreshUI();
		}

		public void OnClickRunCustomize()
		{
			if (_target_item == null || _material_item == null)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kCustomizeItemSelectMsg));
				return;
			}

			int cost = GetCustomizeCost(_target_item, _opened_slot_list);
			if (cost > Hub.user.gold)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNotEnoughGold));
				return;
			}

			GeneralPopup.OpenUseGold(Hub.GetLang(ExcelSheetData.GlobalText.kCustomize), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunCustomize, null, cost);
		}

		private void RunCustomize()
		{
			// Passes a new list copied from the slot flags, so later toggles don't alter the list
			// handed to the request.
			Hub.game_proxy.ComposeEquipmentItem(_target_item.item_id, _material_item.item_id, new List<bool>(_opened_slot_list), GetCustomizeCost(_target_item, _opened_slot_list));
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kComposeEquipmentItem)
				return false;

			if (ApplyResult(msg) == false)
				return true;

			// Cloned from _target_item before SetCustomizeSelectItem swaps in the returned item.
			EquipmentItem before_item = _target_item.Clone() as EquipmentItem;
			EquipmentItemUpgradeResultPopup.Open().SettingCustomize(before_item, msg.cmd_result.equipment_item);
			_hero.RefreshSmithGuideMark();
			SetCustomizeSelectItem(msg.cmd_result.equipment_item);
			return true;
		}
	}
}
