/*
 * Builds and sends server-to-client arena notifications as ProudNet remote method calls. Each
 * message has two overloads. One takes a single HostID and the other takes an array of HostIDs,
 * and both produce the same bytes. Every method creates a fresh Message and copies the packet mode
 * from the inherited core before writing anything. It then writes a fixed numeric RmiID from 4501
 * to 4513, marshals the arguments back to back in declaration order, and hands the message to the
 * inherited RmiSend. The bool that RmiSend returns is passed straight back to the caller, and no
 * state is kept between calls.
 */
using Nettention.Proud;

namespace ArenaS2C
{
	/// <summary>
	/// Derives from RmiProxy, which supplies the core field and the RmiSend method that every send
	/// method below relies on, so an instance is only usable once the base class has been attached
	/// to a core.
	/// </summary>
	internal class Proxy : RmiProxy 
	{
		// remote methods.
		public const string RmiName_NotifyJoinP2P = "";
		public const string RmiName_NotifyEndArena = "";
		public const string RmiName_NotifyExceedExpiredTime = "";
		public const string RmiName_NotifyLeaveHeroId = "";
		public const string RmiName_NotifyStartArena = "";
		public const string RmiName_NotifyStartCount = "";
		public const string RmiName_NotifyError = "";
		public const string RmiName_NotifyCreateFriendlyMatch = "";
		public const string RmiName_NotifyCancelFriendlyMatch = "";
		public const string RmiName_NotifyCompleteDataLoading = "";
		public const string RmiName_NotifyFriendlyMatchJoinP2P = "";
		public const string RmiName_NotifyStartArena1vs1Stage = "";
		public const string RmiName_NotifyClientPing = "";
		public const string RmiName_First = "";
				
		/// <summary>
		/// Message 4501, single-target form: the payload is the error code, then the hero info,
		/// then the arena info, in that order.
		/// </summary>
		public bool NotifyJoinP2P(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.ArenaInfoDto arena_info_dto)
		{
			var __msg = new Nettention.Proud.Message();
			// The packet mode is read from core on every call rather than cached, and it is set
			// before the ID is written, so the whole message, header included, is built in the
			// mode current at send time.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			// The ID is written ahead of any argument so it leads the payload. The same number is
			// passed again to RmiSend, so the two literals have to be changed together.
			RmiID __msgid = (RmiID)4501;
			__msg.Write(__msgid);
			// Error codes and DTO types go through the BMCommon.Marshaler overloads, while the
			// later primitive fields go through the library's own marshaler.
			BMCommon.Marshaler.Write(__msg, error_code);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			BMCommon.Marshaler.Write(__msg, arena_info_dto);
			// Wrapping the one host in a one-element array lets the single-target overload share
			// the array-based RmiSend path unchanged.
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			// The result of RmiSend is returned as is. This method adds no retry or error handling
			// of its own.
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4501 );
		}
		
