/*
 * Shows the result of an item mix: a localized success title, the produced item's icon, its name
 * with the mixed count, and its description. Open loads the prefab, parents it under the popup
 * canvas and calls Init, which also pushes EscapeCancel onto the EscapeManager. Cancel goes
 * through EscapeManager.Run while that entry is registered, and OnDestroy pops the entry only if
 * it is still flagged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ItemMixResultPopup : MonoBehaviour
    {
        const string kBundlePath = "03_town";
        const string kResourcePath = "pop_item_mix_result";

        [SerializeField]
        Text _result_title;
        [SerializeField]
        Text _result_desc;
        [SerializeField]
        Transform _item_icon_transform;
        [SerializeField]
        Text _item_name_text;
        [SerializeField]
        Text _item_name_desc;

        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_cancel_apply { get; set; }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        public static ItemMixResultPopup Open(int item_id, int mix_count)
        {
            var prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var item_mix_popup = prefab.GetComponent<ItemMixResultPopup>();
            item_mix_popup.Init(item_id, mix_count);
            return item_mix_popup;
        }
        public void Init(int item_id, int mix_count)
        {
            _result_title.text = Hub.GetLang(ExcelSheetData.GlobalText.kMaterialSuccess);

            ItemIcon.Create(_item_icon_transform, item_id);

            var item_data = Hub.data_mgr.GetItemData(item_id);
            // With a mix_count of 3, the label reads "<Name> x3".
            _item_name_text.text = $"{item_data.Name} x{mix_count}";

            _item_name_desc.text = item_data.Description;

            // Registered here rather than in Open, so every call to Init pushes one escape entry.
            _is_escape_cancel_apply = true;
            EscapeManager.instance.Push(EscapeCancel);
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
            Destroy(gameObject);
        }
        void EscapeCancel()
        {
            _is_escape_cancel_apply = false;
            RunCancel();
        }
        void OnDestroy()
        {
            // Pops only while the flag is set. EscapeCancel clears the flag first, so a popup
            // closed through the escape path skips this Pop.
            if (_is_escape_cancel_apply)
                EscapeManager.instance.Pop();
        }

    }
}
