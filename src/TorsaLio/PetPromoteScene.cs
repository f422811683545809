using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 펫 아카데미 승급: 골드와 승급 재료로 펫 등급을 올린다. (item_pet_evolution)
	public class PetPromoteScene : SmithSceneBase
	{
		private PetItem _target_item;

		// 승급할 수 있는지: 안 되면 이유, 되면 kNone
		public static ExcelSheetData.GlobalText CheckPromote(UserData.Hero hero, PetItem target, uint have_gold)
		{
			if (target == null || target.IsCanEvolutionTarget() == false)
				return ExcelSheetData.GlobalText.kSelectPromotePet;

			ExcelSheetData.item_pet_evolutionData evolution_data = Hub.data_mgr.GetPetEvolutionData(target.GetEvolutionTableID());
			return CheckNeeds(hero, evolution_data.NeedsGold, have_gold, evolution_data.NeedsItemID, evolution_data.NeedsItemNum, ExcelSheetData.GlobalText.kEvolutionConditionMsg);
		}

		public override void SmithSetting()
		{
			base.SmithSetting();

			_item_bases.Clear();
			AddItems(_item_bases, _hero.PetItemSort(_sorting_order, _sorting_type), item => item.IsCanEvolutionTarget());
			SetGridItemList(ItemIconGuideType.PetPromote, OnClickGridItem);

			SetEvolutionSelectItem(null);
		}

		public void SetEvolutionSelectItem(PetItem pet_item)
		{
			_target_item = pet_item;
			SetEvolutionTarget(_target_item, OnClickTargetItem);
			if (_target_item == null)
				return;

			ExcelSheetData.item_pet_evolutionData evolution_data = Hub.data_mgr.GetPetEvolutionData(_target_item.GetEvolutionTableID());
			SetNeeds(evolution_data.NeedsItemID, evolution_data.NeedsItemNum, evolution_data.NeedsGold, CheckPromote(_hero, _target_item, Hub.user.gold));
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			SetEvolutionSelectItem(grid_item.GetComponent<ItemIcon>().item as PetItem);
		}

		private void OnClickTargetItem(ItemIcon item_icon)
		{
			SetEvolutionSelectItem(null);
		}

		public void OnClickRunPromote()
		{
			if (IsCheckPassed(CheckPromote(_hero, _target_item, Hub.user.gold)) == false)
				return;

			GeneralPopup.OpenUseGold(Hub.GetLang(ExcelSheetData.GlobalText.kPetPromote), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunPromote, null, Hub.data_mgr.GetPetEvolutionData(_target_item.GetEvolutionTableID()).NeedsGold);
		}

		private void RunPromote()
		{
			Hub.game_proxy.PromotePetItem(_target_item.item_id);
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kPromotePetItem)
				return false;

			if (ApplyResult(msg) == false)
				return true;

			ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kItemEvolutionSuccess));
			_hero.RefreshPetAcademyGuideMark();
			SmithSetting();
			if (msg.cmd_result.pet_item.IsCanEvolutionTarget())
				SetEvolutionSelectItem(msg.cmd_result.pet_item);
			return true;
		}
	}
}
