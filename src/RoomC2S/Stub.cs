/*
 * Receives client-to-server room requests over the Proud RMI layer and turns each one into a call
 * on a replaceable handler delegate. ProcessReceivedMessage reads the RmiID at the head of the
 * message and picks one of seven reader methods. Each reader builds an RmiContext from the
 * received packet, unmarshals the arguments in a fixed order, optionally reports the call and
 * profiling summaries, and then invokes the matching delegate field. Every delegate's default body
 * returns false, which makes the stub log a not-implemented warning, so the owner assigns each
 * field before messages arrive. For an unrecognized ID, the stub rewinds the read position and
 * returns false.
 */
namespace RoomC2S
{
using Nettention.Proud;
// enable_warning_all. No dependency from XXXRmi.cs to XXXPch.cs, so no project dependency setting is required.
// compiler directives have effect from the point they appear.
#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0219

internal class Stub : Nettention.Proud.RmiStub
{
	/// <summary>
	/// Profiling hook that runs after a handler returns, and only when enableStubProfiling is set.
	/// Its empty default delegate lets the readers call it without a null check.
	/// </summary>
	public AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary) { };

	/// <summary>
	/// Profiling hook that runs just before a handler is invoked, also only when
	/// enableStubProfiling is set. The empty default means it is safe to call when nobody has
	/// subscribed.
	/// </summary>
	public BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary) { };
	public const string RmiName_RequestJoinP2P = "";
	/// <summary>
	/// Every handler delegate returns bool. True tells the stub the call was handled. False makes
	/// the reader call core.ShowNotImplementedRmiWarning, and the message still counts as consumed.
	/// </summary>
	public delegate bool RequestJoinP2PDelegate(
		HostID remote, RmiContext rmiContext, BMCommon.RaidLobbyMenu raid_lobby_menu, BMCommon.HeroInfoDto hero_info_dto, int stage_data_id);
	/// <summary>
	/// The default body returns false, so a RequestJoinP2P that arrives before this field is
	/// assigned produces a warning instead of running any room logic.
	/// </summary>
	public RequestJoinP2PDelegate RequestJoinP2P =
		delegate(
		HostID remote, RmiContext rmiContext, BMCommon.RaidLobbyMenu raid_lobby_menu, BMCommon.HeroInfoDto hero_info_dto, int stage_data_id) {return false;};
	public const string RmiName_RequestJoinPrivateRoom = "";
	public delegate bool RequestJoinPrivateRoomDelegate(
		HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, HostID p2p_group_id);
	/// <summary>
	/// Assign this field to receive hero info plus a p2p_group_id. Left unassigned, it warns just
	/// like the other defaults.
	/// </summary>
	public RequestJoinPrivateRoomDelegate RequestJoinPrivateRoom =
		delegate(
		HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, HostID p2p_group_id) {return false;};
	public const string RmiName_RequestSetRoomToggle = "";
	public delegate bool RequestSetRoomToggleDelegate(
		HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);
	/// <summary>
	/// The handler receives a group HostID and a long hero_id. The default reports not-implemented.
	/// </summary>
	public RequestSetRoomToggleDelegate RequestSetRoomToggle =
		delegate(
		HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) {return false;};
	public const string RmiName_RequestLeaveRoom = "";
	public delegate bool RequestLeaveRoomDelegate(
		HostID remote, RmiContext rmiContext, HostID p2p_group_id, long leave_hero_id);
	/// <summary>
	/// The handler receives the group and the id of the leaving hero. The default reports
	/// not-implemented.
	/// </summary>
	public RequestLeaveRoomDelegate RequestLeaveRoom =
		delegate(
		HostID remote, RmiContext rmiContext, HostID p2p_group_id, long leave_hero_id) {return false;};
	public const string RmiName_RequestQuickStart_Steam = "";
	public delegate bool RequestQuickStart_SteamDelegate(
		HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, System.Collections.Generic.List<int> stage_data_id_list);
	/// <summary>
	/// The only handler that receives a collection: a List&lt;int&gt; of stage ids read by the
	/// BMCommon marshaler.
	/// </summary>
	public RequestQuickStart_SteamDelegate RequestQuickStart_Steam =
		delegate(
		HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, System.Collections.Generic.List<int> stage_data_id_list) {return false;};
	public const string RmiName_RequestCreateRoom_Steam = "";
	public delegate bool RequestCreateRoom_SteamDelegate(
		HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, int stage_data_id);
	public RequestCreateRoom_SteamDelegate RequestCreateRoom_Steam =
		delegate(
		HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, int stage_data_id) {return false;};
	public const string RmiName_RequestEnterRoom_Steam = "";
	public delegate bool RequestEnterRoom_SteamDelegate(
		HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, HostID p2p_group_id);
	public RequestEnterRoom_SteamDelegate RequestEnterRoom_Steam =
		delegate(
		HostID remote, RmiContext rmiContext, BMCommon.HeroInfoDto hero_info_dto, HostID p2p_group_id) {return false;};
	public const string RmiName_First = "";

