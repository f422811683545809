/*
 * Uploads a map of saved client data to the log server. Send wraps the map with the Steam user id
 * and persona name, using zero and an empty name without Steam, then starts a coroutine that posts
 * it as JSON. Start adds the content-type header, so a Send made before Start posts with no
 * headers.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace TorsaLio.GameServer
{
    public class SaveClientData : MonoBehaviour
    {
        public class Request
        {
            public ulong unique_id;
            public System.Object cmd_data;
        }

        private class SaveClientDataCommand
        {
            public string nickname;
            /// <summary>
            /// The caller's key/value pairs, serialized as they are.
            /// </summary>
            public Dictionary<string, string> save_data_map;
        }

        private Dictionary<string, string> _header = new Dictionary<string, string>();

        void Start()
        {
            _header.Add("Content-Type", "text/html");
        }

        public void Send(Dictionary<string, string> save_data_map, List<string> delete_list)
        {
            Request request = new Request();
            request.unique_id = 0;
            if (SteamManager.Initialized)
            {
                request.unique_id = Steamworks.SteamUser.GetSteamID().m_SteamID;
            }

            SaveClientDataCommand cmd = new SaveClientDataCommand();
            if (SteamManager.Initialized)
            {
                cmd.nickname = Steamworks.SteamFriends.GetPersonaName();
            }
            else
            {
                cmd.nickname = "";
            }
            // The caller's dictionary is stored by reference in the command.
            cmd.save_data_map = save_data_map;
            request.cmd_data = cmd;

            StartCoroutine(CoroutineSend(request, delete_list));
        }

        IEnumerator CoroutineSend(Request request, List<string> delete_list)
        {
            string send = JsonFx.Json.JsonWriter.Serialize(request);
            // The log server base URL plus the save script path; debug builds for one publishing
            // company value use the dev server IP instead.
            string url = NetSocketSetting.Log_url + "/src/SaveClientData.php";

            if (Debug.isDebugBuild == true)
            {
                if (Hub.instance._publishing_company == Hub.PublishingCompany.PC_SELTAVIK_COM &&
                    Hub.instance._publishing_company == Hub.PublishingCompany.PC_SELTAVIK_COM)
                {
                    url = "http://" + NetSocketSetting.Dev_Server_IP + "/src/SaveClientData.php";
                }
            }
            // The response is not inspected; the WWW object is disposed once the request
            // completes.
            using (WWW www = new WWW(url, Encoding.UTF8.GetBytes(send), _header))
            {
                yield return www;
            }
        }
    }
}
