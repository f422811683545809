/*
 * Holds the inspector references for a pet tooltip: name, upgrade slider, normal text, and title
 * and description texts for special action, special effect and several equip effects. It also
 * stores the item, its sheet data and escape-close state. The class declares fields only.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ToolTipServantPopup : MonoBehaviour
    {
        const string kBundlePath = "98_popup";
        const string kResourcePath = "pop_tooltip_servant";

        [Header("Servant")]
        [SerializeField]
        public Transform _popup_root;

        [SerializeField]
        Text _name_text;
        [SerializeField]
        Slider _upgrade_exp_slider;
        [SerializeField]
        Text _normal_text;
        [SerializeField]
        Text _special_action_title_text;
        [SerializeField]
        Text _special_action_desc_text;
        [SerializeField]
        Text _special_effect_title_text;
        [SerializeField]
        Text _special_effect_desc_text;
        [SerializeField]
        Text _equip_effect_title_text;
        [SerializeField]
        Text[] _equip_effect_desc_text;

        [SerializeField]
        Transform _icon_transform;

        UserData.PetItem _item;
        ExcelSheetData.itemData _item_data;

        EscapeManager _escape_manager { get; set; }
        bool _is_escape_close_apply { get; set; }
    }
}
