/*
 * Shows a pet and its carved ability slots after a carving and marks the slot that was just
 * carved. Open loads the popup, fills it through Set and registers EscapeClose with EscapeManager.
 * The close button goes through EscapeManager while that handler is registered, and OnDestroy pops
 * the handler if EscapeClose did not run.
 */
namespace TorsaLio
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PetAbilityCarvingResultPopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_pet_ability_carving_result";

        [Header("[Pet]")]
        [SerializeField]
        private Transform _pet_icon_transform;
        [SerializeField]
        private Text _pet_item_name_text;

        [Header("[Catving Item]")]
        [SerializeField]
        private Transform[] _carving_icon_transform;
        [SerializeField]
        private Text[] _carving_item_name_text;
        [SerializeField]
        private Text[] _carving_item_desc_text;
        [SerializeField]
        private GameObject[] _new_mark;
        [SerializeField]
        private GameObject _lock_SR;
        [SerializeField]
        private GameObject _lock_UR;

        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }

        public static PetAbilityCarvingResultPopup Open(UserData.PetItem pet_item, int pet_ability_slot_idx)
        {
            var object_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            object_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            var popup_script = object_prefab.GetComponent<PetAbilityCarvingResultPopup>();
            popup_script.Set(pet_item, pet_ability_slot_idx);
            // Set before Push so the flag matches the registration.
            popup_script._is_escape_close_apply = true;

            popup_script._escape_manager = EscapeManager.instance;
            popup_script._escape_manager.Push(popup_script.EscapeClose);

            return popup_script;
        }

        /// <summary>
        /// Precondition: ability_item_grade_list and the slot UI arrays are at least as long as
        /// ability_item_data_id_list, since all of them are read by the same index.
        /// </summary>
        private void Set(UserData.PetItem pet_item, int pet_ability_slot_idx)
        {
            ItemIcon.Create(_pet_icon_transform, pet_item, null).PlayUpgradeFX();
            _pet_item_name_text.text = pet_item.GetName();

            // All new marks start hidden so that only the carved slot is marked below.
            for (int i = 0; i < _new_mark.Length; ++i)
            {
                _new_mark[i].SetActive(false);
            }

            // Lock overlays by grade: UR shows no lock, Ancient keeps only the UR lock, and every
            // other grade shows both.
            if (pet_item.GetItemGradeType() == ExcelSheetData.ItemGradeType.kUR)
            {
                _lock_SR.SetActive(false);
                _lock_UR.SetActive(false);
            }
            else if (pet_item.GetItemGradeType() == ExcelSheetData.ItemGradeType.kAncient)
            {
                _lock_SR.SetActive(false);
                _lock_UR.SetActive(true);
            }
            else
            {
                _lock_SR.SetActive(true);
                _lock_UR.SetActive(true);
            }

            for (int i = 0; i < pet_item.ability_item_data_id_list.Count; ++i)
            {
                // A data id above 0 means the slot holds a carving; 0 or less shows the empty-slot
                // text with a blank description and no icon.
                if (pet_item.ability_item_data_id_list[i] > 0)
                {
                    // A temporary EquipmentItem is built from the id and grade so the shared icon,
                    // name and option helpers can render the carving.
                    UserData.EquipmentItem carving_item = new UserData.EquipmentItem();
                    carving_item.data_id = pet_item.ability_item_data_id_list[i];
                    carving_item.grade = pet_item.ability_item_grade_list[i];

                    ItemIcon.Create(_carving_icon_transform[i], carving_item, null);

                    // E.g. pet_ability_slot_idx 1 with ids {a, b, 0}: slot 1 gets the new mark and
                    // slot 2 shows the no-carving text. An index that points at an empty slot or
                    // lies out of range marks nothing.
                    if (pet_ability_slot_idx == i)
                        _new_mark[i].SetActive(true);
                    
                    _carving_item_name_text[i].text = carving_item.GetName();

                    string desc;
                    bool is_open;
                    carving_item.GetSpecialOptionInfo(out desc, out is_open, true);
                    _carving_item_desc_text[i].text = desc;
                }
                else
                {
                    _carving_item_name_text[i].text = Hub.GetLang(ExcelSheetData.GlobalText.kNoCarvingAbility);
                    _carving_item_desc_text[i].text = "";
                }
            }
        }

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        private void OnDestroy()
        {
            if (_is_escape_close_apply == true)
                EscapeManager.instance.Pop();
        }

        public void OnClickClose()
        {
            // While the handler is registered, closing goes through EscapeManager.Run.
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
