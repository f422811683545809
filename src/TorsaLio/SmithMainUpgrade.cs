/*
 * Runs the equipment upgrade scene. The player first picks a target from the grid, then toggles
 * materials: other equipment and upgrade stones. The summed material exp gives a preview of the
 * resulting level, exp and gold cost. SetUpgradeSelectItem resets the shared _material_items and
 * switches the grid between upgrade targets and materials. RefreshUI recomputes the preview and
 * the button lock from that list. OnClickRunUpgrade checks and asks for gold confirmation, and
 * RunUpgrade sends the request. ProcessReceivedMessage applies the reply, shows a before/after
 * popup and reselects the upgraded item.
 */
using System.Collections.Generic;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 장비 강화: 강화할 장비를 고르고, 재료 장비/강화석의 경험치로 레벨을 올린다. 비용은 골드.
	public class SmithMainUpgrade : SmithSceneBase
	{
		/// <summary>
		/// Enforced only when adding in OnClickGridItem; removing is never limited.
		/// </summary>
		public const int kUpgradeMaterialCountMax = 20;

		private EquipmentItem _target_item;

		#region Rule

		// 재료 하나가 주는 경험치: 장비는 등급 경험치 + 쌓은 경험치, 강화석은 등급 경험치
		public static int GetMaterialExp(ItemBase material)
		{
			// An equipment material also passes on the exp it has already accumulated, so feeding
			// an upgraded item is worth more than its grade alone. The cast relies on equip-type
			// items being EquipmentItem.
			if (material.IsEquipTypeItem())
				return GetGradeValue(GradeValueType.kUpgradeEquipPetExp, material) + (material as EquipmentItem).GetTotalLevelExp();
			return GetGradeValue(GradeValueType.kUpgradeConsumableExp, material);
		}

		public static int GetMaterialExp(List<ItemBase> materials)
		{
			int exp = 0;
			// An empty list gives 0.
			for (int i = 0; i < materials.Count; i++)
				exp += GetMaterialExp(materials[i]);
			return exp;
		}

		// 경험치를 더한 뒤의 레벨/경험치 (최대 레벨에서 멈춘다)
		public static void GetUpgradeResult(EquipmentItem target, int add_exp, out int level, out int exp)
		{
			// LevelUp consumes NextLevelExp[level - 1] per step and stops at EquipMaxLv with exp
			// 0. Example: level 1, exp 30, add 100, table [50, 80, 120…]: 130 → level 2 with 80 →
			// level 3 with 0.
			LevelUp(Hub.data_mgr.GetItemEquipGradeExpData(target.GetItemGradeType()).NextLevelExp, Hub.data_mgr.GetGlobalData().EquipMaxLv,
				target.level, target.exp + add_exp, out level, out exp);
		}

		// 강화 비용: 얻는 경험치 10 마다 대상 등급의 강화 비용
		public static int GetUpgradeCost(EquipmentItem target, int add_exp)
		{
			// Multiplying before dividing keeps small exp from truncating to 0. Example: 25 exp at
			// grade cost 40 → 25*40/10 = 100 gold.
			return add_exp * GetGradeValue(GradeValueType.kUpgradeCost, target) / 10;
		}

		// 강화할 수 있는지: 안 되면 이유, 되면 kNone
		public static ExcelSheetData.GlobalText CheckUpgrade(EquipmentItem target, List<ItemBase> materials, uint have_gold)
		{
			// The order of the checks decides which single message the player sees: target, then
			// materials, then gold.
			if (target == null || target.IsCanUpgradeTarget() == false)
				return ExcelSheetData.GlobalText.kSelectUpgradeEquip;
			if (materials.Count == 0)
				return ExcelSheetData.GlobalText.kSelectMaterialEquip;
			if (GetUpgradeCost(target, GetMaterialExp(materials)) > have_gold)
				return ExcelSheetData.GlobalText.kNotEnoughGold;
			return ExcelSheetData.GlobalText.kNone;
		}

		#endregion

		public override void SmithSetting()
		{
			base.SmithSetting();
			SetUpgradeSelectItem(null);
		}

		public void SetUpgradeSelectItem(EquipmentItem equipment_item)
		{
			_target_item = equipment_item;
			// Materials are dropped whenever the target changes, since exp, level and cost all
			// depend on the target.
			_material_items.Clear();

			SetTargetIcon(_target_item, OnClickTargetItem);

			UpdateInvenItem();
			RefreshUI();
		}

		// 대상이 없으면 강화할 수 있는 장비, 있으면 재료 (장비 + 강화석)
		private void UpdateInvenItem()
		{
			_item_bases.Clear();
			// With a target chosen, the target itself is excluded by item_id so it cannot be fed
			// to itself.
			AddItems(_item_bases, _hero.ItemSort(_sorting_order, _sorting_type, _target_item != null), item => _target_item == null ? item.IsCanUpgradeTarget()
				: item.item_id != _target_item.item_id && item.IsCanUpgradeMaterial());
			// Upgrade stones are offered only as materials, never as targets.
			if (_target_item != null)
				AddItems(_item_bases, _hero._consumable_item_inventory, item => item.GetItemType() == ExcelSheetData.ItemType.kUpgradeStone);

			SetGridItemList(_target_item == null ? ItemIconGuideType.SmithUpgrade : ItemIconGuideType.None, OnClickGridItem);
		}

		private void RefreshUI()
		{
			RefreshMaterialIcons(_material_icon_root, OnClickMaterialItem);

			_select_guide_text.gameObject.SetActive(_target_item == null);
			if (_target_item == null)
			{
				SetLevelExpText(null, 0, 0, 0, 0);
				_cost_text.text = "0";
				_under_btn_lock.SetActive(true);
				return;
			}

			int add_exp = GetMaterialExp(_material_items);
			int level, exp;
			GetUpgradeResult(_target_item, add_exp, out level, out exp);
			// Exp needed for the next step at the resulting level. 0 at max level makes
			// SetLevelExpText show MAX and a full slider.
			int next_exp = level < Hub.data_mgr.GetGlobalData().EquipMaxLv ? Hub.data_mgr.GetItemEquipGradeExpData(_target_item.GetItemGradeType()).NextLevelExp[level - 1] : 0;

			SetLevelExpText(_target_item.GetName(), _target_item.level, level, exp, next_exp);
			SetCostText(_cost_text, GetUpgradeCost(_target_item, add_exp), Hub.user.gold);
			// Uses the same CheckUpgrade as the run button, so the lock and the toast agree.
			_under_btn_lock.SetActive(CheckUpgrade(_target_item, _material_items, Hub.user.gold) != ExcelSheetData.GlobalText.kNone);
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			ItemBase item = grid_item.GetComponent<ItemIcon>().item;
			if (_target_item == null)
			{
				SetUpgradeSelectItem(item as EquipmentItem);
				return;
			}

			// 최대 레벨까지 필요한 만큼만 넣는다.
			int level, exp;
			GetUpgradeResult(_target_item, GetMaterialExp(_material_items), out level, out exp);
			// ToggleMaterial removes first, so taking a material out works even at 20 items or at
			// max level.
			if (ToggleMaterial(item, _material_items.Count < kUpgradeMaterialCountMax && level < Hub.data_mgr.GetGlobalData().EquipMaxLv))
				RefreshUI();
		}

		private void OnClickTargetItem(ItemIcon item_icon)
		{
			SetUpgradeSelectItem(null);
		}

		private void OnClickMaterialItem(ItemIcon item_icon)
		{
			_material_items.Remove(item_icon.item);
			RefreshUI();
		}

		public void OnClickRunUpgrade()
		{
			if (IsCheckPassed(CheckUpgrade(_target_item, _material_items, Hub.user.gold)) == false)
				return;

			int cost = GetUpgradeCost(_target_item, GetMaterialExp(_material_items));
			GeneralPopup.OpenUseGold(Hub.GetLang(ExcelSheetData.GlobalText.kUpgradeRunMsg), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunUpgrade, null, cost);
		}

		private void RunUpgrade()
		{
			List<long> material_equipment_item_id_list = new List<long>();
			Dictionary<int, int> stone_count = new Dictionary<int, int>();
			// Equipment goes by item id; stones are counted per data_id.
			SplitMaterials(_material_items, x => x.IsEquipTypeItem(), material_equipment_item_id_list, stone_count);

			int add_exp = GetMaterialExp(_material_items);
			int level, exp;
			GetUpgradeResult(_target_item, add_exp, out level, out exp);

			// Keys and Values of one unchanged dictionary enumerate in matching order, so index i
			// pairs a stone id with its count.
			Hub.game_proxy.UpgradeEquipmentItem(_target_item.item_id, material_equipment_item_id_list,
				new List<int>(stone_count.Keys), new List<int>(stone_count.Values), level, exp, GetUpgradeCost(_target_item, add_exp));
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kUpgradeEquipmentItem)
				return false;

			// A failed reply is still consumed; ApplyResult has already shown the error.
			if (ApplyResult(msg) == false)
				return true;

			// Must be cloned before SetUpgradeSelectItem replaces _target_item with the server's
			// item.
			EquipmentItem before_item = _target_item.Clone() as EquipmentItem;
			EquipmentItemUpgradeResultPopup.Open().SettingUpgrade(before_item, msg.cmd_result.equipment_item, false);
			_hero.RefreshSmithGuideMark();
			SetUpgradeSelectItem(msg.cmd_result.equipment_item);
			return true;
		}
	}
}
