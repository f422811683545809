/*
 * Builds server-to-client remote calls on top of Proud's RmiProxy and sends them to one or more
 * connected hosts. Each notification has two overloads that build the same message: the
 * single-host one wraps its HostID in a one-element array, and the other takes the array as given.
 * Each builds a new Message, copies the core's simple packet mode, writes the RMI ID first and
 * then marshals the arguments in a fixed order. It passes the message, the same ID and a name
 * constant to RmiSend and returns RmiSend's bool. The receiving side must read the ID and fields
 * in exactly this order and with these types.
 */
using System.Collections.Generic;
using Nettention.Proud;
using BMCommon;

namespace LobbyS2C
{
	/// <summary> 
	///  This class defines server to client S2C proxy. 
	///  Lets you call client's S2C RMI method.
	/// </summary>
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// Each name constant is passed to RmiSend together with its method's numeric RmiID. Only
		/// the numeric ID is written into the message body, so renaming a constant does not change
		/// the bytes on the wire.
		/// </summary>
		public const string RmiName_NotifyConfirm = ""; 
		public const string RmiName_NotifyError = ""; 
		public const string RmiName_NotifyMatchingStart = ""; 
		public const string RmiName_NotifyMatchingStop = ""; 
		public const string RmiName_NotifyArenaInfo = ""; 
		public const string RmiName_NotifyMatchingTimeout = ""; 
		public const string RmiName_NotifyRaidInfo = ""; 
		public const string RmiName_NotifyEnterPrivateRoom = ""; 
		public const string RmiName_NotifyConfirm_Steam = ""; 
		public const string RmiName_NotifyRaidInfo_Steam = ""; 
		public const string RmiName_NotifyRaidInfoAbountRoomNumber_Steam = ""; 
		public const string RmiName_NotifyRoomList_Steam = ""; 
		public const string RmiName_First = ""; 
		/// <summary>
		/// Payload is ID 3501 followed by error_code only. The single HostID is put into a new
		/// one-element array so this overload can use the same RmiSend call as the array overload.
		/// </summary>
		public bool NotifyConfirm(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			// Each message takes its packet mode from the core this proxy is attached to, and it
			// is set before any field is written.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3501 ;
			// The ID goes first because the receiver reads it to choose a handler before it
			// decodes any argument. Writing an argument before the ID would shift every field.
			__msg.Write(__rmiIDReserved1);
			// error_code is a project type, so it goes through BMCommon.Marshaler. Strings, ports
			// and HostIDs in later methods use Nettention.Proud.Marshaler instead.
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			// The result is whatever RmiSend reports. Nothing here retries or inspects it, so the
			// caller decides what a false return means.
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyConfirm, 
				( RmiID ) 3501
				);
		}

		/// <summary>
		/// Builds the same bytes as the single-host overload, but sends them to every HostID in the
		/// caller's array. The array is not copied or checked here.
		/// </summary>
		public bool NotifyConfirm(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3501 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyConfirm, 
				( RmiID ) 3501
				);
		}

		/// <summary>
		/// Same layout as NotifyConfirm, with error_code as the only field. Receivers tell the two
		/// apart solely by ID 3502 versus 3501.
		/// </summary>
		public bool NotifyError(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3502 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyError, 
				( RmiID ) 3502
				);
		}

		public bool NotifyError(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3502 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyError, 
				( RmiID ) 3502
				);
		}

		/// <summary>
		/// Matching start uses ID 3503 and carries only an error_code. The stop notification below
		/// uses 3504 with the same layout.
		/// </summary>
		public bool NotifyMatchingStart(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3503 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyMatchingStart, 
				( RmiID ) 3503
				);
		}

		public bool NotifyMatchingStart(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3503 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyMatchingStart, 
				( RmiID ) 3503
				);
		}

		/// <summary>
		/// Differs from NotifyMatchingStart only in the ID (3504) and the name constant. Swapping
		/// the two IDs would swap start and stop on the client.
		/// </summary>
		public bool NotifyMatchingStop(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3504 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyMatchingStop, 
				( RmiID ) 3504
				);
		}

		public bool NotifyMatchingStop(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3504 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyMatchingStop, 
				( RmiID ) 3504
				);
		}

		/// <summary>
		/// Wire order for 3505 is error_code, server IP string, ushort port, P2P group HostID, left
		/// hero, then right hero. The client stub must read these six fields in that order.
		/// </summary>
		public bool NotifyArenaInfo(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string arena_server_ip,
			ushort arena_server_port,
			HostID p2p_group_id,
			HeroInfoDto left_hero_info_dto,
			HeroInfoDto right_hero_info_dto)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3505 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, arena_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, arena_server_port);
			// The P2P group is sent as a HostID value, so it is marshaled by the Proud marshaler
			// like the IP and port.
			Nettention.Proud.Marshaler.Write(__msg, p2p_group_id);
			// The left hero is written before the right one. If this order were reversed, the
			// receiver would assign each hero to the opposite side.
			BMCommon.Marshaler.Write(__msg, left_hero_info_dto);
			BMCommon.Marshaler.Write(__msg, right_hero_info_dto);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyArenaInfo, 
				( RmiID ) 3505
				);
		}

		/// <summary>
		/// The multi-host form sends identical arena details, both heroes included, to every listed
		/// host.
		/// </summary>
		public bool NotifyArenaInfo(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string arena_server_ip,
			ushort arena_server_port,
			HostID p2p_group_id,
			HeroInfoDto left_hero_info_dto,
			HeroInfoDto right_hero_info_dto)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3505 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, arena_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, arena_server_port);
			Nettention.Proud.Marshaler.Write(__msg, p2p_group_id);
			BMCommon.Marshaler.Write(__msg, left_hero_info_dto);
			BMCommon.Marshaler.Write(__msg, right_hero_info_dto);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyArenaInfo, 
				( RmiID ) 3505
				);
		}

		/// <summary>
		/// Timeout carries no arguments, so the message body is just RmiID 3506. Nothing is
		/// marshaled after the ID.
		/// </summary>
		public bool NotifyMatchingTimeout(
			HostID remote,
			RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3506 ;
			__msg.Write(__rmiIDReserved1);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyMatchingTimeout, 
				( RmiID ) 3506
				);
		}

		public bool NotifyMatchingTimeout(
			HostID[] remotes,
			RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3506 ;
			__msg.Write(__rmiIDReserved1);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyMatchingTimeout, 
				( RmiID ) 3506
				);
		}

		/// <summary>
		/// Wire order for 3507 is error_code, IP, port, then stage_data_id as an int. No P2P group
		/// is sent, unlike NotifyEnterPrivateRoom.
		/// </summary>
		public bool NotifyRaidInfo(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string raid_server_ip,
			ushort raid_server_port,
			int stage_data_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3507 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_port);
			// stage_data_id is the last field, so the reader consumes it only after the port.
			Nettention.Proud.Marshaler.Write(__msg, stage_data_id);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyRaidInfo, 
				( RmiID ) 3507
				);
		}

		public bool NotifyRaidInfo(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string raid_server_ip,
			ushort raid_server_port,
			int stage_data_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3507 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_port);
			Nettention.Proud.Marshaler.Write(__msg, stage_data_id);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyRaidInfo, 
				( RmiID ) 3507
				);
		}

		/// <summary>
		/// Uses the same first three fields as NotifyRaidInfo, but inserts the P2P group HostID
		/// between the port and stage_data_id. A reader written for 3507 would misread 3508.
		/// </summary>
		public bool NotifyEnterPrivateRoom(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string raid_server_ip,
			ushort raid_server_port,
			HostID p2p_group_id,
			int stage_data_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3508 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_port);
			// The group ID comes before stage_data_id here. The receiver has to read a HostID at
			// this position, not an int.
			Nettention.Proud.Marshaler.Write(__msg, p2p_group_id);
			Nettention.Proud.Marshaler.Write(__msg, stage_data_id);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyEnterPrivateRoom, 
				( RmiID ) 3508
				);
		}

		public bool NotifyEnterPrivateRoom(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string raid_server_ip,
			ushort raid_server_port,
			HostID p2p_group_id,
			int stage_data_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3508 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_port);
			Nettention.Proud.Marshaler.Write(__msg, p2p_group_id);
			Nettention.Proud.Marshaler.Write(__msg, stage_data_id);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyEnterPrivateRoom, 
				( RmiID ) 3508
				);
		}

		/// <summary>
		/// Payload matches NotifyConfirm, an error_code only, but under ID 3509. This lets a client
		/// give the Steam confirmation its own handler.
		/// </summary>
		public bool NotifyConfirm_Steam(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3509 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyConfirm_Steam, 
				( RmiID ) 3509
				);
		}

		public bool NotifyConfirm_Steam(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3509 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyConfirm_Steam, 
				( RmiID ) 3509
				);
		}

		/// <summary>
		/// Like NotifyRaidInfo but without stage_data_id, so the message ends after the ushort port
		/// under ID 3510.
		/// </summary>
		public bool NotifyRaidInfo_Steam(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string raid_server_ip,
			ushort raid_server_port)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3510 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_port);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyRaidInfo_Steam, 
				( RmiID ) 3510
				);
		}

		public bool NotifyRaidInfo_Steam(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string raid_server_ip,
			ushort raid_server_port)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3510 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_port);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyRaidInfo_Steam, 
				( RmiID ) 3510
				);
		}

		/// <summary>
		/// Extends NotifyRaidInfo_Steam's layout with a P2P group HostID at the end, under ID 3511.
		/// The error_code, IP and port come first in the same order.
		/// </summary>
		public bool NotifyRaidInfoAbountRoomNumber_Steam(
			HostID remote,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string raid_server_ip,
			ushort raid_server_port,
			HostID p2p_group_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3511 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_port);
			Nettention.Proud.Marshaler.Write(__msg, p2p_group_id);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyRaidInfoAbountRoomNumber_Steam, 
				( RmiID ) 3511
				);
		}

		public bool NotifyRaidInfoAbountRoomNumber_Steam(
			HostID[] remotes,
			RmiContext rmiContext,
			SocketErrorCode error_code,
			string raid_server_ip,
			ushort raid_server_port,
			HostID p2p_group_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3511 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_ip);
			Nettention.Proud.Marshaler.Write(__msg, raid_server_port);
			Nettention.Proud.Marshaler.Write(__msg, p2p_group_id);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyRaidInfoAbountRoomNumber_Steam, 
				( RmiID ) 3511
				);
		}

		/// <summary>
		/// The whole list is written by BMCommon.Marshaler under ID 3512. How an empty or null list
		/// is encoded depends on that marshaler's List&lt;RoomDto&gt; overload, not on this method.
		/// </summary>
		public bool NotifyRoomList_Steam(
			HostID remote,
			RmiContext rmiContext,
			List<RoomDto> room_dto_list)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3512 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, room_dto_list);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend ( 
				__remotes, 
				rmiContext, 
				__msg, 
				RmiName_NotifyRoomList_Steam, 
				( RmiID ) 3512
				);
		}

		/// <summary>
		/// Sends one serialized room list to every host in remotes. Each recipient receives the
		/// same rooms in the same order.
		/// </summary>
		public bool NotifyRoomList_Steam(
			HostID[] remotes,
			RmiContext rmiContext,
			List<RoomDto> room_dto_list)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiIDReserved1 = (RmiID)3512 ;
			__msg.Write(__rmiIDReserved1);
			BMCommon.Marshaler.Write(__msg, room_dto_list);
			return RmiSend ( 
				remotes,
				rmiContext, 
				__msg, 
				RmiName_NotifyRoomList_Steam, 
				( RmiID ) 3512
				);
		}

		/// <summary>
		/// The IDs this proxy reports come from Common.RmiIDList rather than from the numbers in
		/// the methods above. Adding or renumbering a method also needs a matching entry in that
		/// list.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
