/*
 * Stores and edits the item-sell filter: category toggles and one selected grade index.
 * ItemSellFilterData is a lazily created singleton that loads its Data as JSON from the
 * "sell_item_filter.sav" file and writes defaults on first use. ItemSellFilterPopup edits the
 * singleton's Data directly while open and keeps a copy taken on open, so Cancel can restore it.
 * Save writes the file, tells the owning ItemSell to reapply its filter and destroys the popup.
 * Escape handling pushes EscapeCancel on open and pops it in OnDestroy only while the flag is
 * still set.
 */
using UnityEngine;
using UnityEngine.UI;
using AssetBundles;
using JsonFx.Json;

namespace TorsaLio
{
    public class ItemSellFilterData
    {
        string key = "sell_item_filter.sav";

        static ItemSellFilterData _instance;
        public static ItemSellFilterData Instance {
            get {
                // The first access both creates and loads the instance, so Data is populated
                // before any caller sees it.
                if (_instance == null)
                {
                    _instance = new ItemSellFilterData();
                    _instance.Load();
                }
                return _instance;
            }
        }
        public Data _data
        { get; set; }

        void Load()
        {
            var string_data = UtilityFile.ReadStringFromFile(key, "");
            // An empty read falls back to defaults (only the first category on, grade index 0) and
            // saves them at once, so the next load reads JSON.
            if (string.IsNullOrEmpty(string_data))
            {
                Init();
                Save();
            }
            else
                _data = JsonReader.Deserialize<Data>(string_data);
        }

        public void Save()
        {
            var string_data = JsonWriter.Serialize(_data);
            UtilityFile.WriteStringToFile(key, string_data);
        }

        void Init()
        {
            _data = new Data();
            _data._category_flag[0] = true;
            _data._category_flag[1] = false;
            _data._category_flag[2] = false;
            _data._filter_grade_index = 0;
        }

        public class Data
        {
            /// <summary>
            /// Copies values rather than the array reference, so the snapshot and the live data
            /// stay independent. The loop uses this array's length, so the source needs at least as
            /// many flags.
            /// </summary>
            public void Set(Data data)
            {
                for (int i = 0; i < _category_flag.Length;i++)
                {
                    _category_flag[i] = data._category_flag[i];
                }
                _filter_grade_index = data._filter_grade_index;
            }
            /// <summary>
            /// Three category flags by default; UpdateUI and OnClickCategory index into this array
            /// directly.
            /// </summary>
            public bool[] _category_flag = new bool[3];
            public int _filter_grade_index = 0;
        }
    }

    public class ItemSellFilterPopup : MonoBehaviour
    {
        const string kBundlePath = "98_popup";
        const string kResourcePath = "pop_item_sell_filter";

        [SerializeField]
        GameObject[] _category_select_obj;
        [SerializeField]
        GameObject[] _grade_select_obj;
        
        /// <summary>
        /// Snapshot of the live data taken in Setting. RunCancel copies it back to undo any toggles
        /// made while the popup was open.
        /// </summary>
        ItemSellFilterData.Data _cancel_data = new ItemSellFilterData.Data();
        ItemSell _item_sell;

        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_cancel_apply { get; set; }

        public static ItemSellFilterPopup Open(ItemSell item_sell)
        {
            var prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var filter_popup = prefab.GetComponent<ItemSellFilterPopup>();
            // Enabled here so that the component runs even if the prefab stored it disabled.
            filter_popup.enabled = true;
            filter_popup.Setting(item_sell);

            filter_popup._is_escape_cancel_apply = true;
            filter_popup._escape_manager = EscapeManager.instance;
            filter_popup._escape_manager.Push(filter_popup.EscapeCancel);
            return filter_popup;
        }
        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }
        void Setting(ItemSell item_sell)
        {
            // Must run before any toggle. Otherwise the snapshot would capture already-edited
            // values and Cancel could not undo them.
            _cancel_data.Set(ItemSellFilterData.Instance._data);
            _item_sell = item_sell;
            UpdateUI();
        }
        void UpdateUI()
        {
            // Each category object mirrors the flag at its index, so this array must not be longer
            // than the flag array.
            for (int i = 0; i < _category_select_obj.Length; i++)
                _category_select_obj[i].SetActive(ItemSellFilterData.Instance._data._category_flag[i]);

            for (int i=0;i< _grade_select_obj.Length;i++)
            {
                // Exactly one grade object is active, the one at the stored index. An index
                // outside the array leaves all of them inactive.
                if (i == ItemSellFilterData.Instance._data._filter_grade_index)
                    _grade_select_obj[i].SetActive(true);
                else
                    _grade_select_obj[i].SetActive(false);
            }
        }

        public void OnClickCategory(int index)
        {
            // Toggles change the shared data immediately. Only Save persists them, and only Cancel
            // reverts them.
            ItemSellFilterData.Instance._data._category_flag[index] = !ItemSellFilterData.Instance._data._category_flag[index];
            UpdateUI();
        }
        public void OnClickGrade(int index)
        {
            ItemSellFilterData.Instance._data._filter_grade_index = index;
            UpdateUI();
        }
        public void OnClickSave()
        {
            ItemSellFilterData.Instance.Save();
            Apply();
            // The escape flag stays set here, so OnDestroy pops the entry pushed in Open.
            Destroy(gameObject);
        }
        void Apply()
        {
            _item_sell.ApplyFilter();
        }
        public void OnClickCancel()
        {
            if (_is_escape_cancel_apply)
                EscapeManager.instance.Run();
            else
                RunCancel();
        }
        void RunCancel()
        {
            // Restores the snapshot into the singleton's Data without writing to the file.
            ItemSellFilterData.Instance._data.Set(_cancel_data);
            Destroy(gameObject);
        }
        void EscapeCancel()
        {
            _is_escape_cancel_apply = false;
            RunCancel();
        }
        void OnDestroy()
        {
            if (_is_escape_cancel_apply)
                EscapeManager.instance.Pop();
        }
    }
}
