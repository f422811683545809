/*
 * Lets the player pick how many units of a gold-priced material to buy with a slider, then sends
 * the purchase. Open loads and parents the popup and then calls Init. Init builds the item icon
 * and text, bounds the slider by how many units the current gold can pay for, and registers
 * EscapeClose on the EscapeManager stack. Slider changes refresh the count and total through
 * UpdateUI. OnClickOk either reports insufficient gold or calls BuyNormalProduct, and closes in
 * both cases. The close and destroy paths keep the escape stack in step with the popup's lifetime.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.UserData;

namespace TorsaLio
{
    public class StoreBuyMaterialPopup : MonoBehaviour
    {
        // bundle, resource
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_store_buy_material";

        // 아이템 Transform
        [SerializeField]
        private Transform _icon_transform;
        // 아이템 정보 텍스트
        [SerializeField]
        private Text _item_info_text;
        // 개수
        [SerializeField]
        private Text _slider_count_text;
        // 슬라이더 가격
        [SerializeField]
        private Text _slider_cost_text;
        // 슬라이더
        [Header("Slider")]
        [SerializeField]
        public Slider _slider;

        /// <summary>
        /// Set by Init before any UI handler runs; UpdateUI and OnClickOk read its price and ids.
        /// </summary>
        private Product _product;

        #region Escape
        /// <summary>
        /// True while EscapeClose is registered on the EscapeManager stack. EscapeClose clears it
        /// so that OnDestroy does not pop again.
        /// </summary>
        private bool _is_escape_close_apply { get; set; }
        private EscapeManager _escape_manager { get; set; }
        #endregion

        public static void Open(Product product)
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
            StoreBuyMaterialPopup as_popup = obj.GetComponent<StoreBuyMaterialPopup>();

            Hub.game_world.OnRuntimeLoadedInScene(as_popup.gameObject);

            as_popup.Init(product);
        }

        void Init(Product product)
        {
            _product = product;

            // 아이콘
            ExcelSheetData.itemData data = Hub.data_mgr.GetItemData(_product.reward_item_id);
            // A temporary item carrying only the data id, used to draw the icon and to count items
            // with the same id.
            ConsumableItem item = new ConsumableItem();
            item.data_id = data.ID;
            ItemIcon.Create(_icon_transform, item, null, false, false, false);

            // 텍스트
            string count_text = string.Format("{0} : {1:n0}", Hub.GetLang(ExcelSheetData.GlobalText.kNewText15), item.GetSameIdCount());
            _item_info_text.text = string.Format("{0}" + "\n" +
                                "<color=#FFF300>" + "{1}" + "</color>",
                                data.Name, count_text);

            // 슬라이더
            uint goldPerCount = (uint)_product.game_money;
            uint gold = Hub.user.gold;
            int maxAmount = 0;

            if (goldPerCount == 0)
            {
                Debug.LogError("_product.game_money is zero : " + _product.product_id.ToString());
            }
            else
            {
                // Integer division floors: 1050 gold at 100 per unit gives 10.
                maxAmount = (int)(gold / goldPerCount);
            }

            // When not even one unit is affordable, or the price is zero, the slider is pinned to
            // 0. OnClickOk treats a 0 value as not enough gold.
            if (maxAmount <= 0)
            {
                _slider.minValue = 0;
                _slider.maxValue = 0;
                _slider.value = 0;
            }
            else
            {
                _slider.minValue = 1;
                _slider.maxValue = maxAmount;
                _slider.value = 1;
            }

            UpdateUI();

            _is_escape_close_apply = true;
            EscapeManager.instance.Push(EscapeClose);
        }

        public void UpdateUI()
        {
            // 수량
            int value = (int)_slider.value;
            _slider_count_text.text = value.ToString("n0");

            // 가격
            int unit_cost = _product.game_money;
            // The total is unit price times count, e.g. 100 times 3 shows 300; the n0 format adds
            // group separators.
            _slider_cost_text.text = (unit_cost * value).ToString("n0");
        }

        // 슬라이더 값 변경
        public void OnValueChangedSlider()
        {
            UpdateUI();
        }

        // -
        public void OnClickMinus()
        {
            // Slider clamps its value to min and max, so this stops at 1 whenever buying is
            // possible.
            _slider.value--;
        }

        // +
        public void OnClickPlus()
        {
            _slider.value++;
        }

        // 최대
        public void OnClickMax()
        {
            _slider.value = _slider.maxValue;
        }

        // 확인
        public void OnClickOk()
        {
            if (_slider.value <= 0)// 슬라이더가 0일때, 상점을 닫아준다
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kNotEnoughGold));
            }
            else
            {
                // Passes the chosen count; the popup closes right after, whatever the outcome.
                Hub.game_proxy.BuyNormalProduct(_product.product_id, _product.currency_type, _product.game_money, _product.reward_item_id, (int)_slider.value);
            }

            OnClickClose();
        }

        // 닫기
        public void OnClickClose()
        {
            if (_is_escape_close_apply)
            {
                // The top entry is expected to be this popup's EscapeClose. Delegates built from
                // the same method on the same instance compare equal.
                System.Action last_esc = EscapeManager.instance.Pop();
                if (last_esc != EscapeClose)
                {
                    // If another entry sits above this popup's, the entry beneath it is invoked
                    // instead. The top entry is then pushed back, so the newer registration
                    // survives.
                    EscapeManager.instance.Pop()();
                    EscapeManager.instance.Push(last_esc);
                }
                else
                {
                    last_esc();
                }
            }
            else
            {
                RunClose();
            }
        }

        void RunClose()
        {
            Destroy(gameObject);
        }

        void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        void OnDestroy()
        {
            if (_is_escape_close_apply)
            {
                // Reached when the popup is destroyed without going through EscapeClose, so its
                // stack entry is removed here.
                EscapeManager.instance.Pop();
            }
        }
    }
}
