/*
 * Shows a pet after combining: icon with upgrade effect, name, level, two main stats and its
 * special option. Open sets the escape flag, fills the view through Init and then registers
 * EscapeClose with EscapeManager. Closing goes through EscapeManager while that handler is
 * registered, and OnDestroy pops it unless EscapeClose already cleared the flag.
 */
namespace TorsaLio
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PetCombineResultPopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_pet_combine_result";
        /// <summary>
        /// Number of main stats shown; _stat_name_text and _stat_value_text need at least this many
        /// entries.
        /// </summary>
        private const int kMainStatCount = 2;

        [SerializeField]
        private Transform _icon_transform;
        [SerializeField]
        private Text _item_name_text;
        [SerializeField]
        private Text _level_text;
        [SerializeField]
        private Text[] _stat_name_text;
        [SerializeField]
        private Text[] _stat_value_text;
        [SerializeField]
        private GameObject _static_option_head_icon;
        [SerializeField]
        private GameObject _static_option_lock_icon;
        [SerializeField]
        private Text _static_option_text;


        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }

        public static PetCombineResultPopup Open(UserData.PetItem pet_item)
        {
            var object_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            object_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            var popup_script = object_prefab.GetComponent<PetCombineResultPopup>();
            popup_script._is_escape_close_apply = true;
            popup_script.Init(pet_item);

            popup_script._escape_manager = EscapeManager.instance;
            popup_script._escape_manager.Push(popup_script.EscapeClose);

            return popup_script;
        }

        private void Init(UserData.PetItem pet_item)
        {
            ItemIcon.Create(_icon_transform, pet_item, null).PlayUpgradeFX();

            _item_name_text.text = pet_item.GetName();
            _level_text.text = pet_item.level.ToString();

            string[] main_stat_names = new string[kMainStatCount];
            string[] main_stat_values = new string[kMainStatCount];
            string[] main_stat_change_values = new string[kMainStatCount];
            // GetMainStatInfo fills the caller's preallocated arrays, each sized kMainStatCount.
            pet_item.GetMainStatInfo(main_stat_names, main_stat_values, main_stat_change_values);
            for (int i = 0; i < kMainStatCount; ++i)
            {
                _stat_name_text[i].text = main_stat_names[i];
                _stat_value_text[i].text = main_stat_values[i];
            }

            string static_option_desc;
            bool is_open;
            // is_open decides which icon shows: the head icon when open, the lock icon otherwise,
            // so exactly one of them is active.
            pet_item.GetSpecialOptionInfo(out static_option_desc, out is_open);
            _static_option_text.text = static_option_desc;
            _static_option_head_icon.SetActive(is_open);
            _static_option_lock_icon.SetActive(!is_open);
        }

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        private void OnDestroy()
        {
            // Pops only if EscapeClose has not already cleared the flag.
            if (_is_escape_close_apply == true)
                EscapeManager.instance.Pop();
        }

        public void OnClickClose()
        {
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Run();
                return;
            }

            RunClose();
        }

        private void RunClose()
        {
            Destroy(gameObject);
        }

        private void EscapeClose()
        {
            // Cleared first so OnDestroy skips its Pop.
            _is_escape_close_apply = false;
            RunClose();
        }
    }
}
