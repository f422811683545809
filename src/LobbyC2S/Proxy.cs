/*
 * Turns each lobby request into a Nettention.Proud Message and hands it to the inherited RmiSend.
 * Every call writes its RmiID from Common first and then its arguments in parameter order, using
 * the Proud marshaler for primitives and strings and the BMCommon marshaler for the game types, so
 * whatever reads the message must take fields in exactly that order. Each request has two
 * overloads: one takes a single HostID and wraps it in a one-element array, and the other takes an
 * array of HostIDs. The returned bool is whatever RmiSend reports. Each call also reads the
 * inherited core, so that must be set first.
 */
using System.Collections.Generic;
using Nettention.Proud;
using BMCommon;

namespace LobbyC2S {
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// Each name constant is passed to RmiSend together with the matching ID from Common; the
		/// message body carries the ID, not the name.
		/// </summary>
		public const string RmiName_RequestConfirm = "";
		public const string RmiName_RequestLeaveLobby = "";
		public const string RmiName_RequestMatchingStart = "";
		public const string RmiName_RequestMatchingStop = "";
		public const string RmiName_RequestRaidInfo = "";
		public const string RmiName_RequestEnterPrivateRoom = "";
		public const string RmiName_RequestConfirm_Steam = "";
		public const string RmiName_RequestRaidInfo_Steam = "";
		public const string RmiName_RequestRaidInfoAbountRoomNumber_Steam = "";
		public const string RmiName_RequestRoomList_Steam = "";
		public const string RmiName_First = "";
		/// <summary>
		/// Sends the session key and hero DTO to one host; the layout is RmiID, then the string,
		/// then the HeroInfoDto as BMCommon.Marshaler writes it.
		/// </summary>
		public bool RequestConfirm(HostID remote,RmiContext rmiContext,string multi_player_session_key,HeroInfoDto hero_info_dto)
		{
			Message msg = new Message();
            // Set before any field is written so that the whole message is built in the core's
            // current packet mode.
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestConfirm;
			// The ID goes first so the receiver can pick the handler before reading the arguments;
			// reordering it or the writes below would break decoding on the other side.
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,multi_player_session_key);
			BMCommon.Marshaler.Write(msg,hero_info_dto);
			// RmiSend takes an array of targets, so the single remote is wrapped in a one-element
			// array.
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestConfirm,Common.RequestConfirm);
		}

		/// <summary>
		/// Same layout as the single-host overload, sent to every HostID in remotes through one
		/// RmiSend call.
		/// </summary>
		public bool RequestConfirm(HostID[] remotes,RmiContext rmiContext,string multi_player_session_key,HeroInfoDto hero_info_dto)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestConfirm;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,multi_player_session_key);
			BMCommon.Marshaler.Write(msg,hero_info_dto);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestConfirm,Common.RequestConfirm);
		}

		/// <summary>
		/// Layout: RmiID, hero_id as a long, then the session key, which is the reverse of
		/// RequestConfirm's key-first order.
		/// </summary>
		public bool RequestLeaveLobby(HostID remote,RmiContext rmiContext,long hero_id,string multi_player_session_key)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestLeaveLobby;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,hero_id);
			Nettention.Proud.Marshaler.Write(msg,multi_player_session_key);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestLeaveLobby,Common.RequestLeaveLobby);
		}

		public bool RequestLeaveLobby(HostID[] remotes,RmiContext rmiContext,long hero_id,string multi_player_session_key)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestLeaveLobby;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,hero_id);
			Nettention.Proud.Marshaler.Write(msg,multi_player_session_key);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestLeaveLobby,Common.RequestLeaveLobby);
		}

		/// <summary>
		/// hero_id goes through the Proud marshaler, while ArenaType is written by
		/// BMCommon.Marshaler.
		/// </summary>
		public bool RequestMatchingStart(HostID remote,RmiContext rmiContext,long hero_id, ArenaType arena_type)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestMatchingStart;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg, hero_id);
			BMCommon.Marshaler.Write(msg, arena_type);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestMatchingStart,Common.RequestMatchingStart);
		}

		public bool RequestMatchingStart(HostID[] remotes,RmiContext rmiContext,long hero_id, ArenaType arena_type)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestMatchingStart;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg, hero_id);
			BMCommon.Marshaler.Write(msg, arena_type);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestMatchingStart,Common.RequestMatchingStart);
		}

		/// <summary>
		/// Uses the same field layout as RequestMatchingStart, so only the RmiID (4004 here, 4003
		/// there) tells the receiver which request it is.
		/// </summary>
		public bool RequestMatchingStop(HostID remote,RmiContext rmiContext,long hero_id,ArenaType arena_type)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestMatchingStop;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,hero_id);
			BMCommon.Marshaler.Write(msg,arena_type);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestMatchingStop,Common.RequestMatchingStop);
		}

		public bool RequestMatchingStop(HostID[] remotes,RmiContext rmiContext,long hero_id,ArenaType arena_type)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestMatchingStop;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,hero_id);
			BMCommon.Marshaler.Write(msg,arena_type);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestMatchingStop,Common.RequestMatchingStop);
		}

		/// <summary>
		/// Writes three fields after the ID: hero_id, the RaidLobbyMenu value, then stage_data_id
		/// as an int.
		/// </summary>
		public bool RequestRaidInfo(HostID remote,RmiContext rmiContext,long hero_id,RaidLobbyMenu raid_lobby_menu,int stage_data_id)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestRaidInfo;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,hero_id);
			BMCommon.Marshaler.Write(msg,raid_lobby_menu);
			Nettention.Proud.Marshaler.Write(msg,stage_data_id);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestRaidInfo,Common.RequestRaidInfo);
		}

		public bool RequestRaidInfo(HostID[] remotes,RmiContext rmiContext,long hero_id,RaidLobbyMenu raid_lobby_menu,int stage_data_id)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestRaidInfo;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,hero_id);
			BMCommon.Marshaler.Write(msg,raid_lobby_menu);
			Nettention.Proud.Marshaler.Write(msg,stage_data_id);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestRaidInfo,Common.RequestRaidInfo);
		}

		/// <summary>
		/// Both arguments are longs written with the Proud marshaler, hero_id before room_number.
		/// </summary>
		public bool RequestEnterPrivateRoom(HostID remote,RmiContext rmiContext,long hero_id,long room_number)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestEnterPrivateRoom;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,hero_id);
			Nettention.Proud.Marshaler.Write(msg,room_number);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestEnterPrivateRoom,Common.RequestEnterPrivateRoom);
		}

		public bool RequestEnterPrivateRoom(HostID[] remotes,RmiContext rmiContext,long hero_id,long room_number)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestEnterPrivateRoom;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg,hero_id);
			Nettention.Proud.Marshaler.Write(msg,room_number);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestEnterPrivateRoom,Common.RequestEnterPrivateRoom);
		}

		/// <summary>
		/// unique_id is an unsigned 64-bit value. The stage ID list is written by
		/// BMCommon.Marshaler, so that marshaler decides its length and element encoding. The token
		/// string follows the list.
		/// </summary>
		public bool RequestConfirm_Steam(HostID remote,RmiContext rmiContext, ulong unique_id, List<int> stage_data_id_list, string ds_token_id)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestConfirm_Steam;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg, unique_id);
			BMCommon.Marshaler.Write(msg, stage_data_id_list);
			Nettention.Proud.Marshaler.Write(msg, ds_token_id);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestConfirm_Steam,Common.RequestConfirm_Steam);
		}

		public bool RequestConfirm_Steam(HostID[] remotes,RmiContext rmiContext, ulong unique_id, List<int> stage_data_id_list, string ds_token_id)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestConfirm_Steam;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg, unique_id);
			BMCommon.Marshaler.Write(msg, stage_data_id_list);
			Nettention.Proud.Marshaler.Write(msg, ds_token_id);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestConfirm_Steam,Common.RequestConfirm_Steam);
		}

		/// <summary>
		/// Carries no arguments: the message holds only the RmiID, so ID 4008 alone identifies the
		/// request.
		/// </summary>
		public bool RequestRaidInfo_Steam(HostID remote,RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestRaidInfo_Steam;
			msg.Write(rmiID);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestRaidInfo_Steam,Common.RequestRaidInfo_Steam);
		}

		public bool RequestRaidInfo_Steam(HostID[] remotes,RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestRaidInfo_Steam;
			msg.Write(rmiID);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestRaidInfo_Steam,Common.RequestRaidInfo_Steam);
		}

		/// <summary>
		/// Carries a single long room number after the ID.
		/// </summary>
		public bool RequestRaidInfoAbountRoomNumber_Steam(HostID remote,RmiContext rmiContext,long room_number)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestRaidInfoAbountRoomNumber_Steam;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg, room_number);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestRaidInfoAbountRoomNumber_Steam,Common.RequestRaidInfoAbountRoomNumber_Steam);
		}

		public bool RequestRaidInfoAbountRoomNumber_Steam(HostID[] remotes,RmiContext rmiContext,long room_number)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestRaidInfoAbountRoomNumber_Steam;
			msg.Write(rmiID);
			Nettention.Proud.Marshaler.Write(msg, room_number);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestRaidInfoAbountRoomNumber_Steam,Common.RequestRaidInfoAbountRoomNumber_Steam);
		}

		/// <summary>
		/// Like RequestRaidInfo_Steam, the message is just the RmiID, here 4010.
		/// </summary>
		public bool RequestRoomList_Steam(HostID remote,RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestRoomList_Steam;
			msg.Write(rmiID);
			HostID[] sendTo = new HostID[1];
			sendTo[0] = remote;
			return this.RmiSend(sendTo,rmiContext,msg,RmiName_RequestRoomList_Steam,Common.RequestRoomList_Steam);
		}

		public bool RequestRoomList_Steam(HostID[] remotes,RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID rmiID = Common.RequestRoomList_Steam;
			msg.Write(rmiID);
			return RmiSend(remotes,rmiContext,msg,RmiName_RequestRoomList_Steam,Common.RequestRoomList_Steam);
		}

		/// <summary>
		/// Returns the static array from Common itself, not a copy, so every caller gets the same
		/// instance of the ten IDs, and any change to that array changes what this proxy reports.
		/// </summary>
		public override RmiID[] GetRmiIDList() { return Common.RmiIDList; }
	}
}
