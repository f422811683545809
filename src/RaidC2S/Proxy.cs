/*
 * Sends raid-related calls over the Proud RMI layer by packing each call's arguments into a new
 * Message and passing it to the inherited RmiSend. Every operation has two overloads: one takes a
 * single HostID and wraps it in a one-element array, the other takes an array of HostIDs. Both
 * overloads of an operation write identical bytes: the packet mode from the core, then the
 * operation's numeric RmiID, then the arguments in parameter order. That same ID is also passed to
 * RmiSend, so the value in the body and the value given to the sender must stay equal. Apart from
 * the inherited core, no state is kept between calls.
 */
using System.Collections.Generic;
using Nettention.Proud;

///  <summary> This is the class that has proxy stub functions of  RaidC2S. </summary>
namespace RaidC2S
{
    /// <summary>
    /// Every send method reads base.core to set the packet mode, so the core inherited from
    /// RmiProxy must be available before any of these methods is called.
    /// </summary>
    class Proxy : RmiProxy
    {
        public const string RmiName_RequestStartRaid = "";
        /// <summary>
        /// Builds the message in full and only then wraps the one target into an array, so the
        /// single-host and multi-host paths go through the same RmiSend call.
        /// </summary>
        public bool RequestStartRaid(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            // The mode is read from the core on every call rather than cached, so each message
            // follows whatever setting the core has at send time.
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            // 8001 is written into the body and passed to RmiSend below; the array overload uses
            // the same value, so changing it means changing all four places together.
            RmiID __rmiID = (RmiID)8001;
            __msg.Write(__rmiID);

            // Write order is the wire layout: for group G and hero 42 the body is [8001][G][42],
            // and a reader that takes the fields in any other order would misread them.
            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            // A one-element array lets this overload reuse the multi-target send rather than have
            // a separate single-host path.
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_RequestStartRaid, (RmiID)8001);
        }

        /// <summary>
        /// Sends one message to every host in remotes and returns RmiSend's result unchanged, so
        /// the caller gets a single bool for the whole group.
        /// </summary>
        public bool RequestStartRaid(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8001;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            return RmiSend(remotes, rmiContext, __msg, RmiName_RequestStartRaid, (RmiID)8001);
        }

