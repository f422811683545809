/*
 * Serializes raid-related notifications into Proud messages and sends them to one or more remote
 * hosts. Each notification has two overloads: one takes a single HostID and wraps it in a
 * one-element array, and the other takes an array of hosts; both build the message the same way. A
 * message is a fresh Message whose first field is the RmiID from Common, followed by the arguments
 * in declaration order. The message is then passed to RmiSend, inherited from RmiProxy, together
 * with the matching RmiName constant and RmiID. The only shared state read is the base class core,
 * which is consulted for packet mode on every send.
 */
using System; // SByte etc.
using System.Collections; // Stack
using System.Collections.Generic; // List
using Nettention.Proud;

namespace RaidS2C
{
	/// <summary>
	/// Derives from RmiProxy, which supplies core and RmiSend. The class declares no instance
	/// fields of its own, only constants, so each send method works purely from its arguments and
	/// the inherited members.
	/// </summary>
	internal class Proxy : RmiProxy 
	{
		/// <summary>
		/// Each RmiName constant is passed as the name argument of RmiSend, beside the RmiID of the
		/// same notification, and is shared by the single-host and multi-host overloads that follow
		/// it.
		/// </summary>
		public const string RmiName_NotifyStartRaid = "";
		/// <summary>
		/// Carries only an error code. With one remote, this overload builds the same message as
		/// the array overload called with new HostID[]{remote}.
		/// </summary>
		public bool NotifyStartRaid(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			// A new Message is created on each call, so two sends never write into the same
			// Message object.
			Message __msg = new Message();
			// Packet mode is read from core each time a message is built rather than being cached,
			// so a change to the core's mode applies to the next message.
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyStartRaid;
			// The RmiID is written before any argument, which makes it the leading field of the
			// message body. Each argument after it is appended in the order it is written.
			__msg.Write(__rmiID);
			// SocketErrorCode is a project type, so it is written with BMCommon.Marshaler. The
			// Proud marshaler is used for the long, int, string and bool parameters elsewhere in
			// this class.
			BMCommon.Marshaler.Write(__msg, error_code);

			// Returns RmiSend's bool unchanged; this method adds no retry or result check of its
			// own.
			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyStartRaid,Common.NotifyStartRaid);
		}

