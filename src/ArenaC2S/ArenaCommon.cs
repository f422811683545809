/*
 * Defines the client-to-server arena calls as numeric remote-call IDs, plus a proxy that turns
 * each call into an outgoing packet. Every Proxy method follows the same path. It creates a
 * Message, copies the core's simple-packet setting onto it and writes the call's ID from Common.
 * It then writes the arguments in declaration order and passes the packet, the call's name
 * constant and its ID to RmiSend. Each call has two overloads, one for a single HostID and one for
 * an array; the single form only wraps its target in a one-element array before the same send.
 */
namespace ArenaC2S
{
    using Nettention.Proud;

    /// <summary>
    /// Holds the ID table the proxy uses. Each call below is identified on the wire by one of these
    /// values, which the proxy writes as the packet's first field and also hands to RmiSend.
    /// </summary>
    internal class Common
    {
        /// <summary>
        /// Proxy.GetRmiIDList returns this array unchanged as the proxy's list of call IDs.
        /// </summary>
        public static RmiID[] RmiIDList;

        /// <summary>
        /// The eight IDs run consecutively from 0x1389 to 0x1390. A receiver dispatches on this
        /// value, so changing one breaks agreement with any peer built against the old value.
        /// </summary>
        public const RmiID RequestJoinP2P = (RmiID) 0x1389;
        public const RmiID RequestEndArena = (RmiID) 0x138a;
        public const RmiID RequestLeaveArena = (RmiID) 0x138b;
        public const RmiID RequestPingCheck = (RmiID) 0x138c;
        public const RmiID RequestCreateFriendlyMatch = (RmiID) 0x138d;
        public const RmiID RequestCancelFriendlyMatch = (RmiID) 0x138e;
        public const RmiID CompleteDataLoading = (RmiID) 0x138f;
        public const RmiID RequestFriendlyMatchJoinP2P = (RmiID) 0x1390;
    }

    /// <summary>
    /// Sends arena requests. Both core and RmiSend come from the RmiProxy base, and every method
    /// reads core before sending, so core must be set before the first call.
    /// </summary>
    internal class Proxy : RmiProxy
    {
        /// <summary>
        /// Writes p2p_group_id, then hero_info_dto through the project's own marshaler, then
        /// weekly_id. The fields are written back to back with nothing marking them, so the reader
        /// has to take them out in exactly this order.
        /// </summary>
        public bool RequestJoinP2P(HostID remote, RmiContext rmiContext, HostID p2p_group_id, global::BMCommon.HeroInfoDto hero_info_dto, string weekly_id)
        {
            Message msg = new Message();
            // Each packet takes the core's simple-packet mode when it is built, so a later change
            // to the core's setting affects only packets built after it.
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestJoinP2P;
            // The ID goes first so the receiving side can read it before anything else and pick a
            // handler. RmiSend also gets the same ID as a separate argument.
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            global::BMCommon.Marshaler.Write(msg, hero_info_dto);
            Marshaler.Write(msg, weekly_id);
            // This wrapping is the only difference from the array overload. RmiSend's bool is
            // returned directly, so a false from the send reaches the caller unchanged.
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestJoinP2P, ArenaC2S.Common.RequestJoinP2P);
        }

