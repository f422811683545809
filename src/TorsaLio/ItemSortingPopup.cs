/*
 * Lets the player choose a sort direction and a sort key for an item list, and hands the choice
 * back through a callback. The two Open overloads pick the mode: the one taking a category uses
 * HeroInventory mode, and the other uses SmithEnchant. Each overload loads the prefab, parents it
 * under the popup canvas and calls Init, which stores the order, type, callback and mode, draws
 * the selection and pushes EscapeClose. Every click handler updates one field and redraws in the
 * current mode. OnSorting passes the popup to the callback before closing.
 */
using UnityEngine;
using System;

namespace TorsaLio
{
    public class ItemSortingPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "pop_sorting";

        /// <summary>
        /// DownOrder draws the down highlight; every other value, kDescending included, draws the
        /// up highlight.
        /// </summary>
        public enum SortingOrder
        {
            DownOrder = 0,
            UpOrder = 1,
            kDescending = 2,
        }

        /// <summary>
        /// Only the six values from Normal to GetTime have a highlight object, so kAll_Grade leaves
        /// all of them off.
        /// </summary>
        public enum SortingType
        {
            Normal = 0,
            Grade = 1,
            Level = 2,
            Type = 3,
            Magic = 4,
            GetTime = 5,
            kAll_Grade = 6,
        }

        public enum SortingMode
        {
            HeroInventory = 0,
            SmithEnchant = 1,
        }

