/*
 * Item collection screen, split into one tab per item category. Each tab click builds display
 * items from the item table for the hero's class and shows how many of them local data marks as
 * collected. It then hands the list to the scroll controller, initialises the scroll again and
 * binds the click callback. Clicking an item opens its detail popup only if it has been collected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	// 아이템 도감: 부위별로 내 직업이 얻을 수 있는 아이템, 얻어본 아이템 수.
	public class ItemCollectionScene : BaseScene
	{
		[SerializeField] private GameObject[] _tab_objs;
		[SerializeField] private GameObject _collection_scroll_obj;
		[SerializeField] private Text _collect_count_text;

		private InfiniteScroll _collection_scroll;
		private ItemCollectionControllerLimited _collection_controller_limited;
		private ExcelSheetData.Category _select_category = ExcelSheetData.Category.kInvenWeapon;

		private void Awake()
		{
			// Cached in Awake so that OnClickTab, first called from Start, can use them.
			_collection_scroll = _collection_scroll_obj.GetComponent<InfiniteScroll>();
			_collection_controller_limited = _collection_scroll_obj.GetComponent<ItemCollectionControllerLimited>();
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			// The tab index equals the Category value, so _tab_objs must be ordered by Category.
			OnClickTab((int)_select_category);
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		// 도감 목록: 출시된 그 부위 아이템 중 내 직업 (직업 없는 아이템 포함)
		public static List<ItemBase> GetCollectionItemList(ExcelSheetData.ClassType class_type, ExcelSheetData.Category category)
		{
			List<ItemBase> list = new List<ItemBase>();
			foreach (var pair in Hub.data_mgr.GetItemTable())
			{
				ExcelSheetData.itemData item_data = pair.Value;
				// Items with Release 0 or less and items of other categories are left out.
				if (item_data.Release <= 0 || item_data.Category != category)
					continue;
				// Keeps items of the hero's class and items whose class is the enum default.
				if (item_data.Class != class_type && item_data.Class != default(ExcelSheetData.ClassType))
					continue;
				// Display items use level 1 and grade kNone, which makes CreateDataItem take the
				// table grade.
				list.Add(ItemIcon.CreateDataItem(item_data.ID, 1, ExcelSheetData.ItemGradeType.kNone));
			}
			return list;
		}

		public static int GetCollectedCount(List<ItemBase> list)
		{
			int count = 0;
			for (int i = 0; i < list.Count; i++)
			{
				if (GameServer.LocalData.IsCollectedOpenItem(list[i].data_id))
					count++;
			}
			return count;
		}

		public void OnClickTab(int category)
		{
			_select_category = (ExcelSheetData.Category)category;
			for (int i = 0; i < _tab_objs.Length; i++)
				_tab_objs[i].SetActive(i == category);

			List<ItemBase> list = GetCollectionItemList(Hub.user._selected_hero._hero_data.Class, _select_category);
			// Shows collected over total, for example "3/20".
			_collect_count_text.text = string.Format("{0}/{1}", GetCollectedCount(list), list.Count);

			// The list is set before the scroll is initialised, and the click callback is bound
			// last.
			_collection_controller_limited.SetItemList(list);
			_collection_scroll.Init();
			_collection_controller_limited.EventSetting(OnClickCollection);
		}

		private void OnClickCollection(ItemBase item)
		{
			if (GameServer.LocalData.IsCollectedOpenItem(item.data_id))
				ItemDetailInfoAllPopup.OpenTooltipCenter(item);
		}
	}
}
