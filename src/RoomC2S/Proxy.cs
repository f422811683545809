/*
 * Builds and sends the client-to-room request messages over the Nettention.Proud RMI layer. Every
 * send method creates a Message, copies the core's simple packet mode onto it, writes its fixed
 * RmiID first and then its arguments in declaration order, and hands the message to RmiSend from
 * the RmiProxy base. Each request has two overloads: one takes a single HostID and wraps it into a
 * one-element array, the other takes an array of HostIDs, so both reach the same RmiSend call.
 * Common.RmiIDList holds the seven IDs used here and is what GetRmiIDList reports to the base
 * class.
 */
using Nettention.Proud;

namespace RoomC2S
{
	internal class Common
	{
		/// <summary>
		/// The seven IDs run from 6501 to 6507, one per request pair in Proxy in declaration order;
		/// adding a request method without adding its ID here would leave GetRmiIDList out of step
		/// with the IDs the proxy sends.
		/// </summary>
		public static RmiID[] RmiIDList = new RmiID[]
		{
		(RmiID)6501,
		(RmiID)6502,
		(RmiID)6503,
		(RmiID)6504,
		(RmiID)6505,
		(RmiID)6506,
		(RmiID)6507,
		};
	}
	// proxy and stub class for client interface.
	// you SHOULD derive from this class.
	internal class Proxy : RmiProxy
	{
		// methods for sending RMI messages, called by user.
		
		public const string		RmiName_RequestJoinP2P = "";				// RPC name
		/// <summary>
		/// Writes the lobby menu, the hero info and the stage id, in that order, after ID 6501; the
		/// receiving handler has to read them back in this same order.
		/// </summary>
		public bool RequestJoinP2P(HostID remote, RmiContext rmiContext, BMCommon.RaidLobbyMenu raid_lobby_menu, BMCommon.HeroInfoDto hero_info_dto, int stage_data_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			// The ID is written before any argument and must match the ID passed to RmiSend at the
			// end of the method.
			RmiID __rmiID=(RmiID)6501;
			__msg.Write(__rmiID);
			// The two DTOs go through BMCommon.Marshaler while the plain int on the next line goes
			// through the unqualified Marshaler, so changing a parameter's type may also mean
			// changing which Marshaler writes it.
			BMCommon.Marshaler.Write(__msg, raid_lobby_menu);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			Marshaler.Write(__msg, stage_data_id);
			// The single target is wrapped in a one-element array so this overload shares RmiSend
			// with the multi-target version; the bool returned is whatever RmiSend returns.
			HostID[] __sendTo = new HostID[1]; __sendTo[0]=remote;		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RequestJoinP2P,(RmiID)6501);
		}

