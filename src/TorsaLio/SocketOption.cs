/*
 * Holds network settings as static members: one version Guid per server kind, a loopback IP, three
 * ports per server, HTTP base URLs and a game gateway URL built on demand. NetSocketSetting takes
 * its Guids from NetServerVersion.
 */
using System;

namespace TorsaLio
{
    public class NetServerVersion
    {
        public static System.Guid RaidServer_Version = new System.Guid("{0x3ae33249, 0xecc6, 0x4980, {0xbc, 0x5d, 0x7b, 0x0a, 0x99, 0x9c, 0x07, 0x39}}");
		public static System.Guid ChattingServer_Version = new System.Guid("{0x3ae33249, 0xecc6, 0x4980, {0xbc, 0x5d, 0x7b, 0x0a, 0x99, 0x9c, 0x07, 0x39}}");
		public static System.Guid ArenaServer_Version = new System.Guid("{0x3ae33249, 0xecc6, 0x4980, {0xbc, 0x5d, 0x7b, 0x0a, 0x99, 0x9c, 0x07, 0x39}}");    
    }

    class NetSocketSetting
    {
        /// <summary>
        /// A const is compiled into the code that uses it, while Server_IP is a static field that
        /// can be reassigned at run time.
        /// </summary>
        public const string Dev_Server_IP      = "127.0.0.1";
        public static string Server_IP = "127.0.0.1";
        /// <summary>
        /// Guid is a struct, so these fields hold copies taken when NetSocketSetting is
        /// initialized. Changing NetServerVersion afterwards leaves them as they were.
        /// </summary>
        public static System.Guid RaidServer_Version = NetServerVersion.RaidServer_Version;

        public static System.Guid ArenaServer_Version = NetServerVersion.ArenaServer_Version;

        public static System.Guid ChattingServer_Version = NetServerVersion.ChattingServer_Version;



        /// <summary>
        /// Each server has a plain, a _Test and a _CalraRo port, and ushort bounds them to 0 to
        /// 65535.
        /// </summary>
        public static ushort RaidServer_Port         = 24241;
        public static ushort RaidServer_Port_Test    = 34341;
        public static ushort RaidServer_Port_CalraRo = 14141;

        public static ushort ArenaServer_Port = 25251;
        public static ushort ArenaServer_Port_Test = 35351;
        public static ushort ArenaServer_Port_CalraRo = 15151;
        
		
        public static ushort ChattingServer_Port = 33336;
        public static ushort ChattingServer_Port_Test = 33736;
        public static ushort ChattingServer_Port_CalraRo = 33636;

		// 게임 서버 주소: 이 기기 (플레이어/테스트가 포트를 정한다)
		public static string Game_url_DEV = "http://127.0.0.1:5080/dev";
		public static string Game_url_G2G = "http://127.0.0.1:5080/g2g";
		public static string Game_url_QA = "http://127.0.0.1:5080/qa";
		public static string Game_url_Release = "http://127.0.0.1:5080";
		public static string Game_url_LORLELIX = "http://127.0.0.1:5080/lorlelix";

		// 로그 트레이스, 세이브 데이터, 통계를 받는 주소: 이 기기
		public static string Log_url = "http://127.0.0.1:5080";

        public static string game_url
        {
            get
            {
                // If the address is null or empty, it is built from addr and stored back. For
                // example, addr "X" becomes "X/server/game/gateway.php", and later reads return
                // that cached value. Hub.instance.SelectServer must not be null.
                if(string.IsNullOrEmpty(Hub.instance.SelectServer.game_server_addr))
                    Hub.instance.SelectServer.game_server_addr = string.Format("{0}/server/game/gateway.php", Hub.instance.SelectServer.addr);

                return Hub.instance.SelectServer.game_server_addr;
            }
        }
    }
}