        public const string RmiName_RequestAccept = "";
        /// <summary>
        /// Same layout as RequestStartRaid, a group id followed by a long hero id, so only the ID
        /// 8002 tells a receiver that this is an accept.
        /// </summary>
        public bool RequestAccept(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8002;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_RequestAccept, (RmiID)8002);
        }

        /// <summary>
        /// Array form of RequestAccept; it writes the same fields under the same ID 8002 as the
        /// single-host form.
        /// </summary>
        public bool RequestAccept(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8002;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            return RmiSend(remotes, rmiContext, __msg, RmiName_RequestAccept, (RmiID)8002);
        }

        public const string RmiName_RequestDecline = "";
        /// <summary>
        /// Reuses the group-then-hero layout under ID 8003; for group G and hero 7 the body is
        /// [8003][G][7].
        /// </summary>
        public bool RequestDecline(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8003;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_RequestDecline, (RmiID)8003);
        }

        public bool RequestDecline(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8003;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            return RmiSend(remotes, rmiContext, __msg, RmiName_RequestDecline, (RmiID)8003);
        }

        public const string RmiName_CompleteDataLoading = "";
        /// <summary>
        /// Same two-field layout as the calls above, sent under ID 8004.
        /// </summary>
        public bool CompleteDataLoading(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8004;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_CompleteDataLoading, (RmiID)8004);
        }

        public bool CompleteDataLoading(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8004;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            return RmiSend(remotes, rmiContext, __msg, RmiName_CompleteDataLoading, (RmiID)8004);
        }

        public const string RmiName_RequestEndRaid = "";
        /// <summary>
        /// Carries the most fields of any call here: after ID 8005 come the group, the clear flag,
        /// the clear time, the stage uid string, the MVP hero id and finally the player list.
        /// </summary>
        public bool RequestEndRaid(HostID remote, RmiContext rmiContext, HostID p2p_group_id, bool is_clear, long clear_time, string raid_stage_uid, long mvp_hero_id, List<BMCommon.PlayerInfoDto> player_info_dto_list) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8005;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            // The bool and long values go through Proud's Marshaler in parameter order, so
            // inserting a field means inserting it at the same position on the reading side.
            Marshaler.Write(__msg, is_clear);
            Marshaler.Write(__msg, clear_time);
            Marshaler.Write(__msg, raid_stage_uid);
            Marshaler.Write(__msg, mvp_hero_id);
            // The DTO list is written with BMCommon.Marshaler rather than the Proud one, since
            // that is where the write for this list type is supplied; it comes last, after every
            // fixed-type field.
            BMCommon.Marshaler.Write(__msg, player_info_dto_list);
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_RequestEndRaid, (RmiID)8005);
        }

        /// <summary>
        /// Array form of RequestEndRaid; it keeps the exact field order of the single-host version
        /// so that both produce the same body.
        /// </summary>
        public bool RequestEndRaid(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, bool is_clear, long clear_time, string raid_stage_uid, long mvp_hero_id, List<BMCommon.PlayerInfoDto> player_info_dto_list) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8005;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, is_clear);
            Marshaler.Write(__msg, clear_time);
            Marshaler.Write(__msg, raid_stage_uid);
            Marshaler.Write(__msg, mvp_hero_id);
            BMCommon.Marshaler.Write(__msg, player_info_dto_list);
            return RmiSend(remotes, rmiContext, __msg, RmiName_RequestEndRaid, (RmiID)8005);
        }

        public const string RmiName_PingCheck = "";
        /// <summary>
        /// Uses the same two-field layout as the hero calls, but the long slot holds
        /// super_peer_hero_id under ID 8006.
        /// </summary>
        public bool PingCheck(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long super_peer_hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8006;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, super_peer_hero_id);
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_PingCheck, (RmiID)8006);
        }

        public bool PingCheck(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long super_peer_hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8006;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, super_peer_hero_id);
            return RmiSend(remotes, rmiContext, __msg, RmiName_PingCheck, (RmiID)8006);
        }

        public const string RmiName_MonsterAttackDamage = "";
        /// <summary>
        /// Sends the group followed by a map from long keys to float values under ID 8007.
        /// </summary>
        public bool MonsterAttackDamage(HostID remote, RmiContext rmiContext, HostID p2p_group_id, Dictionary<long, float> attack_damage_map) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8007;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            // The dictionary also goes through BMCommon.Marshaler, as the player list does in
            // RequestEndRaid, rather than through Proud's Marshaler.
            BMCommon.Marshaler.Write(__msg, attack_damage_map);
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_MonsterAttackDamage, (RmiID)8007);
        }

        public bool MonsterAttackDamage(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, Dictionary<long, float> attack_damage_map) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8007;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            BMCommon.Marshaler.Write(__msg, attack_damage_map);
            return RmiSend(remotes, rmiContext, __msg, RmiName_MonsterAttackDamage, (RmiID)8007);
        }

        public const string RmiName_SendReadyGame = "";
        /// <summary>
        /// Group-then-hero layout again, under ID 8008.
        /// </summary>
        public bool SendReadyGame(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8008;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_SendReadyGame, (RmiID)8008);
        }

        public bool SendReadyGame(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8008;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            return RmiSend(remotes, rmiContext, __msg, RmiName_SendReadyGame, (RmiID)8008);
        }

        public const string RmiName_SendNextArea = "";
        /// <summary>
        /// Group-then-hero layout under ID 8009, the highest ID in this class.
        /// </summary>
        public bool SendNextArea(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8009;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            HostID[] __remotes = new HostID[1]; __remotes[0] = remote;
            return RmiSend(__remotes, rmiContext, __msg, RmiName_SendNextArea, (RmiID)8009);
        }

        public bool SendNextArea(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();

            RmiID __rmiID = (RmiID)8009;
            __msg.Write(__rmiID);

            Marshaler.Write(__msg, p2p_group_id);
            Marshaler.Write(__msg, hero_id);
            return RmiSend(remotes, rmiContext, __msg, RmiName_SendNextArea, (RmiID)8009);
        }

        public const string RmiName_First = "First";
        /// <summary>
        /// Returns the ID list from Common.RmiIDList instead of building one here from the 8001 to
        /// 8009 values written by the methods above.
        /// </summary>
        public override RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }
}
