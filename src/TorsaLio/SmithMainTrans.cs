/*
 * Handles transcendence. The grid first lists items that can transcend, and after a target is
 * chosen it lists copies of the same equipment usable as material. Exactly one material is needed,
 * and the cost is paid in power stones by grade. RefreshUI rebuilds the material icons, option
 * text, cost and button lock. A successful reply shows the result popup and returns to target
 * selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 장비 초월: 같은 장비 하나를 재료로 초월 옵션을 연다. 비용은 파워스톤.
	public class SmithMainTrans : SmithSceneBase
	{
		/// <summary>
		/// Both the grid toggle and the run check compare against this count.
		/// </summary>
		public const int kTransMaterialCount = 1;

		[Header("Left Frame")]
		[SerializeField] private Text _trans_option_text;

		private EquipmentItem _target_item;

		public static bool IsTransTarget(EquipmentItem item)
		{
			// Items already transcended are left out of the target list.
			return item.IsCanTransModel() && item.is_transcendence == false;
		}

		// 재료: 같은 장비 (착용/잠금 제외)
		public static bool IsTransMaterial(EquipmentItem target, EquipmentItem material)
		{
			// Needs the same data_id but a different item instance, so the target can't be its own
			// material.
			return material.item_id != target.item_id && material.data_id == target.data_id && material.IsCanUpgradeMaterial();
		}

		public static int GetTransCost(EquipmentItem target)
		{
			return GetGradeValue(GradeValueType.kTransEquipmentPStoneCost, target);
		}

		public override void SmithSetting()
		{
			base.SmithSetting();
			SetTransSelectItem(null);
		}

		private void SetTransSelectItem(EquipmentItem equipment_item)
		{
			_target_item = equipment_item;
			// Changing the target drops any materials picked for the previous one.
			_material_items.Clear();

			SetTargetIcon(_target_item, OnClickTargetItem);

			_item_bases.Clear();
			AddItems(_item_bases, _hero.ItemSort(_sorting_order, _sorting_type, _target_item != null), item => _target_item == null ? IsTransTarget(item) : IsTransMaterial(_target_item, item));
			SetGridItemList(ItemIconGuideType.None, OnClickGridItem);

			RefreshUI();
		}

		private void RefreshUI()
		{
			RefreshMaterialIcons(_material_item_slot, OnClickMaterialItem);

			_select_guide_text.gameObject.SetActive(_target_item == null);
			string option_text = "";
			bool is_active;
			if (_target_item != null)
				_target_item.GetTransOptionInfo(out option_text, out is_active);
			_trans_option_text.text = option_text;

			int cost = _target_item != null ? GetTransCost(_target_item) : 0;
			SetCostText(_cost_text, cost, Hub.user.pstone);
			// Stays locked without a target, without the one material, or when power stones fall
			// short of the cost.
			_under_btn_lock.SetActive(_target_item == null || _material_items.Count < kTransMaterialCount || cost > Hub.user.pstone);
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			EquipmentItem item = grid_item.GetComponent<ItemIcon>().item as EquipmentItem;
			if (_target_item == null)
			{
				SetTransSelectItem(item);
				return;
			}

			// Passes whether there is still room for a material, given that one is the limit.
			ToggleMaterial(item, _material_items.Count < kTransMaterialCount);
			RefreshUI();
		}

		private void OnClickTargetItem(ItemIcon item_icon)
		{
			SetTransSelectItem(null);
		}

		private void OnClickMaterialItem(ItemIcon item_icon)
		{
			_material_items.Remove(item_icon.item);
			RefreshUI();
		}

		public void OnClickRunTrans()
		{
			if (_target_item == null || _material_items.Count < kTransMaterialCount)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNeedTranscendence));
				return;
			}
			int cost = GetTransCost(_target_item);
			if (cost > Hub.user.pstone)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kShortPstoneGotoShop));
				return;
			}

			GeneralPopup.OpenUsePStone(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmTranscendence), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunTrans, null, cost);
		}

		private void RunTrans()
		{
			List<long> material_id_list = new List<long>();
			for (int i = 0; i < _material_items.Count; i++)
				material_id_list.Add(_material_items[i].item_id);
			Hub.game_proxy.TranscendenceEquipmentItem(_target_item.item_id, material_id_list);
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kTranscendenceEquipmentItem)
				return false;

			if (ApplyResult(msg) == false)
				return true;

			AlchemyResultEquipPartsPopup.Open(msg.cmd_result.equipment_item, Hub.GetLang(ExcelSheetData.GlobalText.kTranscendenceSuccess));
			// After success the selection resets to no target, whereas customize and enchant
			// reselect the returned item.
			SetTransSelectItem(null);
			return true;
		}
	}
}
