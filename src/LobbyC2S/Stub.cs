/*
 * Receives lobby client-to-server RMI messages over ProudNet, decodes each one and hands it to a
 * replaceable delegate. ProcessReceivedMessage reads the RMI ID at the message's current read
 * position and routes each of IDs 4001 through 4010 to its own private handler. Any other ID
 * rewinds the read position and returns false so the message is declined. Each handler builds an
 * RmiContext from the received message, reads the parameters in wire order, runs the post-read
 * check, optionally reports the call and profiling data, then invokes the matching delegate field.
 * The delegates start as lambdas returning false, which makes every handler emit a not-implemented
 * warning until server code assigns real handlers.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Nettention.Proud;

namespace LobbyC2S
{
#region Marshalers
#region Proxy
#endregion
#region Stub
/// <summary>
/// Derives from Nettention.Proud.RmiStub, so the core object, the enableNotifyCallFromStub and
/// enableStubProfiling flags and NotifyCallFromStub used below are inherited members rather than
/// fields of this class.
/// </summary>
internal class Stub: Nettention.Proud.RmiStub
{
	// List of RMI names.
	public const string RmiName_RequestConfirm = "_9__^[Hj$c5c13vc52lmG}/";
	/// <summary>
	/// Each handler passes its matching name constant, together with its numeric ID, to
	/// PostCheckReadMessage, NotifyCallFromStub and both profiling summaries, so an ID and its name
	/// must stay paired for those reports to agree.
	/// </summary>
	public const string RmiName_RequestLeaveLobby = "]3waD6Gn^Si47^6](7k@";
	public const string RmiName_RequestMatchingStart = "}]1gdZ`Cl3oaO~~F&+vaL";
	public const string RmiName_RequestMatchingStop = "a\\6bWSkicYjQn0pYqi`";
	public const string RmiName_RequestRaidInfo = "iACb]iQBY\\x(){63w}7/";
	public const string RmiName_RequestEnterPrivateRoom = "ZK4ho<=m;n72DDJ60^^+";
	public const string RmiName_RequestConfirm_Steam = "vl*kJi5slOZxG6E$^8eg";
	public const string RmiName_RequestRaidInfo_Steam = "db7u+te0`BYg6NxY34yk";
	public const string RmiName_RequestRaidInfoAbountRoomNumber_Steam = "^GSgxH`E{{~lv}BHHHUa";
	public const string RmiName_RequestRoomList_Steam = "MZN=yZH>zr~^pFx++Dhv";
	public const string RmiName_First = "aOQp$1oowu{02`sR2j;B";

	// Process a received message.
	public override bool ProcessReceivedMessage(ReceivedMessage pa,object hostTag) 
	{
		// The sender's host ID is passed to every delegate as remote and is also recorded in the
		// profiling summaries.
		HostID remote=pa.RemoteHostID;
		// A message with no sender ID only raises a warning; dispatch still continues with
		// HostID_None as remote.
		if(remote==HostID.HostID_None)
		{
			ShowUnknownHostIDWarning(remote);
		}

		// The handlers read their parameters from this same message object, so its read position
		// keeps advancing past the ID as they go.
		Message __msg=pa.ReadOnlyMessage;
		// Despite the name, this saves the read offset from before the ID is read, so it can be
		// restored if no case matches.
		int __RmiNameSize=__msg.ReadOffset;

		RmiID __RmiID_Test=RmiID.None;
		// If the ID cannot be read, for example because too few bytes remain, the switch is
		// skipped and the message is rewound and declined below.
		if(__msg.Read(out __RmiID_Test))
		{
			// Each known ID maps to exactly one handler, which consumes the rest of the message;
			// returning true reports the message as handled whatever the delegate itself returned.
			switch(__RmiID_Test)
			{
			case (RmiID)4001:
				ProcessReceivedMessage_RequestConfirm(__msg,pa,hostTag,remote);
				return true;
			case (RmiID)4002:
				ProcessReceivedMessage_RequestLeaveLobby(__msg,pa,hostTag,remote);
				return true;
			case (RmiID)4003:
				ProcessReceivedMessage_RequestMatchingStart(__msg,pa,hostTag,remote);
				return true;
			case (RmiID)4004:
				ProcessReceivedMessage_RequestMatchingStop(__msg,pa,hostTag,remote);
				return true;
			case (RmiID)4005:
				ProcessReceivedMessage_RequestRaidInfo(__msg,pa,hostTag,remote);
				return true;
			case (RmiID)4006:
				ProcessReceivedMessage_RequestEnterPrivateRoom(__msg,pa,hostTag,remote);
				return true;
			// IDs 4007 to 4010 are the Steam variants, which carry different parameter layouts
			// from their non-Steam counterparts.
			case (RmiID)4007:
				ProcessReceivedMessage_RequestConfirm_Steam(__msg,pa,hostTag,remote);
				return true;
			case (RmiID)4008:
				ProcessReceivedMessage_RequestRaidInfo_Steam(__msg,pa,hostTag,remote);
				return true;
			case (RmiID)4009:
				ProcessReceivedMessage_RequestRaidInfoAbountRoomNumber_Steam(__msg,pa,hostTag,remote);
				return true;
			case (RmiID)4010:
				ProcessReceivedMessage_RequestRoomList_Steam(__msg,pa,hostTag,remote);
				return true;
			// Any ID outside 4001 to 4010, such as the 3501 to 3512 server-to-client range, falls
			// through to the rewind.
			default:
				break;
			}
		}
		// Restores the offset saved before the ID read, e.g. an offset of 10 before reading stays
		// 10, so the message looks untouched to whatever processes it next.
		__msg.ReadOffset=__RmiNameSize;
		// False tells the caller this stub did not handle the message.
		return false;
	}

	// Process the received messages to the received functions.
	private void ProcessReceivedMessage_RequestConfirm(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		// The context copies how the message arrived (sender, relay flag, host tag, encryption and
		// compression modes) so the delegate can inspect it; a fresh one is built for every call.
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;



		// Reads parameters.
		System.String multi_player_session_key;
		// Parameters must be read in the same order and with the same types the sender wrote them;
		// reading hero info before the key would misalign every later field.
		Marshaler.Read(__msg,out multi_player_session_key);
		BMCommon.HeroInfoDto hero_info_dto;
		// Game-defined types such as HeroInfoDto are read through BMCommon.Marshaler, while
		// built-in types go through Marshaler.
		BMCommon.Marshaler.Read(__msg,out hero_info_dto);

		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestConfirm);

		// Function call.
		long __ppi=0;
		
		// The notification text is built only when notification is enabled, so the string work
		// costs nothing otherwise.
		if(enableNotifyCallFromStub)
		{
			// Each argument's ToString is appended followed by a comma, so any non-empty text ends
			// in a trailing comma.
			System.String tempText="";
			tempText+=multi_player_session_key.ToString()+",";
			tempText+=hero_info_dto.ToString()+",";
			NotifyCallFromStub((RmiID)4001,RmiName_RequestConfirm,tempText);
		}

		// The Before summary is raised ahead of taking the start time, so time spent in that hook
		// is not counted in elapsedTime.
		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4001;
			profilingArgs.rmiName=RmiName_RequestConfirm;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		// The start time is taken even when profiling is off; only the After summary reads it.
		__ppi=PreciseCurrentTime.GetTimeMs();

		// A true return means the delegate handled the call, so the empty branch does nothing
		// further.
		if(RequestConfirm(remote, rmiContext, multi_player_session_key ,hero_info_dto))
		{

		}
		else
		{
			// Reached when the delegate returns false, including when the default lambda has not
			// been replaced.
			core.ShowNotImplementedRmiWarning("RequestConfirm");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4001;
			profilingArgs.rmiName = RmiName_RequestConfirm;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			// Elapsed milliseconds cover the delegate call and any warning, e.g. a start of 5000
			// and an end reading of 5012 gives 12.
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestLeaveLobby(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;



		// Reads parameters.
		System.Int64 hero_id;
		// Here the 64-bit hero_id comes first and the session key second, the reverse of the
		// string-first order in RequestConfirm.
		Marshaler.Read(__msg,out hero_id);
		System.String multi_player_session_key;
		Marshaler.Read(__msg,out multi_player_session_key);

		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestLeaveLobby);

		// Function call.
		long __ppi=0;
		
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			tempText+=hero_id.ToString()+",";
			tempText+=multi_player_session_key.ToString()+",";
			NotifyCallFromStub((RmiID)4002,RmiName_RequestLeaveLobby,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4002;
			profilingArgs.rmiName=RmiName_RequestLeaveLobby;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		// Returning false from the assigned delegate produces the same not-implemented warning as
		// leaving the default in place.
		if(RequestLeaveLobby(remote, rmiContext, hero_id ,multi_player_session_key))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestLeaveLobby");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4002;
			profilingArgs.rmiName = RmiName_RequestLeaveLobby;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestMatchingStart(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;



		// Reads parameters.
		System.Int64 hero_id;
		Marshaler.Read(__msg,out hero_id);
		BMCommon.ArenaType arena_type;
		// ArenaType is a BMCommon type, so it is read through BMCommon.Marshaler as the second
		// field.
		BMCommon.Marshaler.Read(__msg,out arena_type);

		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestMatchingStart);

		// Function call.
		long __ppi=0;
		
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			tempText+=hero_id.ToString()+",";
			tempText+=arena_type.ToString()+",";
			NotifyCallFromStub((RmiID)4003,RmiName_RequestMatchingStart,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4003;
			profilingArgs.rmiName=RmiName_RequestMatchingStart;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		if(RequestMatchingStart(remote, rmiContext, hero_id ,arena_type))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestMatchingStart");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4003;
			profilingArgs.rmiName = RmiName_RequestMatchingStart;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestMatchingStop(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;



		// Reads parameters.
		System.Int64 hero_id;
		// MatchingStop has the same hero_id then arena_type layout as MatchingStart; only ID 4004
		// and its name tell the two apart.
		Marshaler.Read(__msg,out hero_id);
		BMCommon.ArenaType arena_type;
		BMCommon.Marshaler.Read(__msg,out arena_type);

		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestMatchingStop);

		// Function call.
		long __ppi=0;
		
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			tempText+=hero_id.ToString()+",";
			tempText+=arena_type.ToString()+",";
			NotifyCallFromStub((RmiID)4004,RmiName_RequestMatchingStop,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4004;
			profilingArgs.rmiName=RmiName_RequestMatchingStop;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		if(RequestMatchingStop(remote, rmiContext, hero_id ,arena_type))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestMatchingStop");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4004;
			profilingArgs.rmiName = RmiName_RequestMatchingStop;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestRaidInfo(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;



		// Reads parameters.
		System.Int64 hero_id;
		// Three fields are read in order: 64-bit hero_id, then the menu value, then a 32-bit
		// stage_data_id.
		Marshaler.Read(__msg,out hero_id);
		BMCommon.RaidLobbyMenu raid_lobby_menu;
		BMCommon.Marshaler.Read(__msg,out raid_lobby_menu);
		System.Int32 stage_data_id;
		Marshaler.Read(__msg,out stage_data_id);

		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestRaidInfo);

		// Function call.
		long __ppi=0;
		
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			tempText+=hero_id.ToString()+",";
			// An enum argument's ToString yields its member name, or the numeric value if no
			// member matches.
			tempText+=raid_lobby_menu.ToString()+",";
			tempText+=stage_data_id.ToString()+",";
			NotifyCallFromStub((RmiID)4005,RmiName_RequestRaidInfo,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4005;
			profilingArgs.rmiName=RmiName_RequestRaidInfo;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		if(RequestRaidInfo(remote, rmiContext, hero_id ,raid_lobby_menu , stage_data_id))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestRaidInfo");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4005;
			profilingArgs.rmiName = RmiName_RequestRaidInfo;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestEnterPrivateRoom(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;



		// Reads parameters.
		System.Int64 hero_id;
		Marshaler.Read(__msg,out hero_id);
		System.Int64 room_number;
		// room_number is read as a 64-bit value after hero_id.
		Marshaler.Read(__msg,out room_number);

		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestEnterPrivateRoom);

		// Function call.
		long __ppi=0;
		
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			tempText+=hero_id.ToString()+",";
			// For hero_id 7 and room_number 12 the notification text becomes "7,12,".
			tempText+=room_number.ToString()+",";
			NotifyCallFromStub((RmiID)4006,RmiName_RequestEnterPrivateRoom,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4006;
			profilingArgs.rmiName=RmiName_RequestEnterPrivateRoom;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		if(RequestEnterPrivateRoom(remote, rmiContext, hero_id ,room_number))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestEnterPrivateRoom");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4006;
			profilingArgs.rmiName = RmiName_RequestEnterPrivateRoom;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestConfirm_Steam(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;



		// Reads parameters.
		System.UInt64 unique_id;
		// unique_id is unsigned 64-bit, unlike the signed hero_id used by the non-Steam requests.
		Marshaler.Read(__msg,out unique_id);
		System.Collections.Generic.List<System.Int32> stage_data_id_list;
		// The list of stage IDs is read through BMCommon.Marshaler, the same reader used for the
		// other game-defined types.
		BMCommon.Marshaler.Read(__msg,out stage_data_id_list);
		System.String ds_token_id;
		// The token string is the last field, so the post-read check runs only after it is
		// consumed.
		Marshaler.Read(__msg,out ds_token_id);

		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestConfirm_Steam);

		// Function call.
		long __ppi=0;
		
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			tempText+=unique_id.ToString()+",";
			tempText+=stage_data_id_list.ToString()+",";
			tempText+=ds_token_id.ToString()+",";
			NotifyCallFromStub((RmiID)4007,RmiName_RequestConfirm_Steam,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4007;
			profilingArgs.rmiName=RmiName_RequestConfirm_Steam;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		if(RequestConfirm_Steam(remote, rmiContext, unique_id ,stage_data_id_list ,ds_token_id))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestConfirm_Steam");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4007;
			profilingArgs.rmiName = RmiName_RequestConfirm_Steam;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestRaidInfo_Steam(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;




		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestRaidInfo_Steam);

		// Function call.
		long __ppi=0;
		
		// With no parameters read, the notification text stays the empty string.
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			NotifyCallFromStub((RmiID)4008,RmiName_RequestRaidInfo_Steam,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4008;
			profilingArgs.rmiName=RmiName_RequestRaidInfo_Steam;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		// Only remote and the context are passed, since this message carries no arguments.
		if(RequestRaidInfo_Steam(remote, rmiContext ))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestRaidInfo_Steam");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4008;
			profilingArgs.rmiName = RmiName_RequestRaidInfo_Steam;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestRaidInfoAbountRoomNumber_Steam(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;



		// Reads parameters.
		System.Int64 room_number;
		// The room number is this message's only field, read as a signed 64-bit value.
		Marshaler.Read(__msg,out room_number);

		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestRaidInfoAbountRoomNumber_Steam);

		// Function call.
		long __ppi=0;
		
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			// For room_number 12 the text is "12,".
			tempText+=room_number.ToString()+",";
			NotifyCallFromStub((RmiID)4009,RmiName_RequestRaidInfoAbountRoomNumber_Steam,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4009;
			profilingArgs.rmiName=RmiName_RequestRaidInfoAbountRoomNumber_Steam;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		if(RequestRaidInfoAbountRoomNumber_Steam(remote, rmiContext, room_number ))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestRaidInfoAbountRoomNumber_Steam");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4009;
			profilingArgs.rmiName = RmiName_RequestRaidInfoAbountRoomNumber_Steam;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}
	private void ProcessReceivedMessage_RequestRoomList_Steam(
		Message __msg, ReceivedMessage pa, object hostTag,HostID remote)
	{
		RmiContext rmiContext=new RmiContext();
		rmiContext.sentFrom = pa.RemoteHostID;
		rmiContext.relayed = pa.IsRelayed;
		rmiContext.hostTag = hostTag;
		rmiContext.encryptMode = pa.EncryptMode;
		rmiContext.compressMode = pa.CompressMode;




		// Post-processing of message.
		core.PostCheckReadMessage(__msg,RmiName_RequestRoomList_Steam);

		// Function call.
		long __ppi=0;
		
		// This request also has no parameters, so the notification text is empty.
		if(enableNotifyCallFromStub)
		{
			System.String tempText="";
			NotifyCallFromStub((RmiID)4010,RmiName_RequestRoomList_Steam,tempText);
		}

		if(enableStubProfiling)
		{
			BeforeRmiSummary profilingArgs=new BeforeRmiSummary();
			profilingArgs.rmiID=(RmiID)4010;
			profilingArgs.rmiName=RmiName_RequestRoomList_Steam;
			profilingArgs.hostID=remote;
			profilingArgs.hostTag=hostTag;
			BeforeRmiInvocation(profilingArgs);
		}

		__ppi=PreciseCurrentTime.GetTimeMs();

		// Only remote and the context reach the delegate, matching the two-argument delegate type
		// below.
		if(RequestRoomList_Steam(remote, rmiContext ))
		{

		}
		else
		{
			core.ShowNotImplementedRmiWarning("RequestRoomList_Steam");
		}
		if(enableStubProfiling)
		{
			AfterRmiSummary profilingArgs = new AfterRmiSummary();
			profilingArgs.rmiID = (RmiID)4010;
			profilingArgs.rmiName = RmiName_RequestRoomList_Steam;
			profilingArgs.hostID = remote;
			profilingArgs.hostTag = hostTag;
			// Same millisecond difference as the other handlers, taken after the delegate and any
			// warning.
			profilingArgs.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ppi;
			AfterRmiInvocation(profilingArgs);
		}
	}

	// AfterRmiInvocation variable
	public AfterRmiInvocationDelegate AfterRmiInvocation = (AfterRmiSummary summary) => { };

	// BeforeRmiInvocation variable
	public BeforeRmiInvocationDelegate BeforeRmiInvocation = (BeforeRmiSummary summary) => { };
	// RequestConfirm01 stub function
	public delegate bool RequestConfirmDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext ,string multi_player_session_key,BMCommon.HeroInfoDto hero_info_dto);
	/// <summary>
	/// The default returns false, so every RequestConfirm message triggers the not-implemented
	/// warning until a handler returning true is assigned.
	/// </summary>
	public RequestConfirmDelegate RequestConfirm = (Nettention.Proud.HostID remote, RmiContext rmiContext ,string multi_player_session_key,BMCommon.HeroInfoDto hero_info_dto) => { return false; };
	// RequestLeaveLobby02 stub function
	public delegate bool RequestLeaveLobbyDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,string multi_player_session_key);
	/// <summary>
	/// Replacing this field takes effect for the next message processed; the default returns false.
	/// </summary>
	public RequestLeaveLobbyDelegate RequestLeaveLobby = (Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,string multi_player_session_key) => { return false; };
	// RequestMatchingStart03 stub function
	public delegate bool RequestMatchingStartDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,BMCommon.ArenaType arena_type);
	/// <summary>
	/// A default returning false means MatchingStart requests are reported as not implemented until
	/// assigned.
	/// </summary>
	public RequestMatchingStartDelegate RequestMatchingStart = (Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,BMCommon.ArenaType arena_type) => { return false; };
	// RequestMatchingStop04 stub function
	public delegate bool RequestMatchingStopDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,BMCommon.ArenaType arena_type);
	/// <summary>
	/// Same default as MatchingStart; both delegates share an identical signature but are separate
	/// fields.
	/// </summary>
	public RequestMatchingStopDelegate RequestMatchingStop = (Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,BMCommon.ArenaType arena_type) => { return false; };
	// RequestRaidInfo05 stub function
	public delegate bool RequestRaidInfoDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,BMCommon.RaidLobbyMenu raid_lobby_menu,int stage_data_id);
	/// <summary>
	/// Receives the three fields in wire order: hero_id, the menu value, stage_data_id.
	/// </summary>
	public RequestRaidInfoDelegate RequestRaidInfo = (Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,BMCommon.RaidLobbyMenu raid_lobby_menu,int stage_data_id) => { return false; };
	// RequestEnterPrivateRoom06 stub function
	public delegate bool RequestEnterPrivateRoomDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,long room_number);
	/// <summary>
	/// Receives hero_id and room_number in the order they were read.
	/// </summary>
	public RequestEnterPrivateRoomDelegate RequestEnterPrivateRoom = (Nettention.Proud.HostID remote, RmiContext rmiContext ,long hero_id,long room_number) => { return false; };
	// RequestConfirm_Steam07 stub function
	public delegate bool RequestConfirm_SteamDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext ,ulong unique_id,System.Collections.Generic.List<int> stage_data_id_list,string ds_token_id);
	/// <summary>
	/// The list argument is the instance just read from the message, not a shared one.
	/// </summary>
	public RequestConfirm_SteamDelegate RequestConfirm_Steam = (Nettention.Proud.HostID remote, RmiContext rmiContext ,ulong unique_id,System.Collections.Generic.List<int> stage_data_id_list,string ds_token_id) => { return false; };
	// RequestRaidInfo_Steam08 stub function
	public delegate bool RequestRaidInfo_SteamDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext );
	/// <summary>
	/// Takes no request arguments beyond remote and the context.
	/// </summary>
	public RequestRaidInfo_SteamDelegate RequestRaidInfo_Steam = (Nettention.Proud.HostID remote, RmiContext rmiContext ) => { return false; };
	// RequestRaidInfoAbountRoomNumber_Steam09 stub function
	public delegate bool RequestRaidInfoAbountRoomNumber_SteamDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext ,long room_number);
	/// <summary>
	/// Receives only the 64-bit room number.
	/// </summary>
	public RequestRaidInfoAbountRoomNumber_SteamDelegate RequestRaidInfoAbountRoomNumber_Steam = (Nettention.Proud.HostID remote, RmiContext rmiContext ,long room_number) => { return false; };
	// RequestRoomList_Steam10 stub function
	public delegate bool RequestRoomList_SteamDelegate(Nettention.Proud.HostID remote, RmiContext rmiContext );
	/// <summary>
	/// Takes no request arguments; the default returns false.
	/// </summary>
	public RequestRoomList_SteamDelegate RequestRoomList_Steam = (Nettention.Proud.HostID remote, RmiContext rmiContext ) => { return false; };

	// Returns the list of RMI IDs.
	// Needed by remote-side stub. Most user will not need this.
	public override RmiID[] GetRmiIDList
	{ 
		// The list comes from the Common class in this namespace, not from the switch cases, so
		// adding a case above does not change it.
		get
		{
			return Common.RmiIDList;
		}
	}
}
#endregion
#endregion
} // namespace LobbyC2S
