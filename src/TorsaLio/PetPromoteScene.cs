/*
 * Pet promotion screen on SmithEvolutionSceneBase. It supplies the Check and GetNeeds overrides,
 * which read the gold and items required by the pet's evolution row. A promotion asks for
 * confirmation and then sends the request. On a successful reply it shows a toast, refreshes the
 * guide mark, rebuilds the list, and reselects the pet only if it can still evolve.
 */
using TorsaLio.UserData;

namespace TorsaLio
{
	// 펫 아카데미 승급: 골드와 승급 재료로 펫 등급을 올린다. (item_pet_evolution)
	public class PetPromoteScene : SmithEvolutionSceneBase
	{
		protected override ExcelSheetData.GlobalText Check(ItemBase target)
		{
			// A missing target, or one that cannot evolve, returns the pick-a-pet text instead of
			// checking costs.
			if (target == null || (target as PetItem).IsCanEvolutionTarget() == false)
				return ExcelSheetData.GlobalText.kSelectPromotePet;

			ExcelSheetData.item_pet_evolutionData evolution_data = Hub.data_mgr.GetPetEvolutionData(target.GetEvolutionTableID());
			// The row's gold need is checked against the user's current gold, together with the
			// row's item ids and counts.
			return CheckNeeds(_hero, evolution_data.NeedsGold, Hub.user.gold, evolution_data.NeedsItemID, evolution_data.NeedsItemNum, ExcelSheetData.GlobalText.kEvolutionConditionMsg);
		}

		protected override void GetNeeds(ItemBase target, out int[] need_item_id, out int[] need_item_num, out int need_gold)
		{
			ExcelSheetData.item_pet_evolutionData evolution_data = Hub.data_mgr.GetPetEvolutionData(target.GetEvolutionTableID());
			need_item_id = evolution_data.NeedsItemID;
			need_item_num = evolution_data.NeedsItemNum;
			need_gold = evolution_data.NeedsGold;
		}

		public override void SmithSetting()
		{
			base.SmithSetting();
			SetEvolutionList(_hero.PetItemSort(_sorting_order, _sorting_type), item => item.IsCanEvolutionTarget(), ItemIconGuideType.PetPromote);
		}

		public void OnClickRunPromote()
		{
			OpenRunPopup(ExcelSheetData.GlobalText.kPetPromote, RunPromote);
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
			// A pet that can no longer evolve is left unselected after the list is rebuilt.
			if (msg.cmd_result.pet_item.IsCanEvolutionTarget())
				SetEvolutionSelectItem(msg.cmd_result.pet_item);
			return true;
		}
	}
}
