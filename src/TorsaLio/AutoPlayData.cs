/*
 * Keeps the two auto-play switches as a lazily created singleton that is saved as JSON in a single
 * file; the first read of Instance loads it, and callers change _data and then call Save to write
 * it back.
 */
using UnityEngine;
using JsonFx.Json;
using AssetBundles;

namespace TorsaLio {
public class AutoPlayData
{
	private static AutoPlayData _instance;
	public static AutoPlayData Instance {
		get {
			if (_instance == null) {
				_instance = new AutoPlayData ();
				// Load runs only on first access; later reads of Instance return the same object.
				_instance.Load ();
			}
			return _instance;
		}
	}

	private string key = "auto_play.sav";
	public Data _data { get; set; }

	private void Load()
	{
		string str = AssetBundles.UtilityFile.ReadStringFromFile(key);
		//保存ファイルを初期化
		if(string.IsNullOrEmpty(str))
		{
			// An empty or missing read writes the defaults straight away, so later loads find a
			// file.
			Init();
			Save();
			return;
		}
		_data = JsonReader.Deserialize<Data>(str);
    }
	
	public void Save()
	{
		string str = JsonFx.Json.JsonWriter.Serialize(_data);
		AssetBundles.UtilityFile.WriteStringToFile(key, str);
	}

	private void Init()
	{
		_data = new Data ();
		_data._auto_play_flag = false;
		_data._auto_skill_flag = true;
	}
	public class Data
	{
		public bool _auto_play_flag;
		public bool _auto_skill_flag;
	}
}

}