        /// <summary>
        /// Array form: one packet is built once and handed to RmiSend together with every target in
        /// remotes.
        /// </summary>
        public bool RequestJoinP2P(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, global::BMCommon.HeroInfoDto hero_info_dto, string weekly_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestJoinP2P;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            global::BMCommon.Marshaler.Write(msg, hero_info_dto);
            Marshaler.Write(msg, weekly_id);
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestJoinP2P, ArenaC2S.Common.RequestJoinP2P);
        }

        /// <summary>
        /// Layout after the ID is group, stage uid string, is_draw flag, winner ID, loser ID, then
        /// arena type. Both hero IDs are written whatever is_draw holds, so the receiver always
        /// reads six fields.
        /// </summary>
        public bool RequestEndArena(HostID remote, RmiContext rmiContext, HostID p2p_group_id, string arena_stage_uid, bool is_draw, long win_hero_id, long lose_hero_id, global::BMCommon.ArenaType arena_type)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestEndArena;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            Marshaler.Write(msg, arena_stage_uid);
            Marshaler.Write(msg, is_draw);
            Marshaler.Write(msg, win_hero_id);
            Marshaler.Write(msg, lose_hero_id);
            // ArenaType is written by the BMCommon marshaler rather than the library one, as are
            // the other project-defined types in this file.
            global::BMCommon.Marshaler.Write(msg, arena_type);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestEndArena, ArenaC2S.Common.RequestEndArena);
        }

        public bool RequestEndArena(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, string arena_stage_uid, bool is_draw, long win_hero_id, long lose_hero_id, global::BMCommon.ArenaType arena_type)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestEndArena;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            Marshaler.Write(msg, arena_stage_uid);
            Marshaler.Write(msg, is_draw);
            Marshaler.Write(msg, win_hero_id);
            Marshaler.Write(msg, lose_hero_id);
            global::BMCommon.Marshaler.Write(msg, arena_type);
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestEndArena, ArenaC2S.Common.RequestEndArena);
        }

        /// <summary>
        /// Carries only the group and one hero ID. RequestPingCheck and CompleteDataLoading use the
        /// same two-field layout, so only the leading ID tells the three apart.
        /// </summary>
        public bool RequestLeaveArena(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestLeaveArena;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            Marshaler.Write(msg, hero_id);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestLeaveArena, ArenaC2S.Common.RequestLeaveArena);
        }

        public bool RequestLeaveArena(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestLeaveArena;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            Marshaler.Write(msg, hero_id);
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestLeaveArena, ArenaC2S.Common.RequestLeaveArena);
        }

        /// <summary>
        /// Same group-plus-hero layout as RequestLeaveArena; the packet differs only in its leading
        /// ID and in the name passed to RmiSend.
        /// </summary>
        public bool RequestPingCheck(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestPingCheck;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            Marshaler.Write(msg, hero_id);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestPingCheck, ArenaC2S.Common.RequestPingCheck);
        }

        public bool RequestPingCheck(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestPingCheck;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            Marshaler.Write(msg, hero_id);
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestPingCheck, ArenaC2S.Common.RequestPingCheck);
        }

        /// <summary>
        /// The only request here with no p2p_group_id: hero info comes first, then weekly_id and
        /// guild_id. A reader that assumed a leading group ID would misread every field.
        /// </summary>
        public bool RequestCreateFriendlyMatch(HostID remote, RmiContext rmiContext, global::BMCommon.HeroInfoDto hero_info_dto, string weekly_id, long guild_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestCreateFriendlyMatch;
            msg.Write(rmiID);
            global::BMCommon.Marshaler.Write(msg, hero_info_dto);
            Marshaler.Write(msg, weekly_id);
            Marshaler.Write(msg, guild_id);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestCreateFriendlyMatch, ArenaC2S.Common.RequestCreateFriendlyMatch);
        }

        public bool RequestCreateFriendlyMatch(HostID[] remotes, RmiContext rmiContext, global::BMCommon.HeroInfoDto hero_info_dto, string weekly_id, long guild_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestCreateFriendlyMatch;
            msg.Write(rmiID);
            global::BMCommon.Marshaler.Write(msg, hero_info_dto);
            Marshaler.Write(msg, weekly_id);
            Marshaler.Write(msg, guild_id);
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestCreateFriendlyMatch, ArenaC2S.Common.RequestCreateFriendlyMatch);
        }

        /// <summary>
        /// Smallest payload in the set: the ID followed by the group alone.
        /// </summary>
        public bool RequestCancelFriendlyMatch(HostID remote, RmiContext rmiContext, HostID p2p_group_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestCancelFriendlyMatch;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestCancelFriendlyMatch, ArenaC2S.Common.RequestCancelFriendlyMatch);
        }

        public bool RequestCancelFriendlyMatch(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestCancelFriendlyMatch;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestCancelFriendlyMatch, ArenaC2S.Common.RequestCancelFriendlyMatch);
        }

        public bool CompleteDataLoading(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.CompleteDataLoading;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            Marshaler.Write(msg, hero_id);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_CompleteDataLoading, ArenaC2S.Common.CompleteDataLoading);
        }

        public bool CompleteDataLoading(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.CompleteDataLoading;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            Marshaler.Write(msg, hero_id);
            return RmiSend(remotes, rmiContext, msg, RmiName_CompleteDataLoading, ArenaC2S.Common.CompleteDataLoading);
        }

        /// <summary>
        /// Same three-field layout as RequestJoinP2P, so only the leading ID and the name separate
        /// these two calls on the receiving side.
        /// </summary>
        public bool RequestFriendlyMatchJoinP2P(HostID remote, RmiContext rmiContext, HostID p2p_group_id, global::BMCommon.HeroInfoDto hero_info_dto, string weekly_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestFriendlyMatchJoinP2P;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            global::BMCommon.Marshaler.Write(msg, hero_info_dto);
            Marshaler.Write(msg, weekly_id);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestFriendlyMatchJoinP2P, ArenaC2S.Common.RequestFriendlyMatchJoinP2P);
        }

        public bool RequestFriendlyMatchJoinP2P(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, global::BMCommon.HeroInfoDto hero_info_dto, string weekly_id)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = Common.RequestFriendlyMatchJoinP2P;
            msg.Write(rmiID);
            Marshaler.Write(msg, p2p_group_id);
            global::BMCommon.Marshaler.Write(msg, hero_info_dto);
            Marshaler.Write(msg, weekly_id);
            return RmiSend(remotes, rmiContext, msg, RmiName_RequestFriendlyMatchJoinP2P, ArenaC2S.Common.RequestFriendlyMatchJoinP2P);
        }

        /// <summary>
        /// Returns the shared static array itself rather than a copy, so every proxy instance hands
        /// out the same array.
        /// </summary>
        public override RmiID[] GetRmiIDList()
        {
            return ArenaC2S.Common.RmiIDList;
        }

        /// <summary>
        /// Names passed to RmiSend alongside each ID. Each joins the namespace and the call name
        /// with a dot, matching the method that uses it.
        /// </summary>
        public const string RmiName_RequestJoinP2P = "ArenaC2S.RequestJoinP2P";
        public const string RmiName_RequestEndArena = "ArenaC2S.RequestEndArena";
        public const string RmiName_RequestLeaveArena = "ArenaC2S.RequestLeaveArena";
        public const string RmiName_RequestPingCheck = "ArenaC2S.RequestPingCheck";
        public const string RmiName_RequestCreateFriendlyMatch = "ArenaC2S.RequestCreateFriendlyMatch";
        public const string RmiName_RequestCancelFriendlyMatch = "ArenaC2S.RequestCancelFriendlyMatch";
        public const string RmiName_CompleteDataLoading = "ArenaC2S.CompleteDataLoading";
        public const string RmiName_RequestFriendlyMatchJoinP2P = "ArenaC2S.RequestFriendlyMatchJoinP2P";
        public const string RmiName_First = "";
    }
}
