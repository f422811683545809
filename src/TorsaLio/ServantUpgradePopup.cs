/*
 * Keeps the Inspector references and working state for a servant item upgrade popup. This state
 * covers the item icon anchor, stat texts, the exp slider, cost and material texts, the inventory
 * container and the slots for selected material items. Only fields appear here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
    public class ServantUpgradePopup : MonoBehaviour
    {
        [SerializeField] private Transform _icon_transform;
        [SerializeField] private Text      _name_text;
        [SerializeField] private Text[]    _main_stat_values;
        [SerializeField] private Slider    _item_upgrade_exp_slider;
        [SerializeField] private Text      _item_upgrade_exp;
        [SerializeField] private Text      _item_upgrade_value;
        [SerializeField] private Text      _item_upgrade_material_value;
        [SerializeField] private Text      _item_upgrade_cost_value;
        [SerializeField] private Text      _not_have_text;
        [SerializeField] private Transform _inven_transform;
        /// <summary>
        /// Serialized slot anchors for the chosen materials. They are initialized so the list is
        /// non-null even when the Inspector assigns nothing.
        /// </summary>
        [SerializeField] private System.Collections.Generic.List<Transform> _select_item_transform = new System.Collections.Generic.List<Transform>();

        /// <summary>
        /// Icons created for the inventory list, and the subset the player has selected as upgrade
        /// materials.
        /// </summary>
        private System.Collections.Generic.List<ItemIcon> _item_icons = new System.Collections.Generic.List<ItemIcon>();
        private System.Collections.Generic.List<ItemIcon> _select_item_icon = new System.Collections.Generic.List<ItemIcon>();

        private TorsaLio.UserData.PetItem _item;
        private ItemIcon _itemslot;
        private TorsaLio.UserData.Hero _hero;
        /// <summary>
        /// Running material value and cost totals for the current selection.
        /// </summary>
        private float _material_value;
        private int _material_cost;
    }
}
