using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 대장간/펫 아카데미/연금/인벤토리 씬의 바탕: 아이템 목록(그리드)에서 대상을 고르고, 재료와 비용을 보여주고, 서버 응답을 받는다.
	public abstract class SmithSceneBase : BaseScene, GameServer.Stub
	{
		[Header("Left Frame")]
		[SerializeField] protected Transform _select_item_slot;
		[SerializeField] protected Transform _material_icon_root;
		[SerializeField] protected Transform _material_item_slot;
		[SerializeField] protected Transform[] _need_item_slot = new Transform[5];
		[SerializeField] protected Text _name_text;
		[SerializeField] protected Text _level_text;
		[SerializeField] protected Text _exp_text;
		[SerializeField] protected Slider _exp_slider;
		[SerializeField] protected Text _select_guide_text;

		[Header("Item List Content")]
		[SerializeField] protected GameObject _infinite_scroll_obj;
		protected InfiniteScroll _infinite_scroll;
		protected GridItemControllerLimited _grid_item_controller_limited;

		[Header("Under Frame")]
		[SerializeField] protected Text _cost_text;
		[SerializeField] protected GameObject _under_btn_lock;

		protected UserData.Hero _hero;
		protected ItemIcon _target_icon;
		protected List<ItemBase> _material_items = new List<ItemBase>();
		protected List<ItemIcon> _material_icons = new List<ItemIcon>();
		protected List<ItemIcon> _need_item_icons = new List<ItemIcon>();
		protected List<ItemBase> _item_bases = new List<ItemBase>();
		protected ItemSortingPopup.SortingOrder _sorting_order;
		protected ItemSortingPopup.SortingType _sorting_type;
		protected bool _is_setting;

		protected virtual void Awake()
		{
			_infinite_scroll = _infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_grid_item_controller_limited = _infinite_scroll_obj.GetComponent<GridItemControllerLimited>();
		}

		protected void Start()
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

		// 씬을 (다시) 채운다: 팝업/바로가기가 Start 보다 먼저 부르기도 한다.
		public virtual void SmithSetting()
		{
			_is_setting = true;
			_hero = Hub.user._selected_hero;
		}

		public abstract bool ProcessReceivedMessage(GameServer.ResponseMessage msg);

		public static int GetGradeValue(GradeValueType type, ItemBase item)
		{
			return Hub.data_mgr.GetItemGradeValueData((int)type).GradeValue[(int)item.GetItemGradeType() - 1];
		}

		// 경험치를 더한 뒤의 레벨/경험치 (최대 레벨에서 멈춘다)
		protected static void LevelUp(int[] next_level_exp, int max_level, int level, int exp, out int result_level, out int result_exp)
		{
			while (level < max_level && exp >= next_level_exp[level - 1])
			{
				exp -= next_level_exp[level - 1];
				level++;
			}
			result_level = level;
			result_exp = level >= max_level ? 0 : exp;
		}

		// 재료 (소비 아이템) 가 다 있는지
		protected static bool HasNeedItems(UserData.Hero hero, int[] need_item_id, int[] need_item_num)
		{
			for (int i = 0; i < need_item_id.Length; i++)
			{
				if (need_item_id[i] > 0 && hero.GetMaterialConsumableItemCount(need_item_id[i]) < need_item_num[i])
					return false;
			}
			return true;
		}

		// 골드와 재료가 되는지: 모자라면 그 이유, 되면 kNone
		protected static ExcelSheetData.GlobalText CheckNeeds(UserData.Hero hero, int need_gold, uint have_gold, int[] need_item_id, int[] need_item_num, ExcelSheetData.GlobalText not_enough_item)
		{
			if (need_gold > have_gold)
				return ExcelSheetData.GlobalText.kNotEnoughGold;
			if (HasNeedItems(hero, need_item_id, need_item_num) == false)
				return not_enough_item;
			return ExcelSheetData.GlobalText.kNone;
		}

		// 안 되는 이유 (kNone 이 아니면) 를 알리고 false
		protected static bool IsCheckPassed(ExcelSheetData.GlobalText check)
		{
			if (check == ExcelSheetData.GlobalText.kNone)
				return true;
			ToastPopup.Open(Hub.GetLang(check));
			return false;
		}

		// 가진 것보다 비싸면 빨간 글씨
		protected static void SetCostText(Text text, long cost, long have)
		{
			text.text = cost > have ? string.Format("<color=red>{0:n0}</color>", cost) : cost.ToString("n0");
		}

		protected static void DestroyIcons(List<ItemIcon> icons)
		{
			for (int i = 0; i < icons.Count; i++)
				Destroy(icons[i].gameObject);
			icons.Clear();
		}

		// 재료를 아이템 (장비/펫) id 와 강화석 (data_id 별 개수) 으로 나눈다.
		protected static void SplitMaterials(List<ItemBase> materials, Predicate<ItemBase> is_item, List<long> item_id_list, Dictionary<int, int> stone_count)
		{
			for (int i = 0; i < materials.Count; i++)
			{
				if (is_item(materials[i]))
					item_id_list.Add(materials[i].item_id);
				else if (stone_count.ContainsKey(materials[i].data_id))
					stone_count[materials[i].data_id] += 1;
				else
					stone_count.Add(materials[i].data_id, 1);
			}
		}

		// list 에 조건에 맞는 아이템을 더한다.
		protected static void AddItems<T>(List<ItemBase> list, Dictionary<long, T> items, Predicate<T> match) where T : ItemBase
		{
			foreach (var pair in items)
			{
				if (match(pair.Value))
					list.Add(pair.Value);
			}
		}

		// 그리드를 _item_bases 로 다시 채운다.
		protected void SetGridItemList(ItemIconGuideType guide_mark_type, GridItem.DelegateOnClickItem on_click, bool use_tooltip = true, bool active_new_thumbnail = false)
		{
			_grid_item_controller_limited.SetUseTooltip(use_tooltip);
			_grid_item_controller_limited.SetGuideMarkType(guide_mark_type);
			_grid_item_controller_limited.SetGridItemMax(_item_bases.Count);
			_grid_item_controller_limited.SetGridItemBaseList(_item_bases);
			_infinite_scroll.Init();
			_grid_item_controller_limited.SetOnClickItemCallback(on_click);
			_grid_item_controller_limited.SetActiveNewThumbnail(active_new_thumbnail);
		}

		// 그리드의 고른 표시: 이것들만 (null 은 빼고)
		protected void SelectGridItems(params ItemBase[] items)
		{
			_grid_item_controller_limited.SelectItemClear();
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] != null)
					_grid_item_controller_limited.SelectItem(items[i]);
			}
			_grid_item_controller_limited.RefreshShownMarks();
		}

		// 고른 아이템 아이콘을 다시 만든다 (없으면 지운다).
		protected void SetTargetIcon(ItemBase item, ItemIcon.OnClickEvent on_click)
		{
			if (_target_icon != null) Destroy(_target_icon.gameObject);
			_target_icon = null;
			if (item != null)
			{
				_target_icon = ItemIcon.Create(_select_item_slot, item, on_click, false, false, false);
				_target_icon.SetActiveNewThumbnail(false);
			}
		}

		// 재료 아이콘을 다시 만들고 그리드에 고른 표시
		protected void RefreshMaterialIcons(Transform root, ItemIcon.OnClickEvent on_click)
		{
			DestroyIcons(_material_icons);
			for (int i = 0; i < _material_items.Count; i++)
				_material_icons.Add(ItemIcon.Create(root, _material_items[i], on_click, false, false, false));
			SelectGridItems(_material_items.ToArray());
		}

		// 재료 목록에 있으면 빼고, 없으면 (넣을 수 있을 때) 넣는다. 바뀌었으면 true
		protected bool ToggleMaterial(ItemBase item, bool can_add)
		{
			if (_material_items.Remove(item))
				return true;
			if (can_add)
				_material_items.Add(item);
			return can_add;
		}

		// 필요한 재료 아이콘 (가진 수 / 필요한 수)
		protected void AddNeedItemIcons(int[] need_item_id, int[] need_item_num)
		{
			for (int i = 0; i < need_item_id.Length && i < _need_item_slot.Length; i++)
			{
				if (need_item_id[i] <= 0)
					continue;
				ItemIcon need_icon = ItemIcon.Create(_need_item_slot[i], need_item_id[i], null, false, false, true);
				need_icon.SetActiveNewThumbnail(false);
				need_icon.SetNeedCount(_hero.GetMaterialConsumableItemCount(need_item_id[i]), need_item_num[i]);
				_need_item_icons.Add(need_icon);
			}
		}

		// 강화 정보: 이름, 레벨 (오르면 "Lv.a > Lv.b"), 경험치 (최대 레벨이면 MAX). name 이 null 이면 비운다.
		protected void SetLevelExpText(string name, int before_level, int level, int exp, int next_exp)
		{
			if (name == null)
			{
				_name_text.text = "";
				_level_text.text = "";
				_exp_text.text = "";
				_exp_slider.value = 0f;
				return;
			}
			_name_text.text = name;
			_level_text.text = level > before_level ? string.Format("Lv.{0} > <color=#00ff00>Lv.{1}</color>", before_level, level) : string.Format("Lv.{0}", level);
			_exp_text.text = next_exp > 0 ? string.Format("{0}/{1}", exp, next_exp) : "MAX";
			_exp_slider.value = next_exp > 0 ? (float)exp / next_exp : 1f;
		}

		// 응답이 실패면 알리고 false, 성공이면 유저 정보와 인벤토리를 바꾸고 true
		protected bool ApplyResult(GameServer.ResponseMessage msg)
		{
			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return false;
			}
			Hub.user.SetUserInfo(msg.cmd_result.user, true);
			_hero.ChangeInventory(msg.cmd_result.item_inventory);
			return true;
		}
	}

	// 진화/승급 씬 (장비 진화, 펫 승급): 진화할 수 있는 것 중 하나를 고르고, 그 등급 행의 재료와 골드로 등급을 올린다.
	public abstract class SmithEvolutionSceneBase : SmithSceneBase
	{
		protected ItemBase _target_item;

		// 대상의 행이 정하는 재료와 골드
		protected abstract void GetNeeds(ItemBase target, out int[] need_item_id, out int[] need_item_num, out int need_gold);

		// 할 수 있는지: 안 되면 이유, 되면 kNone
		protected abstract ExcelSheetData.GlobalText Check(ItemBase target);

		// 진화할 수 있는 것들을 목록에 (고른 것 없이)
		protected void SetEvolutionList<T>(Dictionary<long, T> items, Predicate<T> can_evolve, ItemIconGuideType guide_mark_type) where T : ItemBase
		{
			_item_bases.Clear();
			AddItems(_item_bases, items, can_evolve);
			SetGridItemList(guide_mark_type, grid_item => SetEvolutionSelectItem(grid_item.GetComponent<ItemIcon>().item));

			SetEvolutionSelectItem(null);
		}

		// 대상: 아이콘, 그리드 표시, 이름, 필요한 재료와 골드. 없거나 안 되면 실행 버튼을 잠근다.
		public void SetEvolutionSelectItem(ItemBase item)
		{
			_target_item = item;
			SetTargetIcon(item, item_icon => SetEvolutionSelectItem(null));
			DestroyIcons(_need_item_icons);
			SelectGridItems(item);
			_select_guide_text.gameObject.SetActive(item == null);
			_name_text.text = item != null ? item.GetName() : "";
			if (item == null)
			{
				_cost_text.text = "0";
				_under_btn_lock.SetActive(true);
				return;
			}

			int[] need_item_id, need_item_num;
			int need_gold;
			GetNeeds(item, out need_item_id, out need_item_num, out need_gold);
			AddNeedItemIcons(need_item_id, need_item_num);
			SetCostText(_cost_text, need_gold, Hub.user.gold);
			_under_btn_lock.SetActive(Check(item) != ExcelSheetData.GlobalText.kNone);
		}

		// 실행 버튼: 되면 골드를 보여주며 묻고 run
		protected void OpenRunPopup(ExcelSheetData.GlobalText message, Action run)
		{
			if (IsCheckPassed(Check(_target_item)) == false)
				return;

			int[] need_item_id, need_item_num;
			int need_gold;
			GetNeeds(_target_item, out need_item_id, out need_item_num, out need_gold);
			GeneralPopup.OpenUseGold(Hub.GetLang(message), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), run, null, need_gold);
		}
	}
}
