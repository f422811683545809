/*
 * Drives material refining: a filtered scroll list of craftable materials, a preview of the
 * selected item, and a multi-make popup sized by how many the hero can make from owned
 * ingredients. Filter tabs map to item types through kFilter, with index 0 as kNone. When a
 * MakeMaterial reply succeeds, the result popup shows the selected item with _make_count. The list
 * and selection are then refreshed so the counts and button lock follow the new inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	// 대장간 재료 제련: 재료 아이템으로 상위 재료를 만든다. (item_material 의 NeedsItemID/Num)
	public class SmithMainMix : SmithSceneBase
	{
		[SerializeField] private GameObject _mix_scroll_obj;
		[SerializeField] private GameObject[] _filter_active;
		[SerializeField] private Text _select_name_text;

		/// <summary>
		/// Maps tab index to item type; OnClickFilter uses the same index for _filter_active, so
		/// both arrays follow the tab order.
		/// </summary>
		private static readonly ExcelSheetData.ItemType[] kFilter = { ExcelSheetData.ItemType.kNone, ExcelSheetData.ItemType.kMaterial,
			ExcelSheetData.ItemType.kEvolutionStone, ExcelSheetData.ItemType.kUpgradeStone, ExcelSheetData.ItemType.kEssence };

		private InfiniteScroll _mix_scroll;
		private MixControllerLimited _mix_controller_limited;
		private int _select_item_id;
		private ItemIcon _select_item_icon;
		private int _make_count;

		// 아이템 그리드 대신 제련 목록을 쓴다.
		protected override void Awake()
		{
			_mix_scroll = _mix_scroll_obj.GetComponent<InfiniteScroll>();
			_mix_controller_limited = _mix_scroll_obj.GetComponent<MixControllerLimited>();
		}

		public override void SmithSetting()
		{
			base.SmithSetting();
			// Each setup starts on the first tab and clears the selection.
			OnClickFilter(0);
		}

		// 가진 재료로 만들 수 있는 개수
		public static int GetMakeCount(UserData.Hero hero, int item_id)
		{
			ExcelSheetData.item_materialData material_data = Hub.data_mgr.GetItemMaterialData(item_id);
			List<item_make_material> make_materials = new List<item_make_material>();
			// Only positive ids are ingredients; each id's required amount comes from the Num
			// array at the same index, and hero.GetItemCount takes the resulting list.
			for (int i = 0; i < material_data.NeedsItemID.Length; i++)
			{
				if (material_data.NeedsItemID[i] > 0)
				{
					item_make_material make_material = new item_make_material();
					make_material.ItemID = material_data.NeedsItemID[i];
					make_material.Num = material_data.Num[i];
					make_materials.Add(make_material);
				}
			}
			return hero.GetItemCount(make_materials);
		}

		public void OnClickFilter(int filter_index)
		{
			for (int i = 0; i < _filter_active.Length; i++)
				_filter_active[i].SetActive(i == filter_index);

			_mix_controller_limited.ItemTypeFilter(kFilter[filter_index]);
			_mix_controller_limited.max = MixList.GetMixItemList(kFilter[filter_index]).Count;
			_mix_controller_limited.SaveItemInfo(null);
			_mix_scroll.Init();
			_mix_controller_limited.EventSetting(OnClickMixList);

			// Item id 0 means no selection: the name is cleared and the make button locked.
			SelectItem(0);
		}

		private void OnClickMixList(MixList mix_list)
		{
			_mix_controller_limited.SaveItemInfo(mix_list);
			SelectItem(mix_list.GetItemID());
			_mix_scroll.Init();
		}

		private void SelectItem(int item_id)
		{
			_select_item_id = item_id;
			if (_select_item_icon != null) Destroy(_select_item_icon.gameObject);
			_select_item_icon = null;

			if (item_id <= 0)
			{
				_select_name_text.text = "";
				_under_btn_lock.SetActive(true);
				return;
			}

			_select_item_icon = ItemIcon.Create(_select_item_slot, item_id, null, false, false, true);
			_select_item_icon.SetActiveNewThumbnail(false);
			_select_name_text.text = _select_item_icon.item.GetName();
			// The button locks when the owned ingredients make zero.
			_under_btn_lock.SetActive(GetMakeCount(_hero, item_id) <= 0);
		}

		public void OnClickMake()
		{
			if (_select_item_icon == null)
				return;

			int make_count = GetMakeCount(_hero, _select_item_id);
			if (make_count <= 0)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kSelectMaterialItemMsg));
				return;
			}

			// The popup's maximum is the current make count, and its callback records the chosen
			// slider amount.
			CheckSellPopup.OpenMixItemMultiple(_select_item_icon, make_count, OnMakeRequested);
		}

		private void OnMakeRequested(CheckSellPopup check_popup)
		{
			_make_count = check_popup._slider_count;
		}

		public override bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.rmi_id != GameServer.RmiID.kMakeMaterial)
				return false;

			if (ApplyResult(msg) == false)
				return true;

			ItemMixResultPopup.Open(_select_item_id, _make_count);
			_mix_scroll.Init();
			SelectItem(_select_item_id);
			return true;
		}
	}
}
