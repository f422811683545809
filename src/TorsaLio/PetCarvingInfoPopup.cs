/*
 * Shows a carving item with its gold cost and a message, and calls the caller's confirm action
 * only if the user still has enough gold. Init fills the view and registers EscapeClose with
 * EscapeManager. This popup is parented under Canvas2 rather than Canvas.
 */
namespace TorsaLio
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PetCarvingInfoPopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_pet_enchant";

        [SerializeField]
        private Transform _icon_transform;
        [SerializeField]
        private Text _item_name;
        [SerializeField]
        private Text _item_desc;
        [SerializeField]
        private Text _cost_text;
        [SerializeField]
        private Text _msg_text;

        private int _use_gold;
        /// <summary>
        /// Optional; called from OnClickOk just before the popup is destroyed.
        /// </summary>
        private System.Action _click_ok;

        private bool _is_escape_close_apply { get; set; }

        public static void Open(UserData.EquipmentItem carving_item, int use_gold, string msg, System.Action click_ok = null)
        {
            var object_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            object_prefab.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);

            var popup_script = object_prefab.GetComponent<PetCarvingInfoPopup>();
            popup_script._click_ok = click_ok;
            popup_script.Init(carving_item, use_gold, msg);
        }

        private void Init(UserData.EquipmentItem carving_item, int use_gold, string msg)
        {
            ItemIcon.Create(_icon_transform, carving_item, null);

            string desc;
            bool is_open;
            carving_item.GetSpecialOptionInfo(out desc, out is_open, true);

            _item_name.text = carving_item.GetName();
            _item_desc.text = desc;

            _use_gold = use_gold;
            // The cost turns red when it exceeds current gold. n0 adds group separators, e.g.
            // 12500 shows as 12,500 under an English culture.
            if (use_gold > Hub.user.gold)
            {
                _cost_text.text = string.Format("<color=red>{0:n0}</color>", use_gold);
            }
            else
            {
                _cost_text.text = use_gold.ToString("n0");
            }

            _msg_text.text = msg;

            // Set before Push so the flag matches the registration.
            _is_escape_close_apply = true;
            EscapeManager.instance.Push(EscapeClose);
        }

        public void OnClickOk()
        {
            // Gold is checked again at click time because it can change while the popup is open;
            // on a shortfall a toast appears and the popup stays open.
            if (_use_gold > Hub.user.gold)
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kAlertNoMoney));
                return;
            }

            if (_click_ok != null)
                _click_ok.Invoke();

            // The flag is still true on this path, so OnDestroy pops the escape handler.
            Destroy(gameObject);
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

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        void OnDestroy()
        {
            if (_is_escape_close_apply == true)
                EscapeManager.instance.Pop();
        }
    }
}
