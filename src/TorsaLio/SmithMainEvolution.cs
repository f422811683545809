using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 장비 진화: 골드와 진화 재료로 장비 등급을 올린다. (item_equip_evolution)
	public class SmithMainEvolution : SmithSceneBase
	{
		private EquipmentItem _target_item;

		// 진화할 수 있는지: 안 되면 이유, 되면 kNone
		public static ExcelSheetData.GlobalText CheckEvolution(UserData.Hero hero, EquipmentItem target, uint have_gold)
		{
			if (target == null || target.IsCanEvolutionTarget() == false)
				return ExcelSheetData.GlobalText.kSelectPromotionEquip;

			ExcelSheetData.item_equip_evolutionData evolution_data = Hub.data_mgr.GetEquipEvolutionData(target.GetEvolutionTableID());
			return CheckNeeds(hero, evolution_data.NeedsGold, have_gold, evolution_data.NeedsItemID, evolution_data.NeedsItemNum, ExcelSheetData.GlobalText.kRightEvolutionItemSelectMsg);
		}

		public override void SmithSetting()
		{
			base.SmithSetting();

			_item_bases.Clear();
			AddItems(_item_bases, _hero.ItemSort(_sorting_order, _sorting_type, false), item => item.IsCanEvolutionTarget());
			SetGridItemList(ItemIconGuideType.SmithEvolution, OnClickGridItem);

			SetEvolutionSelectItem(null);
		}

		public void SetEvolutionSelectItem(EquipmentItem equipment_item)
		{
			_target_item = equipment_item;
			SetEvolutionTarget(_target_item, OnClickTargetItem);
			if (_target_item == null)
				return;

			ExcelSheetData.item_equip_evolutionData evolution_data = Hub.data_mgr.GetEquipEvolutionData(_target_item.GetEvolutionTableID());
			SetNeeds(evolution_data.NeedsItemID, evolution_data.NeedsItemNum, evolution_data.NeedsGold, CheckEvolution(_hero, _target_item, Hub.user.gold));
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			SetEvolutionSelectItem(grid_item.GetComponent<ItemIcon>().item as EquipmentItem);
		}

		private void OnClickTargetItem(ItemIcon item_icon)
		{
			SetEvolutionSelectItem(null);
		}

		public void OnClickRunEvolution()
		{
			if (IsCheckPassed(CheckEvolution(_hero, _target_item, Hub.user.gold)) == false)
				return;

			GeneralPopup.OpenUseGold(Hub.GetLang(ExcelSheetData.GlobalText.kSelectPromoteItem), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunEvolution, null, Hub.data_mgr.GetEquipEvolutionData(_target_item.GetEvolutionTableID()).NeedsGold);
		}

		private void RunEvolution()
		{
			Hub.game_proxy.PromoteEquipmentItem(_target_item.item_id);
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kPromoteEquipmentItem)
				return false;

			if (ApplyResult(msg) == false)
				return true;

			EquipmentItem before_item = _target_item.Clone() as EquipmentItem;
			EquipmentItemUpgradeResultPopup.Open().SettingUpgrade(before_item, msg.cmd_result.equipment_item, true);
			_hero.RefreshSmithGuideMark();
			SmithSetting();
			if (msg.cmd_result.equipment_item.IsCanEvolutionTarget())
				SetEvolutionSelectItem(msg.cmd_result.equipment_item);
			return true;
		}
	}
}
