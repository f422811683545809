/*
 * Holds the Inspector-assigned references for a pet item result popup that has two layouts: an
 * upgrade layout and an enchant layout. Fields ending in _enchant repeat the upgrade fields (icon
 * anchor, stat texts, grade, exp text and slider, enchant item slots) for the enchant layout. Only
 * field declarations appear here, so nothing in this file fills or shows them.
 */
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class PetItemUpgradeResultPopup : MonoBehaviour
    {
        /// <summary>
        /// Escape-manager reference and a flag that is true while the popup has a close handler
        /// registered there, the same pattern SetSkillHelpPopup uses.
        /// </summary>
        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_servant_upgrade_result";

        /// <summary>
        /// Root objects for the two layouts; each group of fields below belongs under one of these
        /// roots.
        /// </summary>
        [Header("Root")]
        [SerializeField] private GameObject _upgrade_root = null;
        [SerializeField] private GameObject _enchant_root = null;

        [Header("Title")]
        [SerializeField] private Text _title_text = null;

        [Header("Icon")]
        [SerializeField] private Transform _icon_transform = null;
        [SerializeField] private Transform _icon_transform_enchant = null;

        [Header("Stat")]
        [SerializeField] private Text[] _stat_name_text = null;
        [SerializeField] private Text[] _stat_value_text = null;
        [SerializeField] private Text[] _stat_compare_text = null;

        [SerializeField] private Text[] _stat_name_text_enchant = null;
        [SerializeField] private Text[] _stat_value_text_enchant = null;

        [Header("Grade & Exp")]
        [SerializeField] private Text _grade_text = null;
        [SerializeField] private Text _exp_vaule_text = null;
        [SerializeField] private Slider _upgrade_exp_slider = null;

        [SerializeField] private Text _grade_text_enchant = null;
        [SerializeField] private Text _exp_vaule_text_enchant = null;
        [SerializeField] private Slider _upgrade_exp_slider_enchant = null;

        /// <summary>
        /// The open and lock icons are paired game objects, one for the unlocked state of the
        /// option and one for the locked state.
        /// </summary>
        [Header("Special Option")]
        [SerializeField] private Text _special_option_text = null;
        [SerializeField] private GameObject _special_option_open_icon = null;
        [SerializeField] private GameObject _special_option_lock_icon = null;

        [Header("Set Option")]
        [SerializeField] private Text _set_option_name_text = null;
        [SerializeField] private Text _set_option_description_text = null;
        [SerializeField] private GameObject _set_option_open_icon = null;
        [SerializeField] private GameObject _set_option_lock_icon = null;

        [Header("Enchant Item")]
        [SerializeField] private Transform[] _enchant_item_icon_transform = null;
        [SerializeField] private GameObject[] _enchant_item_lock_icon = null;

        [SerializeField] private Transform[] _enchant_item_icon_transform_enchant = null;
        [SerializeField] private GameObject[] _enchant_item_lock_icon_enchant = null;

        [SerializeField] private Text _enchant_result_text = null;
    }
}
