using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 펫 아카데미 승급: 골드와 승급 재료로 펫 등급을 올린다. (item_pet_evolution)
	public class PetPromoteScene : BaseScene, GameServer.Stub
	{
		[Header("Left Frame")]
		[SerializeField] private Transform _select_item_slot;
		[SerializeField] private Transform[] _need_item_slot = new Transform[5];
		[SerializeField] private Text _name_text;
		[SerializeField] private Text _select_guide_text;

		[Header("Item List Content")]
		[SerializeField] private GameObject _infinite_scroll_obj;
		private InfiniteScroll _infinite_scroll;
		private GridItemControllerLimited _grid_item_controller_limited;

		[Header("Under Frame")]
		[SerializeField] private Text _cost_text;
		[SerializeField] private GameObject _under_btn_lock;

		private UserData.Hero _hero;
		private PetItem _target_item;
		private ItemIcon _target_icon;
		private List<ItemIcon> _need_item_icons = new List<ItemIcon>();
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

		// 승급할 수 있는지: 안 되면 이유, 되면 kNone
		public static ExcelSheetData.GlobalText CheckPromote(UserData.Hero hero, PetItem target, uint have_gold)
		{
			if (target == null || target.IsCanEvolutionTarget() == false)
				return ExcelSheetData.GlobalText.kSelectPromotePet;

			ExcelSheetData.item_pet_evolutionData evolution_data = Hub.data_mgr.GetPetEvolutionData(target.GetEvolutionTableID());
			if (evolution_data.NeedsGold > have_gold)
				return ExcelSheetData.GlobalText.kNotEnoughGold;
			for (int i = 0; i < evolution_data.NeedsItemID.Length; i++)
			{
				if (evolution_data.NeedsItemID[i] > 0 && hero.GetMaterialConsumableItemCount(evolution_data.NeedsItemID[i]) < evolution_data.NeedsItemNum[i])
					return ExcelSheetData.GlobalText.kEvolutionConditionMsg;
			}
			return ExcelSheetData.GlobalText.kNone;
		}

		public void SmithSetting()
		{
			_is_setting = true;
			_hero = Hub.user._selected_hero;

			_item_bases.Clear();
			foreach (var pair in _hero.PetItemSort(_sorting_order, _sorting_type))
			{
				if (pair.Value.IsCanEvolutionTarget())
					_item_bases.Add(pair.Value);
			}

			_grid_item_controller_limited.SetUseTooltip(true);
			_grid_item_controller_limited.SetGuideMarkType(ItemIconGuideType.PetPromote);
			_grid_item_controller_limited.SetGridItemMax(_item_bases.Count);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();
			_grid_item_controller_limited.SetOnClickItemCallback(OnClickGridItem);
			_grid_item_controller_limited.SetActiveNewThumbnail(false);

			SetEvolutionSelectItem(null);
		}

		public void SetEvolutionSelectItem(PetItem pet_item)
		{
			_target_item = pet_item;

			if (_target_icon != null) Destroy(_target_icon.gameObject);
			_target_icon = null;
			for (int i = 0; i < _need_item_icons.Count; i++)
				Destroy(_need_item_icons[i].gameObject);
			_need_item_icons.Clear();

			_grid_item_controller_limited.SelectItemClear();
			if (_target_item != null)
				_grid_item_controller_limited.SelectItem(_target_item);
			_grid_item_controller_limited.RefreshShownMarks();
			_select_guide_text.gameObject.SetActive(_target_item == null);

			if (_target_item == null)
			{
				_name_text.text = "";
				_cost_text.text = "0";
				_under_btn_lock.SetActive(true);
				return;
			}

			_target_icon = ItemIcon.Create(_select_item_slot, _target_item, OnClickTargetItem, false, false, false);
			_target_icon.SetActiveNewThumbnail(false);
			_name_text.text = _target_item.GetName();

			ExcelSheetData.item_pet_evolutionData evolution_data = Hub.data_mgr.GetPetEvolutionData(_target_item.GetEvolutionTableID());
			for (int i = 0; i < evolution_data.NeedsItemID.Length && i < _need_item_slot.Length; i++)
			{
				if (evolution_data.NeedsItemID[i] <= 0)
					continue;
				ItemIcon need_icon = ItemIcon.Create(_need_item_slot[i], evolution_data.NeedsItemID[i], null, false, false, true);
				need_icon.SetActiveNewThumbnail(false);
				need_icon.SetNeedCount(_hero.GetMaterialConsumableItemCount(evolution_data.NeedsItemID[i]), evolution_data.NeedsItemNum[i]);
				_need_item_icons.Add(need_icon);
			}

			_cost_text.text = evolution_data.NeedsGold > Hub.user.gold ? string.Format("<color=red>{0:n0}</color>", evolution_data.NeedsGold) : evolution_data.NeedsGold.ToString("n0");
			_under_btn_lock.SetActive(CheckPromote(_hero, _target_item, Hub.user.gold) != ExcelSheetData.GlobalText.kNone);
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
			ExcelSheetData.GlobalText check = CheckPromote(_hero, _target_item, Hub.user.gold);
			if (check != ExcelSheetData.GlobalText.kNone)
			{
				ToastPopup.Open(Hub.GetLang(check));
				return;
			}

			GeneralPopup.OpenUseGold(Hub.GetLang(ExcelSheetData.GlobalText.kPetPromote), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunPromote, null, Hub.data_mgr.GetPetEvolutionData(_target_item.GetEvolutionTableID()).NeedsGold);
		}

		private void RunPromote()
		{
			Hub.game_proxy.PromotePetItem(_target_item.item_id);
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kPromotePetItem)
				return false;

			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			Hub.user.SetUserInfo(msg.cmd_result.user, true);
			_hero.ChangeInventory(msg.cmd_result.item_inventory);
			ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kItemEvolutionSuccess));
			_hero.RefreshPetAcademyGuideMark();
			SmithSetting();
			if (msg.cmd_result.pet_item.IsCanEvolutionTarget())
				SetEvolutionSelectItem(msg.cmd_result.pet_item);
			return true;
		}
	}
}
