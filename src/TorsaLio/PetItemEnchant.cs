/*
 * Holds the state of a pet-item enchant screen. It pairs UI objects assigned in the Unity
 * inspector, grouped by screen region (the under frame, the top tabs, the left main, info, set and
 * item-info boxes, and the right inventory), with runtime state. That state covers the selected
 * category, the sort settings, the icons in the list and the chosen servant and equipment icons.
 * The class declares fields only, with no methods.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class PetItemEnchant : MonoBehaviour
    {
        /// <summary>
        /// There are ten values: five filters (all grades, then rare, epic, legend and the one
        /// spelled kAcient), each with a descending (Des) and an ascending (Asc) variant.
        /// </summary>
        private enum SortType
        {
            kAllDes,
            kAllAsc,
            kRareDes,
            kRareAsc,
            kEpicDes,
            kEpicAsc,
            kLegendDes,
            kLegendAsc,
            kAcientDes,
            kAcientAsc,
        }

        /// <summary>
        /// Private auto-property with no initializer, so it starts false.
        /// </summary>
        private bool _is_escape_close_apply { get; set; }

        /// <summary>
        /// The screen opens on the kInvenPet category.
        /// </summary>
        private ExcelSheetData.Category _selected_category = ExcelSheetData.Category.kInvenPet;

        /// <summary>
        /// Both lists start empty and are owned by this component.
        /// </summary>
        private List<ItemIcon> _item_icons = new List<ItemIcon>();
        private List<UserData.ItemBase> _item_bases =
            new List<UserData.ItemBase>();

        /// <summary>
        /// Fixed three-slot arrays whose entries start null. Indexes 0 to 2 are the only valid
        /// ones.
        /// </summary>
        private ItemIcon[] _servant_select_item_enchanted_icon = new ItemIcon[3];
        private ItemIcon[] _servant_set_item_enchanted_icon = new ItemIcon[3];

        [SerializeField] private GameObject _menu_button;
        [SerializeField] private GameObject _under_frame;

        /// <summary>
        /// The under-frame references below are plain inspector slots. Any left unassigned stays
        /// null.
        /// </summary>
        [HeaderAttribute("Under Frame")]
        [SerializeField] private GameObject _under_cost_frame;
        [SerializeField] private GameObject _upgrade_button;
        [SerializeField] private GameObject _upgrade_lock;
        [SerializeField] private GameObject _before_button;
        [SerializeField] private Text _upgrade_button_text;           
        [SerializeField] private Text _sort_text;

        [HeaderAttribute("Top Tab")]
        [SerializeField] private GameObject _tab_servant;
        [SerializeField] private GameObject _tab_equipment;
        [SerializeField] private GameObject _top_material;
        /// <summary>
        /// These three arrays are sized in the inspector, not in code, so their lengths depend on
        /// the prefab.
        /// </summary>
        [SerializeField] private GameObject[] _tab_objs;
        [SerializeField] private GameObject[] _tab_lock_objs;
        [SerializeField] private GameObject[] _tab_collider_lock_objs;

        [HeaderAttribute("Left Frame : Main")]
        [SerializeField] private Transform _main_servant_icon_transform;
        /// <summary>
        /// Inspector-sized like the lock and plus arrays beneath it. Nothing in code forces their
        /// lengths to equal the three enchant icon slots.
        /// </summary>
        [SerializeField] private Transform[] _main_enchant_icon_transform;
        [SerializeField] private GameObject[] _main_enchant_icon_lock;
        [SerializeField] private GameObject[] _main_enchant_icon_plus;

        [HeaderAttribute("Left Frame : Info Box")]
        [SerializeField] private GameObject _info_box_root;
        [SerializeField] private Text[] _info_box_text;

        [HeaderAttribute("Left Frame : Set Box")]
        [SerializeField] private GameObject _set_servant_root;
        [SerializeField] private Transform _set_servant_icon_transform;
        [SerializeField] private Transform[] _set_enchant_icon_transform;
        [SerializeField] private GameObject[] _set_enchant_icon_lock;
        [SerializeField] private Text _set_servant_name_text;

        [HeaderAttribute("Left Frame : Item Info Box")]
        [SerializeField] private GameObject _item_info_root;
        [SerializeField] private Transform _item_info_icon_transform;
        [SerializeField] private Text _item_info_name;
        [SerializeField] private Text _item_info_discription;

        [HeaderAttribute("Right Frame")]
        [SerializeField] private GameObject _right_inventory_obj;
        [SerializeField] private Transform _inven_transform;
        [SerializeField] private GameObject _infinite_scroll_obj;

        /// <summary>
        /// Runtime references that start null. They are not serialized, so the inspector cannot
        /// supply them.
        /// </summary>
        private InfiniteScroll _infinite_scroll = null;
        private GridItemControllerLimited _grid_item_controller_limited = null;

        // ==============================================
        // 정렬
        // ==============================================
        private SortType _sort_type = SortType.kAllDes;
        /// <summary>
        /// The grade filter starts at kNone, alongside the default kAllDes sort type.
        /// </summary>
        private ExcelSheetData.ItemGradeType _sort_grade = ExcelSheetData.ItemGradeType.kNone;

        // ==============================================
        // 기타
        // ==============================================
        private bool _servant_select_complete = false;

        /// <summary>
        /// The selections come in pairs: an original icon and a separate working icon. All of them
        /// start null until a selection is made.
        /// </summary>
        private ItemIcon _servant_select_item_original_icon = null;
        private ItemIcon _servant_select_item_icon = null;
        private ItemIcon _servant_set_item_icon = null;

        private ItemIcon _material_select_equipment_item_original_icon = null;
        private ItemIcon _material_select_equipment_item_icon = null;

        private UserData.Hero _hero = null;

        /// <summary>
        /// The sorting defaults are descending order over all grades, matching the kAllDes default
        /// above.
        /// </summary>
        private ItemSortingPopup.SortingOrder _sorting_order = ItemSortingPopup.SortingOrder.kDescending;
        private ItemSortingPopup.SortingType _sorting_type = ItemSortingPopup.SortingType.kAll_Grade;
    }
}
