/*
 * Shows a shop package offer. There are two entry points. Open takes the product from
 * ShopPopup._buy_product and can page through a recommended list. OpenProcessLog uses a given
 * product together with its daily or level purchase state. Both paths end in SettingUI, which
 * hides the four layout roots and picks a setup by the product's sales type; daily packages are
 * further split into a 2+2 or a 1+3 layout by counting their reward entries. Both paths also
 * register EscapeClose with the EscapeManager. For recommended popups in the town scene, the
 * virtual pad is turned off on open and back on in RunClose.
 */
using TorsaLio.GameServer;
using TorsaLio.UserData;
using ExcelSheetData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class PackageProductProgress
    {
        public Product _product;                               // 상품 정보
        public DailyPackage daily_package;                     // 일일 구매 정보
        public LevelPackage level_package;                     // 레벨 구매 정보
    }

    public class ShopPackagePopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_shop_package";

        /// <summary>
        /// True while this popup's EscapeClose is on the EscapeManager stack. Closing through
        /// EscapeClose clears it, so OnDestroy only pops when the popup is destroyed another way.
        /// </summary>
        private bool _is_escape_close_apply { get; set; }
        [SerializeField] private Text _title_text = null;

        [SerializeField] private GameObject _headline_price_root = null;
        [SerializeField] private Text _package_price_text = null;
        [SerializeField] private Text _headline_price_text = null;

        [SerializeField] private GameObject _bonus_topaz = null;
        [SerializeField] private Text _bonus_topaz_text = null;
        [SerializeField] private GameObject _bonus_mileage = null;
        [SerializeField] private Text _bonus_mileage_text = null;

        [SerializeField] private GameObject[] _background = null;
        [SerializeField] private GameObject[] _buy_button = null;
        [SerializeField] private Text[] _price_text = null;

        [SerializeField] private GameObject _page_arrow_root = null;
        [SerializeField] private Spine.Unity.SkeletonAnimation _fx_animation = null;

        [Header("Normal Package")]
        [SerializeField] private GameObject _normal_package_root = null;
        [SerializeField] private Image _normal_box_icon = null;
        [SerializeField] private Text _normal_message = null;

        [SerializeField] private ScrollRect _normal_node_scrollrect = null;
        [SerializeField] private Transform _normal_node_transform = null;
        [SerializeField] private GameObject _normal_node_prefab = null;

        [Header("Daily Package 2+2")]
        [SerializeField] private GameObject _daily_package_root = null;
        [SerializeField] private Image _daily_box_icon = null;
        [SerializeField] private Text _daily_message = null;
        [SerializeField] private PackageNormalNode[] _daily_reward_item = null;
        [SerializeField] private PackageNormalNode[] _daily_reward_item_repeat = null;

        [Header("Daily Package 1+3")]
        [SerializeField] private GameObject _daily_package_root_1_3 = null;
        [SerializeField] private Image _daily_box_icon_1_3 = null;
        [SerializeField] private Text _daily_message_1_3 = null;
        [SerializeField] private PackageNormalNode[] _daily_reward_item_1_3 = null;
        [SerializeField] private PackageNormalNode[] _daily_reward_item_repeat_1_3 = null;

        [Header("Level Package")]
        [SerializeField] private GameObject _level_package_root = null;
        [SerializeField] private Text _level_message = null;
        [SerializeField] private PackageNormalNode[] _level_reward_item = null;
        [SerializeField] private PackageNormalNode[] _level_reward_item_repeat = null;

        [Header("Notice")]
        [SerializeField] private GameObject _shop_buy_notice_root = null;

        [Header("Process Log : DailyPackage 2+2")]
        [SerializeField] private GameObject _buy_daily_info_root = null;
        [SerializeField] private Text _buy_daily_info_text = null;
        [SerializeField] private GameObject _buy_daily_check_instant = null;
        [SerializeField] private GameObject _buy_daily_check_finish = null;

        [Header("Process Log : DailyPackage 1+3")]
        [SerializeField] private GameObject _buy_daily_info_root_1_3 = null;
        [SerializeField] private Text _buy_daily_info_text_1_3 = null;
        [SerializeField] private GameObject _buy_daily_check_instant_1_3 = null;
        [SerializeField] private GameObject _buy_daily_check_finish_1_3 = null;

        [Header("Process Log : LevelPackage")]
        [SerializeField] private GameObject _buy_level_check_instant = null;
        [SerializeField] private GameObject[] _buy_level_check = null;

        /// <summary>
        /// The product on display. Init copies it from ShopPopup._buy_product on each call, and
        /// InitProcessLog takes it from its argument.
        /// </summary>
        private Product _product = null;
        /// <summary>
        /// The town virtual pad's Phase callback. It is captured only for recommended popups opened
        /// in TownScene, called with false on open and with true in RunClose, and is null
        /// otherwise.
        /// </summary>
        private Action<bool> _virtual_pad_event = null;
        /// <summary>
        /// Index into _recommand_package_list; Prev and Next wrap it at both ends.
        /// </summary>
        private int _current_page = 0;
        private List<Product> _recommand_package_list = null;
        private bool _recommand_package = false;
        /// <summary>
        /// Set only by InitProcessLog. It makes HeadlineUI hide the price headline.
        /// </summary>
        private bool _is_process_log = false;

        public static void Open(bool recommand_package = false, List<Product> recommand_package_list = null, int page = 0)
        {
            GameObject go = (AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject);
            go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);

            ShopPackagePopup popup = go.GetComponent<ShopPackagePopup>();
            popup._recommand_package = recommand_package;
            popup._recommand_package_list = recommand_package_list;

            // The pad is captured only when the popup is a recommendation and the current scene is
            // TownScene; every other case leaves it null.
            if (recommand_package && SceneManager.instance.current_scene is TownScene)
            {
                popup._virtual_pad_event = (SceneManager.instance.current_scene as TownScene)._virtualPad.Phase;
            }
            else
            {
                popup._virtual_pad_event = null;
            }

            if (popup._virtual_pad_event != null)
            {
                // Turns the pad off and zeroes the shared joystick direction, so any direction set
                // before opening does not persist while the pad is disabled.
                popup._virtual_pad_event(false);

                Hub.game_world.joystick_dir = Vector2.zero;
            }

            // Init reads ShopPopup._buy_product, not the list, so the page value only sets where
            // Prev and Next start. It is not range-checked here.
            popup._current_page = page;

            // Arrows appear only with more than one recommended product, which matches the guard
            // in OnClickPrev and OnClickNext. For example, a list of 1 hides them.
            if (recommand_package && recommand_package_list != null && recommand_package_list.Count > 1)
            {
                popup._page_arrow_root.SetActive(true);
            }
            else
            {
                popup._page_arrow_root.SetActive(false);
            }

            // The UI is built before the escape handler is pushed. Open pushes the handler exactly
            // once, while Init can run again from the page buttons without pushing another.
            popup.Init();
            popup.SetEscapeEvent();
        }

        /// <summary>
        /// A progress-view entry point. It captures no virtual pad, and because _recommand_package
        /// stays false, OnDestroy does not unload the icon bundle. Escape registration happens
        /// inside InitProcessLog.
        /// </summary>
        public static void OpenProcessLog(Product product, DailyPackage daily_package, LevelPackage level_package)
        {
            GameObject go = (AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject);
            go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);

            ShopPackagePopup popup = go.GetComponent<ShopPackagePopup>();

            popup._page_arrow_root.SetActive(false);
            popup.InitProcessLog(product, daily_package, level_package);
        }

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
        }

        private void Init()
        {
            _product = ShopPopup._buy_product;

            // The refund notice is shown only when all of these hold: the country code is "KR",
            // the language is Korean, the currency is one of the three cash-type values, and a Hub
            // flag is unset. Any other combination hides it.
            if (Hub.instance.GetCountryCode().Equals("KR") && LanguageManager.instance.GetCurrentLanguage() == LanguageType.kKor)
            {
                if (_product.currency_type == (int)ExcelSheetData.CurrencyType.kCashDiaABC ||
                    _product.currency_type == (int)ExcelSheetData.CurrencyType.kCash ||
                    _product.currency_type == (int)ExcelSheetData.CurrencyType.kDiaABC)
                {
                    if (Hub.instance.IsReview == true)
                    {
                        _shop_buy_notice_root.SetActive(false);
                    }
                    else
                    {
                        _shop_buy_notice_root.SetActive(true);
                    }
                }
                else
                {
                    _shop_buy_notice_root.SetActive(false);
                }
            }
            else
            {
                _shop_buy_notice_root.SetActive(false);
            }

            // Init runs again on every page change, so the notice and layout are recomputed for
            // each product.
            SettingUI();
        }

        private void InitProcessLog(Product product, DailyPackage daily_package, LevelPackage level_package)
        {
            _product = product;
            _is_process_log = true;

            // The progress view never shows the purchase notice.
            _shop_buy_notice_root.SetActive(false);

            SettingUI(daily_package, level_package);
            SetEscapeEvent();
        }

        private void SetEscapeEvent()
        {
            _is_escape_close_apply = true;
            EscapeManager.instance.Push(EscapeClose);
        }

        /// <summary>
        /// All four roots are hidden first, so a layout left from the previous page does not stay
        /// visible when Init runs again. A sales type outside the three cases leaves everything
        /// hidden. The defaults of null are what the Init path passes.
        /// </summary>
        private void SettingUI(DailyPackage daily_package = null, LevelPackage level_package = null)
        {
            _normal_package_root.SetActive(false);
            _daily_package_root.SetActive(false);
            _daily_package_root_1_3.SetActive(false);
            _level_package_root.SetActive(false);

            ExcelSheetData.SalesType sales_type = (ExcelSheetData.SalesType)_product.sales_type;

            switch (sales_type)
            {
                case ExcelSheetData.SalesType.kPackage:
                    SettingUIPackage();
                    break;

                case ExcelSheetData.SalesType.kDailyPackage:
                    SettingUIDailyPackage(daily_package);
                    break;

                case ExcelSheetData.SalesType.kLevelPackage:
                    SettingUILevelPackage(level_package);
                    break;
            }
        }

        /// <summary>
        /// Activates only the object at index and hides all others; an index outside the array
        /// hides every background.
        /// </summary>
        private void SetBackground(int index)
        {
            for (int i = 0; i < _background.Length; ++i)
            {
                if (index == i)
                {
                    _background[i].SetActive(true);
                }
                else
                {
                    _background[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Same selection rule as SetBackground, applied to the buy buttons.
        /// </summary>
        private void SetBuyButton(int index)
        {
            for (int i = 0; i < _buy_button.Length; ++i)
            {
                if (index == i)
                {
                    _buy_button[i].SetActive(true);
                }
                else
                {
                    _buy_button[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Both prices must be positive. For example, (0, 9.99) returns false and hides the
        /// headline.
        /// </summary>
        private bool IsActiveHeadPrice(float price_kor, float price_global)
        {
            if (price_kor <= 0 || price_global <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only Google and Apple markets produce text; any other market returns "". On Google in
        /// KR, the Korean price is truncated to int and formatted with group separators, so 33000.5
        /// becomes "KRW 33,000" (the separator follows the current culture). Outside KR, the global
        /// price is printed as is, for example "USD 9.99".
        /// </summary>
        private string GetPriceText(float price_kor, float price_global)
        {
            string price_text = "";

            if (Hub.target_market == Hub.MarketType.kGoogle)
            {
                if (Hub.instance.GetCountryCode().Equals("KR") == true)
                {
                    price_text = string.Format("KRW {0:n0}", (int)price_kor);
                }
                else
                {
                    price_text = string.Format("USD {0}", price_global);
                }
            }
            else if (Hub.target_market == Hub.MarketType.kApple)
            {
                if (Hub.instance.GetCountryCode().Equals("KR") == true)
                {
                    price_text = string.Format("USD {0}", price_kor);
                }
                else
                {
                    price_text = string.Format("USD {0}", price_global);
                }
            }

            return price_text;
        }

        private void SetBaseUI(int index)
        {

        }

        private void HeadlineUI(float price_kor, float price_global)
        {
            // The progress view never shows a price headline.
            if (_is_process_log == true)
            {
                _headline_price_root.SetActive(false);
                return;
            }

            if (IsActiveHeadPrice(price_kor, price_global) == true)
            {
                _package_price_text.text = GetPriceText(price_kor, price_global);
                _headline_price_root.SetActive(true);
            }
            else
            {
                _headline_price_root.SetActive(false);
            }
        }

        private void SettingUIPackage()
        {
        }

        private void SettingUIDailyPackage(DailyPackage daily_package)
        {
            // Counts of reward slots that are not kNone in the normal and daily reward columns of
            // the product's sheet row.
            int normal_reward_type = 0;
            int daily_reward_type = 0;

            store_package_dailyData excel_data = Hub.data_mgr.GetStorePackageDailyData(_product.product_id);

            for (int i = 0; i < excel_data.DailyRewardType.Length; ++i)
            {
                if ((RewardType)excel_data.DailyRewardType[i] != RewardType.kNone)
                {
                    ++daily_reward_type;
                }
            }

            for (int i = 0; i < excel_data.RewardType.Length; ++i)
            {
                if ((RewardType)excel_data.RewardType[i] != RewardType.kNone)
                {
                    ++normal_reward_type;
                }
            }

            // For example, RewardType [A, B, None] with DailyRewardType [C, D, None] gives 2 and
            // 2, which selects the 2+2 layout. A count of 1 normal and 3 daily selects 1+3. Any
            // other combination shows no daily layout, since SettingUI already hid every root.
            if (normal_reward_type == 2 && daily_reward_type == 2)
            {
                SettingUIDailyPackage_2_2(daily_package);
            }
            else if (normal_reward_type == 1 && daily_reward_type == 3)
            {
                SettingUIDailyPackage_1_3(daily_package);
            }
        }

        private void SettingUIDailyPackage_2_2(DailyPackage daily_package)
        {
        }

        private void SettingUIDailyPackage_1_3(DailyPackage daily_package)
        {
        }

        private void SettingUILevelPackage(LevelPackage level_package)
        {
        }

        #region ButtonEvent
        public void OnClickBuy()
        {
        }

        public void OnClickNotice()
        {
            // Title and body of the refund guide come from help-text keys and are shown through
            // the error notice popup.
            string title = Hub.data_mgr.GetTextHelp("kGuideRefund01");
            string message = Hub.data_mgr.GetTextHelp("kGuideRefund02");

            NoticePopup.OpenError(title, message, null);
        }

        public void OnClickPrev()
        {
            // Same condition that shows the arrows, so a stray click on a single-product list does
            // nothing.
            if (_recommand_package == false ||
                _recommand_package_list == null ||
                _recommand_package_list.Count <= 1)
            {
                return;
            }

            _current_page--;

            // Wraps backwards: on page 0 of 3, Prev moves to page 2.
            if (_current_page < 0)
            {
                _current_page = _recommand_package_list.Count - 1;
            }

            // Writes the shared static, because Init reads the product from there. The new value
            // stays in ShopPopup._buy_product after this popup closes.
            ShopPopup._buy_product = _recommand_package_list[_current_page];

            Init();
            ReplayFX();
        }

        public void OnClickNext()
        {
            if (_recommand_package == false ||
                _recommand_package_list == null ||
                _recommand_package_list.Count <= 1)
            {
                return;
            }

            _current_page++;

            // Wraps forwards: on page 2 of 3, Next moves to page 0.
            if (_current_page > (_recommand_package_list.Count - 1))
            {
                _current_page = 0;
            }

            ShopPopup._buy_product = _recommand_package_list[_current_page];

            Init();
            ReplayFX();
        }

        public void ReplayFX()
        {
            // Plays "ef_package" once on track 0. Calling it again restarts the effect for the
            // newly shown product.
            _fx_animation.state.SetAnimation(0, "ef_package", false);
        }

        public void OnClickClose()
        {
            if (_is_escape_close_apply == true)
            {
                // Delegate inequality compares both the method and the target instance, so this
                // checks whether the top entry is this popup's own EscapeClose.
                Action action = EscapeManager.instance.Pop();
                if (action != new Action(EscapeClose))
                {
                    // The top belongs to something else. The code runs the entry beneath it, which
                    // it takes to be this popup's, and then pushes the top entry back so that
                    // entry stays registered.
                    EscapeManager.instance.Pop()();
                    EscapeManager.instance.Push(action);
                }
                else
                {
                    // Runs EscapeClose, which clears the flag and destroys the popup.
                    action();
                }
            }
            else
            {
                RunClose();
            }
        }

        private void RunClose()
        {
            // Gives the virtual pad back to the town scene if Open had turned it off.
            if (_virtual_pad_event != null)
            {
                _virtual_pad_event(true);
            }

            GameObject.Destroy(this.gameObject);
        }

        private void EscapeClose()
        {
            // The flag is cleared before destruction so OnDestroy does not Pop a second entry.
            _is_escape_close_apply = false;
            RunClose();
        }

        private void OnDestroy()
        {
            // Only recommended popups unload the "icon_store" bundle when destroyed.
            if (_recommand_package == true)
            {
                AssetBundles.PatchManager.instance.UnLoadAssetBundles(new string[] { "icon_store" }, true);
            }

            // The flag is still set only when the popup is destroyed without EscapeClose, so this
            // pop removes its leftover handler.
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Pop();
            }
        }
        #endregion
    }
}
