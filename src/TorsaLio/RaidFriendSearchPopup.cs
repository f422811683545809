/*
 * Lists joinable raid rooms and sends a join request for a room number that the user picks from
 * the list or types. Create fills the list through Setting. Selecting a row copies its room into
 * the socket client and its number into the input field. OnClickGotoRaid parses that field, looks
 * the number up in the list and asks the server for that room.
 */
namespace TorsaLio
{
    using System.Collections.Generic;
    using UnityEngine;
    using TorsaLio.Network;
    using UnityEngine.UI;

    public class RaidFriendSearchPopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_search_friend";

        [SerializeField]
        private Transform _list_content;
        [SerializeField]
        private InputField _room_number;

        /// <summary>
        /// Rooms from the last Setting call, searched by room number in OnClickGotoRaid.
        /// </summary>
        List<BMCommon.RoomDto> _room_dto_list;

        private bool _is_escape_close_apply { get; set; }
        private EscapeManager _escape_manager { get; set; }

        public static RaidFriendSearchPopup Create(List<BMCommon.RoomDto> room_dto_list)
        {
            var object_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            object_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            var popup_script = object_prefab.GetComponent<RaidFriendSearchPopup>();

            Hub.game_world.OnRuntimeLoadedInScene(popup_script.gameObject);
            popup_script.Setting(room_dto_list);

            return popup_script;
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        private void Setting(List<BMCommon.RoomDto> room_dto_list)
        {
            // Clears any earlier selection so that a room from a previous list is not carried
            // over.
            Hub.net_socket_client.room_dto = null;
            _room_dto_list = room_dto_list;

            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every old row is removed.
            for (int i = 0; i < _list_content.childCount; i++)
            {
                Destroy(_list_content.GetChild(i).gameObject);
            }

            // Rows are numbered from 1, and each row calls OnClickSelectRoom when chosen.
            for (int i = 0; i < room_dto_list.Count; i++)            
                RaidFriendList.Create(_room_dto_list[i], _list_content, i + 1, OnClickSelectRoom);
            
        }

        void OnClickSelectRoom(RaidFriendList raid_friend_info)
        {
            Hub.net_socket_client.room_dto = raid_friend_info._room_dto;
            _room_number.text = string.Format("{0}", raid_friend_info._room_dto._room_number);
        }

        public void OnClickGotoRaid()
        {
            try
            {
                // Text that is empty, non-numeric or outside the Int64 range throws here; the
                // catch below then only clears the field.
                var room_number = System.Convert.ToInt64(_room_number.text);

                // A matching listed room supplies room_dto and its p2p group id. With no match,
                // room_dto keeps its previous value and the requests below still go out with the
                // typed number.
                for (int i = 0; i < _room_dto_list.Count; i++)
                {
                    if (_room_dto_list[i]._room_number == room_number)
                    {
                        Hub.net_socket_client.room_dto = _room_dto_list[i];
                        Hub.net_socket_client.p2p_group_id = Hub.net_socket_client.room_dto._p2p_group_id;
                        break;
                    }
                }
                Hub.net_socket_client.CreateRaidRoom(RaidEnterType.kReserveEnter, BMCommon.RaidLobbyMenu.None, room_number);
                Hub.net_socket_client.lobby_client.RequestRaidInfoAboutRoomNumber_Steam(room_number);
            }
            catch (System.Exception)
            {
                // Any exception from the block, including one from the network calls, ends here
                // and only clears the input.
                _room_number.text = "";
            }
        }

        public void OnClose()
        {
            // While the flag is set, closing goes through EscapeManager.Run; otherwise the popup
            // is destroyed directly.
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Run();
                return;
            }

            RunCancel();
        }

        private void RunCancel()
        {
            Destroy(gameObject);
        }

        private void EscapeCancel()
        {
            // Cleared first so OnDestroy skips its Pop.
            _is_escape_close_apply = false;
            RunCancel();
        }

        private void OnDestroy()
        {
            if (_is_escape_close_apply == true)
                EscapeManager.instance.Pop();
        }
    }
}
