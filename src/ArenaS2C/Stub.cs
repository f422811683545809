/*
 * Turns incoming arena messages into calls on handler delegates that the rest of the program
 * assigns. ProcessReceivedMessage reads a leading RmiID from the message and routes IDs 4501
 * through 4513 to one private per-message method each. Each of those methods builds an RmiContext
 * from the ReceivedMessage, reads its arguments in a fixed order and calls PostCheckReadMessage.
 * It then optionally reports a comma-joined text of the arguments, brackets the delegate call with
 * optional profiling hooks, and warns when the delegate returns false. The state shared across
 * calls is the delegate fields, the two profiling hooks and the base class's
 * enableNotifyCallFromStub and enableStubProfiling flags.
 */
namespace ArenaS2C
{
	using System;
	using Nettention.Proud;
	/// <summary>
	/// Stub for received messages. It holds one public delegate field per message kind; replacing a
	/// field's value is how the program attaches behaviour. The dispatch itself is done by
	/// overriding ProcessReceivedMessage from RmiStub.
	/// </summary>
	internal class Stub : RmiStub 
	{
		/// <summary>
		/// Each RmiName_ constant is passed as the label to PostCheckReadMessage,
		/// NotifyCallFromStub, ShowNotImplementedRmiWarning and the profiling summaries for its
		/// message. Each delegate type after it fixes the argument list that the matching handler
		/// receives.
		/// </summary>
		public const string RmiName_NotifyJoinP2P = "";
		/// <summary>
		/// Handlers return true to mark the call as handled. A false return makes the dispatcher
		/// call core.ShowNotImplementedRmiWarning, and the message still counts as processed.
		/// </summary>
		public delegate bool NotifyJoinP2PDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.ArenaInfoDto arena_info_dto);

