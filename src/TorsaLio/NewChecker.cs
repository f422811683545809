/*
 * Tracks which keys each tab has already shown and saves them as JSON in a file, so IsNewItem can
 * flag keys not yet seen. Load reads or rebuilds the save data, pads it to tab_count tabs, sets up
 * empty per-tab refresh and read lists, and writes the file back. Until Load has run, every other
 * public method does nothing or returns false. RefreshItem queues keys that ApplyRefreshItemAll
 * later commits and saves, while ReadItem only hides a key until that apply.
 */
using System;
using System.Collections.Generic;
using AssetBundles;
using JsonFx.Json;

namespace TorsaLio
{
	// 탭별로 "본 항목" 을 파일에 저장해 두고 새 항목인지 알려준다. (NewItemChecker 의 탭 버전)
	public class NewChecker
	{
		public class SaveData
		{
			/// <summary>
			/// One dictionary per tab; the key is stored as both key and value, so only its
			/// presence matters.
			/// </summary>
			public List<Dictionary<string, string>> _tab_items = new List<Dictionary<string, string>>();
		}

		private bool _is_loaded;
		private string _file_name;
		private SaveData _save_data;

		private List<List<string>> _list_refresh_key = new List<List<string>>();
		private List<List<string>> _list_read_key = new List<List<string>>();

		public void Load(string file_name, int tab_count)
		{
			_file_name = file_name;

			string file_read_data = UtilityFile.ReadStringFromFile(_file_name, "", false);

			_save_data = null;
			if (string.IsNullOrEmpty(file_read_data) == false)
			{
				try
				{
					_save_data = JsonReader.Deserialize<SaveData>(file_read_data);
				}
				catch (Exception)
				{
					_save_data = null;
				}
			}
			// A missing file, empty text, bad JSON or a null tab list all fall back to empty data,
			// which makes every key new again.
			if (_save_data == null || _save_data._tab_items == null)
				_save_data = new SaveData();

			// This only pads. If the file holds more tabs than tab_count, the extra tabs are kept,
			// and the key lists below match the stored count.
			while (_save_data._tab_items.Count < tab_count)
				_save_data._tab_items.Add(new Dictionary<string, string>());

			_list_refresh_key.Clear();
			_list_read_key.Clear();
			for (int i = 0; i < _save_data._tab_items.Count; i++)
			{
				_list_refresh_key.Add(new List<string>());
				_list_read_key.Add(new List<string>());
			}

			FileSave();
			_is_loaded = true;
		}

		private void FileSave()
		{
			UtilityFile.WriteStringToFile(_file_name, JsonWriter.Serialize(_save_data), false);
		}

		public bool IsNewItem(int tab_index, string key)
		{
			if (_is_loaded == false)
				return false;

			// tab_index is not range-checked; it must be below the stored tab count.
			if (_list_read_key[tab_index].Contains(key) == true)
				return false;

			return !_save_data._tab_items[tab_index].ContainsKey(key);
		}

		// 화면에 보인 항목: ApplyRefreshItemAll 때 본 것으로 저장한다.
		public void RefreshItem(int tab_index, string key)
		{
			if (_is_loaded == false)
				return;

			if (_list_refresh_key[tab_index].Contains(key) == false)
				_list_refresh_key[tab_index].Add(key);
		}

		// 지금 읽은 항목: 바로 새 항목이 아니다.
		public void ReadItem(int tab_index, string key)
		{
			if (_is_loaded == false)
				return;

			if (_list_read_key[tab_index].Contains(key) == false)
				_list_read_key[tab_index].Add(key);
		}

		public void ApplyRefreshItemAll()
		{
			if (_is_loaded == false)
				return;

			for (int tab = 0; tab < _list_refresh_key.Count; tab++)
			{
				for (int i = 0; i < _list_refresh_key[tab].Count; i++)
				{
					string key = _list_refresh_key[tab][i];
					if (_save_data._tab_items[tab].ContainsKey(key) == false)
						_save_data._tab_items[tab].Add(key, key);
				}
				// Read keys are dropped too, so a key that was read but never refreshed shows as
				// new again after an apply.
				_list_refresh_key[tab].Clear();
				_list_read_key[tab].Clear();
			}

			FileSave();
		}
	}
}
