/*
 * Holds the state of a pet-item upgrade screen. It keeps the chosen target item, the material pet
 * items and upgrade stones queued to feed it, and the running cost and experience flags. It also
 * wires inspector UI for the title, icon, stats, grade and exp bar, special and set options,
 * enchant slots, tabs and inventory. The class declares fields only, with no methods.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class PetItemUpgrade : MonoBehaviour
    {
        #region RawValue

        private bool _is_escape_close_apply { get; set; }

        /// <summary>
        /// Three slots whose entries start null.
        /// </summary>
        private ItemIcon[] _item_enchanted_icon = new ItemIcon[3];

        private ExcelSheetData.Category _selected_category = ExcelSheetData.Category.kInvenPet;

        /// <summary>
        /// Both lists start empty and belong to this component.
        /// </summary>
        private List<ItemIcon> _item_icons = new List<ItemIcon>();
        private List<UserData.ItemBase> _item_bases =
            new List<UserData.ItemBase>();

        /// <summary>
        /// Material pet items start empty.
        /// </summary>
        private List<UserData.PetItem> _upgrade_material_pet_items = new List<UserData.PetItem>();
        /// <summary>
        /// Int keys map to int values. The dictionary starts empty.
        /// </summary>
        private Dictionary<int, int> _upgrade_material_stones = new Dictionary<int, int>();

        /// <summary>
        /// Six counters, all starting at zero. Valid indexes are 0 to 5.
        /// </summary>
        private int[] _upgrade_stone_use_max = new int[] { 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Compile-time cap of 20 for upgrade materials.
        /// </summary>
        private const int kUpgradeMaterialCountMax = 20;

        /// <summary>
        /// Both flags start false.
        /// </summary>
        private bool _is_material_exp_max = false;
        private bool _upgrade_select_complete = false;

        /// <summary>
        /// The cost starts at 0.
        /// </summary>
        private int _upgrade_cost = 0;

        /// <summary>
        /// An original and a working icon for the upgrade target, plus a confirmation popup
        /// reference. All start null.
        /// </summary>
        private ItemIcon _upgrade_select_item_original_icon = null;
        private ItemIcon _upgrade_select_item_icon = null;
        private CheckSellPopup _upgrade_checksellpopup = null;

        /// <summary>
        /// Null until an array is assigned, so any indexing before that throws.
        /// </summary>
        private int[] _upgrade_stone_id = null;
        #endregion

        private UserData.Hero _hero = null;

        /// <summary>
        /// The sorting defaults are descending order over all grades.
        /// </summary>
        private ItemSortingPopup.SortingOrder _sorting_order = ItemSortingPopup.SortingOrder.kDescending;
        private ItemSortingPopup.SortingType _sorting_type = ItemSortingPopup.SortingType.kAll_Grade;

        [SerializeField] private GameObject _menu_button;
        [SerializeField] private GameObject _under_frame;

        [HeaderAttribute("Under Frame")]
        [SerializeField] private GameObject _under_cost_frame;
        [SerializeField] private GameObject _upgrade_button;
        [SerializeField] private GameObject _upgrade_lock;
        [SerializeField] private GameObject _before_button;
        [SerializeField] private Text _upgrade_button_text;
        [SerializeField] private Text _upgrade_cost_text;
        [SerializeField] private Text _sort_text;

        [HeaderAttribute("Title")]
        [SerializeField] private Text _name_text;

        [HeaderAttribute("Icon")]
        [SerializeField] private Transform _icon_transform;

        [HeaderAttribute("Stat")]
        [SerializeField] private Text[] _stat_name_text;
        [SerializeField] private Text[] _stat_value_text;
        [SerializeField] private Text[] _stat_compare_text;

        [HeaderAttribute("Grade & Exp")]
        [SerializeField] private Text _grade_text;
        [SerializeField] private Text _exp_value_text;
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

        [HeaderAttribute("None Info")]
        [SerializeField] private GameObject _none_info;

        [HeaderAttribute("Top Tab")]
        [SerializeField] private GameObject _tab_servant;
        [SerializeField] private GameObject _tab_equipment;
        [SerializeField] private GameObject _top_material;
        [SerializeField] private Text _select_guide_text;
        [SerializeField] private Text _servant_tab_count_text;

        [HeaderAttribute("Right Frame")]
        [SerializeField] private GameObject _right_inventory_obj;
        [SerializeField] private Transform _inven_transform;
        [SerializeField] private GameObject _infinite_scroll_obj;

        /// <summary>
        /// Runtime references that start null and are not serialized.
        /// </summary>
        private InfiniteScroll _infinite_scroll = null;
        private GridItemControllerLimited _grid_item_controller_limited = null;
    }
}
