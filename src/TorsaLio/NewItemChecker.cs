/*
 * Tracks, per user and hero, which equipment, pet and consumable item ids count as already seen,
 * so the rest can be flagged as new. Seen ids persist as JSON in a save file. Callers queue ids
 * with the Refresh methods and mark ids as read for now with the Read methods. ApplyRefreshItemAll
 * commits the queued ids, drops both pending lists and saves. The Clean methods prune saved ids
 * for items no longer held, and Load must come first because it sets the file name parts and the
 * data every other method reads.
 */
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;
using JsonFx.Json;
using TorsaLio.UserData;
using System;

namespace TorsaLio
{
	public class NewItemChecker
	{
		/// <summary>
		/// Created lazily on first access to Instance and shared by every caller.
		/// </summary>
		private static NewItemChecker _instance;
		private readonly string hero_key = "heroItemCheck";

		public static NewItemChecker Instance
		{
			get
			{
				if (_instance == null)
					_instance = new NewItemChecker();
				return _instance;
			}
		}

		private bool _is_loaded;
		private long _user_id;
		private int _hero_data_id;

		/// <summary>
		/// Pending ids that ApplyRefreshItemAll will commit as seen; the Refresh methods keep each
		/// id at most once.
		/// </summary>
		private List<long> _list_refresh_equipment_id = new List<long>();
		private List<long> _list_refresh_servant_id = new List<long>();
		private List<long> _list_refresh_consumable_id = new List<long>();
		/// <summary>
		/// Ids treated as not new without being saved; ApplyRefreshItemAll empties these as well.
		/// </summary>
		private List<long> _list_read_equipment_id = new List<long>();
		private List<long> _list_read_servant_id = new List<long>();
		private List<long> _list_read_consumable_id = new List<long>();
		/// <summary>
		/// Scratch set and list reused by the Clean methods, cleared at the start of each use.
		/// </summary>
		private Dictionary<string, string> _dic_clean_temp_item = new Dictionary<string, string>();
		private List<string> _list_clean_temp_item_id = new List<string>();

		public class HeroData
		{
			/// <summary>
			/// Each dictionary serves as a set: key and value are the same decimal id string.
			/// </summary>
			public Dictionary<string, string> _dic_equipment_item = new Dictionary<string, string>();
			public Dictionary<string, string> _dic_servant_item = new Dictionary<string, string>();
			public Dictionary<string, string> _dic_consumable_item = new Dictionary<string, string>();
		}

		public HeroData _hero_data { get; set; }

		public void Load(long user_id, int hero_data_id)
		{
			_user_id = user_id;
			_hero_data_id = hero_data_id;

			// This name must match the one HeroFileSave builds, or loads and saves would use
			// different files.
			string file_read_data = UtilityFile.ReadStringFromFile(string.Format("{0}_{1}_{2}.sav", hero_key.GetHashCode(), _user_id, _hero_data_id), "", false);

			// A missing or empty file starts an empty record and writes it out at once.
			if (string.IsNullOrEmpty(file_read_data) == true)
			{
				_hero_data = new HeroData();

				HeroFileSave();
			}
			else
			{
				try
				{
					_hero_data = JsonReader.Deserialize<HeroData>(file_read_data);
				}
				catch (Exception)
				{
					// Unreadable contents are discarded and overwritten with an empty record, so
					// every id reads as new again.
					_hero_data = new HeroData();
					HeroFileSave();
				}
			}

			// ApplyRefreshItemAll and the Clean methods check this flag and do nothing until Load
			// has run.
			_is_loaded = true;
		}

		private void SaveAll()
		{
			HeroFileSave();
		}

		private void HeroFileSave()
		{
			string file_name = string.Format("{0}_{1}_{2}.sav", hero_key.GetHashCode(), _user_id, _hero_data_id);
			string save_data = JsonWriter.Serialize(_hero_data);

			UtilityFile.WriteStringToFile(file_name, save_data, false);
		}

		public bool IsNewEquipmentItem(long item_id)
		{
			// An id read in this session is not new even before it is committed; otherwise it
			// stays new until its string form is in the saved equipment set.
			if (_list_read_equipment_id.Contains(item_id) == true)
				return false;

			string id_key = item_id.ToString();

			return !_hero_data._dic_equipment_item.ContainsKey(id_key);
		}