		public const string RmiName_NotifyEndArena = "";
		/// <summary>
		/// The argument order after rmiContext matches the order in which
		/// ProcessReceivedMessage_NotifyEndArena reads the fields off the message. This is error
		/// code, draw flag, winner id, loser id, then the result string.
		/// </summary>
		public delegate bool NotifyEndArenaDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, bool is_draw, System.Int64 win_hero_id, System.Int64 lose_hero_id, System.String result_dto);

		public const string RmiName_NotifyExceedExpiredTime = "";
		public delegate bool NotifyExceedExpiredTimeDelegate(HostID remote, RmiContext rmiContext);

		public const string RmiName_NotifyLeaveHeroId = "";
		/// <summary>
		/// leave_hero_id is read as a single 64-bit value and is the message's only argument.
		/// </summary>
		public delegate bool NotifyLeaveHeroIdDelegate(HostID remote, RmiContext rmiContext, System.Int64 leave_hero_id);

		public const string RmiName_NotifyStartArena = "";
		public delegate bool NotifyStartArenaDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code);

		public const string RmiName_NotifyStartCount = "";
		/// <summary>
		/// start_count arrives as a 32-bit integer and is passed to the handler unchanged.
		/// </summary>
		public delegate bool NotifyStartCountDelegate(HostID remote, RmiContext rmiContext, System.Int32 start_count);

		public const string RmiName_NotifyError = "";
		public delegate bool NotifyErrorDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code);

		public const string RmiName_NotifyCreateFriendlyMatch = "";
		public delegate bool NotifyCreateFriendlyMatchDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.ArenaInfoDto arena_info_dto);

		public const string RmiName_NotifyCancelFriendlyMatch = "";
		public delegate bool NotifyCancelFriendlyMatchDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code);

		public const string RmiName_NotifyCompleteDataLoading = "";
		public delegate bool NotifyCompleteDataLoadingDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code);

		public const string RmiName_NotifyFriendlyMatchJoinP2P = "";
		public delegate bool NotifyFriendlyMatchJoinP2PDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.ArenaInfoDto arena_info_dto);

		public const string RmiName_NotifyStartArena1vs1Stage = "";
		public delegate bool NotifyStartArena1vs1StageDelegate(HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code);

		public const string RmiName_NotifyClientPing = "";
		/// <summary>
		/// hero_id and ping are read in that order, as a 64-bit id followed by a 32-bit value.
		/// </summary>
		public delegate bool NotifyClientPingDelegate(HostID remote, RmiContext rmiContext, System.Int64 hero_id, System.Int32 ping);

		public const string RmiName_First = "";

		/// <summary>
		/// Every default handler returns false, so a message of a kind whose field was never
		/// reassigned still gets decoded. It then triggers the not-implemented warning. Assign the
		/// fields before messages start arriving to avoid that.
		/// </summary>
		public NotifyJoinP2PDelegate NotifyJoinP2P = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.ArenaInfoDto arena_info_dto) { return false; };
		public NotifyEndArenaDelegate NotifyEndArena = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, bool is_draw, System.Int64 win_hero_id, System.Int64 lose_hero_id, System.String result_dto) { return false; };
		public NotifyExceedExpiredTimeDelegate NotifyExceedExpiredTime = delegate (HostID remote, RmiContext rmiContext) { return false; };
		public NotifyLeaveHeroIdDelegate NotifyLeaveHeroId = delegate (HostID remote, RmiContext rmiContext, System.Int64 leave_hero_id) { return false; };
		public NotifyStartArenaDelegate NotifyStartArena = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code) { return false; };
		public NotifyStartCountDelegate NotifyStartCount = delegate (HostID remote, RmiContext rmiContext, System.Int32 start_count) { return false; };
		public NotifyErrorDelegate NotifyError = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code) { return false; };
		public NotifyCreateFriendlyMatchDelegate NotifyCreateFriendlyMatch = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.ArenaInfoDto arena_info_dto) { return false; };
		public NotifyCancelFriendlyMatchDelegate NotifyCancelFriendlyMatch = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code) { return false; };
		public NotifyCompleteDataLoadingDelegate NotifyCompleteDataLoading = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code) { return false; };
		public NotifyFriendlyMatchJoinP2PDelegate NotifyFriendlyMatchJoinP2P = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.ArenaInfoDto arena_info_dto) { return false; };
		public NotifyStartArena1vs1StageDelegate NotifyStartArena1vs1Stage = delegate (HostID remote, RmiContext rmiContext, BMCommon.SocketErrorCode error_code) { return false; };
		public NotifyClientPingDelegate NotifyClientPing = delegate (HostID remote, RmiContext rmiContext, System.Int64 hero_id, System.Int32 ping) { return false; };

		/// <summary>
		/// Both profiling hooks default to empty lambdas and are invoked only while
		/// enableStubProfiling is set. Replacing them lets a caller receive per-call summaries.
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = (AfterRmiSummary summary) => { return; };
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = (BeforeRmiSummary summary) => { return; };
		/// <summary>
		/// Returns the array kept in ArenaS2C.Common. Which IDs are actually handled is decided by
		/// the switch in ProcessReceivedMessage.
		/// </summary>
		public override RmiID[] GetRmiIDList
		{
			get {return ArenaS2C.Common.RmiIDList;}
		} 

		/// <summary>
		/// Returns true once the leading RmiID matches a known case and that case's method has run.
		/// It returns false, with the read offset put back, when the ID is unknown or cannot be
		/// read. The return value does not reflect whether the handler itself returned true.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag) 
		{	
			HostID remote = pa.RemoteHostID;
			// A remote of HostID_None only produces a warning. Processing continues and the same
			// remote value is passed on to the handler.
			if (remote == HostID.HostID_None)
			{
				this.ShowUnknownHostIDWarning(remote);
			}

			Message __msg = pa.ReadOnlyMessage;
			// The starting offset is saved so that both failure paths can rewind the message. This
			// leaves the message as it was before this method read the RmiID.
			int __msgReadOffsetOriginal = __msg.ReadOffset;
			RmiID __rmiID = 0;
			// The read fails when the message does not hold a full RmiID; control then drops to
			// the rewind at the end.
			if (__msg.Read(out __rmiID))
			{	
				switch(__rmiID) 
				{
				// Each case hands over the message with its offset already past the RmiID. For
				// example, an ID of 4502 sends the message to the NotifyEndArena method, which
				// begins reading at the error code.
				case (RmiID)4501:
					ProcessReceivedMessage_NotifyJoinP2P(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4502:
					ProcessReceivedMessage_NotifyEndArena(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4503:
					ProcessReceivedMessage_NotifyExceedExpiredTime(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4504:
					ProcessReceivedMessage_NotifyLeaveHeroId(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4505:
					ProcessReceivedMessage_NotifyStartArena(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4506:
					ProcessReceivedMessage_NotifyStartCount(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4507:
					ProcessReceivedMessage_NotifyError(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4508:
					ProcessReceivedMessage_NotifyCreateFriendlyMatch(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4509:
					ProcessReceivedMessage_NotifyCancelFriendlyMatch(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4510:
					ProcessReceivedMessage_NotifyCompleteDataLoading(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4511:
					ProcessReceivedMessage_NotifyFriendlyMatchJoinP2P(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4512:
					ProcessReceivedMessage_NotifyStartArena1vs1Stage(__msg, pa, hostTag, remote);
					break;
				case (RmiID)4513:
					ProcessReceivedMessage_NotifyClientPing(__msg, pa, hostTag, remote);
					break;
				// An unrecognised ID rewinds the message and returns false without calling any
				// handler.
				default:
					__msg.ReadOffset = __msgReadOffsetOriginal;
					return false;
				}
				// Reached after any known case, regardless of what the called handler returned.
				return true;
			}

			// Rewind for the case where even the RmiID could not be read.
			__msg.ReadOffset = __msgReadOffsetOriginal;
			
			return false;
		}
		/// <summary>
		/// Every per-message method below follows the same sequence. It fills a fresh RmiContext,
		/// reads each argument, calls PostCheckReadMessage, optionally sends the argument text,
		/// optionally calls BeforeRmiInvocation, calls the delegate, warns on false and optionally
		/// calls AfterRmiInvocation. Only the arguments and the ID differ from one method to the
		/// next.
		/// </summary>
		private void ProcessReceivedMessage_NotifyJoinP2P(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			// A new context is made per call and copies sender, relay flag, host tag, encryption
			// mode and compression mode from the received message. The handler sees them through
			// rmiContext.
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			// Fields must be read in the same order and with the same types as they were written.
			// Swapping two reads would shift every later field and give the handler wrong values.
			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			BMCommon.HeroInfoDto __hero_info_dto;
			BMCommon.Marshaler.Read(__msg, out __hero_info_dto);
			BMCommon.ArenaInfoDto __arena_info_dto;
			BMCommon.Marshaler.Read(__msg, out __arena_info_dto);
			// Called only after the last argument has been read, so it sees the message's final
			// read offset.
			core.PostCheckReadMessage(__msg, RmiName_NotifyJoinP2P);

			// The text is each argument's ToString followed by a comma. For example, arguments
			// rendering as E, H and A give "E,H,A," with a trailing comma.
			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				__stubProfileText += __hero_info_dto.ToString() + ",";
				__stubProfileText += __arena_info_dto.ToString() + ",";
				NotifyCallFromStub((RmiID)4501, RmiName_NotifyJoinP2P, __stubProfileText);
			}

			// BeforeRmiInvocation receives the ID, name, remote host and host tag, but not the
			// arguments.
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4501;
				__befSummary.rmiName = RmiName_NotifyJoinP2P;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			// The start time is taken whether or not profiling is on; it is only used when
			// profiling is on.
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			// The handler runs on the calling thread. Nothing here catches an exception from it,
			// so an exception skips the warning and the after-hook.
			if(!NotifyJoinP2P(remote, rmiContext, __error_code, __hero_info_dto, __arena_info_dto))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyJoinP2P);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4501;
				__aftSummary.rmiName = RmiName_NotifyJoinP2P;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				// Elapsed time in milliseconds covers the handler call and any warning. For
				// example, a start of 1000 and a reading of 1003 give 3.
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Reads five fields. The error code uses BMCommon.Marshaler, and the draw flag, the two
		/// ids and the result string use the unqualified Marshaler.
		/// </summary>
		private void ProcessReceivedMessage_NotifyEndArena(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			System.Boolean __is_draw;
			Marshaler.Read(__msg, out __is_draw);
			System.Int64 __win_hero_id;
			Marshaler.Read(__msg, out __win_hero_id);
			System.Int64 __lose_hero_id;
			Marshaler.Read(__msg, out __lose_hero_id);
			System.String __result_dto;
			// result_dto is carried as a plain string and is handed to the handler without further
			// parsing.
			Marshaler.Read(__msg, out __result_dto);
			core.PostCheckReadMessage(__msg, RmiName_NotifyEndArena);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				__stubProfileText += __is_draw.ToString() + ",";
				__stubProfileText += __win_hero_id.ToString() + ",";
				__stubProfileText += __lose_hero_id.ToString() + ",";
				// For a string argument, ToString yields the string itself, so the result text
				// appears verbatim in the reported text.
				__stubProfileText += __result_dto.ToString() + ",";
				NotifyCallFromStub((RmiID)4502, RmiName_NotifyEndArena, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4502;
				__befSummary.rmiName = RmiName_NotifyEndArena;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			// The winner and loser ids are passed as read, alongside is_draw; this method makes no
			// check between them.
			if(!NotifyEndArena(remote, rmiContext, __error_code, __is_draw, __win_hero_id, __lose_hero_id, __result_dto))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyEndArena);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4502;
				__aftSummary.rmiName = RmiName_NotifyEndArena;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Carries no arguments. PostCheckReadMessage still runs, directly after the RmiID, and the
		/// handler receives only the remote and the context.
		/// </summary>
		private void ProcessReceivedMessage_NotifyExceedExpiredTime(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			core.PostCheckReadMessage(__msg, RmiName_NotifyExceedExpiredTime);

			if(this.enableNotifyCallFromStub)
			{
				// With no arguments the reported text stays empty, not a lone comma.
				string __stubProfileText = "";
				NotifyCallFromStub((RmiID)4503, RmiName_NotifyExceedExpiredTime, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4503;
				__befSummary.rmiName = RmiName_NotifyExceedExpiredTime;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyExceedExpiredTime(remote, rmiContext))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyExceedExpiredTime);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4503;
				__aftSummary.rmiName = RmiName_NotifyExceedExpiredTime;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Reads one 64-bit id. An id of 42 is reported as "42,".
		/// </summary>
		private void ProcessReceivedMessage_NotifyLeaveHeroId(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			System.Int64 __leave_hero_id;
			Marshaler.Read(__msg, out __leave_hero_id);
			core.PostCheckReadMessage(__msg, RmiName_NotifyLeaveHeroId);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __leave_hero_id.ToString() + ",";
				NotifyCallFromStub((RmiID)4504, RmiName_NotifyLeaveHeroId, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4504;
				__befSummary.rmiName = RmiName_NotifyLeaveHeroId;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyLeaveHeroId(remote, rmiContext, __leave_hero_id))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyLeaveHeroId);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4504;
				__aftSummary.rmiName = RmiName_NotifyLeaveHeroId;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Reads only the error code and passes it through unchanged.
		/// </summary>
		private void ProcessReceivedMessage_NotifyStartArena(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			core.PostCheckReadMessage(__msg, RmiName_NotifyStartArena);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				NotifyCallFromStub((RmiID)4505, RmiName_NotifyStartArena, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4505;
				__befSummary.rmiName = RmiName_NotifyStartArena;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyStartArena(remote, rmiContext, __error_code))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyStartArena);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4505;
				__aftSummary.rmiName = RmiName_NotifyStartArena;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Reads one 32-bit count. A count of 3 is reported as "3,".
		/// </summary>
		private void ProcessReceivedMessage_NotifyStartCount(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			System.Int32 __start_count;
			// Any value that fits an Int32, including zero or a negative number, reaches the
			// handler unchanged.
			Marshaler.Read(__msg, out __start_count);
			core.PostCheckReadMessage(__msg, RmiName_NotifyStartCount);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __start_count.ToString() + ",";
				NotifyCallFromStub((RmiID)4506, RmiName_NotifyStartCount, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4506;
				__befSummary.rmiName = RmiName_NotifyStartCount;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyStartCount(remote, rmiContext, __start_count))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyStartCount);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4506;
				__aftSummary.rmiName = RmiName_NotifyStartCount;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Same wire layout as the NotifyStartArena method, a lone error code, but it uses its own
		/// ID, 4507, and its own delegate.
		/// </summary>
		private void ProcessReceivedMessage_NotifyError(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			core.PostCheckReadMessage(__msg, RmiName_NotifyError);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				NotifyCallFromStub((RmiID)4507, RmiName_NotifyError, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4507;
				__befSummary.rmiName = RmiName_NotifyError;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyError(remote, rmiContext, __error_code))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyError);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4507;
				__aftSummary.rmiName = RmiName_NotifyError;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Reads the error code followed by an arena info object, in that order.
		/// </summary>
		private void ProcessReceivedMessage_NotifyCreateFriendlyMatch(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			BMCommon.ArenaInfoDto __arena_info_dto;
			BMCommon.Marshaler.Read(__msg, out __arena_info_dto);
			core.PostCheckReadMessage(__msg, RmiName_NotifyCreateFriendlyMatch);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				__stubProfileText += __arena_info_dto.ToString() + ",";
				NotifyCallFromStub((RmiID)4508, RmiName_NotifyCreateFriendlyMatch, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4508;
				__befSummary.rmiName = RmiName_NotifyCreateFriendlyMatch;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyCreateFriendlyMatch(remote, rmiContext, __error_code, __arena_info_dto))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyCreateFriendlyMatch);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4508;
				__aftSummary.rmiName = RmiName_NotifyCreateFriendlyMatch;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Carries only an error code and is routed under ID 4509.
		/// </summary>
		private void ProcessReceivedMessage_NotifyCancelFriendlyMatch(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			core.PostCheckReadMessage(__msg, RmiName_NotifyCancelFriendlyMatch);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				NotifyCallFromStub((RmiID)4509, RmiName_NotifyCancelFriendlyMatch, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4509;
				__befSummary.rmiName = RmiName_NotifyCancelFriendlyMatch;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyCancelFriendlyMatch(remote, rmiContext, __error_code))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyCancelFriendlyMatch);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4509;
				__aftSummary.rmiName = RmiName_NotifyCancelFriendlyMatch;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Carries only an error code and is routed under ID 4510.
		/// </summary>
		private void ProcessReceivedMessage_NotifyCompleteDataLoading(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			core.PostCheckReadMessage(__msg, RmiName_NotifyCompleteDataLoading);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				NotifyCallFromStub((RmiID)4510, RmiName_NotifyCompleteDataLoading, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4510;
				__befSummary.rmiName = RmiName_NotifyCompleteDataLoading;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyCompleteDataLoading(remote, rmiContext, __error_code))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyCompleteDataLoading);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4510;
				__aftSummary.rmiName = RmiName_NotifyCompleteDataLoading;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Reads the same three fields in the same order as the NotifyJoinP2P method. The two share
		/// no code and report under different IDs, 4501 and 4511, so changing one layout leaves the
		/// other untouched.
		/// </summary>
		private void ProcessReceivedMessage_NotifyFriendlyMatchJoinP2P(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			BMCommon.HeroInfoDto __hero_info_dto;
			BMCommon.Marshaler.Read(__msg, out __hero_info_dto);
			BMCommon.ArenaInfoDto __arena_info_dto;
			BMCommon.Marshaler.Read(__msg, out __arena_info_dto);
			core.PostCheckReadMessage(__msg, RmiName_NotifyFriendlyMatchJoinP2P);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				__stubProfileText += __hero_info_dto.ToString() + ",";
				__stubProfileText += __arena_info_dto.ToString() + ",";
				NotifyCallFromStub((RmiID)4511, RmiName_NotifyFriendlyMatchJoinP2P, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4511;
				__befSummary.rmiName = RmiName_NotifyFriendlyMatchJoinP2P;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyFriendlyMatchJoinP2P(remote, rmiContext, __error_code, __hero_info_dto, __arena_info_dto))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyFriendlyMatchJoinP2P);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4511;
				__aftSummary.rmiName = RmiName_NotifyFriendlyMatchJoinP2P;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Carries only an error code. Its profiling summaries use ID 4512 and the 1vs1 stage name
		/// constant.
		/// </summary>
		private void ProcessReceivedMessage_NotifyStartArena1vs1Stage(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			BMCommon.SocketErrorCode __error_code;
			BMCommon.Marshaler.Read(__msg, out __error_code);
			core.PostCheckReadMessage(__msg, RmiName_NotifyStartArena1vs1Stage);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __error_code.ToString() + ",";
				NotifyCallFromStub((RmiID)4512, RmiName_NotifyStartArena1vs1Stage, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4512;
				__befSummary.rmiName = RmiName_NotifyStartArena1vs1Stage;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			if(!NotifyStartArena1vs1Stage(remote, rmiContext, __error_code))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyStartArena1vs1Stage);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4512;
				__aftSummary.rmiName = RmiName_NotifyStartArena1vs1Stage;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
		/// <summary>
		/// Reads a 64-bit hero id, then a 32-bit ping. For example, hero 42 with ping 80 is
		/// reported as "42,80,".
		/// </summary>
		private void ProcessReceivedMessage_NotifyClientPing(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;

			System.Int64 __hero_id;
			Marshaler.Read(__msg, out __hero_id);
			System.Int32 __ping;
			Marshaler.Read(__msg, out __ping);
			core.PostCheckReadMessage(__msg, RmiName_NotifyClientPing);

			if(this.enableNotifyCallFromStub)
			{
				string __stubProfileText = "";
				__stubProfileText += __hero_id.ToString() + ",";
				__stubProfileText += __ping.ToString() + ",";
				NotifyCallFromStub((RmiID)4513, RmiName_NotifyClientPing, __stubProfileText);
			}

			if (this.enableStubProfiling)
			{
				BeforeRmiSummary __befSummary = new BeforeRmiSummary();
				__befSummary.rmiID = (RmiID)4513;
				__befSummary.rmiName = RmiName_NotifyClientPing;
				__befSummary.hostID = remote;
				__befSummary.hostTag = hostTag;
				BeforeRmiInvocation(__befSummary);
			}
			long __stubProfileBeginTime = PreciseCurrentTime.GetTimeMs();

			// The handler receives hero id and ping in the order they were read, after the remote
			// and the context.
			if(!NotifyClientPing(remote, rmiContext, __hero_id, __ping))
			{
				core.ShowNotImplementedRmiWarning(RmiName_NotifyClientPing);
			}
			
			if (this.enableStubProfiling)
			{
				AfterRmiSummary __aftSummary = new AfterRmiSummary();
				__aftSummary.rmiID = (RmiID)4513;
				__aftSummary.rmiName = RmiName_NotifyClientPing;
				__aftSummary.hostID = remote;
				__aftSummary.hostTag = hostTag;
				__aftSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfileBeginTime;
				AfterRmiInvocation(__aftSummary);
			}
		}
	}
}
