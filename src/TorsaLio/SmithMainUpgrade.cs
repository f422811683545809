using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 장비 강화: 강화할 장비를 고르고, 재료 장비/강화석의 경험치로 레벨을 올린다. 비용은 골드.
	public class SmithMainUpgrade : BaseScene, GameServer.Stub
	{
		public const int kUpgradeMaterialCountMax = 20;

		[Header("Left Frame")]
		[SerializeField] private Transform _select_item_slot;
		[SerializeField] private Transform _material_icon_root;
		[SerializeField] private Text _name_text;
		[SerializeField] private Text _level_text;
		[SerializeField] private Text _exp_text;
		[SerializeField] private Slider _exp_slider;
		[SerializeField] private Text _select_guide_text;

		[Header("Item List Content")]
		[SerializeField] private GameObject _infinite_scroll_obj;
		private InfiniteScroll _infinite_scroll;
		private GridItemControllerLimited _grid_item_controller_limited;

		[Header("Under Frame")]
		[SerializeField] private Text _cost_text;
		[SerializeField] private GameObject _under_btn_lock;

		private UserData.Hero _hero;
		private EquipmentItem _target_item;
		private List<ItemBase> _material_items = new List<ItemBase>();
		private List<ItemBase> _item_bases = new List<ItemBase>();
		private ItemIcon _target_icon;
		private List<ItemIcon> _material_icons = new List<ItemIcon>();
		private ItemSortingPopup.SortingOrder _sorting_order;
		private ItemSortingPopup.SortingType _sorting_type;
		private bool _is_setting;

		private void Awake()
		{
			_infinite_scroll = _infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_grid_item_controller_limited = _infinite_scroll_obj.GetComponent<GridItemControllerLimited>();
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Hub.game_proxy.AttachStub(this);

			if (_is_setting == false)
				SmithSetting();
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		#region Rule

		// 재료 하나가 주는 경험치: 장비는 등급 경험치 + 쌓은 경험치, 강화석은 등급 경험치
		public static int GetMaterialExp(ItemBase material)
		{
			int grade = (int)material.GetItemGradeType();
			if (material.IsEquipTypeItem())
			{
				int grade_exp = Hub.data_mgr.GetItemGradeValueData((int)GradeValueType.kUpgradeEquipPetExp).GradeValue[grade - 1];
				return grade_exp + (material as EquipmentItem).GetTotalLevelExp();
			}
			return Hub.data_mgr.GetItemGradeValueData((int)GradeValueType.kUpgradeConsumableExp).GradeValue[grade - 1];
		}

		public static int GetMaterialExp(List<ItemBase> materials)
		{
			int exp = 0;
			for (int i = 0; i < materials.Count; i++)
				exp += GetMaterialExp(materials[i]);
			return exp;
		}

		// 경험치를 더한 뒤의 레벨/경험치 (최대 레벨에서 멈춘다)
		public static void GetUpgradeResult(EquipmentItem target, int add_exp, out int level, out int exp)
		{
			ExcelSheetData.item_equip_grade_expData grade_exp_data = Hub.data_mgr.GetItemEquipGradeExpData(target.GetItemGradeType());
			int max_level = Hub.data_mgr.GetGlobalData().EquipMaxLv;

			level = target.level;
			exp = target.exp + add_exp;
			while (level < max_level && exp >= grade_exp_data.NextLevelExp[level - 1])
			{
				exp -= grade_exp_data.NextLevelExp[level - 1];
				level++;
			}
			if (level >= max_level)
				exp = 0;
		}

		// 강화 비용: 얻는 경험치 10 마다 대상 등급의 강화 비용
		public static int GetUpgradeCost(EquipmentItem target, int add_exp)
		{
			int grade = (int)target.GetItemGradeType();
			return add_exp * Hub.data_mgr.GetItemGradeValueData((int)GradeValueType.kUpgradeCost).GradeValue[grade - 1] / 10;
		}

		// 강화할 수 있는지: 안 되면 이유, 되면 kNone
		public static ExcelSheetData.GlobalText CheckUpgrade(EquipmentItem target, List<ItemBase> materials, uint have_gold)
		{
			if (target == null || target.IsCanUpgradeTarget() == false)
				return ExcelSheetData.GlobalText.kSelectUpgradeEquip;
			if (materials.Count == 0)
				return ExcelSheetData.GlobalText.kSelectMaterialEquip;
			if (GetUpgradeCost(target, GetMaterialExp(materials)) > have_gold)
				return ExcelSheetData.GlobalText.kNotEnoughGold;
			return ExcelSheetData.GlobalText.kNone;
		}

		#endregion

		public void SmithSetting()
		{
			_is_setting = true;
			_hero = Hub.user._selected_hero;
			SetUpgradeSelectItem(null);
		}

		public void SetUpgradeSelectItem(EquipmentItem equipment_item)
		{
			_target_item = equipment_item;
			_material_items.Clear();

			if (_target_icon != null) Destroy(_target_icon.gameObject);
			_target_icon = null;
			if (_target_item != null)
			{
				_target_icon = ItemIcon.Create(_select_item_slot, _target_item, OnClickTargetItem, false, false, false);
				_target_icon.SetActiveNewThumbnail(false);
			}

			UpdateInvenItem();
			RefreshUI();
		}

		// 대상이 없으면 강화할 수 있는 장비, 있으면 재료 (장비 + 강화석)
		private void UpdateInvenItem()
		{
			_item_bases.Clear();

			foreach (var pair in _hero.ItemSort(_sorting_order, _sorting_type, true))
			{
				EquipmentItem item = pair.Value;
				if (_target_item == null)
				{
					if (item.IsCanUpgradeTarget()) _item_bases.Add(item);
				}
				else if (item.item_id != _target_item.item_id && item.IsCanUpgradeMaterial())
				{
					_item_bases.Add(item);
				}
			}

			if (_target_item != null)
			{
				foreach (var pair in _hero._consumable_item_inventory)
				{
					if (pair.Value.GetItemType() == ExcelSheetData.ItemType.kUpgradeStone)
						_item_bases.Add(pair.Value);
				}
			}

			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(_target_item == null ? ItemIconGuideType.SmithUpgrade : ItemIconGuideType.None);
			_grid_item_controller_limited.SetGridItemMax(_item_bases.Count);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();
			_grid_item_controller_limited.SetOnClickItemCallback(OnClickGridItem);
			_grid_item_controller_limited.SetActiveNewThumbnail(false);
		}

		private void RefreshUI()
		{
			for (int i = 0; i < _material_icons.Count; i++)
				Destroy(_material_icons[i].gameObject);
			_material_icons.Clear();
			for (int i = 0; i < _material_items.Count; i++)
				_material_icons.Add(ItemIcon.Create(_material_icon_root, _material_items[i], OnClickMaterialItem, false, false, false));

			_grid_item_controller_limited.SelectItemClear();
			for (int i = 0; i < _material_items.Count; i++)
				_grid_item_controller_limited.SelectItem(_material_items[i]);
			_grid_item_controller_limited.RefreshShownMarks();

			_select_guide_text.gameObject.SetActive(_target_item == null);
			if (_target_item == null)
			{
				_name_text.text = "";
				_level_text.text = "";
				_exp_text.text = "";
				_exp_slider.value = 0f;
				_cost_text.text = "0";
				_under_btn_lock.SetActive(true);
				return;
			}

			int add_exp = GetMaterialExp(_material_items);
			int level, exp;
			GetUpgradeResult(_target_item, add_exp, out level, out exp);
			int next_exp = level < Hub.data_mgr.GetGlobalData().EquipMaxLv ? Hub.data_mgr.GetItemEquipGradeExpData(_target_item.GetItemGradeType()).NextLevelExp[level - 1] : 0;

			_name_text.text = _target_item.GetName();
			_level_text.text = level > _target_item.level ? string.Format("Lv.{0} > <color=#00ff00>Lv.{1}</color>", _target_item.level, level) : string.Format("Lv.{0}", level);
			_exp_text.text = next_exp > 0 ? string.Format("{0}/{1}", exp, next_exp) : "MAX";
			_exp_slider.value = next_exp > 0 ? (float)exp / next_exp : 1f;

			int cost = GetUpgradeCost(_target_item, add_exp);
			_cost_text.text = cost > Hub.user.gold ? string.Format("<color=red>{0:n0}</color>", cost) : cost.ToString("n0");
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

			if (_material_items.Contains(item))
			{
				_material_items.Remove(item);
			}
			else
			{
				if (_material_items.Count >= kUpgradeMaterialCountMax)
					return;
				// 최대 레벨까지 필요한 만큼만 넣는다.
				int level, exp;
				GetUpgradeResult(_target_item, GetMaterialExp(_material_items), out level, out exp);
				if (level >= Hub.data_mgr.GetGlobalData().EquipMaxLv)
					return;
				_material_items.Add(item);
			}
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
			ExcelSheetData.GlobalText check = CheckUpgrade(_target_item, _material_items, Hub.user.gold);
			if (check != ExcelSheetData.GlobalText.kNone)
			{
				ToastPopup.Open(Hub.GetLang(check));
				return;
			}

			int cost = GetUpgradeCost(_target_item, GetMaterialExp(_material_items));
			GeneralPopup.OpenUseGold(Hub.GetLang(ExcelSheetData.GlobalText.kUpgradeRunMsg), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunUpgrade, null, cost);
		}

		private void RunUpgrade()
		{
			List<long> material_equipment_item_id_list = new List<long>();
			Dictionary<int, int> stone_count = new Dictionary<int, int>();
			for (int i = 0; i < _material_items.Count; i++)
			{
				if (_material_items[i].IsEquipTypeItem())
					material_equipment_item_id_list.Add(_material_items[i].item_id);
				else if (stone_count.ContainsKey(_material_items[i].data_id))
					stone_count[_material_items[i].data_id] += 1;
				else
					stone_count.Add(_material_items[i].data_id, 1);
			}

			int add_exp = GetMaterialExp(_material_items);
			int level, exp;
			GetUpgradeResult(_target_item, add_exp, out level, out exp);

			Hub.game_proxy.UpgradeEquipmentItem(_target_item.item_id, material_equipment_item_id_list,
				new List<int>(stone_count.Keys), new List<int>(stone_count.Values), level, exp, GetUpgradeCost(_target_item, add_exp));
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kUpgradeEquipmentItem)
				return false;

			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			EquipmentItem before_item = _target_item.Clone() as EquipmentItem;
			Hub.user.SetUserInfo(msg.cmd_result.user, true);
			_hero.ChangeInventory(msg.cmd_result.item_inventory);
			EquipmentItemUpgradeResultPopup.Open().SettingUpgrade(before_item, msg.cmd_result.equipment_item, false);
			_hero.RefreshSmithGuideMark();
			SetUpgradeSelectItem(msg.cmd_result.equipment_item);
			return true;
		}
	}
}