		/// <summary>
		/// Same payload as the single-host overload but addressed to every HostID in remotes; its
		/// argument writes must stay in the same order as the other overload so both produce the
		/// same message body.
		/// </summary>
		public bool RequestJoinP2P(HostID[] remotes, RmiContext rmiContext, BMCommon.RaidLobbyMenu raid_lobby_menu, BMCommon.HeroInfoDto hero_info_dto, int stage_data_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6501;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, raid_lobby_menu);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			Marshaler.Write(__msg, stage_data_id);
			return RmiSend(remotes,rmiContext,__msg,RmiName_RequestJoinP2P,(RmiID)6501);
		}
		

		/// <summary>
		/// This name constant is passed to RmiSend together with the ID of the request it belongs
		/// to.
		/// </summary>
		public const string		RmiName_RequestJoinPrivateRoom = "";				// RPC name
		/// <summary>
		/// Sends hero info followed by a HostID naming the P2P group, under ID 6502.
		/// </summary>
		public bool RequestJoinPrivateRoom(HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, HostID p2p_group_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6502;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			// The group id is a HostID, so it is written with the unqualified Marshaler rather
			// than BMCommon's.
			Marshaler.Write(__msg, p2p_group_id);
			HostID[] __sendTo = new HostID[1]; __sendTo[0]=remote;		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RequestJoinPrivateRoom,(RmiID)6502);
		}

		public bool RequestJoinPrivateRoom(HostID[] remotes, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, HostID p2p_group_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6502;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			Marshaler.Write(__msg, p2p_group_id);
			return RmiSend(remotes,rmiContext,__msg,RmiName_RequestJoinPrivateRoom,(RmiID)6502);
		}
		

		public const string		RmiName_RequestSetRoomToggle = "";				// RPC name
		/// <summary>
		/// Carries only the group id and a long hero id under 6503; no DTO is written, so both
		/// values use the unqualified Marshaler.
		/// </summary>
		public bool RequestSetRoomToggle(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6503;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, p2p_group_id);
			Marshaler.Write(__msg, hero_id);
			HostID[] __sendTo = new HostID[1]; __sendTo[0]=remote;		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RequestSetRoomToggle,(RmiID)6503);
		}

		public bool RequestSetRoomToggle(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long hero_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6503;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, p2p_group_id);
			Marshaler.Write(__msg, hero_id);
			return RmiSend(remotes,rmiContext,__msg,RmiName_RequestSetRoomToggle,(RmiID)6503);
		}
		

		public const string		RmiName_RequestLeaveRoom = "";				// RPC name
		/// <summary>
		/// Same layout as RequestSetRoomToggle, group id then a long hero id, but under ID 6504, so
		/// the receiver can tell the two apart only by the ID.
		/// </summary>
		public bool RequestLeaveRoom(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long leave_hero_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6504;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, p2p_group_id);
			Marshaler.Write(__msg, leave_hero_id);
			HostID[] __sendTo = new HostID[1]; __sendTo[0]=remote;		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RequestLeaveRoom,(RmiID)6504);
		}

		public bool RequestLeaveRoom(HostID[] remotes, RmiContext rmiContext, HostID p2p_group_id, long leave_hero_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6504;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, p2p_group_id);
			Marshaler.Write(__msg, leave_hero_id);
			return RmiSend(remotes,rmiContext,__msg,RmiName_RequestLeaveRoom,(RmiID)6504);
		}
		

		public const string		RmiName_RequestQuickStart_Steam = "";				// RPC name
		/// <summary>
		/// Sends a list of stage ids instead of a single one, under 6505.
		/// </summary>
		public bool RequestQuickStart_Steam(HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, System.Collections.Generic.List<int> stage_data_id_list) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6505;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			// The List<int> goes through BMCommon.Marshaler, so how the list is laid out in the
			// message, including an empty or null list, is decided there.
			BMCommon.Marshaler.Write(__msg, stage_data_id_list);
			HostID[] __sendTo = new HostID[1]; __sendTo[0]=remote;		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RequestQuickStart_Steam,(RmiID)6505);
		}

		public bool RequestQuickStart_Steam(HostID[] remotes, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, System.Collections.Generic.List<int> stage_data_id_list) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6505;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			BMCommon.Marshaler.Write(__msg, stage_data_id_list);
			return RmiSend(remotes,rmiContext,__msg,RmiName_RequestQuickStart_Steam,(RmiID)6505);
		}
		

		public const string		RmiName_RequestCreateRoom_Steam = "";				// RPC name
		/// <summary>
		/// Writes hero info then one int stage id, which is the tail of RequestJoinP2P's payload
		/// without the lobby menu, under 6506.
		/// </summary>
		public bool RequestCreateRoom_Steam(HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, int stage_data_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6506;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			Marshaler.Write(__msg, stage_data_id);
			HostID[] __sendTo = new HostID[1]; __sendTo[0]=remote;		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RequestCreateRoom_Steam,(RmiID)6506);
		}

		public bool RequestCreateRoom_Steam(HostID[] remotes, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, int stage_data_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6506;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			Marshaler.Write(__msg, stage_data_id);
			return RmiSend(remotes,rmiContext,__msg,RmiName_RequestCreateRoom_Steam,(RmiID)6506);
		}
		

		public const string		RmiName_RequestEnterRoom_Steam = "";				// RPC name
		/// <summary>
		/// Same payload as RequestJoinPrivateRoom, hero info then group id, but under its own ID
		/// 6507.
		/// </summary>
		public bool RequestEnterRoom_Steam(HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, HostID p2p_group_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6507;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			Marshaler.Write(__msg, p2p_group_id);
			HostID[] __sendTo = new HostID[1]; __sendTo[0]=remote;		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RequestEnterRoom_Steam,(RmiID)6507);
		}

		public bool RequestEnterRoom_Steam(HostID[] remotes, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, HostID p2p_group_id) 
		{
			Message __msg=new Message();
	__msg.SimplePacketMode = base.core.IsSimplePacketMode();															// creates packet
			RmiID __rmiID=(RmiID)6507;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			Marshaler.Write(__msg, p2p_group_id);
			return RmiSend(remotes,rmiContext,__msg,RmiName_RequestEnterRoom_Steam,(RmiID)6507);
		}
		

		public const string		RmiName_First = "";

		
		/// <summary>
		/// Returns the shared static array itself rather than a copy, so changing one of its
		/// elements changes it for every Proxy instance.
		/// </summary>
		public override RmiID[] GetRmiIDList(){ return Common.RmiIDList; }
	}
}
