/*
 * Holds the serialized UI references and runtime state for an equipment item detail popup loaded
 * from the "98_popup" bundle. The references cover the icon, name, level, class, upgrade and equip
 * texts, an upgrade exp slider, the stat, special, option and set sections inside a scroll view,
 * disabled-button overlays and a lock image. The item, its icon objects and callbacks for equip,
 * close, upgrade and lock are kept in private fields.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    public class ItemInfoPopup : MonoBehaviour
    {
        const string kBundlePath = "98_popup";
        const string kResourcePath = "item_info";

        [SerializeField]
        Transform _icon_transform = null;

        [SerializeField]
        Text _name_text = null;
        [SerializeField]
        Text _model_text = null;
        [SerializeField]
        Text _lv_text = null;
        [SerializeField]
        Text _class_text = null;
        [SerializeField]
        Text _upgrade_text = null;
        [SerializeField]
        Text _equip_text = null;
        [SerializeField]
        Text _equip_btn_text = null;
        [SerializeField]
        Slider _upgrade_exp_slider = null;
        [SerializeField]
        GameObject _attach_icon = null;
        [SerializeField]
        GameObject _detch_icon = null;
        [SerializeField]
        ScrollRect _scrollrect = null;
        [SerializeField]
        GameObject _scrollcontect = null;
        [SerializeField]
        Text _stat_text = null;
        [SerializeField]
        GameObject _stat_line_obj = null;
        [SerializeField]
        Text _special_text = null;
        [SerializeField]
        GameObject _special_line_obj = null;
        [SerializeField]
        Text _option_text = null;
        [SerializeField]
        GameObject _option_line_obj = null;
        [SerializeField]
        Text _set_name_text = null;
        [SerializeField]
        Text _set_description_text = null;
        [SerializeField]
        GameObject _upgrade_off_btn = null;
        [SerializeField]
        GameObject _sell_off_btn = null;
        [SerializeField]
        GameObject _equip_off_btn = null;
        [SerializeField]
        Image _lock_image;

        /// <summary>
        /// These fields are not marked SerializeField, so Unity does not fill these sprites from
        /// the prefab and they start null.
        /// </summary>
        Sprite _lock_close_icon;
        Sprite _lock_open_icon;

        private ItemIcon _popup_icon = null;
        private ItemIcon _item_icon = null;
        bool _is_escape_close_apply { get; set; }
        /// <summary>
        /// The equip, upgrade and lock callbacks take an ItemIcon argument, while the close
        /// callback takes none.
        /// </summary>
        private Action<ItemIcon> _equip_event = null;
        private Action _close_event = null;
        private Action<ItemIcon> _item_upgrade_event = null;
        private Action<ItemIcon> _item_lock_event = null;

        private UserData.EquipmentItem _item = null;
        Vector3 _local_transform;
    }
}
