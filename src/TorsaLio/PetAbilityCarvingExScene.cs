using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 펫 아카데미 능력 각인: 장비의 특수 옵션을 펫의 능력 슬롯에 새기고, 새긴 능력을 추출한다.
	public class PetAbilityCarvingExScene : BaseScene, GameServer.Stub
	{
		public const int kAbilitySlotMax = 3;

		[Header("Left Frame")]
		[SerializeField] private Transform _select_item_slot;
		[SerializeField] private Transform[] _ability_icon_transform = new Transform[kAbilitySlotMax];
		[SerializeField] private GameObject[] _ability_slot_lock = new GameObject[kAbilitySlotMax];
		[SerializeField] private GameObject[] _ability_slot_select = new GameObject[kAbilitySlotMax];
		[SerializeField] private Text _select_guide_text;

		[Header("Item List Content")]
		[SerializeField] private GameObject _infinite_scroll_obj;
		private InfiniteScroll _infinite_scroll;
		private GridItemControllerLimited _grid_item_controller_limited;

		[Header("Material List")]
		[SerializeField] private GameObject _material_scroll_obj;
		private InfiniteScroll _material_scroll;
		private PetCarvingMaterialControllerLimited _material_controller_limited;

		private UserData.Hero _hero;
		private PetItem _target_item;
		private int _select_slot = -1;
		private EquipmentItem _extract_item;
		private ItemIcon _target_icon;
		private List<ItemIcon> _ability_icons = new List<ItemIcon>();
		private List<ItemBase> _item_bases = new List<ItemBase>();
		private List<ItemBase> _material_bases = new List<ItemBase>();
		private ItemSortingPopup.SortingOrder _sorting_order;
		private ItemSortingPopup.SortingType _sorting_type;
		private bool _is_setting;

		private void Awake()
		{
			_infinite_scroll = _infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_grid_item_controller_limited = _infinite_scroll_obj.GetComponent<GridItemControllerLimited>();
			_material_scroll = _material_scroll_obj.GetComponent<InfiniteScroll>();
			_material_controller_limited = _material_scroll_obj.GetComponent<PetCarvingMaterialControllerLimited>();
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

		// 열린 능력 슬롯 수: 전설 등급부터 한 등급마다 하나
		public static int GetOpenSlotCount(PetItem pet_item)
		{
			int count = (int)pet_item.GetItemGradeType() - (int)ExcelSheetData.ItemGradeType.kLegend + 1;
			return Mathf.Clamp(count, 0, kAbilitySlotMax);
		}

		public static int GetSlotAbility(PetItem pet_item, int slot)
		{
			return pet_item.ability_item_data_id_list != null && slot < pet_item.ability_item_data_id_list.Count ? pet_item.ability_item_data_id_list[slot] : 0;
		}

		public static int GetGradeValue(GradeValueType type, ItemBase item)
		{
			return Hub.data_mgr.GetItemGradeValueData((int)type).GradeValue[(int)item.GetItemGradeType() - 1];
		}

		public void SmithSetting()
		{
			_is_setting = true;
			_hero = Hub.user._selected_hero;

			_item_bases.Clear();
			foreach (var pair in _hero.PetItemSort(_sorting_order, _sorting_type))
			{
				if (pair.Value.IsCanEnchantTarget())
					_item_bases.Add(pair.Value);
			}

			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(ItemIconGuideType.PetAbilityCarving);
			_grid_item_controller_limited.SetGridItemMax(_item_bases.Count);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();
			_grid_item_controller_limited.SetOnClickItemCallback(OnClickGridItem);
			_grid_item_controller_limited.SetActiveNewThumbnail(false);

			// 각인 재료 장비
			_material_bases.Clear();
			foreach (var pair in _hero.ItemSort(_sorting_order, _sorting_type, true))
			{
				if (pair.Value.IsCanPetAbilityCarvingMaterial())
					_material_bases.Add(pair.Value);
			}
			_material_controller_limited.SetMaterialItemList(_material_bases);
			_material_scroll.Init();
			_material_controller_limited.EventSetting(OnClickMaterial);

			SetCarvingSelectPetItem(null);
		}

		public void SetCarvingSelectPetItem(PetItem pet_item)
		{
			_target_item = pet_item;
			_select_slot = -1;

			if (_target_icon != null) Destroy(_target_icon.gameObject);
			_target_icon = null;
			if (_target_item != null)
			{
				_target_icon = ItemIcon.Create(_select_item_slot, _target_item, null, false, false, false);
				_target_icon.SetActiveNewThumbnail(false);
			}

			_grid_item_controller_limited.SelectItemClear();
			if (_target_item != null)
				_grid_item_controller_limited.SelectItem(_target_item);
			_grid_item_controller_limited.RefreshShownMarks();

			RefreshSlot();
		}

		private void RefreshSlot()
		{
			for (int i = 0; i < _ability_icons.Count; i++)
				Destroy(_ability_icons[i].gameObject);
			_ability_icons.Clear();

			_select_guide_text.gameObject.SetActive(_target_item == null);
			int open_count = _target_item != null ? GetOpenSlotCount(_target_item) : 0;
			for (int i = 0; i < kAbilitySlotMax; i++)
			{
				_ability_slot_lock[i].SetActive(_target_item != null && i >= open_count);
				_ability_slot_select[i].SetActive(i == _select_slot);

				int ability_id = _target_item != null ? GetSlotAbility(_target_item, i) : 0;
				if (i < open_count && ability_id > 0)
					_ability_icons.Add(ItemIcon.Create(_ability_icon_transform[i], ability_id, null, false, false, true));
			}
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			SetCarvingSelectPetItem(grid_item.GetComponent<ItemIcon>().item as PetItem);
		}

		// 슬롯: 새긴 능력이 있으면 추출, 비어있으면 선택 (재료 목록에서 새긴다)
		public void OnClickSlot(int slot)
		{
			if (_target_item == null || slot >= GetOpenSlotCount(_target_item))
				return;

			_select_slot = slot;
			int ability_id = GetSlotAbility(_target_item, slot);
			if (ability_id > 0)
			{
				int grade = _target_item.ability_item_grade_list != null && slot < _target_item.ability_item_grade_list.Count ? _target_item.ability_item_grade_list[slot] : 0;
				_extract_item = ItemIcon.CreateDataItem(ability_id, 1, (ExcelSheetData.ItemGradeType)grade) as EquipmentItem;
				ExtractCarvingPopup.Open(_extract_item, GetGradeValue(GradeValueType.kPetCarvingUnequipRubyCost, _target_item),
					GetGradeValue(GradeValueType.kPetCarvingUnequipStoneCost, _target_item), RunExtract);
			}
			RefreshSlot();
		}

		private void OnClickMaterial(EquipmentItem equipment_item)
		{
			if (_target_item == null || _select_slot < 0 || GetSlotAbility(_target_item, _select_slot) > 0)
			{
				ToastPopup.Open(Hub.GetLang(_target_item == null ? ExcelSheetData.GlobalText.kSelectCarvingPet : ExcelSheetData.GlobalText.kSelectCarvingSlot));
				return;
			}

			int use_gold = GetGradeValue(GradeValueType.kPetAbilityCarving, equipment_item);
			PetCarvingInfoPopup.Open(equipment_item, use_gold, Hub.GetLang(ExcelSheetData.GlobalText.kServantEnchantRunMsg), () => RunCarve(equipment_item));
		}

		private void RunCarve(EquipmentItem material_item)
		{
			Hub.game_proxy.CarveAbilityPetItem(_target_item.item_id, material_item.item_id, _select_slot);
		}

		private void RunExtract()
		{
			Hub.game_proxy.ExtractCarvingItem(_target_item.item_id, _select_slot);
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kCarveAbilityPetItem && msg.rmi_id != GameServer.RmiID.kExtractCarvingItem)
				return false;

			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			int slot = _select_slot;
			Hub.user.SetUserInfo(msg.cmd_result.user, true);
			_hero.ChangeInventory(msg.cmd_result.item_inventory);

			if (msg.rmi_id == GameServer.RmiID.kCarveAbilityPetItem)
				PetAbilityCarvingResultPopup.Open(msg.cmd_result.pet_item, slot);
			else
				ExtractCarvingResultPopup.Open(_extract_item);

			_hero.RefreshPetAcademyGuideMark();
			SmithSetting();
			SetCarvingSelectPetItem(msg.cmd_result.pet_item);
			return true;
		}
	}
}
