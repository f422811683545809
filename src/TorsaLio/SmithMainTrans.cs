using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간 장비 초월: 같은 장비 하나를 재료로 초월 옵션을 연다. 비용은 파워스톤.
	public class SmithMainTrans : BaseScene, GameServer.Stub
	{
		public const int kTransMaterialCount = 1;

		[Header("Left Frame")]
		[SerializeField] private Transform _select_item_slot;
		[SerializeField] private Transform _material_item_slot;
		[SerializeField] private Text _trans_option_text;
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
		private ItemIcon _target_icon;
		private List<ItemIcon> _material_icons = new List<ItemIcon>();
		private List<ItemBase> _item_bases = new List<ItemBase>();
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

		public static bool IsTransTarget(EquipmentItem item)
		{
			return item.IsCanTransModel() && item.is_transcendence == false;
		}

		// 재료: 같은 장비 (착용/잠금 제외)
		public static bool IsTransMaterial(EquipmentItem target, EquipmentItem material)
		{
			return material.item_id != target.item_id && material.data_id == target.data_id && material.IsCanUpgradeMaterial();
		}

		public static int GetTransCost(EquipmentItem target)
		{
			return Hub.data_mgr.GetItemGradeValueData((int)GradeValueType.kTransEquipmentPStoneCost).GradeValue[(int)target.GetItemGradeType() - 1];
		}

		public void SmithSetting()
		{
			_is_setting = true;
			_hero = Hub.user._selected_hero;
			SetTransSelectItem(null);
		}

		private void SetTransSelectItem(EquipmentItem equipment_item)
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

			_item_bases.Clear();
			foreach (var pair in _hero.ItemSort(_sorting_order, _sorting_type, true))
			{
				if (_target_item == null ? IsTransTarget(pair.Value) : IsTransMaterial(_target_item, pair.Value))
					_item_bases.Add(pair.Value);
			}

			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(ItemIconGuideType.None);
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
				_material_icons.Add(ItemIcon.Create(_material_item_slot, _material_items[i], OnClickMaterialItem, false, false, false));

			_grid_item_controller_limited.SelectItemClear();
			for (int i = 0; i < _material_items.Count; i++)
				_grid_item_controller_limited.SelectItem(_material_items[i]);
			_grid_item_controller_limited.RefreshShownMarks();

			_select_guide_text.gameObject.SetActive(_target_item == null);
			string option_text = "";
			bool is_active;
			if (_target_item != null)
				_target_item.GetTransOptionInfo(out option_text, out is_active);
			_trans_option_text.text = option_text;

			int cost = _target_item != null ? GetTransCost(_target_item) : 0;
			_cost_text.text = cost > Hub.user.pstone ? string.Format("<color=red>{0:n0}</color>", cost) : cost.ToString("n0");
			_under_btn_lock.SetActive(_target_item == null || _material_items.Count < kTransMaterialCount || cost > Hub.user.pstone);
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			EquipmentItem item = grid_item.GetComponent<ItemIcon>().item as EquipmentItem;
			if (_target_item == null)
			{
				SetTransSelectItem(item);
				return;
			}

			if (_material_items.Contains(item))
				_material_items.Remove(item);
			else if (_material_items.Count < kTransMaterialCount)
				_material_items.Add(item);
			RefreshUI();
		}

		private void OnClickTargetItem(ItemIcon item_icon)
		{
			SetTransSelectItem(null);
		}

		private void OnClickMaterialItem(ItemIcon item_icon)
		{
			_material_items.Remove(item_icon.item);
			RefreshUI();
		}

		public void OnClickRunTrans()
		{
			if (_target_item == null || _material_items.Count < kTransMaterialCount)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNeedTranscendence));
				return;
			}
			int cost = GetTransCost(_target_item);
			if (cost > Hub.user.pstone)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kShortPstoneGotoShop));
				return;
			}

			GeneralPopup.OpenUsePStone(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmTranscendence), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunTrans, null, cost);
		}

		private void RunTrans()
		{
			List<long> material_id_list = new List<long>();
			for (int i = 0; i < _material_items.Count; i++)
				material_id_list.Add(_material_items[i].item_id);
			Hub.game_proxy.TranscendenceEquipmentItem(_target_item.item_id, material_id_list);
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kTranscendenceEquipmentItem)
				return false;

			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			Hub.user.SetUserInfo(msg.cmd_result.user, true);
			_hero.ChangeInventory(msg.cmd_result.item_inventory);
			AlchemyResultEquipPartsPopup.Open(msg.cmd_result.equipment_item, Hub.GetLang(ExcelSheetData.GlobalText.kTranscendenceSuccess));
			SetTransSelectItem(null);
			return true;
		}
	}
}
