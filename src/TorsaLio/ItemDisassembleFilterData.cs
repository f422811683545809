/*
 * Keeps the item-disassemble grade filter as a lazily created singleton, saved as JSON in the file
 * named by key.
 */
using AssetBundles;
using UnityEngine;
namespace TorsaLio
{
	public class ItemDisassembleFilterData
	{
		public class Data
		{
			public int _filter_grade_index;
			/// <summary>
			/// Copies the grade index field by field; the filter popup uses this to snapshot and
			/// restore the live data.
			/// </summary>
			public void Set(ItemDisassembleFilterData.Data data)
			{
				this._filter_grade_index = data._filter_grade_index;
			}
		}
		public ItemDisassembleFilterData.Data _data
		{
			get;
			set;
		}
		private string key = "disassemble_item_filter.sav";
		private static ItemDisassembleFilterData _instance;
		public static ItemDisassembleFilterData Instance
		{
			get
			{
				if (ItemDisassembleFilterData._instance == null)
				{
					ItemDisassembleFilterData._instance = new ItemDisassembleFilterData();
					ItemDisassembleFilterData._instance.Load();
				}
				return ItemDisassembleFilterData._instance;
			}
		}
		/// <summary>
		/// A missing or empty file resets the filter to grade index 0 and writes that default
		/// straight back, so the file exists after the first access.
		/// </summary>
		private void Load()
		{
			string json_text = UtilityFile.ReadStringFromFile(this.key, "", false);
			if (string.IsNullOrEmpty(json_text))
			{
				this.Init();
				this.Save();
				return;
			}
			this._data = JsonFx.Json.JsonReader.Deserialize<ItemDisassembleFilterData.Data>(json_text);
		}
		public void Save()
		{
			string text = JsonFx.Json.JsonWriter.Serialize(this._data);
			UtilityFile.WriteStringToFile(this.key, text, false);
		}
		private void Init()
		{
			this._data = new ItemDisassembleFilterData.Data();
			this._data._filter_grade_index = 0;
		}
	}
}
