/*
 * Opens the cash store from a button and handles the related server replies. A click sends
 * EnterCashStore unless a bundle load is in progress. The reply, handled in
 * ProcessReceivedMessage, seeds ProductManager and starts loading the store icon bundle;
 * OnLoadAssetBundleAllComplete then calls OpenPackagePopup and clears the loading flag. A
 * successful charge in ActionChargeResult sends ReceiveCashProduct, whose reply refreshes the
 * user, hero, inventory, buffs and buy counts. The component is attached as a stub to the game
 * proxy from Start until OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TorsaLio;
using System;
using TorsaLio.GameServer;

namespace TorsaLio
{
    public class RecommendPackage : MonoBehaviour, GameServer.Stub
    {
        private string _order_id;
        /// <summary>
        /// Static, so one load blocks clicks on every instance. It is set in LoadBundleStore and
        /// cleared once the bundle load completes.
        /// </summary>
        public static bool _is_bundle_loading = false;
        
        List<Product> _recommand_package_list = new List<Product>();

        void Start()
        {
            Hub.game_proxy.AttachStub(this);
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        public void OnClickRecommendPackage()
        {
            if (_is_bundle_loading)
                return;
            
            Hub.game_proxy.EnterCashStore();
        }

        void LoadBundleStore()
        {
            _is_bundle_loading = true;
            AssetBundles.PatchManager.instance.StartLoadAssetBundles(gameObject, new string[] { "icon_store" }, null, false);
        }

        /// <summary>
        /// OpenPackagePopup runs before the flag is cleared.
        /// </summary>
        void OnLoadAssetBundleAllComplete(int download_count)
        {
            OpenPackagePopup();
            _is_bundle_loading = false;
        }

        void OpenPackagePopup()
        {

        }

        /// <summary>
        /// Searches ProductManager's buy counts linearly by product_id and returns the first match,
        /// or 0 for a product with no entry.
        /// </summary>
        int GetBuyCount(Product product)
        {
            int buy_count = 0;
            List<ProductBuyCount> product_buy_count_list = ProductManager.instance.GetProductBuyCountList();
            for (int i = 0; i < product_buy_count_list.Count; i++)
            {
                if (product_buy_count_list[i].product_id == product.product_id)
                {
                    buy_count = product_buy_count_list[i].buy_count;
                    break;
                }
            }
            return buy_count;
        }

        // 정상적으로 결제가 끝난 경우 : isSuccess가 false라도 여기로 들어온다. 게임 결제를 완료시켜야 하는 경우(true), 그렇지 않은 경우(false) 구별해낸다.
        void ActionChargeResult(CalraroPlugin.ChargeResultInfo info)
        {
            // On success, the purchase is completed on the game server with the stored _order_id.
            if (info.isSuccess)
            {
                Hub.game_proxy.ReceiveCashProduct(_order_id, false);
            }
            else
            {
                // 'error' 널 또는 문자열이 비어있으면 기본 메세지 박스 호출
                if (String.IsNullOrEmpty(info.error))
                {
                    // Without error text, the title carries the numeric code and the body is
                    // info.message; for example, code 5 gives the error title followed by "(5)".
                    // Otherwise info.error itself becomes the body.
                    NoticePopup.OpenError(string.Format("{0}({1})", Hub.GetLang(ExcelSheetData.GlobalText.kErrorTitle), info.code), info.message, null);
                }
                else
                {
                    NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kErrorTitle), info.error, null);
                }
            }
        }

        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            // While ShopPopup._shop exists, every message returns false here and stays unhandled.
            if (ShopPopup._shop != null)
                return false;

            // Only these two RMIs are handled. Each returns true whether it succeeded or failed,
            // and any other message returns false.
            switch (msg.rmi_id)
            {
                case RmiID.kEnterCashStore:
                    if (msg.error_code != GameServer.ErrorCode.Success)
                    {
                        NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                    }
                    else
                    {
                        // ProductManager is seeded with products and buy counts before the store
                        // bundle load starts.
                        ProductManager.instance.InitProductList(msg.cmd_result.product_list, msg.cmd_result.product_buy_count_list, null);
                        LoadBundleStore();
                    }                    
                    return true;

                case RmiID.kReceiveCashProduct:
                    if (msg.error_code != GameServer.ErrorCode.Success)
                    {
                        NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                    }
                    else
                    {
                        Hub.user.SetUserInfo(msg.cmd_result.user, true);
                        Hub.user._selected_hero.Init(msg.cmd_result.hero);
                        Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);
                        Hub.user._selected_hero.SetStoreBuffList(msg.cmd_result.personal_buff_list);

                        // Upserts the returned buy count in the list from ProductManager: the
                        // entry with the same product_id is replaced in place, or the new count is
                        // appended when there is none.
                        if (msg.cmd_result.product_buy_count != null)
                        {
                            bool exist = false;
                            List<ProductBuyCount> product_buy_count_list = ProductManager.instance.GetProductBuyCountList();
                            for (int i = 0; i < product_buy_count_list.Count; i++)
                            {
                                if (product_buy_count_list[i].product_id == msg.cmd_result.product_buy_count.product_id)
                                {
                                    product_buy_count_list[i] = msg.cmd_result.product_buy_count;
                                    exist = true;
                                    break;
                                }
                            }
                            if (!exist)
                            {
                                product_buy_count_list.Add(msg.cmd_result.product_buy_count);
                            }
                        }

                        // 처음 결제 여부
                        if (msg.cmd_result.is_first_purchase)
                        {
                            AdjustManager.instance.SendTracking(AdjustManager.TrackingType.First_InAppPurchase);
                        }

                        // The type check uses SceneManager.instance.current_scene, then the
                        // TownScene component is fetched from Hub.scene_mgr.current_scene.
                        // NewCheck runs only if that component exists.
                        if (SceneManager.instance.current_scene is TownScene)
                        {
                            TownScene town_scene = Hub.scene_mgr.current_scene.GetComponent<TownScene>();
                            if (town_scene != null)
                                town_scene.NewCheck();
                        }
                    }                
                    return true;
            }

            return false;
        }
    }
}
