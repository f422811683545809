/*
 * Holds one room's state: its super peer host, hero and unique id, P2P group, stage, visibility,
 * bell flag, room number and two expiry times. The constructor sets defaults of no host, public,
 * bell off, zeros and an empty raid stage uid.
 */
using System;
using Nettention.Proud;

namespace BMCommon
{
    public class RoomInfoDto
    {
        public HostID _super_peer_host_id;
        /// <summary>
        /// The constructor does not assign this field, so it keeps the enum's default value.
        /// </summary>
        public HostID _p2p_group_id; 
        public Int64 _super_peer_hero_id;
        public int _stage_data_id;
        public string _raid_stage_uid;
        public bool _is_public;
        public bool _is_ring_bell;
        public Int64 _room_number;
        public int _remaining_expired_time;
        public int _raid_timeout_expired_time;       
        public UInt64 _super_peer_unique_id;

        public RoomInfoDto()
        {
            _super_peer_host_id = HostID.HostID_None;
            _super_peer_hero_id = 0;
            _stage_data_id = 0;
            _raid_stage_uid = string.Empty;
            _is_public = true;            
            _is_ring_bell = false;
            _room_number = 0;
            _remaining_expired_time = 0;
            _raid_timeout_expired_time = 0;
            _super_peer_unique_id = 0;
        }
    }
}
