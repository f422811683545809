/*
 * Holds the four fields Marshaler sends for each room; the constructor gives every field a defined
 * default before Read overwrites it.
 */
using Nettention.Proud;

namespace BMCommon
{
    public class RoomDto
    {
        public int _stage_data_id;
        public string _super_peer_nickname;
        public long _room_number;
        public HostID _p2p_group_id;
               
        public RoomDto()
        {
            _stage_data_id = 0;
            _super_peer_nickname = string.Empty;
            _room_number = 0;            
            _p2p_group_id = HostID.HostID_None;
        }
    }
}
