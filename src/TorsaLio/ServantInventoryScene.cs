/*
 * MonoBehaviour scene component that holds the servant inventory UI references. These cover the
 * skin image, equip icon, upgrade and preset popups, info and stat texts, enchant icons, the
 * inventory list, the inventory-size button and the right-hand equip, upgrade and sell buttons.
 * The shown code adds no behaviour, so every field is filled through Unity's inspector.
 */
using BMCommon;
using ExcelSheetData;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TorsaLio
{
    public class ServantInventoryScene : BaseScene
    {
        /// <summary>
        /// Header attributes only group the serialized fields under labels in the inspector and do
        /// not change runtime behaviour.
        /// </summary>
        [Header("Servant Image")]
        [SerializeField]
        GameObject _servant_skin_obj;

        [Header("Icon")]
        [SerializeField]
        Transform _servant_equip_icon;

        [Header("Servant Upgrade")]
        [SerializeField]
        GameObject _servant_upgrade_popup;
        [SerializeField]
        GameObject _servant_upgrade_list_popup;

        [Header("PreSet Slot")]
        [SerializeField]
        GameObject _preset_change_obj;
        [SerializeField]
        GameObject _preset_slot_popup;
        [SerializeField]
        Text _active_preset_title;
        /// <summary>
        /// Preset slot objects, sized in the inspector.
        /// </summary>
        [SerializeField]
        GameObject[] _preset_slot;

        [Header("Servant Info Root")]
        [SerializeField]
        GameObject _servant_info_root;
        [SerializeField]
        GameObject _servant_equip_root;

        [Header("Lock")]
        [SerializeField]
        Image _lock_icon;

        [Header("Info")]
        [SerializeField]
        Text _servant_name;
        [SerializeField]
        Slider _slider_exp;
        [SerializeField]
        Text _special_action_title;
        [SerializeField]
        Text _special_action_desc;
        [SerializeField]
        Text _special_effect_title;
        [SerializeField]
        Text _special_effect_desc;

        [Header("Enchant Icon")]
        [SerializeField]
        Transform[] _enchant_icon_transform;
        [SerializeField]
        Text[] _enchant_grade_text;

        [Header("Detail Info")]
        [SerializeField]
        Text _hp_text;
        [SerializeField]
        Text _attack_text;
        [SerializeField]
        Text _spell_text;
        [SerializeField]
        Text _attack_def_text;
        [SerializeField]
        Text _spell_def_text;

        [Header("Inventory")]
        [SerializeField]
        Transform _inven_transform;
        [SerializeField]
        Text _havenot_title;

        [Header("InvenPlusBtn")]
        [SerializeField]
        Text _inven_size_text;
        [SerializeField]
        GameObject _inven_plus_img;

        /// <summary>
        /// Image, text and _collier object for each of the equip, upgrade and sell buttons.
        /// </summary>
        [Header("Right Window Btn")]
        [SerializeField]
        Image _equip_btn_img;
        [SerializeField]
        Image _upgrade_btn_img;
        [SerializeField]
        Image _sell_btn_img;
        [SerializeField]
        Text _equip_btn_text;
        [SerializeField]
        Text _upgrade_btn_text;
        [SerializeField]
        Text _sell_btn_text;
        [SerializeField]
        GameObject _equip_btn_collier;
        [SerializeField]
        GameObject _upgrade_btn_collier;
        [SerializeField]
        GameObject _sell_btn_collier;
    }
}