        /// <summary>
        /// Receives the popup itself so the caller can read GetSortingOrder and GetSortingType.
        /// </summary>
        public delegate void OnClickEvent(ItemSortingPopup sorting_click);
        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }

        [Header("Order")]
        [SerializeField]
        GameObject _down_order_select;
        [SerializeField]
        GameObject _up_order_select;

        [Header("Sorting")]
        [SerializeField]
        GameObject _normal_sorting;
        [SerializeField]
        GameObject _grade_sorting;
        [SerializeField]
        GameObject _level_sorting;
        [SerializeField]
        GameObject _type_sorting;
        [SerializeField]
        GameObject _magic_sorting;
        [SerializeField]
        GameObject _gettime_sorting;

        [Header("Collider")]
        [SerializeField]
        GameObject _normal_collider;
        [SerializeField]
        GameObject _grade_collider;
        [SerializeField]
        GameObject _level_collider;
        [SerializeField]
        GameObject _type_collider;
        [SerializeField]
        GameObject _magic_collider;
        [SerializeField]
        GameObject _gettime_collider;

        [Header("Blank")]
        [SerializeField]
        GameObject _normal_blank;
        [SerializeField]
        GameObject _grade_blank;
        [SerializeField]
        GameObject _level_blank;
        [SerializeField]
        GameObject _type_blank;
        [SerializeField]
        GameObject _magic_blank;
        [SerializeField]
        GameObject _gettime_blank;

        private SortingOrder _sorting_order;
        private SortingType _sorting_type;
        /// <summary>
        /// Set only by the category overload of Open, and read by the HeroInventory redraws.
        /// </summary>
        private ExcelSheetData.Category _category;
        private SortingMode _sorting_mode;
        private OnClickEvent _click_delegate;

        public SortingOrder GetSortingOrder()
        {
            return _sorting_order;
        }

        public SortingType GetSortingType()
        {
            return _sorting_type;
        }

        public static ItemSortingPopup Open(ExcelSheetData.Category category, SortingOrder sorting_order, SortingType sorting_type, OnClickEvent click_event)
        {
            var prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var popup = prefab.GetComponent<ItemSortingPopup>();
            // Assigned before Init and the redraw, so click handlers in HeroInventory mode see the
            // category.
            popup._category = category;
            popup.Init(sorting_order, sorting_type, click_event, SortingMode.HeroInventory);
            // Init has already drawn the SmithEnchant layout; this call redraws it with the
            // category rules applied on top.
            popup.HeroInvenSorting(category, sorting_order, sorting_type);
            return popup;
        }

        /// <summary>
        /// Without a category the popup stays in SmithEnchant mode, and every key remains
        /// clickable.
        /// </summary>
        public static ItemSortingPopup Open(SortingOrder sorting_order, SortingType sorting_type, OnClickEvent click_event)
        {
            var prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var popup = prefab.GetComponent<ItemSortingPopup>();
            popup.Init(sorting_order, sorting_type, click_event, SortingMode.SmithEnchant);
            return popup;
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        void Init(SortingOrder sorting_order, SortingType sorting_type, OnClickEvent click_event, SortingMode mode)
        {
            _click_delegate = click_event;
            _sorting_order = sorting_order;
            _sorting_type = sorting_type;
            _sorting_mode = mode;

            // Draws the layout shared by both modes; in HeroInventory mode, Open adds the category
            // rules afterwards.
            SmithEnchantSorting(sorting_order, sorting_type);
            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);
        }

        /// <summary>
        /// Resets every key to unselected: highlights and blanks off, colliders on. Every redraw
        /// depends on this; without it, a previously chosen key would stay highlighted and a
        /// blanked key would stay disabled.
        /// </summary>
        void FirstSetting()
        {
            _normal_sorting.SetActive(false);
            _grade_sorting.SetActive(false);
            _level_sorting.SetActive(false);
            _type_sorting.SetActive(false);
            _magic_sorting.SetActive(false);
            _gettime_sorting.SetActive(false);

            _normal_blank.SetActive(false);
            _grade_blank.SetActive(false);
            _level_blank.SetActive(false);
            _type_blank.SetActive(false);
            _magic_blank.SetActive(false);
            _gettime_blank.SetActive(false);

            _normal_collider.SetActive(true);
            _grade_collider.SetActive(true);
            _level_collider.SetActive(true);
            _type_collider.SetActive(true);
            _magic_collider.SetActive(true);
            _gettime_collider.SetActive(true);
        }

        void SmithEnchantSorting(SortingOrder sorting_order, SortingType sorting_type)
        {
            // The order highlight is set first, then the key reset runs, then the chosen key is
            // highlighted.
            if (sorting_order == SortingOrder.DownOrder)
            {
                _down_order_select.SetActive(true);
                _up_order_select.SetActive(false);
            }
            else
            {
                _down_order_select.SetActive(false);
                _up_order_select.SetActive(true);
            }

            FirstSetting();

            // Separate ifs rather than else-if, but each compares against a different value, so at
            // most one highlight turns on.
            if (sorting_type == SortingType.Normal)
                _normal_sorting.SetActive(true);
            if (sorting_type == SortingType.Grade)
                _grade_sorting.SetActive(true);
            if (sorting_type == SortingType.Level)
                _level_sorting.SetActive(true);
            if (sorting_type == SortingType.Type)
                _type_sorting.SetActive(true);
            if (sorting_type == SortingType.Magic)
                _magic_sorting.SetActive(true);
            if (sorting_type == SortingType.GetTime)
                _gettime_sorting.SetActive(true);

        }

        /// <summary>
        /// Does the same drawing as SmithEnchantSorting, plus the category rules below, which only
        /// HeroInventory mode applies.
        /// </summary>
        void HeroInvenSorting(ExcelSheetData.Category category, SortingOrder sorting_order, SortingType sorting_type)
        {
            if (sorting_order == SortingOrder.DownOrder)
            {
                _down_order_select.SetActive(true);
                _up_order_select.SetActive(false);
            }
            else
            {
                _down_order_select.SetActive(false);
                _up_order_select.SetActive(true);
            }

            FirstSetting();

            if (sorting_type == SortingType.Normal)
                _normal_sorting.SetActive(true);
            if (sorting_type == SortingType.Grade)
                _grade_sorting.SetActive(true);
            if (sorting_type == SortingType.Level)
                _level_sorting.SetActive(true);
            if (sorting_type == SortingType.Type)
                _type_sorting.SetActive(true);
            if (sorting_type == SortingType.Magic)
                _magic_sorting.SetActive(true);
            if (sorting_type == SortingType.GetTime)
                _gettime_sorting.SetActive(true);
            // For kInvenUseitem, Level and Magic get a blank overlay and lose their collider, so
            // they cannot be clicked. If one of them is the current type, its highlight still
            // shows, because it was set above.
            if (category == ExcelSheetData.Category.kInvenUseitem)
            {
                _level_blank.SetActive(true);
                _magic_blank.SetActive(true);

                _level_collider.SetActive(false);
                _magic_collider.SetActive(false);
            }
        }

        /// <summary>
        /// Example: in HeroInventory mode with category kInvenUseitem and type Grade, this sets
        /// UpOrder and redraws with the up highlight, Grade highlighted, and Level and Magic
        /// blanked.
        /// </summary>
        public void OnClickUpOrder()
        {
            _sorting_order = SortingOrder.UpOrder;
            // Exactly one of the two redraws runs, chosen by the mode fixed in Init.
            if (_sorting_mode == SortingMode.HeroInventory)
                HeroInvenSorting(_category, _sorting_order, _sorting_type);
            if (_sorting_mode == SortingMode.SmithEnchant)
                SmithEnchantSorting(_sorting_order, _sorting_type);
        }

        public void OnClickDownOrder()
        {
            _sorting_order = SortingOrder.DownOrder;
            if (_sorting_mode == SortingMode.HeroInventory)
                HeroInvenSorting(_category, _sorting_order, _sorting_type);
            if (_sorting_mode == SortingMode.SmithEnchant)
                SmithEnchantSorting(_sorting_order, _sorting_type);
        }

        /// <summary>
        /// Type handlers only record the key and redraw; nothing is sorted until OnSorting runs the
        /// callback.
        /// </summary>
        public void OnClickSortingNormal()
        {
            _sorting_type = SortingType.Normal;
            if (_sorting_mode == SortingMode.HeroInventory)
                HeroInvenSorting(_category, _sorting_order, _sorting_type);
            if (_sorting_mode == SortingMode.SmithEnchant)
                SmithEnchantSorting(_sorting_order, _sorting_type);
        }

        public void OnClickSortingGrade()
        {
            _sorting_type = SortingType.Grade;
            if (_sorting_mode == SortingMode.HeroInventory)
                HeroInvenSorting(_category, _sorting_order, _sorting_type);
            if (_sorting_mode == SortingMode.SmithEnchant)
                SmithEnchantSorting(_sorting_order, _sorting_type);
        }

        public void OnClickSortingLevel()
        {
            _sorting_type = SortingType.Level;
            if (_sorting_mode == SortingMode.HeroInventory)
                HeroInvenSorting(_category, _sorting_order, _sorting_type);
            if (_sorting_mode == SortingMode.SmithEnchant)
                SmithEnchantSorting(_sorting_order, _sorting_type);
        }

        public void OnClickSortingType()
        {
            _sorting_type = SortingType.Type;
            if (_sorting_mode == SortingMode.HeroInventory)
                HeroInvenSorting(_category, _sorting_order, _sorting_type);
            if (_sorting_mode == SortingMode.SmithEnchant)
                SmithEnchantSorting(_sorting_order, _sorting_type);
        }

        public void OnClickSortingMagicEnchant()
        {
            _sorting_type = SortingType.Magic;
            if (_sorting_mode == SortingMode.HeroInventory)
                HeroInvenSorting(_category, _sorting_order, _sorting_type);
            if (_sorting_mode == SortingMode.SmithEnchant)
                SmithEnchantSorting(_sorting_order, _sorting_type);
        }

        public void OnClickSortingGetTime()
        {
            _sorting_type = SortingType.GetTime;
            if (_sorting_mode == SortingMode.HeroInventory)
                HeroInvenSorting(_category, _sorting_order, _sorting_type);
            if (_sorting_mode == SortingMode.SmithEnchant)
                SmithEnchantSorting(_sorting_order, _sorting_type);
        }

        public void OnSorting()
        {
            // The callback runs before OnClose, so the caller reads the chosen values while the
            // popup still exists. A null callback just closes the popup.
            if (_click_delegate != null)
                _click_delegate(this);

            OnClose();
        }

        public void OnClose()
        {
            // While the escape entry is registered, closing goes through
            // EscapeManager.instance.Run. Once EscapeClose has cleared the flag, RunClose is
            // called directly.
            if (_is_escape_close_apply)
                EscapeManager.instance.Run();
            else
                RunClose();
        }

        void RunClose()
        {
            Destroy(gameObject);
        }

        void EscapeClose()
        {
            // Cleared before destroying, so OnDestroy skips its Pop.
            _is_escape_close_apply = false;
            RunClose();
        }

        void OnDestroy()
        {
            // Pops only while the flag is set, which is the case whenever the popup is destroyed
            // by a path other than EscapeClose.
            if (_is_escape_close_apply)
                EscapeManager.instance.Pop();
        }
    }
}
