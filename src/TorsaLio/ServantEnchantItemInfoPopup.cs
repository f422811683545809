/*
 * Loads a popup that shows the details of one item icon and places it under a popup canvas. The
 * optional layer argument chooses between the two canvases. Open creates and parents the object
 * and then calls Init. Init shows only one of two detail panels, picked from the owner icon's
 * horizontal position. The panel's close callback and the background click both destroy the popup.
 */
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ServantEnchantItemInfoPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "pop_servant_enchant_item_info";

        [SerializeField] private ItemDetailInfo _left_equipment_item = null;
        [SerializeField] private ItemDetailInfo _right_equipment_item = null;

        private ItemIcon _item_icon;

        /// <summary>
        /// Returns null for a null icon without loading anything. Otherwise the returned popup is
        /// already parented and initialized.
        /// </summary>
        public static ServantEnchantItemInfoPopup Open(ItemIcon item_icon, Transform owner_icon, int order_in_layer = 0)
        {
            if (item_icon == null)
            {
                return null;
            }

            const string owner = "UI/Canvas/max_size_guide/Canvas/Popup";
            const string overlap = "UI/Canvas2/max_size_guide/Canvas/Popup";

            GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            // Only the kOverlap value selects the Canvas2 popup root, and every other
            // order_in_layer value uses the first canvas. For example, the default of 0 parents
            // the popup to the first canvas unless kOverlap is 0.
            if (order_in_layer == (int)ServantOrderInLayer.kOverlap)
            {
                go.transform.SetParent(GameObject.Find(overlap).transform, false);
            }
            else
            {
                go.transform.SetParent(GameObject.Find(owner).transform, false);
            }

            ServantEnchantItemInfoPopup popup = go.GetComponent<ServantEnchantItemInfoPopup>();
            popup.Init(item_icon, owner_icon);

            return popup;
        }

        public void Init(ItemIcon item_icon, Transform owner_icon)
        {
            _item_icon = item_icon;

            // Both panels start hidden so that only the one chosen below is visible.
            _left_equipment_item.gameObject.SetActive(false);
            _right_equipment_item.gameObject.SetActive(false);

            // An owner icon at a positive world x shows the left panel, and x of 0 or less shows
            // the right panel, so the details appear on the side opposite the icon.
            if (owner_icon.position.x > 0)
            {
                // Only the fourth callback slot, the close callback, is set here; it destroys the
                // whole popup.
                _left_equipment_item.SetEvent(null, null, null, OnClickClose);
                _left_equipment_item.Show(item_icon, null);
            }
            else
            {
                _right_equipment_item.SetEvent(null, null, null, OnClickClose);
                _right_equipment_item.Show(item_icon, null);
            }
        }

        private void OnClickClose(ItemIcon item_icon)
        {
            GameObject.Destroy(this.gameObject);
        }

        #region ButtonEvent

        public void OnClickBG()
        {
            GameObject.Destroy(this.gameObject);
        }
        #endregion
    }
}
