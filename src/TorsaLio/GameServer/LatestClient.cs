/*
 * Two small holders: the latest client version with its download address, and server maintenance
 * status with a remaining time.
 */
using System;

namespace TorsaLio.GameServer
{
    public class LatestClient
    {
        public int latest_client_version = 0;
        public string app_download_url = null;
    }

    public class ServerMaintenance
    {
        public bool is_under_maintenance = false;
        public Int64 expected_remaining_maintenance_time = 0;
    }
}
