using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 연금 세트 옵션 변경: 장비/펫의 세트 옵션을 다른 옵션으로 바꾼다 (세트 옵션이 없는 펫은 새로 부여).
	// 비용은 연금 부품 변경과 같다 (alchemy_basic).
	public class AlchemySetOptionChangeScene : BaseScene, GameServer.Stub
	{
		[Header("Left Frame")]
		[SerializeField] private Transform _select_item_slot;
		[SerializeField] private Text _set_option_name_text;
		[SerializeField] private Text _set_option_desc_text;
		[SerializeField] private Text _select_guide_text;

		[Header("Tab")]
		[SerializeField] private GameObject[] _tab_objs;

		[Header("Item List Content")]
		[SerializeField] private GameObject _infinite_scroll_obj;
		private InfiniteScroll _infinite_scroll;
		private GridItemControllerLimited _grid_item_controller_limited;

		[Header("Under Frame")]
		[SerializeField] private Text _cost_text;
		[SerializeField] private Text _pstone_cost_text;
		[SerializeField] private GameObject _under_btn_lock;

		private UserData.Hero _hero;
		private bool _is_pet_tab;
		private ItemBase _select_item;
		private ItemIcon _select_item_icon;
		private List<ItemBase> _item_bases = new List<ItemBase>();
		private ItemSortingPopup.SortingOrder _sorting_order;
		private ItemSortingPopup.SortingType _sorting_type;

		private void Awake()
		{
			_infinite_scroll = _infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_grid_item_controller_limited = _infinite_scroll_obj.GetComponent<GridItemControllerLimited>();
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Hub.game_proxy.AttachStub(this);

			_hero = Hub.user._selected_hero;
			ChangeTab(false);
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		// 변경할 수 있는지 (잠금/착용 제외)
		public static bool IsSetOptionChangeTarget(ItemBase item)
		{
			if (item.IsEquipTypeItem())
			{
				EquipmentItem equipment_item = item as EquipmentItem;
				return equipment_item.IsCanAlchemySetOptionChange() && equipment_item.is_lock == false && equipment_item.IsEquip() == false;
			}
			PetItem pet_item = item as PetItem;
			return pet_item != null && pet_item.IsCanAlchemySetOptionChange() && pet_item.is_lock == false && pet_item.IsEquip() == false;
		}

		public static int GetSetOptionID(ItemBase item)
		{
			return item.IsEquipTypeItem() ? (item as EquipmentItem).set_option_id : (item as PetItem).set_option_id;
		}

		public void OnClickEquipmentTab()
		{
			ChangeTab(false);
		}

		public void OnClickPetTab()
		{
			ChangeTab(true);
		}

		private void ChangeTab(bool is_pet_tab)
		{
			_is_pet_tab = is_pet_tab;
			for (int i = 0; i < _tab_objs.Length; i++)
				_tab_objs[i].SetActive(i == (is_pet_tab ? 1 : 0));

			_item_bases.Clear();
			if (is_pet_tab)
			{
				foreach (var pair in _hero.PetItemSort(_sorting_order, _sorting_type))
					if (IsSetOptionChangeTarget(pair.Value)) _item_bases.Add(pair.Value);
			}
			else
			{
				foreach (var pair in _hero.ItemSort(_sorting_order, _sorting_type, true))
					if (IsSetOptionChangeTarget(pair.Value)) _item_bases.Add(pair.Value);
			}

			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(ItemIconGuideType.None);
			_grid_item_controller_limited.SetGridItemMax(_item_bases.Count);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();
			_grid_item_controller_limited.SetOnClickItemCallback(OnClickGridItem);
			_grid_item_controller_limited.SetActiveNewThumbnail(false);

			SetSelectItem(null);
		}

		private void SetSelectItem(ItemBase item)
		{
			_select_item = item;
			if (_select_item_icon != null) Destroy(_select_item_icon.gameObject);
			_select_item_icon = null;

			_grid_item_controller_limited.SelectItemClear();
			if (item != null)
				_grid_item_controller_limited.SelectItem(item);
			_grid_item_controller_limited.RefreshShownMarks();

			_select_guide_text.gameObject.SetActive(item == null);
			ExcelSheetData.alchemy_basicData alchemy_basic_data = Hub.data_mgr.GetAlchemyBasicData();
			_cost_text.text = alchemy_basic_data.PartsChangeGold > Hub.user.gold ? string.Format("<color=red>{0:n0}</color>", alchemy_basic_data.PartsChangeGold) : alchemy_basic_data.PartsChangeGold.ToString("n0");
			_pstone_cost_text.text = alchemy_basic_data.PartsChangePstone > Hub.user.pstone ? string.Format("<color=red>{0:n0}</color>", alchemy_basic_data.PartsChangePstone) : alchemy_basic_data.PartsChangePstone.ToString("n0");

			if (item == null)
			{
				_set_option_name_text.text = "";
				_set_option_desc_text.text = "";
				_under_btn_lock.SetActive(true);
				return;
			}

			_select_item_icon = ItemIcon.Create(_select_item_slot, item, OnClickSelectItem, false, false, false);
			_select_item_icon.SetActiveNewThumbnail(false);

			int set_option_id = GetSetOptionID(item);
			ExcelSheetData.item_set_optionData set_option_data = set_option_id > 0 ? Hub.data_mgr.GetItemSetOptionData(set_option_id) : null;
			_set_option_name_text.text = set_option_data != null ? set_option_data.Name : "";
			_set_option_desc_text.text = set_option_data != null ? EquipmentItem.GetSetItemStatDesc(set_option_data) : "";
			_under_btn_lock.SetActive(alchemy_basic_data.PartsChangeGold > Hub.user.gold || alchemy_basic_data.PartsChangePstone > Hub.user.pstone);
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			SetSelectItem(grid_item.GetComponent<ItemIcon>().item);
		}

		private void OnClickSelectItem(ItemIcon item_icon)
		{
			SetSelectItem(null);
		}

		public void OnClickRunAlchemy()
		{
			if (_select_item == null)
				return;

			ExcelSheetData.alchemy_basicData alchemy_basic_data = Hub.data_mgr.GetAlchemyBasicData();
			if (alchemy_basic_data.PartsChangeGold > Hub.user.gold)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNotEnoughGold));
				return;
			}
			if (alchemy_basic_data.PartsChangePstone > Hub.user.pstone)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kShortPstoneGotoShop));
				return;
			}

			GeneralPopup.OpenUseGoldAndPStone(Hub.GetLang(ExcelSheetData.GlobalText.kDescriptionSetOptionChange), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunAlchemy, null, alchemy_basic_data.PartsChangeGold, alchemy_basic_data.PartsChangePstone);
		}

		private void RunAlchemy()
		{
			if (_select_item.IsPetTypeItem() && GetSetOptionID(_select_item) <= 0)
				Hub.game_proxy.AssignSetOptionPetItem(_select_item.item_id);
			else
				Hub.game_proxy.TransformSetOption(_select_item.item_id, _select_item.IsEquipTypeItem());
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kTransformSetOption && msg.rmi_id != GameServer.RmiID.kAssignSetOptionPetItem)
				return false;

			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			Hub.user.SetUserInfo(msg.cmd_result.user, true);
			_hero.ChangeInventory(msg.cmd_result.item_inventory);

			ItemBase result_item = _is_pet_tab ? (ItemBase)msg.cmd_result.pet_item : msg.cmd_result.equipment_item;
			AlchemyResultSetOptionPopup.Open(result_item, msg.rmi_id == GameServer.RmiID.kTransformSetOption);
			ChangeTab(_is_pet_tab);
			SetSelectItem(result_item);
			return true;
		}
	}
}
