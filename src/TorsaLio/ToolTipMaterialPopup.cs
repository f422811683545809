/*
 * Holds the inspector references for a consumable material tooltip (name, description and icon
 * parent), along with the item, its sheet data and escape-close state; it has no methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ToolTipMaterialPopup : MonoBehaviour
    {
        const string kBundlePath = "98_popup";
        const string kResourcePath = "pop_tooltip_material";

        [Header("Material Item")]
        [SerializeField]
        public Transform _popup_root;

        [SerializeField]
        Text _name_text;
        [SerializeField]
        Text _desc_text;

        [SerializeField]
        Transform _icon_transform;

        UserData.ConsumableItem _item;
        ExcelSheetData.itemData _item_data;

        EscapeManager _escape_manager { get; set; }
        bool _is_escape_close_apply { get; set; }
    }
}
