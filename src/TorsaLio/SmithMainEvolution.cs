/*
 * Handles equipment evolution on top of SmithEvolutionSceneBase. It supplies the eligibility
 * check, the gold and item needs from the evolution table row, the item list filter and the
 * promote request. After a successful promote reply, the result popup compares a clone of the old
 * item with the new one. The lists are then rebuilt, and the new item is reselected only if it can
 * still evolve.
 */
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 장비 진화: 골드와 진화 재료로 장비 등급을 올린다. (item_equip_evolution)
	public class SmithMainEvolution : SmithEvolutionSceneBase
	{
		// 진화할 수 있는지: 안 되면 이유, 되면 kNone
		public static ExcelSheetData.GlobalText CheckEvolution(UserData.Hero hero, EquipmentItem target, uint have_gold)
		{
			if (target == null || target.IsCanEvolutionTarget() == false)
				return ExcelSheetData.GlobalText.kSelectPromotionEquip;

			// The row is looked up from the item's own evolution table id, and its gold and item
			// needs go to CheckNeeds.
			ExcelSheetData.item_equip_evolutionData evolution_data = Hub.data_mgr.GetEquipEvolutionData(target.GetEvolutionTableID());
			return CheckNeeds(hero, evolution_data.NeedsGold, have_gold, evolution_data.NeedsItemID, evolution_data.NeedsItemNum, ExcelSheetData.GlobalText.kRightEvolutionItemSelectMsg);
		}

		protected override ExcelSheetData.GlobalText Check(ItemBase target)
		{
			return CheckEvolution(_hero, target as EquipmentItem, Hub.user.gold);
		}

		protected override void GetNeeds(ItemBase target, out int[] need_item_id, out int[] need_item_num, out int need_gold)
		{
			ExcelSheetData.item_equip_evolutionData evolution_data = Hub.data_mgr.GetEquipEvolutionData(target.GetEvolutionTableID());
			need_item_id = evolution_data.NeedsItemID;
			need_item_num = evolution_data.NeedsItemNum;
			need_gold = evolution_data.NeedsGold;
		}

		public override void SmithSetting()
		{
			base.SmithSetting();
			SetEvolutionList(_hero.ItemSort(_sorting_order, _sorting_type, false), item => item.IsCanEvolutionTarget(), ItemIconGuideType.SmithEvolution);
		}

		public void OnClickRunEvolution()
		{
			OpenRunPopup(ExcelSheetData.GlobalText.kSelectPromoteItem, RunEvolution);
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

			// Cloned before the lists are rebuilt and the returned item is reselected.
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
