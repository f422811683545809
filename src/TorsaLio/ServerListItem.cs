/*
 * Fills one row of the server list from a ServerList record and handles clicks on that row.
 * ApplyUI writes the status label, the server name, the role icon, the selection highlight and a
 * decorative sprite. The two click handlers store the chosen server in Hub.instance and then tell
 * the LoginScene to refresh its lists and selection UI before closing or starting. ServerList must
 * be set before any method runs, because each one reads it without a null check.
 */
using TorsaLio.CalraroPlugin;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ServerListItem : MonoBehaviour
    {
        [SerializeField] private Text _status;
        [SerializeField] private Text _server_name;
        [SerializeField] private GameObject _user_icon;
        [SerializeField] private Image _deco_icon;
        [SerializeField] private Text _user_name;
        [SerializeField] private GameObject _select;

        [SerializeField] private LoginScene _login_scene;

        /// <summary>
        /// The row's position in the list. It sets the decorative sprite and is copied to
        /// Hub.instance on select.
        /// </summary>
        public int order { get; set; }
        public ServerList ServerList { get; set; }

        public void ApplyUI()
        {
            // Status codes 0 to 3 map to localized labels for normal, crowded, new and chaotic.
            // Any other code leaves the label empty.
            switch (ServerList.status)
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
            // _user_name, _user_icon and _select are checked for null because a row prefab may
            // omit them. _status, _server_name and _deco_icon are used without a check.
            if (_user_name != null)
            {
                _user_name.text = "";
            }

            if (_user_icon != null)
            {
                // Only role 1 shows the user icon.
                if(ServerList.role == 1)
                {
                    _user_icon.SetActive(true);
                }
                else
                {
                    _user_icon.SetActive(false);
                }
            }
            if(_select != null)
            {
                // The highlight is on when Hub.instance.SelectServer == this row's ServerList,
                // using that type's == operator.
                if(Hub.instance.SelectServer == ServerList)
                {
                    _select.SetActive(true);
                }
                else
                {
                    _select.SetActive(false);
                }
            }

            // Cycles through three sprites. For example, order 0 gives pet1, order 4 gives pet2
            // and order 5 gives pet3. C# % keeps the sign, so a negative order such as -1 gives
            // pet0.
            string sprite = $"bt_icon_server_pet{order % 3 + 1}";
            _deco_icon.sprite = AssetBundleManager.LoadSprite("00_common", sprite);
        }

        /// <summary>
        /// Stores both the server and its order, then refreshes the server list, the find-server
        /// list and the selection UI, and closes the list last.
        /// </summary>
        public void OnClickSelect()
        {
            Hub.instance.SelectServer = ServerList;
            Hub.instance.SelectServerOrder = order;
            _login_scene.ApplyServerList(false);
            _login_scene.ApplyFindServerList(false);
            _login_scene.ApplySelectServerUI();

            _login_scene.OnClickCloseServerList();
        }

        /// <summary>
        /// Unlike OnClickSelect, this leaves SelectServerOrder unchanged. It refreshes the same UI,
        /// then starts the game instead of closing the list.
        /// </summary>
        public void OnClickStart()
        {
            Hub.instance.SelectServer = ServerList;
            _login_scene.ApplyServerList(false);
            _login_scene.ApplyFindServerList(false);
            _login_scene.ApplySelectServerUI();

            _login_scene.OnClickGameStart();
        }
    }
}