		/// <summary>
		/// Multi-host form: remotes goes straight into one RmiSend call, so every host in the array
		/// is addressed with the same message and the same RmiContext.
		/// </summary>
		public bool NotifyStartRaid(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyStartRaid;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyStartRaid,Common.NotifyStartRaid);
		}


		public const string RmiName_NotifyAccept = "";
		/// <summary>
		/// The payload is error_code followed by the 64-bit hero_id.
		/// </summary>
		public bool NotifyAccept(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, long hero_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyAccept;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);
			// hero_id is a primitive long and goes through the Proud marshaler. Swapping this
			// write with the error code write would reorder the message layout.
			Nettention.Proud.Marshaler.Write(__msg, hero_id);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyAccept,Common.NotifyAccept);
		}

		/// <summary>
		/// This must write the same fields in the same order as the single-host NotifyAccept, so
		/// any change to one overload has to be repeated in the other.
		/// </summary>
		public bool NotifyAccept(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code, long hero_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyAccept;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, hero_id);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyAccept,Common.NotifyAccept);
		}


		public const string RmiName_NotifyDecline = "";
		/// <summary>
		/// Uses the same payload layout as NotifyAccept, an error code then a long hero_id, but
		/// under Common.NotifyDecline, so the two differ in the message only by their RmiID.
		/// </summary>
		public bool NotifyDecline(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, long hero_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyDecline;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, hero_id);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyDecline,Common.NotifyDecline);
		}

		public bool NotifyDecline(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code, long hero_id)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyDecline;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, hero_id);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyDecline,Common.NotifyDecline);
		}


		public const string RmiName_NotifyCompleteDataLoading = "";
		/// <summary>
		/// Carries only an error code, like NotifyStartRaid, under its own RmiID.
		/// </summary>
		public bool NotifyCompleteDataLoading(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyCompleteDataLoading;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyCompleteDataLoading,Common.NotifyCompleteDataLoading);
		}

		public bool NotifyCompleteDataLoading(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyCompleteDataLoading;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyCompleteDataLoading,Common.NotifyCompleteDataLoading);
		}


		public const string RmiName_NotifyEndRaid = "";
		/// <summary>
		/// This is the largest payload in the class: the error code, the reward_map string, the
		/// list of PlayerInfoDto and is_clear, in that order.
		/// </summary>
		public bool NotifyEndRaid(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, string reward_map, List<BMCommon.PlayerInfoDto> player_info_dto_list, bool is_clear)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyEndRaid;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);
			// reward_map is sent as a plain string through the Proud marshaler; this method does
			// not inspect or check its content.
			Nettention.Proud.Marshaler.Write(__msg, reward_map);
			// The whole List<PlayerInfoDto> is serialized by BMCommon.Marshaler in a single call,
			// so how an empty or null list ends up in the message is decided by that marshaler.
			BMCommon.Marshaler.Write(__msg, player_info_dto_list);
			// is_clear is written last, so it is the final field of the message.
			Nettention.Proud.Marshaler.Write(__msg, is_clear);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyEndRaid,Common.NotifyEndRaid);
		}

		/// <summary>
		/// Array overload of NotifyEndRaid. It writes exactly the same four fields in the same
		/// order as the single-host version, so the two must be changed together.
		/// </summary>
		public bool NotifyEndRaid(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code, string reward_map, List<BMCommon.PlayerInfoDto> player_info_dto_list, bool is_clear)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyEndRaid;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, reward_map);
			BMCommon.Marshaler.Write(__msg, player_info_dto_list);
			Nettention.Proud.Marshaler.Write(__msg, is_clear);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyEndRaid,Common.NotifyEndRaid);
		}


		public const string RmiName_NotifyReadyCount = "";
		/// <summary>
		/// There is no error code here; the payload is just the int ready_count.
		/// </summary>
		public bool NotifyReadyCount(HostID remote, RmiContext rmiContext, int ready_count)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyReadyCount;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, ready_count);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyReadyCount,Common.NotifyReadyCount);
		}

		public bool NotifyReadyCount(HostID[] remotes,RmiContext rmiContext, int ready_count)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyReadyCount;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, ready_count);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyReadyCount,Common.NotifyReadyCount);
		}


		public const string RmiName_NotifyExceedReadyCount = "";
		/// <summary>
		/// Writes the RmiID with no arguments, so the message body is the ID field alone.
		/// </summary>
		public bool NotifyExceedReadyCount(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyExceedReadyCount;
			// Nothing follows the RmiID, so RmiSend is reached with a message holding only the
			// identifier.
			__msg.Write(__rmiID);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyExceedReadyCount,Common.NotifyExceedReadyCount);
		}

		public bool NotifyExceedReadyCount(HostID[] remotes,RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyExceedReadyCount;
			__msg.Write(__rmiID);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyExceedReadyCount,Common.NotifyExceedReadyCount);
		}


		public const string RmiName_NotifyRoomInfoDto = "";
		/// <summary>
		/// Serializes an entire RoomInfoDto through BMCommon.Marshaler as the only argument.
		/// </summary>
		public bool NotifyRoomInfoDto(HostID remote, RmiContext rmiContext, BMCommon.RoomInfoDto room_info_dto)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyRoomInfoDto;
			__msg.Write(__rmiID);
			// How the fields of the DTO are laid out is decided inside BMCommon.Marshaler, not
			// here.
			BMCommon.Marshaler.Write(__msg, room_info_dto);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyRoomInfoDto,Common.NotifyRoomInfoDto);
		}

		public bool NotifyRoomInfoDto(HostID[] remotes,RmiContext rmiContext, BMCommon.RoomInfoDto room_info_dto)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyRoomInfoDto;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, room_info_dto);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyRoomInfoDto,Common.NotifyRoomInfoDto);
		}


		public const string RmiName_NotifyError = "";
		/// <summary>
		/// An error-only payload like NotifyStartRaid; only the RmiID tells the two apart in the
		/// message.
		/// </summary>
		public bool NotifyError(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyError;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyError,Common.NotifyError);
		}

		public bool NotifyError(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyError;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyError,Common.NotifyError);
		}


		public const string RmiName_NotifyStartCount = "";
		/// <summary>
		/// The payload is a single int, start_count, written with the Proud marshaler.
		/// </summary>
		public bool NotifyStartCount(HostID remote, RmiContext rmiContext, int start_count)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyStartCount;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, start_count);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyStartCount,Common.NotifyStartCount);
		}

		public bool NotifyStartCount(HostID[] remotes,RmiContext rmiContext, int start_count)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyStartCount;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, start_count);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyStartCount,Common.NotifyStartCount);
		}


		public const string RmiName_NotifyStartRaidStage = "";
		/// <summary>
		/// An error-code-only notification sent under Common.NotifyStartRaidStage.
		/// </summary>
		public bool NotifyStartRaidStage(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyStartRaidStage;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyStartRaidStage,Common.NotifyStartRaidStage);
		}

		public bool NotifyStartRaidStage(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyStartRaidStage;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyStartRaidStage,Common.NotifyStartRaidStage);
		}


		public const string RmiName_PlayRaid = "";
		/// <summary>
		/// Sends one int, remaining_expired_time, with no error code before it; this code does not
		/// fix its unit.
		/// </summary>
		public bool PlayRaid(HostID remote, RmiContext rmiContext, int remaining_expired_time)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.PlayRaid;
			__msg.Write(__rmiID);
			// An int goes through the Proud marshaler here, the same as ready_count and
			// start_count.
			Nettention.Proud.Marshaler.Write(__msg, remaining_expired_time);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_PlayRaid,Common.PlayRaid);
		}

		public bool PlayRaid(HostID[] remotes,RmiContext rmiContext, int remaining_expired_time)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.PlayRaid;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, remaining_expired_time);

			return RmiSend(remotes,rmiContext,__msg,RmiName_PlayRaid,Common.PlayRaid);
		}


		public const string RmiName_NotifyRaidTimeout = "";
		/// <summary>
		/// Takes no arguments, like NotifyExceedReadyCount and NotifyGetOut.
		/// </summary>
		public bool NotifyRaidTimeout(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyRaidTimeout;
			__msg.Write(__rmiID);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyRaidTimeout,Common.NotifyRaidTimeout);
		}

		public bool NotifyRaidTimeout(HostID[] remotes,RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyRaidTimeout;
			__msg.Write(__rmiID);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyRaidTimeout,Common.NotifyRaidTimeout);
		}


		public const string RmiName_NotifyGetOut = "";
		/// <summary>
		/// Also carries only the RmiID. NotifyRaidTimeout, NotifyExceedReadyCount and this method
		/// build bodies that differ only in the RmiID written.
		/// </summary>
		public bool NotifyGetOut(HostID remote, RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyGetOut;
			__msg.Write(__rmiID);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifyGetOut,Common.NotifyGetOut);
		}

		public bool NotifyGetOut(HostID[] remotes,RmiContext rmiContext)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifyGetOut;
			__msg.Write(__rmiID);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyGetOut,Common.NotifyGetOut);
		}


		public const string RmiName_NotifySendReadyGame = "";
		/// <summary>
		/// An error-code-only notification with the same shape as NotifySendNextArea below.
		/// </summary>
		public bool NotifySendReadyGame(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifySendReadyGame;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifySendReadyGame,Common.NotifySendReadyGame);
		}

		public bool NotifySendReadyGame(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifySendReadyGame;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifySendReadyGame,Common.NotifySendReadyGame);
		}


		public const string RmiName_NotifySendNextArea = "";
		/// <summary>
		/// The last notification in the class: an error code only, sent under
		/// Common.NotifySendNextArea.
		/// </summary>
		public bool NotifySendNextArea(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifySendNextArea;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			return RmiSend(new HostID[]{remote},rmiContext,__msg,RmiName_NotifySendNextArea,Common.NotifySendNextArea);
		}

		public bool NotifySendNextArea(HostID[] remotes,RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = this.core.IsSimplePacketMode();
			RmiID __rmiID = Common.NotifySendNextArea;
			__msg.Write(__rmiID);
			BMCommon.Marshaler.Write(__msg, error_code);

			// The RmiID passed to RmiSend here is the same Common value written at the head of the
			// message, matching the pattern of every other send method above.
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifySendNextArea,Common.NotifySendNextArea);
		}


 		public const string RmiName_First = "";
 		/// <summary>
 		/// Overrides the base member by returning the ID list kept in Common rather than building
 		/// one here. As a result, the IDs written by the send methods and the list this proxy
 		/// reports both come from Common.
 		/// </summary>
 		public override RmiID[] GetRmiIDList()
 		{
 			return Common.RmiIDList;
 		}


	}
}
