/*
 * Holds the inspector references for an equipment tooltip: name, class, model and equip texts, an
 * upgrade slider, stats, and special, option and set sections, each with its own line object and
 * text. It also stores the item, its sheet data and escape-close state. The class declares fields
 * only and has no methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ToolTipItemPopup : MonoBehaviour
    {
        const string kBundlePath = "98_popup";
        const string kResourcePath = "pop_tooltip_item";

        [Header("Item")]
        [SerializeField]
        public Transform _popup_root;

        [SerializeField]
        Text _name_text;
        [SerializeField]
        Text _class_text;
        [SerializeField]
        Text _model_text;
        [SerializeField]
        Text _equip_text;

        [SerializeField]
        Slider _upgrade_exp_slider;

        [SerializeField]
        Text _stat_text;

        [SerializeField]
        GameObject _special_line;
        [SerializeField]
        Text _special_text;

        [SerializeField]
        GameObject _option_line;
        [SerializeField]
        Text _option_text;

        [SerializeField]
        GameObject _set_line;
        [SerializeField]
        Text _setname_text;
        [SerializeField]
        Text _setdesc_text;

        [SerializeField]
        Transform _icon_transform;

        UserData.EquipmentItem _item;
        ExcelSheetData.itemData _item_data;

        /// <summary>
        /// This pair follows the pattern in ToolTipTutorial and TracePopup, where the flag records
        /// whether a close handler is still pushed on the EscapeManager.
        /// </summary>
        EscapeManager _escape_manager { get; set; }
        bool _is_escape_close_apply { get; set; }
    }
}
