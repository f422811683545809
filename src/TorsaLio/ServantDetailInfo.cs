/*
 * Holds the state of a servant (pet item) detail panel. It keeps the shown PetItem, its icons and
 * lock status, the inspector-wired text, icon and button references for stats, grade and exp,
 * special and set options, enchant slots and selling. It also stores caller-supplied callbacks for
 * equip, upgrade, lock and close. The class declares fields only.
 */
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ServantDetailInfo : MonoBehaviour
    {
        private bool _is_escape_close_apply { get; set; }

        /// <summary>
        /// Icon references and the three enchant slots start null.
        /// </summary>
        private ItemIcon _popup_icon = null;
        private ItemIcon[] _item_enchanted_icon = new ItemIcon[3];

        private ItemIcon _item_icon = null;

        private UserData.PetItem _pet_item = null;

        /// <summary>
        /// The lock state starts false, meaning unlocked.
        /// </summary>
        private bool _is_lock = false;

        [HeaderAttribute("Title")]
        [SerializeField] private GameObject _lock_button;
        [SerializeField] private Image _lock_image;
        /// <summary>
        /// The two lock sprites are not serialized, unlike _lock_image, so the inspector cannot set
        /// them. They start null.
        /// </summary>
        private Sprite _lock_close_icon;
        private Sprite _lock_open_icon;
        [SerializeField] private Text _name_text;

        [HeaderAttribute("Icon")]
        [SerializeField] private Transform _icon_transform;

        [HeaderAttribute("Stat")]
        [SerializeField] private Text[] _stat_name_text;
        [SerializeField] private Text[] _stat_value_text;
        [SerializeField] private Text[] _stat_compare_text;

        [HeaderAttribute("Grade & Exp")]
        [SerializeField] private Text _grade_text;
        [SerializeField] private Text _exp_vaule_text;
        [SerializeField] private Slider _upgrade_exp_slider;

        [HeaderAttribute("Special Option")]
        [SerializeField] private Text _special_option_text;
        [SerializeField] private GameObject _special_option_open_icon;
        [SerializeField] private GameObject _special_option_lock_icon;

        [HeaderAttribute("Set Option")]
        [SerializeField] private Text _set_option_name_text;
        [SerializeField] private Text _set_option_description_text;
        [SerializeField] private GameObject _set_option_open_icon;
        [SerializeField] private GameObject _set_option_lock_icon;

        [HeaderAttribute("Enchant Item")]
        [SerializeField] private Transform[] _enchant_item_icon_transform;
        [SerializeField] private GameObject[] _enchant_item_lock_icon;

        [HeaderAttribute("Sell Button")]
        [SerializeField] private Image _sell_button_image;
        [SerializeField] private Text _sell_button_text;
        [SerializeField] private GameObject _sell_button_collider;

        /// <summary>
        /// Each callback receives the ItemIcon it concerns and starts null. Invoking one before it
        /// is assigned throws.
        /// </summary>
        private Action<ItemIcon> _equip_event = null;      // 장착
        private Action<ItemIcon> _item_upgrade_event = null;        // 강화
        private Action<ItemIcon> _item_lock_event = null;       // 잠금
        private Action<ItemIcon> _item_close_event = null;
    }
}