		public bool IsNewPetItem(long item_id)
		{
			if (_list_read_servant_id.Contains(item_id) == true)
				return false;

			string id_key = item_id.ToString();

			return !_hero_data._dic_servant_item.ContainsKey(id_key);
		}

		public bool IsNewConsumableItem(long item_id)
		{
			if (_list_read_consumable_id.Contains(item_id) == true)
				return false;

			string id_key = item_id.ToString();

			return !_hero_data._dic_consumable_item.ContainsKey(id_key);
		}

		private void AddCheckEquipmentItem(long item_id)
		{
			string id_key = item_id.ToString();

			// Checked first because Dictionary.Add throws on a key that already exists.
			if (_hero_data._dic_equipment_item.ContainsKey(id_key) == false)
			{
				_hero_data._dic_equipment_item.Add(id_key, id_key);
			}
		}

		private void AddCheckPetItem(long item_id)
		{
			string id_key = item_id.ToString();

			if (_hero_data._dic_servant_item.ContainsKey(id_key) == false)
			{
				_hero_data._dic_servant_item.Add(id_key, id_key);
			}
		}

		private void AddCheckConsumableItem(long item_id)
		{
			string id_key = item_id.ToString();

			if (_hero_data._dic_consumable_item.ContainsKey(id_key) == false)
			{
				_hero_data._dic_consumable_item.Add(id_key, id_key);
			}
		}

		public void RefreshEquipmentItem(long item_id)
		{
			if (_list_refresh_equipment_id.Contains(item_id) == false)
				_list_refresh_equipment_id.Add(item_id);
		}

		public void RefreshPetItem(long item_id)
		{
			if (_list_refresh_servant_id.Contains(item_id) == false)
				_list_refresh_servant_id.Add(item_id);
		}

		public void RefreshConsumableItem(long item_id)
		{
			if (_list_refresh_consumable_id.Contains(item_id) == false)
				_list_refresh_consumable_id.Add(item_id);
		}

		public void RefreshEquipmentItem(List<ItemBase> item_bases)
		{
			for (int i = 0; i < item_bases.Count; i++)
			{
				// Null entries and items of other kinds are skipped, so one mixed list can be
				// passed to each of the three list overloads.
				if (item_bases[i] != null && item_bases[i].IsEquipTypeItem() == true)
					RefreshEquipmentItem(item_bases[i].item_id);
			}
		}

		public void RefreshPetItem(List<ItemBase> item_bases)
		{
			for (int i = 0; i < item_bases.Count; i++)
			{
				if (item_bases[i] != null && item_bases[i].IsPetTypeItem() == true)
					RefreshPetItem(item_bases[i].item_id);
			}
		}

		public void RefreshConsumableItem(List<ItemBase> item_bases)
		{
			for (int i = 0; i < item_bases.Count; i++)
			{
				if (item_bases[i] != null && item_bases[i].IsConsumableTypeItem() == true)
					RefreshConsumableItem(item_bases[i].item_id);
			}
		}

		public void ReadEquipmentItem(long item_id)
		{
			if (_list_read_equipment_id.Contains(item_id) == false)
				_list_read_equipment_id.Add(item_id);
		}

		public void ReadPetItem(long item_id)
		{
			if (_list_read_servant_id.Contains(item_id) == false)
				_list_read_servant_id.Add(item_id);
		}

		public void ReadConsumableItem(long item_id)
		{
			if (_list_read_consumable_id.Contains(item_id) == false)
				_list_read_consumable_id.Add(item_id);
		}

		public void ApplyRefreshItemAll()
		{
			if (_is_loaded == true)
			{
				for (int i = 0; i < _list_refresh_equipment_id.Count; i++)
					AddCheckEquipmentItem(_list_refresh_equipment_id[i]);

				for (int i = 0; i < _list_refresh_servant_id.Count; i++)
					AddCheckPetItem(_list_refresh_servant_id[i]);

				for (int i = 0; i < _list_refresh_consumable_id.Count; i++)
					AddCheckConsumableItem(_list_refresh_consumable_id[i]);

				// Read ids are dropped without being saved, so an id that was only read, never
				// refreshed, reports new again after this call.
				ClearRefreshIds();
				ClearReadIds();

				SaveAll();
			}
		}