/// <summary>
/// Returns true whenever the RmiID matches one of the seven cases, even if the handler itself
/// returned false. True means the message was consumed, not that the request succeeded.
/// </summary>
public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
{
	HostID remote = pa.RemoteHostID;	
	// A sender of HostID_None only triggers a warning. Dispatch continues with that remote value
	// anyway.
	if ( remote == HostID.HostID_None )
		ShowUnknownHostIDWarning(remote);

	Message __msg = pa.ReadOnlyMessage;
	// The offset is saved before the RmiID is read, so an unmatched message can be restored for
	// whatever handles it next.
	int __msgReadOffset = __msg.ReadOffset;
	RmiID rmiID;
	// A message that cannot yield an RmiID is declined at once, and no handler runs.
	if(__msg.Read(out rmiID) == false)
		return false;
	
		

	// Each case passes the message, already positioned past the RmiID, to its reader. For example,
	// ID 6504 goes to ProcessReceivedMessage_RequestLeaveRoom, which then reads a HostID followed
	// by a long.
	switch( rmiID )
	{
		case (RmiID)6501:
			ProcessReceivedMessage_RequestJoinP2P(__msg, pa, hostTag, remote); 
			return true;
		case (RmiID)6502:
			ProcessReceivedMessage_RequestJoinPrivateRoom(__msg, pa, hostTag, remote); 
			return true;
		case (RmiID)6503:
			ProcessReceivedMessage_RequestSetRoomToggle(__msg, pa, hostTag, remote); 
			return true;
		case (RmiID)6504:
			ProcessReceivedMessage_RequestLeaveRoom(__msg, pa, hostTag, remote); 
			return true;
		case (RmiID)6505:
			ProcessReceivedMessage_RequestQuickStart_Steam(__msg, pa, hostTag, remote); 
			return true;
		case (RmiID)6506:
			ProcessReceivedMessage_RequestCreateRoom_Steam(__msg, pa, hostTag, remote); 
			return true;
		case (RmiID)6507:
			ProcessReceivedMessage_RequestEnterRoom_Steam(__msg, pa, hostTag, remote); 
			return true;

 	}

	// Without this rewind, any later reader of the same message would start after the RmiID and
	// misread every field.
	__msg.ReadOffset = __msgReadOffset; // go back to the previously saved position.
	return false;
}


	/// <summary>
	/// Reader for ID 6501. It builds the context, reads three arguments, and then notifies,
	/// profiles and invokes RequestJoinP2P, in that order.
	/// </summary>
	void ProcessReceivedMessage_RequestJoinP2P(
		
		Message __msg,
		ReceivedMessage pa, 
		object hostTag,
		Nettention.Proud.HostID remote)
	{
		
		
		
		// A fresh context per call copies the sender, relay flag, host tag, and encryption and
		// compression modes from the packet, so the handler can check how the request arrived.
		Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;

	// The arguments must be read in the order the sender wrote them: raid lobby menu, then hero
	// info, then stage id. Swapping any two reads shifts the position for every read after it.
	BMCommon.RaidLobbyMenu raid_lobby_menu;BMCommon.Marshaler.Read(__msg, out raid_lobby_menu);
	BMCommon.HeroInfoDto hero_info_dto;BMCommon.Marshaler.Read(__msg, out hero_info_dto);
	int stage_data_id;Nettention.Proud.Marshaler.Read(__msg, out stage_data_id);

		core.PostCheckReadMessage(__msg,"");

		// Builds a trace string by appending each argument's ToString followed by a comma. For
		// example, a stage_data_id of 7 adds "7," at the end, so the string always ends with a
		// comma.
		if(enableNotifyCallFromStub) {
			string __stubCallMsg = "";
			__stubCallMsg = __stubCallMsg + raid_lobby_menu.ToString() + ",";
			__stubCallMsg = __stubCallMsg + hero_info_dto.ToString() + ",";
			__stubCallMsg = __stubCallMsg + stage_data_id.ToString() + ",";
			NotifyCallFromStub((RmiID)6501,"",__stubCallMsg);
		}
			
		// The before-summary carries the ID, remote and host tag, but no timing. The timer below
		// is read whether or not profiling is on.
		if (enableStubProfiling)
		{
			// before
			BeforeRmiSummary beforeSummary = new BeforeRmiSummary();
			beforeSummary.rmiID = (RmiID)6501;
			beforeSummary.rmiName = "";
			beforeSummary.hostID = remote;
			beforeSummary.hostTag = hostTag;
			BeforeRmiInvocation(beforeSummary);
		}
		long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

		// remote and rmiContext.sentFrom both come from pa.RemoteHostID, so the handler sees the
		// same sender twice.
		if(RequestJoinP2P(remote,rmiContext, raid_lobby_menu,hero_info_dto,stage_data_id) == false)
			core.ShowNotImplementedRmiWarning("");

		if (enableStubProfiling)
		{
			AfterRmiSummary afterSummary = new AfterRmiSummary();
			afterSummary.rmiID = (RmiID)6501;
			afterSummary.rmiName = "";
			afterSummary.hostID = remote;
			afterSummary.hostTag = hostTag;
			// Elapsed time is the difference of two millisecond readings taken around the handler
			// call. For example, a start of 1000 and an end of 1012 gives 12.
			afterSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubStartTime;
			AfterRmiInvocation(afterSummary);
		}
	}
	/// <summary>
	/// Reader for ID 6502. It reads hero info with the BMCommon marshaler, then a HostID with the
	/// Proud marshaler, and follows the same notify, profile and invoke sequence.
	/// </summary>
	void ProcessReceivedMessage_RequestJoinPrivateRoom(
		
		Message __msg,
		ReceivedMessage pa, 
		object hostTag,
		Nettention.Proud.HostID remote)
	{
		
		
		
		Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;

	// Hero info must be read before the group id, matching the sender's write order.
	BMCommon.HeroInfoDto hero_info_dto;BMCommon.Marshaler.Read(__msg, out hero_info_dto);
	Nettention.Proud.HostID p2p_group_id;Nettention.Proud.Marshaler.Read(__msg, out p2p_group_id);

		core.PostCheckReadMessage(__msg,"");

		if(enableNotifyCallFromStub) {
			string __stubCallMsg = "";
			__stubCallMsg = __stubCallMsg + hero_info_dto.ToString() + ",";
			__stubCallMsg = __stubCallMsg + p2p_group_id.ToString() + ",";
			NotifyCallFromStub((RmiID)6502,"",__stubCallMsg);
		}
			
		if (enableStubProfiling)
		{
			// before
			BeforeRmiSummary beforeSummary = new BeforeRmiSummary();
			beforeSummary.rmiID = (RmiID)6502;
			beforeSummary.rmiName = "";
			beforeSummary.hostID = remote;
			beforeSummary.hostTag = hostTag;
			BeforeRmiInvocation(beforeSummary);
		}
		long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

		if(RequestJoinPrivateRoom(remote,rmiContext, hero_info_dto,p2p_group_id) == false)
			core.ShowNotImplementedRmiWarning("");

		if (enableStubProfiling)
		{
			AfterRmiSummary afterSummary = new AfterRmiSummary();
			afterSummary.rmiID = (RmiID)6502;
			afterSummary.rmiName = "";
			afterSummary.hostID = remote;
			afterSummary.hostTag = hostTag;
			afterSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubStartTime;
			AfterRmiInvocation(afterSummary);
		}
	}
	/// <summary>
	/// Reader for ID 6503. Both of its arguments are core types, so both are read with
	/// Nettention.Proud.Marshaler.
	/// </summary>
	void ProcessReceivedMessage_RequestSetRoomToggle(
		
		Message __msg,
		ReceivedMessage pa, 
		object hostTag,
		Nettention.Proud.HostID remote)
	{
		
		
		
		Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;

	// The group HostID comes first, then the long hero_id. Reading hero_id first would give both
	// values the wrong bytes.
	Nettention.Proud.HostID p2p_group_id;Nettention.Proud.Marshaler.Read(__msg, out p2p_group_id);
	long hero_id;Nettention.Proud.Marshaler.Read(__msg, out hero_id);

		core.PostCheckReadMessage(__msg,"");

		if(enableNotifyCallFromStub) {
			string __stubCallMsg = "";
			__stubCallMsg = __stubCallMsg + p2p_group_id.ToString() + ",";
			__stubCallMsg = __stubCallMsg + hero_id.ToString() + ",";
			NotifyCallFromStub((RmiID)6503,"",__stubCallMsg);
		}
			
		if (enableStubProfiling)
		{
			// before
			BeforeRmiSummary beforeSummary = new BeforeRmiSummary();
			beforeSummary.rmiID = (RmiID)6503;
			beforeSummary.rmiName = "";
			beforeSummary.hostID = remote;
			beforeSummary.hostTag = hostTag;
			BeforeRmiInvocation(beforeSummary);
		}
		long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

		if(RequestSetRoomToggle(remote,rmiContext, p2p_group_id,hero_id) == false)
			core.ShowNotImplementedRmiWarning("");

		if (enableStubProfiling)
		{
			AfterRmiSummary afterSummary = new AfterRmiSummary();
			afterSummary.rmiID = (RmiID)6503;
			afterSummary.rmiName = "";
			afterSummary.hostID = remote;
			afterSummary.hostTag = hostTag;
			afterSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubStartTime;
			AfterRmiInvocation(afterSummary);
		}
	}
	/// <summary>
	/// Reader for ID 6504. It reads the group HostID and then the leaving hero's long id.
	/// </summary>
	void ProcessReceivedMessage_RequestLeaveRoom(
		
		Message __msg,
		ReceivedMessage pa, 
		object hostTag,
		Nettention.Proud.HostID remote)
	{
		
		
		
		Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;

	Nettention.Proud.HostID p2p_group_id;Nettention.Proud.Marshaler.Read(__msg, out p2p_group_id);
	long leave_hero_id;Nettention.Proud.Marshaler.Read(__msg, out leave_hero_id);

		core.PostCheckReadMessage(__msg,"");

		if(enableNotifyCallFromStub) {
			string __stubCallMsg = "";
			__stubCallMsg = __stubCallMsg + p2p_group_id.ToString() + ",";
			__stubCallMsg = __stubCallMsg + leave_hero_id.ToString() + ",";
			NotifyCallFromStub((RmiID)6504,"",__stubCallMsg);
		}
			
		if (enableStubProfiling)
		{
			// before
			BeforeRmiSummary beforeSummary = new BeforeRmiSummary();
			beforeSummary.rmiID = (RmiID)6504;
			beforeSummary.rmiName = "";
			beforeSummary.hostID = remote;
			beforeSummary.hostTag = hostTag;
			BeforeRmiInvocation(beforeSummary);
		}
		long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

		// The leave request reaches the handler with the same remote and context shape as every
		// other call, so the handler alone decides what leaving does.
		if(RequestLeaveRoom(remote,rmiContext, p2p_group_id,leave_hero_id) == false)
			core.ShowNotImplementedRmiWarning("");

		if (enableStubProfiling)
		{
			AfterRmiSummary afterSummary = new AfterRmiSummary();
			afterSummary.rmiID = (RmiID)6504;
			afterSummary.rmiName = "";
			afterSummary.hostID = remote;
			afterSummary.hostTag = hostTag;
			afterSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubStartTime;
			AfterRmiInvocation(afterSummary);
		}
	}
	/// <summary>
	/// Reader for ID 6505. It reads hero info and a List&lt;int&gt; of stage ids, both through
	/// BMCommon.Marshaler.
	/// </summary>
	void ProcessReceivedMessage_RequestQuickStart_Steam(
		
		Message __msg,
		ReceivedMessage pa, 
		object hostTag,
		Nettention.Proud.HostID remote)
	{
		
		
		
		Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;

	BMCommon.HeroInfoDto hero_info_dto;BMCommon.Marshaler.Read(__msg, out hero_info_dto);
	System.Collections.Generic.List<int> stage_data_id_list;BMCommon.Marshaler.Read(__msg, out stage_data_id_list);

		core.PostCheckReadMessage(__msg,"");

		if(enableNotifyCallFromStub) {
			string __stubCallMsg = "";
			__stubCallMsg = __stubCallMsg + hero_info_dto.ToString() + ",";
			// On a List<int>, ToString returns the type name rather than the elements, so the
			// trace string does not show which stage ids arrived.
			__stubCallMsg = __stubCallMsg + stage_data_id_list.ToString() + ",";
			NotifyCallFromStub((RmiID)6505,"",__stubCallMsg);
		}
			
		if (enableStubProfiling)
		{
			// before
			BeforeRmiSummary beforeSummary = new BeforeRmiSummary();
			beforeSummary.rmiID = (RmiID)6505;
			beforeSummary.rmiName = "";
			beforeSummary.hostID = remote;
			beforeSummary.hostTag = hostTag;
			BeforeRmiInvocation(beforeSummary);
		}
		long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

		if(RequestQuickStart_Steam(remote,rmiContext, hero_info_dto,stage_data_id_list) == false)
			core.ShowNotImplementedRmiWarning("");

		if (enableStubProfiling)
		{
			AfterRmiSummary afterSummary = new AfterRmiSummary();
			afterSummary.rmiID = (RmiID)6505;
			afterSummary.rmiName = "";
			afterSummary.hostID = remote;
			afterSummary.hostTag = hostTag;
			afterSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubStartTime;
			AfterRmiInvocation(afterSummary);
		}
	}
	/// <summary>
	/// Reader for ID 6506. It reads hero info and then a single int stage id, the same layout as
	/// the last two arguments of 6501 without the raid lobby menu.
	/// </summary>
	void ProcessReceivedMessage_RequestCreateRoom_Steam(
		
		Message __msg,
		ReceivedMessage pa, 
		object hostTag,
		Nettention.Proud.HostID remote)
	{
		
		
		
		Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;

	BMCommon.HeroInfoDto hero_info_dto;BMCommon.Marshaler.Read(__msg, out hero_info_dto);
	int stage_data_id;Nettention.Proud.Marshaler.Read(__msg, out stage_data_id);

		core.PostCheckReadMessage(__msg,"");

		if(enableNotifyCallFromStub) {
			string __stubCallMsg = "";
			__stubCallMsg = __stubCallMsg + hero_info_dto.ToString() + ",";
			__stubCallMsg = __stubCallMsg + stage_data_id.ToString() + ",";
			NotifyCallFromStub((RmiID)6506,"",__stubCallMsg);
		}
			
		if (enableStubProfiling)
		{
			// before
			BeforeRmiSummary beforeSummary = new BeforeRmiSummary();
			beforeSummary.rmiID = (RmiID)6506;
			beforeSummary.rmiName = "";
			beforeSummary.hostID = remote;
			beforeSummary.hostTag = hostTag;
			BeforeRmiInvocation(beforeSummary);
		}
		long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

		if(RequestCreateRoom_Steam(remote,rmiContext, hero_info_dto,stage_data_id) == false)
			core.ShowNotImplementedRmiWarning("");

		if (enableStubProfiling)
		{
			AfterRmiSummary afterSummary = new AfterRmiSummary();
			afterSummary.rmiID = (RmiID)6506;
			afterSummary.rmiName = "";
			afterSummary.hostID = remote;
			afterSummary.hostTag = hostTag;
			afterSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubStartTime;
			AfterRmiInvocation(afterSummary);
		}
	}
	/// <summary>
	/// Reader for ID 6507. It has the same argument layout as 6502, hero info then a group HostID,
	/// but invokes RequestEnterRoom_Steam.
	/// </summary>
	void ProcessReceivedMessage_RequestEnterRoom_Steam(
		
		Message __msg,
		ReceivedMessage pa, 
		object hostTag,
		Nettention.Proud.HostID remote)
	{
		
		
		
		Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;

	BMCommon.HeroInfoDto hero_info_dto;BMCommon.Marshaler.Read(__msg, out hero_info_dto);
	Nettention.Proud.HostID p2p_group_id;Nettention.Proud.Marshaler.Read(__msg, out p2p_group_id);

		core.PostCheckReadMessage(__msg,"");

		if(enableNotifyCallFromStub) {
			string __stubCallMsg = "";
			__stubCallMsg = __stubCallMsg + hero_info_dto.ToString() + ",";
			__stubCallMsg = __stubCallMsg + p2p_group_id.ToString() + ",";
			NotifyCallFromStub((RmiID)6507,"",__stubCallMsg);
		}
			
		if (enableStubProfiling)
		{
			// before
			BeforeRmiSummary beforeSummary = new BeforeRmiSummary();
			beforeSummary.rmiID = (RmiID)6507;
			beforeSummary.rmiName = "";
			beforeSummary.hostID = remote;
			beforeSummary.hostTag = hostTag;
			BeforeRmiInvocation(beforeSummary);
		}
		long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

		// A false return here logs the not-implemented warning, and the after-summary still
		// records the elapsed time.
		if(RequestEnterRoom_Steam(remote,rmiContext, hero_info_dto,p2p_group_id) == false)
			core.ShowNotImplementedRmiWarning("");

		if (enableStubProfiling)
		{
			AfterRmiSummary afterSummary = new AfterRmiSummary();
			afterSummary.rmiID = (RmiID)6507;
			afterSummary.rmiName = "";
			afterSummary.hostID = remote;
			afterSummary.hostTag = hostTag;
			afterSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubStartTime;
			AfterRmiInvocation(afterSummary);
		}
	}

/// <summary>
/// Reports the RmiID list held by Common in this namespace. The switch in ProcessReceivedMessage
/// handles IDs 6501 through 6507.
/// </summary>
public override Nettention.Proud.RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
}
#pragma warning restore 1591
#pragma warning restore 1573
#pragma warning restore 0219
}
