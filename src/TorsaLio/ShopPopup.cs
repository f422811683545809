/*
 * Shows the cash store as a popup. Open instantiates it, turns off the town virtual pad and
 * registers an escape handler; Start attaches it as a server stub and requests the store;
 * ProcessReceivedMessage fills the product list from the reply and handles purchase results. Tabs,
 * icons and the selection are rebuilt from that list. Buying either hands the product to
 * ShopPackagePopup through the static _buy_product or sends a normal purchase after a money check
 * and confirmation. Closing restores the pad, runs the close callback and destroys the popup, and
 * OnDestroy detaches the stub.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 상점 팝업: 탭별 상품 목록. 게임 재화 상품은 바로 사고, 현금/패키지 상품은 ShopPackagePopup 이 산다.
    public class ShopPopup : MonoBehaviour, GameServer.Stub
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_shop";

        // 열려있는 상점 (열려 있으면 상점이 상점 응답을 받는다)
        public static ShopPopup _shop = null;
        // 구매중인 상품
        public static Product _buy_product = null;

        /// <summary>
        /// Indexed by tab value: entry i is shown only when _tab equals i.
        /// </summary>
        [SerializeField] private GameObject[] _tab_active;
        [SerializeField] private Transform _product_transform;
        [SerializeField] private Text _product_name_text;
        [SerializeField] private Text _product_price_text;
        [SerializeField] private GameObject _buy_button;

        private int _tab;
        private Action _close_event;
        private List<Product> _product_list = new List<Product>();
        /// <summary>
        /// Kept in the same order as GetTabProductList for the current tab; OnClickProduct and
        /// SelectProduct rely on that index match.
        /// </summary>
        private List<ItemIcon> _product_icons = new List<ItemIcon>();
        private Product _select_product;
        private System.Action<bool> _virtual_pad_event;

        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }

        public static void Open(int tab, Action close_event)
        {
            GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            ShopPopup popup = go.GetComponent<ShopPopup>();
            popup._tab = tab;
            popup._close_event = close_event;
            // Only the most recently opened popup is kept here; OnDestroy clears it only if it
            // still points to this one.
            _shop = popup;

            if (SceneManager.instance.current_scene is TownScene)
                popup._virtual_pad_event = (SceneManager.instance.current_scene as TownScene)._virtualPad.Phase;
            // The pad is turned off only in the town scene; elsewhere the delegate stays null and
            // the call does nothing.
            popup._virtual_pad_event?.Invoke(false);

            popup._is_escape_close_apply = true;
            popup._escape_manager = EscapeManager.instance;
            // While the flag is set, OnDestroy pops the escape handler. EscapeClose clears it
            // first, so OnDestroy then leaves the escape stack alone.
            popup._escape_manager.Push(popup.EscapeClose);
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            // The stub is attached before the store request so the reply reaches
            // ProcessReceivedMessage.
            Hub.game_proxy.AttachStub(this);
            Hub.game_proxy.EnterCashStore();
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
            if (_shop == this)
                _shop = null;
            if (_is_escape_close_apply)
                EscapeManager.instance.Pop();
        }

        // 탭에 나오는 상품 (정렬 순서대로)
        public static List<Product> GetTabProductList(List<Product> product_list, int tab)
        {
            List<Product> list = new List<Product>();
            for (int i = 0; i < product_list.Count; i++)
            {
                if (product_list[i].tap_menu == tab && product_list[i].is_release && product_list[i].disabled == false)
                    list.Add(product_list[i]);
            }
            // Sorts by order_idx, then by second_order_idx: (1,2), (1,1), (0,5) come out as (0,5),
            // (1,1), (1,2).
            list.Sort((a, b) => a.order_idx != b.order_idx ? a.order_idx.CompareTo(b.order_idx) : a.second_order_idx.CompareTo(b.second_order_idx));
            return list;
        }

        // 게임 재화로 살 수 있는 상품인가 (현금 상품은 결제를 거친다)
        public static bool IsGameMoneyProduct(Product product)
        {
            // Any other currency type returns false, and the product is bought through
            // ShopPackagePopup.
            switch ((ExcelSheetData.CurrencyType)product.currency_type)
            {
                case ExcelSheetData.CurrencyType.kRuby:
                case ExcelSheetData.CurrencyType.kGold:
                case ExcelSheetData.CurrencyType.kMileage:
                case ExcelSheetData.CurrencyType.kTopaz:
                case ExcelSheetData.CurrencyType.kPstone:
                case ExcelSheetData.CurrencyType.kTrophy:
                case ExcelSheetData.CurrencyType.kDimensionStone:
                    return true;
            }
            return false;
        }

        // 가진 재화
        public static long GetHaveMoney(ExcelSheetData.CurrencyType currency_type)
        {
            switch (currency_type)
            {
                case ExcelSheetData.CurrencyType.kRuby: return Hub.user.ruby;
                case ExcelSheetData.CurrencyType.kGold: return Hub.user.gold;
                case ExcelSheetData.CurrencyType.kMileage: return Hub.user.mileage;
                case ExcelSheetData.CurrencyType.kTopaz: return Hub.user.topaz;
                case ExcelSheetData.CurrencyType.kPstone: return Hub.user.pstone;
                // Trophies and dimension stones belong to the selected hero, the other currencies
                // to the user, and unknown types count as zero.
                case ExcelSheetData.CurrencyType.kTrophy: return Hub.user._selected_hero.trophy;
                case ExcelSheetData.CurrencyType.kDimensionStone: return Hub.user._selected_hero.dimension_stone;
            }
            return 0;
        }

        public static ExcelSheetData.GlobalText GetNotEnoughText(ExcelSheetData.CurrencyType currency_type)
        {
            switch (currency_type)
            {
                case ExcelSheetData.CurrencyType.kRuby: return ExcelSheetData.GlobalText.kNotEnoughRuby;
                case ExcelSheetData.CurrencyType.kMileage: return ExcelSheetData.GlobalText.kNotEnoughMileage;
                case ExcelSheetData.CurrencyType.kTopaz: return ExcelSheetData.GlobalText.kNotEnoughTopaz;
                case ExcelSheetData.CurrencyType.kTrophy: return ExcelSheetData.GlobalText.kNotEnoughTrophy;
                case ExcelSheetData.CurrencyType.kDimensionStone: return ExcelSheetData.GlobalText.kNotEnoughDemensionstone;
                case ExcelSheetData.CurrencyType.kPstone: return ExcelSheetData.GlobalText.kShortPstoneGotoShop;
                // Gold, and any currency without its own text, gets the gold shortage text.
                default: return ExcelSheetData.GlobalText.kNotEnoughGold;
            }
        }

        public void OnClickTab(int tab)
        {
            _tab = tab;
            RefreshProductList();
        }

        void RefreshProductList()
        {
            if (_tab == (int)ExcelSheetData.ShopTabType.kNone)
                _tab = (int)ExcelSheetData.ShopTabType.kRuby; // 탭 없이 열면 (마을) 첫 탭
            for (int i = 0; i < _tab_active.Length; i++)
                _tab_active[i].SetActive(i == _tab);

            // Old icons are destroyed before rebuilding so the icon list matches the new tab. An
            // empty tab leaves no selection and hides the buy button.
            for (int i = 0; i < _product_icons.Count; i++)
                Destroy(_product_icons[i].gameObject);
            _product_icons.Clear();

            List<Product> tab_list = GetTabProductList(_product_list, _tab);
            for (int i = 0; i < tab_list.Count; i++)
            {
                ItemIcon icon = ItemIcon.Create(_product_transform, tab_list[i].reward_item_id, OnClickProduct, false, false, false);
                icon.SetCount(tab_list[i].reward_num);
                icon.SetActiveNewThumbnail(false);
                _product_icons.Add(icon);
            }

            SelectProduct(tab_list.Count > 0 ? tab_list[0] : null);
        }

        void OnClickProduct(ItemIcon item_icon)
        {
            List<Product> tab_list = GetTabProductList(_product_list, _tab);
            // The product is found by the clicked icon's position in the freshly filtered tab
            // list.
            int index = _product_icons.IndexOf(item_icon);
            if (index >= 0 && index < tab_list.Count)
                SelectProduct(tab_list[index]);
        }

        void SelectProduct(Product product)
        {
            _select_product = product;
            _buy_button.SetActive(product != null);
            for (int i = 0; i < _product_icons.Count; i++)
                _product_icons[i].SelectMark(product != null && GetTabProductList(_product_list, _tab).IndexOf(product) == i);

            if (product == null)
            {
                _product_name_text.text = "";
                _product_price_text.text = "";
                return;
            }

            // Shows the name and count with group separators, for example reward_num 1200 as
            // x1,200 under an English culture.
            _product_name_text.text = string.Format("{0} x{1:n0}", Hub.data_mgr.GetItemData(product.reward_item_id).Name, product.reward_num);
            // Cash products show no price here.
            _product_price_text.text = IsGameMoneyProduct(product) ? product.game_money.ToString("n0") : "";
        }

        public void OnClickBuy()
        {
            if (_select_product == null)
                return;

            // The static field carries the product to ShopPackagePopup and to RunBuy.
            _buy_product = _select_product;

            ExcelSheetData.SalesType sales_type = (ExcelSheetData.SalesType)_buy_product.sales_type;
            // Products not bought with game money, and the three package sales types, go to
            // ShopPackagePopup without the money check.
            if (IsGameMoneyProduct(_buy_product) == false || sales_type == ExcelSheetData.SalesType.kPackage
                || sales_type == ExcelSheetData.SalesType.kDailyPackage || sales_type == ExcelSheetData.SalesType.kLevelPackage)
            {
                ShopPackagePopup.Open();
                return;
            }

            ExcelSheetData.CurrencyType currency_type = (ExcelSheetData.CurrencyType)_buy_product.currency_type;
            // Buying one unit needs at least game_money of that currency: with 900 gold and a
            // price of 1,000, the shortage toast opens and nothing is sent.
            if (GetHaveMoney(currency_type) < _buy_product.game_money)
            {
                ToastPopup.Open(Hub.GetLang(GetNotEnoughText(currency_type)));
                return;
            }

            GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kBuyCheckMsg), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
                Hub.GetLang(ExcelSheetData.GlobalText.kCancel), RunBuy);
        }

        void RunBuy()
        {
            // Always buys a count of 1 at the listed price; the result arrives as
            // kBuyNormalProduct in ProcessReceivedMessage.
            Hub.game_proxy.BuyNormalProduct(_buy_product.product_id, _buy_product.currency_type, _buy_product.game_money,
                _buy_product.reward_item_id, 1);
        }

        public void OnClickClose()
        {
            // While the escape handler is registered, closing goes through the escape manager
            // instead of calling RunClose directly.
            if (_is_escape_close_apply)
                EscapeManager.instance.Run();
            else
                RunClose();
        }

        void RunClose()
        {
            _virtual_pad_event?.Invoke(true);
            if (_close_event != null)
                _close_event();
            Destroy(gameObject);
        }

        void EscapeClose()
        {
            // Clearing the flag first keeps OnDestroy from popping the escape stack.
            _is_escape_close_apply = false;
            RunClose();
        }

        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            // Returns false for every other reply, marking it unhandled here.
            if (msg.rmi_id != RmiID.kEnterCashStore && msg.rmi_id != RmiID.kBuyNormalProduct)
                return false;

            if (msg.error_code != Error.kSuccess)
            {
                // An error on either request is shown and reported as handled, without changing
                // the list or the user data.
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                return true;
            }

            if (msg.rmi_id == RmiID.kEnterCashStore)
            {
                ProductManager.instance.InitProductList(msg.cmd_result.product_list, msg.cmd_result.product_buy_count_list, null);
                // A null product list becomes empty, so the tab shows nothing.
                _product_list = msg.cmd_result.product_list ?? new List<Product>();
                RefreshProductList();
            }
            else
            {
                Hub.user.SetUserInfo(msg.cmd_result.user, true);
                Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kBuySuccess));
                // Reselecting the same product refreshes its texts and marks after the user data
                // update.
                SelectProduct(_select_product);
            }
            return true;
        }
    }
}