		/// <summary>
		/// Array form of message 4501: it writes exactly the same fields as the single-target
		/// overload and sends them to every host in the array. What happens on a null or empty
		/// array is left to RmiSend.
		/// </summary>
		public bool NotifyJoinP2P(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.ArenaInfoDto arena_info_dto)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4501;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			BMCommon.Marshaler.Write(__msg, arena_info_dto);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4501 );
		}
				
		/// <summary>
		/// Message 4502: the field order is error code, draw flag, winning hero id, losing hero id,
		/// then the result string. Because fields are read back sequentially, reordering these
		/// writes changes the wire layout.
		/// </summary>
		public bool NotifyEndArena(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, bool is_draw, long win_hero_id, long lose_hero_id, string result_dto)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4502;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			// The draw flag, both ids and the result string use Nettention.Proud.Marshaler,
			// whereas the error code above uses BMCommon.Marshaler.
			Nettention.Proud.Marshaler.Write(__msg, is_draw);
			Nettention.Proud.Marshaler.Write(__msg, win_hero_id);
			Nettention.Proud.Marshaler.Write(__msg, lose_hero_id);
			Nettention.Proud.Marshaler.Write(__msg, result_dto);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4502 );
		}
		
		/// <summary>
		/// Array form of message 4502, with the same field order as the single-target overload.
		/// </summary>
		public bool NotifyEndArena(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, bool is_draw, long win_hero_id, long lose_hero_id, string result_dto)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4502;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			Nettention.Proud.Marshaler.Write(__msg, is_draw);
			Nettention.Proud.Marshaler.Write(__msg, win_hero_id);
			Nettention.Proud.Marshaler.Write(__msg, lose_hero_id);
			Nettention.Proud.Marshaler.Write(__msg, result_dto);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4502 );
		}
				
		/// <summary>
		/// Message 4503 carries no arguments, so the payload is just the ID after the header.
		/// </summary>
		public bool NotifyExceedExpiredTime(Nettention.Proud.HostID remote, RmiContext rmiContext)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4503;
			__msg.Write(__msgid);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4503 );
		}
		
		/// <summary>
		/// Array form of message 4503, which is also ID-only.
		/// </summary>
		public bool NotifyExceedExpiredTime(HostID[] remotes, RmiContext rmiContext)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4503;
			__msg.Write(__msgid);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4503 );
		}
				
		/// <summary>
		/// Message 4504 carries a single long after the ID.
		/// </summary>
		public bool NotifyLeaveHeroId(Nettention.Proud.HostID remote, RmiContext rmiContext, long leave_hero_id)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4504;
			__msg.Write(__msgid);
			Nettention.Proud.Marshaler.Write(__msg, leave_hero_id);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4504 );
		}
		
		/// <summary>
		/// Array form of message 4504.
		/// </summary>
		public bool NotifyLeaveHeroId(HostID[] remotes, RmiContext rmiContext, long leave_hero_id)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4504;
			__msg.Write(__msgid);
			Nettention.Proud.Marshaler.Write(__msg, leave_hero_id);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4504 );
		}
				
		/// <summary>
		/// Message 4505 carries only an error code. Messages 4507, 4509, 4510 and 4512 have the
		/// identical layout, so the ID is the only thing that tells them apart on the wire.
		/// </summary>
		public bool NotifyStartArena(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4505;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4505 );
		}
		
		/// <summary>
		/// Array form of message 4505.
		/// </summary>
		public bool NotifyStartArena(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4505;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4505 );
		}
				
		/// <summary>
		/// Message 4506 carries a single int after the ID.
		/// </summary>
		public bool NotifyStartCount(Nettention.Proud.HostID remote, RmiContext rmiContext, int start_count)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4506;
			__msg.Write(__msgid);
			Nettention.Proud.Marshaler.Write(__msg, start_count);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4506 );
		}
		
		/// <summary>
		/// Array form of message 4506.
		/// </summary>
		public bool NotifyStartCount(HostID[] remotes, RmiContext rmiContext, int start_count)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4506;
			__msg.Write(__msgid);
			Nettention.Proud.Marshaler.Write(__msg, start_count);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4506 );
		}
				
		/// <summary>
		/// Message 4507: the ID followed by an error code alone.
		/// </summary>
		public bool NotifyError(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4507;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4507 );
		}
		
		/// <summary>
		/// Array form of message 4507.
		/// </summary>
		public bool NotifyError(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4507;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4507 );
		}
				
		/// <summary>
		/// Message 4508: the error code followed by the arena info. Unlike 4501 and 4511, no hero
		/// info is written.
		/// </summary>
		public bool NotifyCreateFriendlyMatch(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.ArenaInfoDto arena_info_dto)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4508;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			BMCommon.Marshaler.Write(__msg, arena_info_dto);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4508 );
		}
		
		/// <summary>
		/// Array form of message 4508, with the same two fields in the same order.
		/// </summary>
		public bool NotifyCreateFriendlyMatch(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.ArenaInfoDto arena_info_dto)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4508;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			BMCommon.Marshaler.Write(__msg, arena_info_dto);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4508 );
		}
				
		/// <summary>
		/// Message 4509: the ID followed by an error code alone.
		/// </summary>
		public bool NotifyCancelFriendlyMatch(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4509;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4509 );
		}
		
		/// <summary>
		/// Array form of message 4509.
		/// </summary>
		public bool NotifyCancelFriendlyMatch(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4509;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4509 );
		}
				
		/// <summary>
		/// Message 4510: the ID followed by an error code alone.
		/// </summary>
		public bool NotifyCompleteDataLoading(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4510;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4510 );
		}
		
		/// <summary>
		/// Array form of message 4510.
		/// </summary>
		public bool NotifyCompleteDataLoading(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4510;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4510 );
		}
				
		/// <summary>
		/// Message 4511 writes the same three fields in the same order as 4501 (error code, hero
		/// info, arena info). Only the ID, 4511 against 4501, distinguishes the two calls.
		/// </summary>
		public bool NotifyFriendlyMatchJoinP2P(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.ArenaInfoDto arena_info_dto)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4511;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			BMCommon.Marshaler.Write(__msg, arena_info_dto);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4511 );
		}
		
		/// <summary>
		/// Array form of message 4511.
		/// </summary>
		public bool NotifyFriendlyMatchJoinP2P(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.ArenaInfoDto arena_info_dto)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4511;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			BMCommon.Marshaler.Write(__msg, hero_info_dto);
			BMCommon.Marshaler.Write(__msg, arena_info_dto);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4511 );
		}
				
		/// <summary>
		/// Message 4512: the ID followed by an error code alone.
		/// </summary>
		public bool NotifyStartArena1vs1Stage(Nettention.Proud.HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4512;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4512 );
		}
		
		/// <summary>
		/// Array form of message 4512.
		/// </summary>
		public bool NotifyStartArena1vs1Stage(HostID[] remotes, RmiContext rmiContext, BMCommon.SocketErrorCode error_code)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4512;
			__msg.Write(__msgid);
			BMCommon.Marshaler.Write(__msg, error_code);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4512 );
		}
				
		/// <summary>
		/// Message 4513: a long hero id written before an int ping. Both go through the library
		/// marshaler, and swapping the two writes would change the layout.
		/// </summary>
		public bool NotifyClientPing(Nettention.Proud.HostID remote, RmiContext rmiContext, long hero_id, int ping)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4513;
			__msg.Write(__msgid);
			Nettention.Proud.Marshaler.Write(__msg, hero_id);
			Nettention.Proud.Marshaler.Write(__msg, ping);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend( __remotes,rmiContext, __msg, "", (RmiID)4513 );
		}
		
		/// <summary>
		/// Array form of message 4513, with the same long-then-int order.
		/// </summary>
		public bool NotifyClientPing(HostID[] remotes, RmiContext rmiContext, long hero_id, int ping)
		{
			var __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __msgid = (RmiID)4513;
			__msg.Write(__msgid);
			Nettention.Proud.Marshaler.Write(__msg, hero_id);
			Nettention.Proud.Marshaler.Write(__msg, ping);
			return RmiSend(remotes,rmiContext, __msg, "", (RmiID)4513 );
		}
						
		/// <summary>
		/// The base class calls this to learn which IDs this proxy uses. It returns
		/// Common.RmiIDList as is, and nothing here compares that list with the literals 4501 to
		/// 4513 written above.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
