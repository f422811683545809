/*
 * Pet level-up screen. With no target, the grid lists pets that can be upgraded. Picking one
 * switches the grid to materials: other unequipped, unlocked pets plus upgrade stones. The exp
 * from the picked materials, up to 20 of them, is summed to preview the resulting level and exp.
 * Running the upgrade splits the materials into pet ids and stone counts and sends them. The reply
 * redraws the original inventory icon and reselects the pet, which clears the materials.
 */
using System.Collections.Generic;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 펫 아카데미 강화: 재료 펫/강화석의 경험치로 펫 레벨을 올린다.
	public class PetUpgradeScene : SmithSceneBase
	{
		public const int kUpgradeMaterialCountMax = 20;

		private PetItem _target_item;
		private ItemIcon _target_original_icon;

		// 재료 하나가 주는 경험치: 펫은 등급 경험치 + 쌓은 경험치, 강화석은 등급 경험치
		public static int GetMaterialExp(ItemBase material)
		{
			// A pet material gives its grade exp plus all the exp it has built up; any other
			// material gives only its grade exp.
			if (material.IsPetTypeItem())
				return GetGradeValue(GradeValueType.kUpgradeEquipPetExp, material) + (material as PetItem).GetTotalLevelExp();
			return GetGradeValue(GradeValueType.kUpgradeConsumableExp, material);
		}

		// 경험치를 더한 뒤의 레벨/경험치 (최대 레벨에서 멈춘다)
		public static void GetUpgradeResult(PetItem target, int add_exp, out int level, out int exp)
		{
			// Adds the exp to the pet's current exp and passes the total to LevelUp with the exp
			// table and PetMaxLv cap.
			LevelUp(Hub.data_mgr.GetItemPetExpData().NextGradeExp, Hub.data_mgr.GetGlobalData().PetMaxLv, target.level, target.exp + add_exp, out level, out exp);
		}

		public static bool IsUpgradeMaterial(PetItem target, ItemBase item)
		{
			if (item.IsPetTypeItem())
			{
				PetItem pet = item as PetItem;
				// Excludes the target itself, equipped pets and locked pets.
				return pet.item_id != target.item_id && pet.IsEquip() == false && pet.is_lock == false;
			}
			return item.GetItemType() == ExcelSheetData.ItemType.kUpgradeStone;
		}

		public override void SmithSetting()
		{
			base.SmithSetting();
			SetUpgradeSelectItem(null, null);
		}

		// original_icon: 인벤토리에서 고른 아이콘 (강화 후 다시 그린다)
		public void SetUpgradeSelectItem(PetItem pet_item, ItemIcon original_icon)
		{
			_target_item = pet_item;
			_target_original_icon = original_icon;
			// Changing the target always drops the picked materials.
			_material_items.Clear();

			SetTargetIcon(_target_item, OnClickTargetItem);

			_item_bases.Clear();
			// The same pet list serves as targets when nothing is selected, and as materials once
			// a target is set.
			AddItems(_item_bases, _hero.PetItemSort(_sorting_order, _sorting_type), item => _target_item == null ? item.IsCanUpgradeTarget() : IsUpgradeMaterial(_target_item, item));
			if (_target_item != null)
				AddItems(_item_bases, _hero._consumable_item_inventory, item => IsUpgradeMaterial(_target_item, item));
			SetGridItemList(_target_item == null ? ItemIconGuideType.PetUpgrade : ItemIconGuideType.None, OnClickGridItem);

			RefreshUI();
		}

		private void RefreshUI()
		{
			RefreshMaterialIcons(_material_icon_root, OnClickMaterialItem);

			_select_guide_text.gameObject.SetActive(_target_item == null);
			if (_target_item == null)
			{
				SetLevelExpText(null, 0, 0, 0, 0);
				_under_btn_lock.SetActive(true);
				return;
			}

			int add_exp = 0;
			for (int i = 0; i < _material_items.Count; i++)
				add_exp += GetMaterialExp(_material_items[i]);
			int level, exp;
			GetUpgradeResult(_target_item, add_exp, out level, out exp);
			// NextGradeExp is read at level - 1, so level 1 uses index 0. At PetMaxLv the next exp
			// shows as 0.
			int next_exp = level < Hub.data_mgr.GetGlobalData().PetMaxLv ? Hub.data_mgr.GetItemPetExpData().NextGradeExp[level - 1] : 0;

			SetLevelExpText(_target_item.GetName(), _target_item.level, level, exp, next_exp);
			// The run button stays locked until at least one material is picked.
			_under_btn_lock.SetActive(_material_items.Count == 0);
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			ItemIcon item_icon = grid_item.GetComponent<ItemIcon>();
			if (_target_item == null)
			{
				SetUpgradeSelectItem(item_icon.item as PetItem, item_icon);
				return;
			}

			// The flag says whether another material may be added: fewer than 20 are picked and
			// the target is not at max level.
			if (ToggleMaterial(item_icon.item, _material_items.Count < kUpgradeMaterialCountMax && _target_item.IsMaxLevel() == false))
				RefreshUI();
		}

		private void OnClickTargetItem(ItemIcon item_icon)
		{
			SetUpgradeSelectItem(null, null);
		}

		private void OnClickMaterialItem(ItemIcon item_icon)
		{
			_material_items.Remove(item_icon.item);
			RefreshUI();
		}

		public void OnClickRunUpgrade()
		{
			if (_target_item == null || _material_items.Count == 0)
			{
				ToastPopup.Open(Hub.GetLang(_target_item == null ? ExcelSheetData.GlobalText.kSelectUpgradePet : ExcelSheetData.GlobalText.kServantEnchantSelectMaterialMsg));
				return;
			}

			GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kUpgradePet), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunUpgrade);
		}

		private void RunUpgrade()
		{
			List<long> material_pet_id_list = new List<long>();
			Dictionary<int, int> stone_count = new Dictionary<int, int>();
			// A Dictionary's Keys and Values enumerate in the same order, so the stone id list and
			// count list below line up.
			SplitMaterials(_material_items, x => x.IsPetTypeItem(), material_pet_id_list, stone_count);
			Hub.game_proxy.UpgradePetItem(_target_item.item_id, material_pet_id_list, new List<int>(stone_count.Keys), new List<int>(stone_count.Values));
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kUpgradePetItem)
				return false;

			if (ApplyResult(msg) == false)
				return true;

			ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kPetUpgradeSuccess));
			_hero.RefreshPetAcademyGuideMark();
			// The inventory icon that was clicked is redrawn from the reply before the pet is
			// selected again.
			if (_target_original_icon != null)
				_target_original_icon.Init(msg.cmd_result.pet_item);
			SetUpgradeSelectItem(msg.cmd_result.pet_item, _target_original_icon);
			return true;
		}
	}
}
