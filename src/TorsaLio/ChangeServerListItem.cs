/*
 * Fills one row of the change-server list from a ServerList entry and handles a click on it.
 * ApplyUI writes the status label, server name, selection highlight and decoration sprite.
 * OnClickSelect passes the row's id to the owning OptionPopup, which performs the change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ChangeServerListItem : MonoBehaviour
    {
        [SerializeField]
        private Text _status;
        [SerializeField]
        private Text _server_name;
        [SerializeField]
        private GameObject _user_icon;
        [SerializeField]
        private Image _deco_icon;
        [SerializeField]
        private GameObject _select;
        [SerializeField]
        private OptionPopup _option_popup;

        /// <summary>
        /// Position of the row, used only to cycle the decoration sprite.
        /// </summary>
        public int order { get; set; }
        /// <summary>
        /// Must be set before ApplyUI, which reads it unguarded.
        /// </summary>
        public CalraroPlugin.ServerList ServerList { get; set; }

        public void ApplyUI()
        {
            // Status codes 0 to 3 map to normal, crowded, new and chaotic labels; any other value
            // clears the label.
            switch(ServerList.status)
            {
                case 0:
                    _status.text = Hub.GetLang(ExcelSheetData.GlobalText.kNormalServer);
                    break;
                case 1:
                    _status.text = Hub.GetLang(ExcelSheetData.GlobalText.kCrowdServer);
                    break;
                case 2:
                    _status.text = Hub.GetLang(ExcelSheetData.GlobalText.kNewServer);
                    break;
                case 3:
                    _status.text = Hub.GetLang(ExcelSheetData.GlobalText.kChaoticServer);
                    break;
                default:
                    _status.text = "";
                    break;
            }

            _server_name.text = Hub.data_mgr.GetServerName(ServerList);

            //이 기능은 제거된 상태이다.
            if(_user_icon != null)
            {
                _user_icon.SetActive(false);
            }

            if (_select != null)
            {
                // Ids are compared as strings, so the popup's stored id must use the same ToString
                // form as the one written by OnClickSelect.
                if(_option_popup._select_change_server_id.Equals(ServerList.id.ToString()))
                {
                    _select.SetActive(true);
                }
                else
                {
                    _select.SetActive(false);
                }
            }

            // order % 3 + 1 cycles the sprites 1, 2, 3: order 0 gives pet1, 4 gives pet2 and 5
            // gives pet3. A negative order gives a remainder of -2 to 0, so the suffix is 0 or
            // less.
            string sprite_name = string.Format("bt_icon_server_pet{0}", (this.order % 3 + 1));
            _deco_icon.sprite = AssetBundleManager.LoadSprite("00_common", sprite_name);
        }

        public void OnClickSelect()
        {
            // The id is stored before OnClickChangeServer, which presumably reads it, is called.
            _option_popup._select_change_server_id = ServerList.id.ToString();
            _option_popup.OnClickChangeServer();
        }
    }
}
