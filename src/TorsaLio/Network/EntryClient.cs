/*
 * Handles the entry server's replies that point the client to its next server. A lobby address is
 * passed to the socket client's Setting, and a game server address is passed to
 * RequestFriendlyJoin. Only a stub is attached, so this class sends nothing.
 */
using BMCommon;
using Nettention.Proud;
using UnityEngine;
using Newtonsoft.Json;

namespace TorsaLio.Network
{
    public class EntryClient
    {
        NetSocketClient _socket_client = null;

        EntryS2C.Stub _stub = new EntryS2C.Stub();

        public EntryClient(NetSocketClient socket_client)
        {
            _socket_client = socket_client;

            _socket_client.proudnet_client.AttachStub(_stub);

            _stub.NotifyLobbyInfo = NotifyLobbyInfo;
            _stub.NotifyGameInfo = NotifyGameInfo;
        }
        
        /// <summary>
        /// On an error code the popup opens with no close callback, and the handler returns false
        /// rather than true.
        /// </summary>
        bool NotifyLobbyInfo(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, string lobby_server_ip, ushort lobby_server_port)
        {
            if (error_code == SocketErrorCode.Success)
            {
                _socket_client.Setting(lobby_server_ip, lobby_server_port);
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )", null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same error pattern as the lobby handler; on success the game server address
        /// goes straight into joining a friendly match.
        /// </summary>
        bool NotifyGameInfo(HostID remote, RmiContext rmiContext, SocketErrorCode error_code, string game_server_ip, ushort game_server_port)
        {
            if (error_code == SocketErrorCode.Success)
            {
                _socket_client.RequestFriendlyJoin(game_server_ip, game_server_port);
            }
            else
            {
                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                      LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + error_code.ToString() + " )", null);
                return false;
            }

            return true;
        }
    }
}
