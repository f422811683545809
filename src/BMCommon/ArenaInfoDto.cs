/*
 * Holds a super peer host ID, an arena stage UID and a P2P group ID in public fields, set by one
 * constructor.
 */
using Nettention.Proud;
using UnityEngine;

namespace BMCommon
{
    public class ArenaInfoDto
    {
        public HostID _super_peer_host_id;
        public string _arena_stage_uid;
        public HostID _p2p_group_id;

        /// <summary>
        /// Every parameter is optional, so the object can be built with no arguments, leaving both
        /// host IDs at HostID_None.
        /// </summary>
        public ArenaInfoDto(HostID super_peer_host_id = HostID.HostID_None, string arena_stage_uid = "", HostID p2p_group_id = HostID.HostID_None)
        {
            _super_peer_host_id = super_peer_host_id;
            _arena_stage_uid = arena_stage_uid;
            _p2p_group_id = p2p_group_id;
        }
    }
}
