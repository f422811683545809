/*
 * Smith screen that carves equipment options into a pet's ability slots and extracts them again.
 * The grid lists pets, a scroll lists equipment that can be used as material, and three slot views
 * show the carved abilities. Clicking an open slot selects it, and offers extraction if it already
 * holds an ability; picking a material then carves into the selected empty slot.
 * ProcessReceivedMessage handles both replies, shows a result popup, refreshes the pet academy
 * guide mark, rebuilds the lists and reselects the pet from the reply.
 */
using System.Collections.Generic;
using UnityEngine;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 펫 아카데미 능력 각인: 장비의 특수 옵션을 펫의 능력 슬롯에 새기고, 새긴 능력을 추출한다.
	public class PetAbilityCarvingExScene : SmithSceneBase
	{
		public const int kAbilitySlotMax = 3;

		[Header("Left Frame")]
		[SerializeField] private Transform[] _ability_icon_transform = new Transform[kAbilitySlotMax];
		[SerializeField] private GameObject[] _ability_slot_lock = new GameObject[kAbilitySlotMax];
		[SerializeField] private GameObject[] _ability_slot_select = new GameObject[kAbilitySlotMax];

		[Header("Material List")]
		[SerializeField] private GameObject _material_scroll_obj;
		private InfiniteScroll _material_scroll;
		private PetCarvingMaterialControllerLimited _material_controller_limited;

		private PetItem _target_item;
		private int _select_slot = -1;
		private EquipmentItem _extract_item;
		private List<ItemIcon> _ability_icons = new List<ItemIcon>();
		private List<ItemBase> _material_bases = new List<ItemBase>();

		protected override void Awake()
		{
			base.Awake();
			_material_scroll = _material_scroll_obj.GetComponent<InfiniteScroll>();
			_material_controller_limited = _material_scroll_obj.GetComponent<PetCarvingMaterialControllerLimited>();
		}

		// 열린 능력 슬롯 수: 전설 등급부터 한 등급마다 하나
		public static int GetOpenSlotCount(PetItem pet_item)
		{
			// The result is the grade's enum value minus kLegend's, plus 1, clamped to 0..3. A
			// grade equal to kLegend gives 1, kLegend+2 gives 3, kLegend+5 is clamped to 3, and
			// any grade below kLegend gives 0, so all slots stay locked.
			int count = (int)pet_item.GetItemGradeType() - (int)ExcelSheetData.ItemGradeType.kLegend + 1;
			return Mathf.Clamp(count, 0, kAbilitySlotMax);
		}

		public static int GetSlotAbility(PetItem pet_item, int slot)
		{
			// As with orbs, an empty slot and a slot past the end of the list both read as 0.
			return pet_item.ability_item_data_id_list != null && slot < pet_item.ability_item_data_id_list.Count ? pet_item.ability_item_data_id_list[slot] : 0;
		}

		public override void SmithSetting()
		{
			base.SmithSetting();

			_item_bases.Clear();
			AddItems(_item_bases, _hero.PetItemSort(_sorting_order, _sorting_type), item => item.IsCanEnchantTarget());
			SetGridItemList(ItemIconGuideType.PetAbilityCarving, OnClickGridItem);

			// 각인 재료 장비
			_material_bases.Clear();
			AddItems(_material_bases, _hero.ItemSort(_sorting_order, _sorting_type, true), item => item.IsCanPetAbilityCarvingMaterial());
			_material_controller_limited.SetMaterialItemList(_material_bases);
			_material_scroll.Init();
			_material_controller_limited.EventSetting(OnClickMaterial);

			SetCarvingSelectPetItem(null);
		}

		public void SetCarvingSelectPetItem(PetItem pet_item)
		{
			_target_item = pet_item;
			_select_slot = -1;

			SetTargetIcon(_target_item, null);
			SelectGridItems(_target_item);

			RefreshSlot();
		}

		private void RefreshSlot()
		{
			DestroyIcons(_ability_icons);

			_select_guide_text.gameObject.SetActive(_target_item == null);
			int open_count = _target_item != null ? GetOpenSlotCount(_target_item) : 0;
			for (int i = 0; i < kAbilitySlotMax; i++)
			{
				// A lock shows only when a pet is selected and the slot is at or past the open
				// count.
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
			// Locked slots ignore clicks; this screen has no slot-opening action.
			if (_target_item == null || slot >= GetOpenSlotCount(_target_item))
				return;

			// The slot is selected even when it is filled, so RunExtract and the result popup can
			// use it. OnClickMaterial rejects a filled slot.
			_select_slot = slot;
			int ability_id = GetSlotAbility(_target_item, slot);
			if (ability_id > 0)
			{
				// The grade comes from a parallel list. A missing entry gives 0, which is cast to
				// ItemGradeType.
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
				// Shows the pick-a-pet text when no pet is selected. Otherwise it shows the
				// pick-a-slot text, which also covers a filled slot.
				ToastPopup.Open(Hub.GetLang(_target_item == null ? ExcelSheetData.GlobalText.kSelectCarvingPet : ExcelSheetData.GlobalText.kSelectCarvingSlot));
				return;
			}

			// The gold cost uses the material equipment's grade value, not the pet's.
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

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kCarveAbilityPetItem && msg.rmi_id != GameServer.RmiID.kExtractCarvingItem)
				return false;

			if (ApplyResult(msg) == false)
				return true;

			// _select_slot still holds the slot sent with the request here; the SmithSetting below
			// resets it.
			if (msg.rmi_id == GameServer.RmiID.kCarveAbilityPetItem)
				PetAbilityCarvingResultPopup.Open(msg.cmd_result.pet_item, _select_slot);
			else
				ExtractCarvingResultPopup.Open(_extract_item);

			_hero.RefreshPetAcademyGuideMark();
			// SmithSetting clears the target, so the pet from the reply is selected again.
			SmithSetting();
			SetCarvingSelectPetItem(msg.cmd_result.pet_item);
			return true;
		}
	}
}
