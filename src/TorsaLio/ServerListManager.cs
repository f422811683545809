/*
 * Picks servers from whichever list is active: the platform list set by SetAPIServerList, or,
 * until one is set, a list built from the server_list table and limited to the servers Hub knows.
 * Last connected, changed and recommended servers are kept as ids and resolved against that list
 * on each call, so they yield null when the id is not in it. SetTableServerList has to run after
 * the table loads, or the table-based list and the recommendation stay empty.
 */
using System;
using System.Collections.Generic;
using ExcelSheetData;
using TorsaLio.CalraroPlugin;

namespace TorsaLio
{
    // 서버 목록: 플랫폼이 준 목록(API), server_list 테이블의 나라별 서버, 마지막 접속 서버, 옵션에서 고른 서버.
    public class ServerListManager
    {
        private static ServerListManager _instance;
        public static ServerListManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ServerListManager();
                }
                return _instance;
            }
        }

        private List<server_listData> _table_server_list = new List<server_listData>();
        private ServerListInfo _server_list_info = null;
        private string _last_connected_server_id = null;
        private string _change_server_id = null;

        // 테이블을 (다시) 읽은 뒤에 부른다.
        public void SetTableServerList()
        {
            // Copies the values into a new list, so a later table reload needs another call.
            _table_server_list = new List<server_listData>(DataManager.instance.GetServerListData().Values);
        }

        public void SetAPIServerList(ServerListInfo server_list_info)
        {
            _server_list_info = server_list_info;
        }

        // 플랫폼이 목록을 주지 않는 로그인 (스팀): 테이블의 서버 가운데 Hub 가 아는 서버.
        public ServerListInfo GetServerList()
        {
            if (_server_list_info == null)
            {
                ServerList[] known = { Hub.instance.GetAsiaServer, Hub.instance.GetKoreaServer };
                List<ServerList> list = new List<ServerList>();
                foreach (server_listData data in _table_server_list)
                {
                    // Each table row keeps only a server Hub knows by exact id, without duplicates
                    // and in table order: rows for Korea, Asia, Korea give [Korea, Asia].
                    ServerList server = Array.Find(known, s => s.id == data.ServerID);
                    if (server != null && !list.Contains(server))
                    {
                        list.Add(server);
                    }
                }
                // The list is built anew on each call, so changes to the returned list are not
                // kept.
                return new ServerListInfo { serverlist = list };
            }
            return _server_list_info;
        }

        public void SetLastConnectedServerId(string server_id)
        {
            _last_connected_server_id = server_id;
        }

        public ServerList GetLastConnectedServer()
        {
            return FindServer(_last_connected_server_id);
        }

        // 옵션에서 바꾼 서버: 다음 로그인에서 쓴다.
        public void SetChangeServer(string server_id)
        {
            _change_server_id = server_id;
        }

        public ServerList GetChangeServer()
        {
            return FindServer(_change_server_id);
        }

        // 테이블에서 접속한 나라의 서버; 없으면 목록의 첫 서버 (LoginScene 이 추천 순으로 정렬해 둔다).
        public ServerList GetRecommendationServer()
        {
            string country_code = Hub.instance.GetCountryCode();
            foreach (server_listData data in _table_server_list)
            {
                // Country codes match without case, so "kr" matches a row with "KR". A matching
                // row whose server is absent from the list is skipped and the search goes on.
                if (string.Equals(data.CountryCode, country_code, StringComparison.OrdinalIgnoreCase))
                {
                    ServerList server = FindServer(data.ServerID);
                    if (server != null)
                    {
                        return server;
                    }
                }
            }

            ServerListInfo server_list_info = GetServerList();
            // null means there is no server to recommend.
            if (server_list_info.serverlist == null || server_list_info.serverlist.Count == 0)
            {
                return null;
            }
            return server_list_info.serverlist[0];
        }

        public string GetServerName(string server_id)
        {
            ServerList server = FindServer(server_id);
            // An unknown, null or empty id is returned unchanged as the name.
            return server == null ? server_id : server.name;
        }

        private ServerList FindServer(string server_id)
        {
            ServerListInfo server_list_info = GetServerList();
            if (string.IsNullOrEmpty(server_id) || server_list_info.serverlist == null)
            {
                return null;
            }
            // Ids match exactly, case included.
            return server_list_info.serverlist.Find(server => server.id == server_id);
        }
    }
}
