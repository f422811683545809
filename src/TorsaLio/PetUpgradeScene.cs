using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 펫 아카데미 강화: 재료 펫/강화석의 경험치로 펫 레벨을 올린다.
	public class PetUpgradeScene : BaseScene, GameServer.Stub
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
		[SerializeField] private GameObject _under_btn_lock;

		private UserData.Hero _hero;
		private PetItem _target_item;
		private ItemIcon _target_original_icon;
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

		// 재료 하나가 주는 경험치: 펫은 등급 경험치 + 쌓은 경험치, 강화석은 등급 경험치
		public static int GetMaterialExp(ItemBase material)
		{
			int grade = (int)material.GetItemGradeType();
			if (material.IsPetTypeItem())
				return Hub.data_mgr.GetItemGradeValueData((int)GradeValueType.kUpgradeEquipPetExp).GradeValue[grade - 1] + (material as PetItem).GetTotalLevelExp();
			return Hub.data_mgr.GetItemGradeValueData((int)GradeValueType.kUpgradeConsumableExp).GradeValue[grade - 1];
		}

		// 경험치를 더한 뒤의 레벨/경험치 (최대 레벨에서 멈춘다)
		public static void GetUpgradeResult(PetItem target, int add_exp, out int level, out int exp)
		{
			ExcelSheetData.item_pet_expData pet_exp_data = Hub.data_mgr.GetItemPetExpData();
			int max_level = Hub.data_mgr.GetGlobalData().PetMaxLv;

			level = target.level;
			exp = target.exp + add_exp;
			while (level < max_level && exp >= pet_exp_data.NextGradeExp[level - 1])
			{
				exp -= pet_exp_data.NextGradeExp[level - 1];
				level++;
			}
			if (level >= max_level)
				exp = 0;
		}

		public static bool IsUpgradeMaterial(PetItem target, ItemBase item)
		{
			if (item.IsPetTypeItem())
			{
				PetItem pet = item as PetItem;
				return pet.item_id != target.item_id && pet.IsEquip() == false && pet.is_lock == false;
			}
			return item.GetItemType() == ExcelSheetData.ItemType.kUpgradeStone;
		}

		public void SmithSetting()
		{
			_is_setting = true;
			_hero = Hub.user._selected_hero;
			SetUpgradeSelectItem(null, null);
		}

		// original_icon: 인벤토리에서 고른 아이콘 (강화 후 다시 그린다)
		public void SetUpgradeSelectItem(PetItem pet_item, ItemIcon original_icon)
		{
			_target_item = pet_item;
			_target_original_icon = original_icon;
			_material_items.Clear();

			if (_target_icon != null) Destroy(_target_icon.gameObject);
			_target_icon = null;
			if (_target_item != null)
			{
				_target_icon = ItemIcon.Create(_select_item_slot, _target_item, OnClickTargetItem, false, false, false);
				_target_icon.SetActiveNewThumbnail(false);
			}

			_item_bases.Clear();
			foreach (var pair in _hero.PetItemSort(_sorting_order, _sorting_type))
			{
				if (_target_item == null ? pair.Value.IsCanUpgradeTarget() : IsUpgradeMaterial(_target_item, pair.Value))
					_item_bases.Add(pair.Value);
			}
			if (_target_item != null)
			{
				foreach (var pair in _hero._consumable_item_inventory)
				{
					if (IsUpgradeMaterial(_target_item, pair.Value))
						_item_bases.Add(pair.Value);
				}
			}

			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(_target_item == null ? ItemIconGuideType.PetUpgrade : ItemIconGuideType.None);
			_grid_item_controller_limited.SetGridItemMax(_item_bases.Count);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();
			_grid_item_controller_limited.SetOnClickItemCallback(OnClickGridItem);
			_grid_item_controller_limited.SetActiveNewThumbnail(false);

			RefreshUI();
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
				_under_btn_lock.SetActive(true);
				return;
			}

			int add_exp = 0;
			for (int i = 0; i < _material_items.Count; i++)
				add_exp += GetMaterialExp(_material_items[i]);
			int level, exp;
			GetUpgradeResult(_target_item, add_exp, out level, out exp);
			int next_exp = level < Hub.data_mgr.GetGlobalData().PetMaxLv ? Hub.data_mgr.GetItemPetExpData().NextGradeExp[level - 1] : 0;

			_name_text.text = _target_item.GetName();
			_level_text.text = level > _target_item.level ? string.Format("Lv.{0} > <color=#00ff00>Lv.{1}</color>", _target_item.level, level) : string.Format("Lv.{0}", level);
			_exp_text.text = next_exp > 0 ? string.Format("{0}/{1}", exp, next_exp) : "MAX";
			_exp_slider.value = next_exp > 0 ? (float)exp / next_exp : 1f;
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

			if (_material_items.Contains(item_icon.item))
			{
				_material_items.Remove(item_icon.item);
			}
			else
			{
				if (_material_items.Count >= kUpgradeMaterialCountMax || _target_item.IsMaxLevel())
					return;
				_material_items.Add(item_icon.item);
			}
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
			for (int i = 0; i < _material_items.Count; i++)
			{
				if (_material_items[i].IsPetTypeItem())
					material_pet_id_list.Add(_material_items[i].item_id);
				else if (stone_count.ContainsKey(_material_items[i].data_id))
					stone_count[_material_items[i].data_id] += 1;
				else
					stone_count.Add(_material_items[i].data_id, 1);
			}
			Hub.game_proxy.UpgradePetItem(_target_item.item_id, material_pet_id_list, new List<int>(stone_count.Keys), new List<int>(stone_count.Values));
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kUpgradePetItem)
				return false;

			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			Hub.user.SetUserInfo(msg.cmd_result.user, true);
			_hero.ChangeInventory(msg.cmd_result.item_inventory);
			ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kPetUpgradeSuccess));
			_hero.RefreshPetAcademyGuideMark();
			if (_target_original_icon != null)
				_target_original_icon.Init(msg.cmd_result.pet_item);
			SetUpgradeSelectItem(msg.cmd_result.pet_item, _target_original_icon);
			return true;
		}
	}
}