		public void CleanCheckEquipmentItem(List<EquipmentItem> item_list, List<EquipmentItem> preset_item_list)
		{
			if (_is_loaded == true)
			{
				_dic_clean_temp_item.Clear();

				// Collects the ids still held, from both the main and the preset list, into a
				// lookup set.
				for (int i = 0; i < item_list.Count; i++)
				{
					string key = item_list[i].item_id.ToString();

					if (_dic_clean_temp_item.ContainsKey(key) == false)
						_dic_clean_temp_item.Add(key, key);
				}

				for (int i = 0; i < preset_item_list.Count; i++)
				{
					string key = preset_item_list[i].item_id.ToString();

					if (_dic_clean_temp_item.ContainsKey(key) == false)
						_dic_clean_temp_item.Add(key, key);
				}

				_list_clean_temp_item_id.Clear();

				// Stale keys are gathered here and removed in the next loop, because removing from
				// a dictionary while enumerating it throws. Example: saved {"1","2","3"}, held 1,
				// preset 3, so only "2" is removed.
				foreach (KeyValuePair<string, string> item in _hero_data._dic_equipment_item)
				{
					if (_dic_clean_temp_item.ContainsKey(item.Key) == false)
						_list_clean_temp_item_id.Add(item.Key);
				}

				for (int i = 0; i < _list_clean_temp_item_id.Count; i++)
				{
					_hero_data._dic_equipment_item.Remove(_list_clean_temp_item_id[i]);
				}

				// Saves even when nothing was removed.
				HeroFileSave();
			}
		}

		public void CleanCheckPetItem(List<PetItem> item_list, List<PetItem> preset_item_list)
		{
			if (_is_loaded == true)
			{
				_dic_clean_temp_item.Clear();

				for (int i = 0; i < item_list.Count; i++)
				{
					string key = item_list[i].item_id.ToString();

					if (_dic_clean_temp_item.ContainsKey(key) == false)
						_dic_clean_temp_item.Add(key, key);
				}

				for (int i = 0; i < preset_item_list.Count; i++)
				{
					string key = preset_item_list[i].item_id.ToString();

					if (_dic_clean_temp_item.ContainsKey(key) == false)
						_dic_clean_temp_item.Add(key, key);
				}

				_list_clean_temp_item_id.Clear();

				foreach (KeyValuePair<string, string> item in _hero_data._dic_servant_item)
				{
					if (_dic_clean_temp_item.ContainsKey(item.Key) == false)
						_list_clean_temp_item_id.Add(item.Key);
				}

				for (int i = 0; i < _list_clean_temp_item_id.Count; i++)
				{
					_hero_data._dic_servant_item.Remove(_list_clean_temp_item_id[i]);
				}

				HeroFileSave();
			}
		}

		/// <summary>
		/// Same pruning as the equipment and pet versions, but held items come from a single list
		/// with no presets.
		/// </summary>
		public void CleanCheckConsumableItem(List<ConsumableItem> item_list)
		{
			if (_is_loaded == true)
			{
				_dic_clean_temp_item.Clear();

				for (int i = 0; i < item_list.Count; i++)
				{
					string key = item_list[i].item_id.ToString();

					if (_dic_clean_temp_item.ContainsKey(key) == false)
						_dic_clean_temp_item.Add(key, key);
				}

				_list_clean_temp_item_id.Clear();

				foreach (KeyValuePair<string, string> item in _hero_data._dic_consumable_item)
				{
					if (_dic_clean_temp_item.ContainsKey(item.Key) == false)
						_list_clean_temp_item_id.Add(item.Key);
				}

				for (int i = 0; i < _list_clean_temp_item_id.Count; i++)
				{
					_hero_data._dic_consumable_item.Remove(_list_clean_temp_item_id[i]);
				}

				HeroFileSave();
			}
		}

		private void ClearRefreshIds()
		{
			_list_refresh_equipment_id.Clear();
			_list_refresh_servant_id.Clear();
			_list_refresh_consumable_id.Clear();
		}

		private void ClearReadIds()
		{
			_list_read_equipment_id.Clear();
			_list_read_servant_id.Clear();
			_list_read_consumable_id.Clear();
		}
	}
}
