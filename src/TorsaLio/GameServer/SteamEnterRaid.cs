/*
 * Raid entry reply: error code, maintenance flag, entry server address and port, a damage limit
 * and a ticket string.
 */
using System;

namespace TorsaLio.GameServer
{
    public class SteamEnterRaid
    {
        public int error_code = 0;
        public bool is_maintenance = false;
        public string entry_server_ip = null;
        public UInt16 entry_server_port = 0;
        public int limit_damage = 0;
        public string ds_ticket = null;
    }
}
