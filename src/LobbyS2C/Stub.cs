/*
 * Turns incoming lobby server messages into calls on assignable delegate fields.
 * ProcessReceivedMessage reads an RmiID from the front of each message and switches to a
 * per-message handler. Each handler builds an RmiContext from the received message, reads its
 * arguments in a fixed order, and calls core.PostCheckReadMessage. When the matching flags are
 * set, it also emits a text trace and profiling summaries around the delegate call. Every delegate
 * field starts out returning false, and a false result makes the handler raise a not-implemented
 * warning. IDs that are not recognized, and IDs that cannot be read, make the dispatcher rewind
 * the message and return false.
 */
using System; // Guid
using System.Collections; // IEnumerator
using System.Collections.Generic; // List<>
using Nettention.Proud;
               
namespace LobbyS2C
{
	/// <summary>
	/// Stub that receives the lobby server's messages
	/// </summary>
	class Stub : RmiStub
	{
		/// <summary>
		/// Each RmiName_ constant labels one message in diagnostics. Its handler passes it to
		/// PostCheckReadMessage, NotifyCallFromStub, both profiling summaries and
		/// ShowNotImplementedRmiWarning. Routing depends only on the Common IDs in the switch
		/// below, so changing a name changes what those reports show and nothing about dispatch.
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
		/// This is the entry point for every received message. It returns true only when the
		/// leading RmiID matches one of the twelve cases and that case's handler has run. The
		/// delegate's own true or false result never reaches this return value.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remote=pa.RemoteHostID;
			// A missing sender ID only raises a warning. The message is still decoded and
			// dispatched, and remote stays HostID_None in the context, the summaries and the
			// delegate call.
			if ( remote == HostID.HostID_None )  
			{
				ShowUnknownHostIDWarning(remote);
			}
			Message __msg = pa.ReadOnlyMessage;
			// The offset is saved before the ID is read. That way a message whose ID is unknown or
			// unreadable can be rewound below and left positioned exactly as it arrived.
			int __msgOldOffset = __msg.ReadOffset;
			RmiID rmiID= RmiID.RmiID_None;
			// A successful Read moves the offset past the ID. If Read fails, no case runs and
			// control falls through to the rewind and the false return.
			if(__msg.Read(out rmiID))
			{
				// Each case passes along the same message with its offset already past the ID.
				// Handlers therefore start reading at the first argument and never see the ID
				// itself.
				switch(rmiID)
				{ 
				case Common.NotifyConfirm:
					ProcessReceivedMessage_NotifyConfirm(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyError:
					ProcessReceivedMessage_NotifyError(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyMatchingStart:
					ProcessReceivedMessage_NotifyMatchingStart(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyMatchingStop:
					ProcessReceivedMessage_NotifyMatchingStop(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyArenaInfo:
					ProcessReceivedMessage_NotifyArenaInfo(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyMatchingTimeout:
					ProcessReceivedMessage_NotifyMatchingTimeout(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyRaidInfo:
					ProcessReceivedMessage_NotifyRaidInfo(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyEnterPrivateRoom:
					ProcessReceivedMessage_NotifyEnterPrivateRoom(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyConfirm_Steam:
					ProcessReceivedMessage_NotifyConfirm_Steam(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyRaidInfo_Steam:
					ProcessReceivedMessage_NotifyRaidInfo_Steam(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyRaidInfoAbountRoomNumber_Steam:
					ProcessReceivedMessage_NotifyRaidInfoAbountRoomNumber_Steam(__msg, pa, hostTag, remote);
					return true;
				case Common.NotifyRoomList_Steam:
					ProcessReceivedMessage_NotifyRoomList_Steam(__msg, pa, hostTag, remote);
					return true;

				}
			}
			// Rewinding undoes the ID read. After a false return, this stub has consumed nothing
			// from the message.
			__msg.ReadOffset=__msgOldOffset;
			return false;
		}

		/// <summary>
		/// Every ProcessReceivedMessage_ method follows the same order. It builds the context,
		/// reads the arguments, post-checks, traces, writes a before-summary, invokes the delegate,
		/// then writes an after-summary. This one reads a single error code.
		/// </summary>
		void ProcessReceivedMessage_NotifyConfirm(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			// The context copies the sender, relay flag, encryption mode and compression mode from
			// the received message, together with the caller's hostTag. The delegate can then see
			// how the message travelled, not just who sent it.
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			// PostCheckReadMessage is called only after the last argument has been read, so it
			// sees the offset at the end of the arguments. Adding an argument means reading it
			// before that call.
			BMCommon.Marshaler.Read(__msg, out error_code);

			core.PostCheckReadMessage(__msg,RmiName_NotifyConfirm);
			// The trace text is each argument's ToString followed by a comma. With one argument
			// the result is that argument's text plus a single trailing comma.
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				NotifyCallFromStub( Common.NotifyConfirm, RmiName_NotifyConfirm, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyConfirm;
				____summary.rmiName = RmiName_NotifyConfirm;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			// The start time is taken whether or not profiling is on. It is turned into an elapsed
			// time below only when enableStubProfiling is true.
			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			// The default NotifyConfirm delegate returns false. Until a method that returns true
			// is assigned, each such message triggers the not-implemented warning, even though the
			// message has already been fully read.
			if(!NotifyConfirm(remote, rmiContext, error_code ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyConfirm);

			if(enableStubProfiling)
			{
				// The elapsed milliseconds cover only the delegate call: a start of 1000 and an
				// end of 1012 give elapsedTime 12. The flag is read again here, so a delegate that
				// toggles it will get an after-summary without a before-summary, or the reverse.
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyConfirm;
				____summary2.rmiName = RmiName_NotifyConfirm;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This has the same single-argument layout as NotifyConfirm. Only the ID, the name
		/// constant and the delegate differ, so the two messages are told apart solely by their
		/// RmiID in the switch.
		/// </summary>
		void ProcessReceivedMessage_NotifyError(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			core.PostCheckReadMessage(__msg,RmiName_NotifyError);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				NotifyCallFromStub( Common.NotifyError, RmiName_NotifyError, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyError;
				____summary.rmiName = RmiName_NotifyError;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			// Returning false from NotifyError raises the warning but has no other effect. Nothing
			// is retried and the read offset is not restored.
			if(!NotifyError(remote, rmiContext, error_code ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyError);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyError;
				____summary2.rmiName = RmiName_NotifyError;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This carries one error code, like NotifyConfirm, and is handed to the
		/// NotifyMatchingStart delegate. Reading that code is the only step that consumes message
		/// data.
		/// </summary>
		void ProcessReceivedMessage_NotifyMatchingStart(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			core.PostCheckReadMessage(__msg,RmiName_NotifyMatchingStart);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				NotifyCallFromStub( Common.NotifyMatchingStart, RmiName_NotifyMatchingStart, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyMatchingStart;
				____summary.rmiName = RmiName_NotifyMatchingStart;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			// Whatever the assigned NotifyMatchingStart does runs inside the timed section, so its
			// full cost shows up in the after-summary's elapsedTime.
			if(!NotifyMatchingStart(remote, rmiContext, error_code ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyMatchingStart);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyMatchingStart;
				____summary2.rmiName = RmiName_NotifyMatchingStart;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This is another single error code message, routed to the NotifyMatchingStop delegate.
		/// Its reads, trace and profiling steps match the other one-argument handlers.
		/// </summary>
		void ProcessReceivedMessage_NotifyMatchingStop(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			core.PostCheckReadMessage(__msg,RmiName_NotifyMatchingStop);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				NotifyCallFromStub( Common.NotifyMatchingStop, RmiName_NotifyMatchingStop, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyMatchingStop;
				____summary.rmiName = RmiName_NotifyMatchingStop;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			if(!NotifyMatchingStop(remote, rmiContext, error_code ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyMatchingStop);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyMatchingStop;
				____summary2.rmiName = RmiName_NotifyMatchingStop;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This handler reads six arguments in sequence: an error code, the arena server ip string,
		/// a ushort port, a p2p group HostID and two HeroInfoDto values. Because each read
		/// continues from the current offset, the order must match the order the sender wrote them.
		/// Swapping two reads would misinterpret every later field.
		/// </summary>
		void ProcessReceivedMessage_NotifyArenaInfo(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			string arena_server_ip;
			// The string, the port and the group ID are read with the Nettention.Proud Marshaler.
			// The error code and the hero DTOs are read with the BMCommon Marshaler overloads for
			// those types.
			Nettention.Proud.Marshaler.Read(__msg, out arena_server_ip);

			ushort arena_server_port;
			Nettention.Proud.Marshaler.Read(__msg, out arena_server_port);

			// This HostID is message data about a p2p group. It is separate from remote, which
			// identifies who sent the message.
			Nettention.Proud.HostID p2p_group_id;
			Nettention.Proud.Marshaler.Read(__msg, out p2p_group_id);

			BMCommon.HeroInfoDto left_hero_info_dto;
			BMCommon.Marshaler.Read(__msg, out left_hero_info_dto);

			BMCommon.HeroInfoDto right_hero_info_dto;
			BMCommon.Marshaler.Read(__msg, out right_hero_info_dto);
			core.PostCheckReadMessage(__msg,RmiName_NotifyArenaInfo);
			if(enableNotifyCallFromStub)
			{
				// If the port is 7000, the trace contains the error code text, the ip, "7000", the
				// group ID and the two DTOs' ToString texts, each followed by a comma.
				string strText="";
				strText += error_code.ToString() + ",";
				strText += arena_server_ip + ",";
				strText += arena_server_port.ToString() + ",";
				strText += p2p_group_id.ToString() + ",";
				strText += left_hero_info_dto.ToString() + ",";
				strText += right_hero_info_dto.ToString() + ",";
				NotifyCallFromStub( Common.NotifyArenaInfo, RmiName_NotifyArenaInfo, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyArenaInfo;
				____summary.rmiName = RmiName_NotifyArenaInfo;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			// The six values reach the delegate in read order, after remote and the context. The
			// left hero comes before the right hero.
			if(!NotifyArenaInfo(remote, rmiContext, error_code , arena_server_ip , arena_server_port , p2p_group_id , left_hero_info_dto , right_hero_info_dto ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyArenaInfo);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyArenaInfo;
				____summary2.rmiName = RmiName_NotifyArenaInfo;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This message has no arguments. PostCheckReadMessage runs right after the context is
		/// built, and the delegate receives only remote and the context.
		/// </summary>
		void ProcessReceivedMessage_NotifyMatchingTimeout(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			core.PostCheckReadMessage(__msg,RmiName_NotifyMatchingTimeout);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				// The trace text stays empty because there are no arguments to append.
				NotifyCallFromStub( Common.NotifyMatchingTimeout, RmiName_NotifyMatchingTimeout, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyMatchingTimeout;
				____summary.rmiName = RmiName_NotifyMatchingTimeout;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			if(!NotifyMatchingTimeout(remote, rmiContext ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyMatchingTimeout);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyMatchingTimeout;
				____summary2.rmiName = RmiName_NotifyMatchingTimeout;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This handler reads four arguments: an error code, the raid server ip, a ushort port and
		/// an int stage data ID, in that order. A port outside 0 to 65535 cannot arrive, because
		/// the value is read as a ushort.
		/// </summary>
		void ProcessReceivedMessage_NotifyRaidInfo(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			string raid_server_ip;
			Nettention.Proud.Marshaler.Read(__msg, out raid_server_ip);

			ushort raid_server_port;
			Nettention.Proud.Marshaler.Read(__msg, out raid_server_port);

			int stage_data_id;
			Nettention.Proud.Marshaler.Read(__msg, out stage_data_id);
			core.PostCheckReadMessage(__msg,RmiName_NotifyRaidInfo);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				strText += raid_server_ip + ",";
				strText += raid_server_port.ToString() + ",";
				// With port 7000 and stage_data_id 42, the trace ends in "7000,42," after the
				// error code and ip texts.
				strText += stage_data_id.ToString() + ",";
				NotifyCallFromStub( Common.NotifyRaidInfo, RmiName_NotifyRaidInfo, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyRaidInfo;
				____summary.rmiName = RmiName_NotifyRaidInfo;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			if(!NotifyRaidInfo(remote, rmiContext, error_code , raid_server_ip , raid_server_port , stage_data_id ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyRaidInfo);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyRaidInfo;
				____summary2.rmiName = RmiName_NotifyRaidInfo;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This has the same layout as NotifyRaidInfo with a p2p group HostID inserted between the
		/// port and the stage ID. That position must also be the sender's order, or the stage ID
		/// and group ID would be read from each other's bytes.
		/// </summary>
		void ProcessReceivedMessage_NotifyEnterPrivateRoom(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			string raid_server_ip;
			Nettention.Proud.Marshaler.Read(__msg, out raid_server_ip);

			ushort raid_server_port;
			Nettention.Proud.Marshaler.Read(__msg, out raid_server_port);

			Nettention.Proud.HostID p2p_group_id;
			Nettention.Proud.Marshaler.Read(__msg, out p2p_group_id);

			int stage_data_id;
			Nettention.Proud.Marshaler.Read(__msg, out stage_data_id);
			core.PostCheckReadMessage(__msg,RmiName_NotifyEnterPrivateRoom);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				strText += raid_server_ip + ",";
				strText += raid_server_port.ToString() + ",";
				strText += p2p_group_id.ToString() + ",";
				strText += stage_data_id.ToString() + ",";
				NotifyCallFromStub( Common.NotifyEnterPrivateRoom, RmiName_NotifyEnterPrivateRoom, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyEnterPrivateRoom;
				____summary.rmiName = RmiName_NotifyEnterPrivateRoom;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			// The delegate receives five values, with p2p_group_id fourth and stage_data_id last,
			// mirroring the read order.
			if(!NotifyEnterPrivateRoom(remote, rmiContext, error_code , raid_server_ip , raid_server_port , p2p_group_id , stage_data_id ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyEnterPrivateRoom);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyEnterPrivateRoom;
				____summary2.rmiName = RmiName_NotifyEnterPrivateRoom;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This reads one error code and invokes NotifyConfirm_Steam. It matches NotifyConfirm
		/// except for its ID and delegate.
		/// </summary>
		void ProcessReceivedMessage_NotifyConfirm_Steam(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			core.PostCheckReadMessage(__msg,RmiName_NotifyConfirm_Steam);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				NotifyCallFromStub( Common.NotifyConfirm_Steam, RmiName_NotifyConfirm_Steam, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyConfirm_Steam;
				____summary.rmiName = RmiName_NotifyConfirm_Steam;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			if(!NotifyConfirm_Steam(remote, rmiContext, error_code ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyConfirm_Steam);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyConfirm_Steam;
				____summary2.rmiName = RmiName_NotifyConfirm_Steam;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This handler reads three arguments: an error code, the raid server ip and the port.
		/// Unlike NotifyRaidInfo it carries no stage data ID, so it ends after the port.
		/// </summary>
		void ProcessReceivedMessage_NotifyRaidInfo_Steam(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			string raid_server_ip;
			Nettention.Proud.Marshaler.Read(__msg, out raid_server_ip);

			ushort raid_server_port;
			Nettention.Proud.Marshaler.Read(__msg, out raid_server_port);
			// The post-check comes right after the port. Here the port is the final argument.
			core.PostCheckReadMessage(__msg,RmiName_NotifyRaidInfo_Steam);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				strText += raid_server_ip + ",";
				strText += raid_server_port.ToString() + ",";
				NotifyCallFromStub( Common.NotifyRaidInfo_Steam, RmiName_NotifyRaidInfo_Steam, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyRaidInfo_Steam;
				____summary.rmiName = RmiName_NotifyRaidInfo_Steam;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			if(!NotifyRaidInfo_Steam(remote, rmiContext, error_code , raid_server_ip , raid_server_port ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyRaidInfo_Steam);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyRaidInfo_Steam;
				____summary2.rmiName = RmiName_NotifyRaidInfo_Steam;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This handler reads four arguments: an error code, the raid server ip, the port and a p2p
		/// group HostID. It is the NotifyRaidInfo_Steam layout extended by the group ID.
		/// </summary>
		void ProcessReceivedMessage_NotifyRaidInfoAbountRoomNumber_Steam(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			BMCommon.SocketErrorCode error_code;
			BMCommon.Marshaler.Read(__msg, out error_code);

			string raid_server_ip;
			Nettention.Proud.Marshaler.Read(__msg, out raid_server_ip);

			ushort raid_server_port;
			Nettention.Proud.Marshaler.Read(__msg, out raid_server_port);

			Nettention.Proud.HostID p2p_group_id;
			Nettention.Proud.Marshaler.Read(__msg, out p2p_group_id);
			core.PostCheckReadMessage(__msg,RmiName_NotifyRaidInfoAbountRoomNumber_Steam);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				strText += error_code.ToString() + ",";
				strText += raid_server_ip + ",";
				strText += raid_server_port.ToString() + ",";
				strText += p2p_group_id.ToString() + ",";
				NotifyCallFromStub( Common.NotifyRaidInfoAbountRoomNumber_Steam, RmiName_NotifyRaidInfoAbountRoomNumber_Steam, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyRaidInfoAbountRoomNumber_Steam;
				____summary.rmiName = RmiName_NotifyRaidInfoAbountRoomNumber_Steam;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			// The group ID is passed last, matching its position in the message.
			if(!NotifyRaidInfoAbountRoomNumber_Steam(remote, rmiContext, error_code , raid_server_ip , raid_server_port , p2p_group_id ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyRaidInfoAbountRoomNumber_Steam);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyRaidInfoAbountRoomNumber_Steam;
				____summary2.rmiName = RmiName_NotifyRaidInfoAbountRoomNumber_Steam;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// This handler reads a single list of RoomDto and no error code, unlike every other
		/// handler here that has arguments. The BMCommon Marshaler overload for the list decides
		/// how many rooms are read.
		/// </summary>
		void ProcessReceivedMessage_NotifyRoomList_Steam(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext=new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			// Construct all actual arguments
			System.Collections.Generic.List<BMCommon.RoomDto> room_dto_list;
			BMCommon.Marshaler.Read(__msg, out room_dto_list);

			core.PostCheckReadMessage(__msg,RmiName_NotifyRoomList_Steam);
			if(enableNotifyCallFromStub)
			{
				string strText="";
				// List<T>.ToString does not list the items, so the trace shows the list's type
				// name rather than the rooms. A null list would make this line throw
				// NullReferenceException when tracing is enabled.
				strText += room_dto_list.ToString() + ",";
				NotifyCallFromStub( Common.NotifyRoomList_Steam, RmiName_NotifyRoomList_Steam, strText);
			}

			if(enableStubProfiling)
			{
				BeforeRmiSummary ____summary = new BeforeRmiSummary();
				____summary.rmiID = Common.NotifyRoomList_Steam;
				____summary.rmiName = RmiName_NotifyRoomList_Steam;
				____summary.hostID = remote;
				____summary.hostTag = hostTag;
				BeforeRmiInvocation(____summary);
			}

			long ___processingTime = PreciseCurrentTime.GetTimeMs();
			// The delegate receives the list object produced by Read, not a copy made here.
			if(!NotifyRoomList_Steam(remote, rmiContext, room_dto_list ))
				core.ShowNotImplementedRmiWarning(RmiName_NotifyRoomList_Steam);

			if(enableStubProfiling)
			{
				___processingTime = PreciseCurrentTime.GetTimeMs()-___processingTime;
				AfterRmiSummary ____summary2 = new AfterRmiSummary();
				____summary2.rmiID = Common.NotifyRoomList_Steam;
				____summary2.rmiName = RmiName_NotifyRoomList_Steam;
				____summary2.hostID = remote;
				____summary2.hostTag = hostTag;
				____summary2.elapsedTime = ___processingTime;
				AfterRmiInvocation(____summary2);
			}
		}
		/// <summary>
		/// Reports this stub's RMI IDs by returning Common.RmiIDList.
		/// </summary>
		public override RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}
		/// <summary>
		/// The profiling hooks default to empty delegates so the handlers can call them without a
		/// null check. They run only while enableStubProfiling is true. Assigning null would make
		/// those calls throw.
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary){};
		/// <summary>
		/// This hook runs before the message delegate. It receives the ID, name, sender and
		/// hostTag, but no timing.
		/// </summary>
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary){};
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyConfirmDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code);
		/// <summary>
		/// The default body returns false, which the handler answers with
		/// ShowNotImplementedRmiWarning. An assigned method that returns true suppresses that
		/// warning. Setting the field to null makes the handler throw when it invokes it.
		/// </summary>
		public NotifyConfirmDelegate NotifyConfirm = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyErrorDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code);
		/// <summary>
		/// The default returns false, so an unhandled error notification produces only the
		/// not-implemented warning.
		/// </summary>
		public NotifyErrorDelegate NotifyError = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyMatchingStartDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code);
		/// <summary>
		/// This receives the error code that arrives with a matching start. The default false
		/// return raises the warning.
		/// </summary>
		public NotifyMatchingStartDelegate NotifyMatchingStart = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyMatchingStopDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code);
		/// <summary>
		/// This receives the error code that arrives with a matching stop. Returning true marks it
		/// handled and suppresses the warning.
		/// </summary>
		public NotifyMatchingStopDelegate NotifyMatchingStop = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyArenaInfoDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string arena_server_ip , ushort arena_server_port , Nettention.Proud.HostID p2p_group_id , BMCommon.HeroInfoDto left_hero_info_dto , BMCommon.HeroInfoDto right_hero_info_dto);
		/// <summary>
		/// This receives all six arena values in the order they were read. The default returns
		/// false.
		/// </summary>
		public NotifyArenaInfoDelegate NotifyArenaInfo = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string arena_server_ip , ushort arena_server_port , Nettention.Proud.HostID p2p_group_id , BMCommon.HeroInfoDto left_hero_info_dto , BMCommon.HeroInfoDto right_hero_info_dto){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyMatchingTimeoutDelegate(HostID remote, RmiContext rmiContext );
		/// <summary>
		/// This delegate takes only the sender and the context, because the timeout message carries
		/// no data.
		/// </summary>
		public NotifyMatchingTimeoutDelegate NotifyMatchingTimeout = delegate(HostID remote, RmiContext rmiContext ){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyRaidInfoDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string raid_server_ip , ushort raid_server_port , int stage_data_id);
		/// <summary>
		/// This receives the error code, raid server ip, port and stage data ID. Returning true
		/// suppresses the warning.
		/// </summary>
		public NotifyRaidInfoDelegate NotifyRaidInfo = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string raid_server_ip , ushort raid_server_port , int stage_data_id){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyEnterPrivateRoomDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string raid_server_ip , ushort raid_server_port , Nettention.Proud.HostID p2p_group_id , int stage_data_id);
		/// <summary>
		/// This receives five values, with the p2p group ID before the stage data ID. The default
		/// returns false.
		/// </summary>
		public NotifyEnterPrivateRoomDelegate NotifyEnterPrivateRoom = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string raid_server_ip , ushort raid_server_port , Nettention.Proud.HostID p2p_group_id , int stage_data_id){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyConfirm_SteamDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code);
		/// <summary>
		/// This is the counterpart of NotifyConfirm for the _Steam message, carrying one error
		/// code. The default returns false.
		/// </summary>
		public NotifyConfirm_SteamDelegate NotifyConfirm_Steam = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyRaidInfo_SteamDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string raid_server_ip , ushort raid_server_port);
		/// <summary>
		/// This receives the error code, raid server ip and port, with no stage data ID. The
		/// default returns false.
		/// </summary>
		public NotifyRaidInfo_SteamDelegate NotifyRaidInfo_Steam = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string raid_server_ip , ushort raid_server_port){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyRaidInfoAbountRoomNumber_SteamDelegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string raid_server_ip , ushort raid_server_port , Nettention.Proud.HostID p2p_group_id);
		/// <summary>
		/// This receives the error code, ip, port and p2p group ID. Returning true marks the
		/// message handled.
		/// </summary>
		public NotifyRaidInfoAbountRoomNumber_SteamDelegate NotifyRaidInfoAbountRoomNumber_Steam = delegate(HostID remote, RmiContext rmiContext , BMCommon.SocketErrorCode error_code , string raid_server_ip , ushort raid_server_port , Nettention.Proud.HostID p2p_group_id){ return false; };
		/// <summary>
		/// How to use:
		/// 1. Assign any method which has same params of the below XXXDelegate types.
		/// 2. If the object is received by calling the RMI method, the method you assigned will be called. 
		/// </summary>
		public delegate bool NotifyRoomList_SteamDelegate(HostID remote, RmiContext rmiContext , System.Collections.Generic.List<BMCommon.RoomDto> room_dto_list);
		/// <summary>
		/// This receives the decoded room list as its only data argument. The default returns
		/// false, so each room list triggers the warning until a handler is assigned.
		/// </summary>
		public NotifyRoomList_SteamDelegate NotifyRoomList_Steam = delegate(HostID remote, RmiContext rmiContext , System.Collections.Generic.List<BMCommon.RoomDto> room_dto_list){ return false; };
	}
} // namespace
