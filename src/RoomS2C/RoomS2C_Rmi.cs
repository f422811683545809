namespace RoomS2C
{
using Nettention.Proud;
// enable_warning_all. No dependency from XXXRmi.cs to XXXPch.cs, so no project dependency setting is required.
// compiler directives have effect from the point they appear.
#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0219

internal class Common
{

		/// <summary>
		/// These IDs are the wire identifiers the receiving stub switches on. The send methods
		/// below write the same numbers as literals, so changing a value here also requires
		/// changing the matching literal.
		/// </summary>
		public const Nettention.Proud.RmiID NotifyJoinP2P = (RmiID)6001;
		public const Nettention.Proud.RmiID NotifySetRoomToggle = (RmiID)6002;
		public const Nettention.Proud.RmiID NotifyLeaveRoom = (RmiID)6003;
		public const Nettention.Proud.RmiID NotifyExceedExpiredTime = (RmiID)6004;
		public const Nettention.Proud.RmiID NotifyError = (RmiID)6005;
		public const Nettention.Proud.RmiID NotifyLeaveRoom_Steam = (RmiID)6006;


/// <summary>
/// The array lists every constant above once, in declaration order.
/// </summary>
public static RmiID[] RmiIDList = 
{
		NotifyJoinP2P,
		NotifySetRoomToggle,
		NotifyLeaveRoom,
		NotifyExceedExpiredTime,
		NotifyError,
		NotifyLeaveRoom_Steam,
};
}

/// <summary>
/// Each RMI has a single-remote overload and an array overload that build identical messages. The
/// single form wraps its target in a one-element array before sending.
/// </summary>
internal class Proxy : Nettention.Proud.RmiProxy
{
	/// <summary of NotifyJoinP2P (1/23/2021 개발자가 Send NotifyJoinP2P To Peers)
	///  : 개발자가 P2P 그룹에 속한 유저들에게, 새로운 유저(아래 인자 참고)가 P2P 그룹에 참여했음을 알림.
	///  : 해당 RMI에 대해 패킷압축을 우회적으로 적용하는 RMI
	/// </summary>
	/// <param name='hero_info_dto'> 개발자가 Send InitDto To Peers (S2CRMI상 BMCommon.HeroInfoDto) : 새롭게 P2P그룹에 참여하는 hero의 최대 체력, 최소 체력 등 초기화를 위해 서버로부터 전달받는 DTO </param> 
	/// <param name='room_info_dto'> Send RoomInfoDto To Peers (S2CRMI상 BMCommon.RoomInfoDto) : 새롭게 P2P그룹에 참여한 유저가 기존 방의 정보를 갖도록 하기 위해서 </param> 
	/// <param name='error_code'> Send ErrorCode To Peers (S2CRMI상 BMCommon.SocketErrorCode) : ErrorCode는 맴버변수, 해당 RMI 발생 이후 ErrorCode가 Null이 아님을 보장하기 위해 </param>
	///  : 개발자가 클라이언트에게 ErrorCode.HostH2P라는 ErrorCode(아래 인자 참고)를 전달함.
	/// <returns>HostH2P --- HostH2P --- 연결 실패(2/3) --- 가계약 : 강제 로비로 이동이 반영되지 않아도 되는 것으로 확인됨.</returns>
	public const string RmiName_NotifyJoinP2P = "";
	/// <summary>
	/// The write order is error_code, hero_info_dto, room_info_dto. It follows the parameter list,
	/// not the order of the doc tags, and the receiver must read in this order.
	/// </summary>
	public bool NotifyJoinP2P(HostID remote,RmiContext rmiContext , BMCommon.SocketErrorCode error_code,BMCommon.HeroInfoDto hero_info_dto,BMCommon.RoomInfoDto room_info_dto)
	{
		Message __msg = new Message();
		// The packet mode is taken from the core on every call, so each message uses the mode the
		// core reports at send time.
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6001;
		// The RmiID is written before any argument, because the receiving stub reads it first to
		// choose the decoder.
		__msg.Write(__rmiID);
	BMCommon.Marshaler.Write(__msg,error_code);
	BMCommon.Marshaler.Write(__msg,hero_info_dto);
	BMCommon.Marshaler.Write(__msg,room_info_dto);
		HostID[] __remote = new HostID[1];
		__remote[0] = remote;
		// Returns RmiSend's result unchanged. The proxy adds no retry or error handling.
		return RmiSend(__remote, rmiContext , __msg, "",(RmiID)6001);
    }
    
    /// <summary of NotifyJoinP2P (1/23/2021 개발자가 Send NotifyJoinP2P To Peers)
	///  : 개발자가 P2P 그룹에 속한 유저들에게, 새로운 유저(아래 인자 참고)가 P2P 그룹에 참여했음을 알림.
	///  : 해당 RMI에 대해 패킷압축을 우회적으로 적용하는 RMI
	/// </summary>
	/// <param name='hero_info_dto'> 개발자가 Send InitDto To Peers (S2CRMI상 BMCommon.HeroInfoDto) : 새롭게 P2P그룹에 참여하는 hero의 최대 체력, 최소 체력 등 초기화를 위해 서버로부터 전달받는 DTO </param> 
	/// <param name='room_info_dto'> Send RoomInfoDto To Peers (S2CRMI상 BMCommon.RoomInfoDto) : 새롭게 P2P그룹에 참여한 유저가 기존 방의 정보를 갖도록 하기 위해서 </param> 
	/// <param name='error_code'> Send ErrorCode To Peers (S2CRMI상 BMCommon.SocketErrorCode) : ErrorCode는 맴버변수, 해당 RMI 발생 이후 ErrorCode가 Null이 아님을 보장하기 위해 </param>
	///  : 개발자가 클라이언트에게 ErrorCode.HostH2P라는 ErrorCode(아래 인자 참고)를 전달함.
	/// <returns>HostH2P --- HostH2P --- 연결 실패(2/3) --- 가계약 : 강제 로비로 이동이 반영되지 않아도 되는 것으로 확인됨.</returns>
	public bool NotifyJoinP2P(HostID[] remotes,RmiContext rmiContext , BMCommon.SocketErrorCode error_code,BMCommon.HeroInfoDto hero_info_dto,BMCommon.RoomInfoDto room_info_dto)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6001;
		__msg.Write(__rmiID);
	BMCommon.Marshaler.Write(__msg,error_code);
	BMCommon.Marshaler.Write(__msg,hero_info_dto);
	BMCommon.Marshaler.Write(__msg,room_info_dto);
		return RmiSend(remotes, rmiContext , __msg, "",(RmiID)6001);
    }
    
    public const string RmiName_NotifySetRoomToggle = "";
	/// <summary>
	/// The message body is the RmiID followed by a single error_code.
	/// </summary>
	public bool NotifySetRoomToggle(HostID remote,RmiContext rmiContext , BMCommon.SocketErrorCode error_code)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6002;
		__msg.Write(__rmiID);
	BMCommon.Marshaler.Write(__msg,error_code);
		HostID[] __remote = new HostID[1];
		__remote[0] = remote;
		return RmiSend(__remote, rmiContext , __msg, "",(RmiID)6002);
    }
    
	public bool NotifySetRoomToggle(HostID[] remotes,RmiContext rmiContext , BMCommon.SocketErrorCode error_code)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6002;
		__msg.Write(__rmiID);
	BMCommon.Marshaler.Write(__msg,error_code);
		return RmiSend(remotes, rmiContext , __msg, "",(RmiID)6002);
    }
    
    public const string RmiName_NotifyLeaveRoom = "";
	/// <summary>
	/// The fields go on the wire as leave_hero_id (long), then super_peer_host_id, then
	/// super_peer_hero_id (long).
	/// </summary>
	public bool NotifyLeaveRoom(HostID remote,RmiContext rmiContext , long leave_hero_id,HostID super_peer_host_id,long super_peer_hero_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6003;
		__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg,leave_hero_id);
	Nettention.Proud.Marshaler.Write(__msg,super_peer_host_id);
	Nettention.Proud.Marshaler.Write(__msg,super_peer_hero_id);
		HostID[] __remote = new HostID[1];
		__remote[0] = remote;
		return RmiSend(__remote, rmiContext , __msg, "",(RmiID)6003);
    }
    
	public bool NotifyLeaveRoom(HostID[] remotes,RmiContext rmiContext , long leave_hero_id,HostID super_peer_host_id,long super_peer_hero_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6003;
		__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg,leave_hero_id);
	Nettention.Proud.Marshaler.Write(__msg,super_peer_host_id);
	Nettention.Proud.Marshaler.Write(__msg,super_peer_hero_id);
		return RmiSend(remotes, rmiContext , __msg, "",(RmiID)6003);
    }
    
    public const string RmiName_NotifyExceedExpiredTime = "";
	/// <summary>
	/// The message carries only the RmiID. The ID alone is the notification.
	/// </summary>
	public bool NotifyExceedExpiredTime(HostID remote,RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6004;
		__msg.Write(__rmiID);
		HostID[] __remote = new HostID[1];
		__remote[0] = remote;
		return RmiSend(__remote, rmiContext , __msg, "",(RmiID)6004);
    }
    
	public bool NotifyExceedExpiredTime(HostID[] remotes,RmiContext rmiContext )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6004;
		__msg.Write(__rmiID);
		return RmiSend(remotes, rmiContext , __msg, "",(RmiID)6004);
    }
    
    public const string RmiName_NotifyError = "";
	/// <summary>
	/// This has the same layout as NotifySetRoomToggle under a different RmiID, so receivers tell
	/// the two apart only by ID 6005 versus 6002.
	/// </summary>
	public bool NotifyError(HostID remote,RmiContext rmiContext , BMCommon.SocketErrorCode error_code)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6005;
		__msg.Write(__rmiID);
	BMCommon.Marshaler.Write(__msg,error_code);
		HostID[] __remote = new HostID[1];
		__remote[0] = remote;
		return RmiSend(__remote, rmiContext , __msg, "",(RmiID)6005);
    }
    
	public bool NotifyError(HostID[] remotes,RmiContext rmiContext , BMCommon.SocketErrorCode error_code)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6005;
		__msg.Write(__rmiID);
	BMCommon.Marshaler.Write(__msg,error_code);
		return RmiSend(remotes, rmiContext , __msg, "",(RmiID)6005);
    }
    
    /// <summary of NotifyLeaveRoom_Steam (9/28/2021 개발자가 Send NotifyLeaveRoom_Steam To Peers)
	///  : NotifyLeaveRoom의 Steam버젼 Ver1.00
	/// </summary>
	public const string RmiName_NotifyLeaveRoom_Steam = "";
	/// <summary>
	/// This mirrors NotifyLeaveRoom but carries ulong IDs under RmiID 6006. Keeping a separate ID
	/// lets receivers decode unsigned fields without confusing them with the long fields of 6003.
	/// </summary>
	public bool NotifyLeaveRoom_Steam(HostID remote,RmiContext rmiContext , ulong leave_hero_unique_id,HostID super_peer_host_id,ulong super_peer_unique_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6006;
		__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg,leave_hero_unique_id);
	Nettention.Proud.Marshaler.Write(__msg,super_peer_host_id);
	Nettention.Proud.Marshaler.Write(__msg,super_peer_unique_id);
		HostID[] __remote = new HostID[1];
		__remote[0] = remote;
		return RmiSend(__remote, rmiContext , __msg, "",(RmiID)6006);
    }
    
    /// <summary of NotifyLeaveRoom_Steam (9/28/2021 개발자가 Send NotifyLeaveRoom_Steam To Peers)
	///  : NotifyLeaveRoom의 Steam버젼 Ver1.00
	/// </summary>
	public bool NotifyLeaveRoom_Steam(HostID[] remotes,RmiContext rmiContext , ulong leave_hero_unique_id,HostID super_peer_host_id,ulong super_peer_unique_id)
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __rmiID = (RmiID)6006;
		__msg.Write(__rmiID);
	Nettention.Proud.Marshaler.Write(__msg,leave_hero_unique_id);
	Nettention.Proud.Marshaler.Write(__msg,super_peer_host_id);
	Nettention.Proud.Marshaler.Write(__msg,super_peer_unique_id);
		return RmiSend(remotes, rmiContext , __msg, "",(RmiID)6006);
    }
    
    public const string RmiName_First = "";

    /// <summary>
    /// This returns the same static array on every call, so callers must not modify it.
    /// </summary>
    public override RmiID[] GetRmiIDList()
    {
        return Common.RmiIDList;
    }
}

#pragma warning restore 1591
#pragma warning restore 1573
#pragma warning restore 0219
}
