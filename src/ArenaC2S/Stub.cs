/*
 * Receives arena RMI messages from Nettention.Proud and routes each one to a handler chosen by its
 * numeric RmiID (5001 to 5008). ProcessReceivedMessage reads the ID and calls one private
 * ProcessReceivedMessage_* method. That method builds an RmiContext from the received message and
 * unmarshals the arguments in a fixed order. It then lets the core check the read, optionally logs
 * and profiles the call, and invokes the matching public delegate field. Behaviour is supplied by
 * assigning those delegate fields. A delegate that returns false, as every default does, triggers
 * the core's not-implemented warning. An ID this class does not handle rewinds the message and
 * returns false.
 */
using BMCommon;
using Nettention.Proud;

namespace ArenaC2S
{
	/// <summary>
	/// Handlers are attached after construction by assigning the public delegate fields. The
	/// constructor sets nothing beyond the field initializers.
	/// </summary>
	internal class Stub : RmiStub
	{
		public const string RmiName_RequestJoinP2P = "";

		public const string RmiName_RequestEndArena = "";

		public const string RmiName_RequestLeaveArena = "";

		public const string RmiName_RequestPingCheck = "";

		public const string RmiName_RequestCreateFriendlyMatch = "";

		public const string RmiName_RequestCancelFriendlyMatch = "";

		public const string RmiName_CompleteDataLoading = "";

		public const string RmiName_RequestFriendlyMatchJoinP2P = "";

		public const string RmiName_First = "";

		public Stub()
		{
		}

		/// <summary>
		/// Returns true once the message has been decoded and dispatched. Returns false, with the
		/// read offset restored, when the ID cannot be read or is not one of the eight IDs handled
		/// here.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remoteHostID = pa.RemoteHostID;
			// A message with HostID_None only produces a warning. Dispatch still goes ahead with
			// that host ID.
			if (remoteHostID == HostID.HostID_None)
			{
				base.ShowUnknownHostIDWarning(remoteHostID);
			}
			Message readOnlyMessage = pa.ReadOnlyMessage;
			// Saving the offset before reading the ID lets both failure paths hand the message
			// back exactly as it arrived.
			int readOffset = readOnlyMessage.ReadOffset;
			RmiID rmiID = 0;
			if (!readOnlyMessage.Read(out rmiID))
			{
				// If the RmiID itself cannot be read, rewinding leaves the message unconsumed for
				// whatever tries it next.
				readOnlyMessage.ReadOffset = readOffset;
				return false;
			}
			// Each case pairs one ID with one handler. For example, an incoming ID of 5003 reaches
			// ProcessReceivedMessage_RequestLeaveArena.
			switch (rmiID)
			{
			case (RmiID)5001:
				this.ProcessReceivedMessage_RequestJoinP2P(readOnlyMessage, pa, hostTag, remoteHostID);
				break;
			case (RmiID)5002:
				this.ProcessReceivedMessage_RequestEndArena(readOnlyMessage, pa, hostTag, remoteHostID);
				break;
			case (RmiID)5003:
				this.ProcessReceivedMessage_RequestLeaveArena(readOnlyMessage, pa, hostTag, remoteHostID);
				break;
			case (RmiID)5004:
				this.ProcessReceivedMessage_RequestPingCheck(readOnlyMessage, pa, hostTag, remoteHostID);
				break;
			case (RmiID)5005:
				this.ProcessReceivedMessage_RequestCreateFriendlyMatch(readOnlyMessage, pa, hostTag, remoteHostID);
				break;
			case (RmiID)5006:
				this.ProcessReceivedMessage_RequestCancelFriendlyMatch(readOnlyMessage, pa, hostTag, remoteHostID);
				break;
			case (RmiID)5007:
				this.ProcessReceivedMessage_CompleteDataLoading(readOnlyMessage, pa, hostTag, remoteHostID);
				break;
			case (RmiID)5008:
				this.ProcessReceivedMessage_RequestFriendlyMatchJoinP2P(readOnlyMessage, pa, hostTag, remoteHostID);
				break;
			default:
				// An ID outside 5001 to 5008 is not consumed here. Rewinding before returning
				// false keeps the offset where the caller found it.
				readOnlyMessage.ReadOffset = readOffset;
				return false;
			}
			// True is returned whatever the handler delegate answered. A delegate returning false
			// only leads to a warning inside the handler; it does not change this result.
			return true;
		}

		/// <summary>
		/// Reads a group HostID, a HeroInfoDto and a weekly ID string, then calls RequestJoinP2P.
		/// The later handlers follow the same sequence: build the context, read, post-check, log,
		/// profile, invoke and profile again.
		/// </summary>
		private void ProcessReceivedMessage_RequestJoinP2P(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			// A fresh context is built per call from the received message's sender, relay flag,
			// encryption and compression modes plus the host tag. The delegate can therefore see
			// how the call arrived.
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			HostID p2P_group_id;
			HeroInfoDto hero_info_dto;
			string weekly_id;
			// The read order must match the order in which the sender wrote the values. Swapping
			// two reads would misinterpret the bytes. BMCommon.Marshaler decodes the game type
			// HeroInfoDto, and the Proud marshaler decodes HostID and string.
			Nettention.Proud.Marshaler.Read(__msg, out p2P_group_id);
			BMCommon.Marshaler.Read(__msg, out hero_info_dto);
			Nettention.Proud.Marshaler.Read(__msg, out weekly_id);
			// Runs only after every argument has been read, so the core can check the message
			// state once the whole payload has been consumed.
			base.core.PostCheckReadMessage(__msg, "");
			// When call notification is enabled, each argument's ToString is appended followed by
			// a comma. For example, a weekly_id of "w1" makes the log end with "w1,".
			if (this.enableNotifyCallFromStub)
			{
				string strLog = "";
				strLog += p2P_group_id.ToString();
				strLog += ",";
				strLog += hero_info_dto.ToString();
				strLog += ",";
				strLog += weekly_id.ToString();
				strLog += ",";
				this.NotifyCallFromStub((RmiID)5001, "", strLog);
			}
			// The before-invocation hook fires only when stub profiling is on. It receives the ID,
			// host ID and host tag of the call about to run.
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
				beforeRmiSummary.rmiID = (RmiID)5001;
				beforeRmiSummary.rmiName = "";
				beforeRmiSummary.hostID = remote;
				beforeRmiSummary.hostTag = hostTag;
				this.BeforeRmiInvocation(beforeRmiSummary);
			}
			// The start time is taken even when profiling is off. It is used only for the
			// after-invocation summary.
			long timeMs = PreciseCurrentTime.GetTimeMs();
			// The delegate's bool reports whether the call was handled. The default field value
			// returns false, so an unassigned handler always produces the not-implemented warning.
			if (!this.RequestJoinP2P(remote, rmiContext, p2P_group_id, hero_info_dto, weekly_id))
			{
				base.core.ShowNotImplementedRmiWarning("");
			}
			if (this.enableStubProfiling)
			{
				AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
				afterRmiSummary.rmiID = (RmiID)5001;
				afterRmiSummary.rmiName = "";
				afterRmiSummary.hostID = remote;
				afterRmiSummary.hostTag = hostTag;
				// Elapsed time is the difference of two millisecond readings. A start of 1000 and
				// an end of 1003 give 3.
				afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - timeMs;
				this.AfterRmiInvocation(afterRmiSummary);
			}
		}

		/// <summary>
		/// Decodes six arguments in order: group HostID, stage uid string, draw flag, winner hero
		/// id, loser hero id and ArenaType. Then it calls RequestEndArena.
		/// </summary>
		private void ProcessReceivedMessage_RequestEndArena(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			HostID p2P_group_id;
			string arena_stage_uid;
			bool is_draw;
			long win_hero_id;
			long lose_hero_id;
			ArenaType arena_type;
			Nettention.Proud.Marshaler.Read(__msg, out p2P_group_id);
			Nettention.Proud.Marshaler.Read(__msg, out arena_stage_uid);
			Nettention.Proud.Marshaler.Read(__msg, out is_draw);
			Nettention.Proud.Marshaler.Read(__msg, out win_hero_id);
			Nettention.Proud.Marshaler.Read(__msg, out lose_hero_id);
			// ArenaType is a BMCommon type, so it is read with BMCommon.Marshaler rather than the
			// Proud marshaler used for the five values before it.
			BMCommon.Marshaler.Read(__msg, out arena_type);
			base.core.PostCheckReadMessage(__msg, "");
			if (this.enableNotifyCallFromStub)
			{
				string strLog = "";
				strLog += p2P_group_id.ToString();
				strLog += ",";
				strLog += arena_stage_uid.ToString();
				strLog += ",";
				strLog += is_draw.ToString();
				strLog += ",";
				strLog += win_hero_id.ToString();
				strLog += ",";
				strLog += lose_hero_id.ToString();
				strLog += ",";
				strLog += arena_type.ToString();
				strLog += ",";
				// The log line lists all six arguments in read order. With is_draw true and winner
				// id 7, it contains "True,7," in the middle.
				this.NotifyCallFromStub((RmiID)5002, "", strLog);
			}
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
				beforeRmiSummary.rmiID = (RmiID)5002;
				beforeRmiSummary.rmiName = "";
				beforeRmiSummary.hostID = remote;
				beforeRmiSummary.hostTag = hostTag;
				this.BeforeRmiInvocation(beforeRmiSummary);
			}
			long timeMs = PreciseCurrentTime.GetTimeMs();
			// The arguments reach the delegate in the same order they were read.
			if (!this.RequestEndArena(remote, rmiContext, p2P_group_id, arena_stage_uid, is_draw, win_hero_id, lose_hero_id, arena_type))
			{
				base.core.ShowNotImplementedRmiWarning("");
			}
			if (this.enableStubProfiling)
			{
				AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
				afterRmiSummary.rmiID = (RmiID)5002;
				afterRmiSummary.rmiName = "";
				afterRmiSummary.hostID = remote;
				afterRmiSummary.hostTag = hostTag;
				afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - timeMs;
				this.AfterRmiInvocation(afterRmiSummary);
			}
		}

		/// <summary>
		/// Reads a group HostID then a hero id as long, and calls RequestLeaveArena under ID 5003.
		/// </summary>
		private void ProcessReceivedMessage_RequestLeaveArena(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			HostID p2P_group_id;
			long hero_id;
			Nettention.Proud.Marshaler.Read(__msg, out p2P_group_id);
			Nettention.Proud.Marshaler.Read(__msg, out hero_id);
			base.core.PostCheckReadMessage(__msg, "");
			if (this.enableNotifyCallFromStub)
			{
				string strLog = "";
				strLog += p2P_group_id.ToString();
				strLog += ",";
				// For a hero_id of 42, the log string ends with "42,".
				strLog += hero_id.ToString();
				strLog += ",";
				this.NotifyCallFromStub((RmiID)5003, "", strLog);
			}
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
				beforeRmiSummary.rmiID = (RmiID)5003;
				beforeRmiSummary.rmiName = "";
				beforeRmiSummary.hostID = remote;
				beforeRmiSummary.hostTag = hostTag;
				this.BeforeRmiInvocation(beforeRmiSummary);
			}
			long timeMs = PreciseCurrentTime.GetTimeMs();
			if (!this.RequestLeaveArena(remote, rmiContext, p2P_group_id, hero_id))
			{
				base.core.ShowNotImplementedRmiWarning("");
			}
			if (this.enableStubProfiling)
			{
				AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
				afterRmiSummary.rmiID = (RmiID)5003;
				afterRmiSummary.rmiName = "";
				afterRmiSummary.hostID = remote;
				afterRmiSummary.hostTag = hostTag;
				afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - timeMs;
				this.AfterRmiInvocation(afterRmiSummary);
			}
		}

		/// <summary>
		/// Has the same wire layout as the leave-arena handler, a group HostID then a long hero id.
		/// It differs only in ID 5004 and in calling RequestPingCheck.
		/// </summary>
		private void ProcessReceivedMessage_RequestPingCheck(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			HostID p2P_group_id;
			long hero_id;
			Nettention.Proud.Marshaler.Read(__msg, out p2P_group_id);
			Nettention.Proud.Marshaler.Read(__msg, out hero_id);
			base.core.PostCheckReadMessage(__msg, "");
			if (this.enableNotifyCallFromStub)
			{
				string strLog = "";
				strLog += p2P_group_id.ToString();
				strLog += ",";
				strLog += hero_id.ToString();
				strLog += ",";
				this.NotifyCallFromStub((RmiID)5004, "", strLog);
			}
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
				beforeRmiSummary.rmiID = (RmiID)5004;
				beforeRmiSummary.rmiName = "";
				beforeRmiSummary.hostID = remote;
				beforeRmiSummary.hostTag = hostTag;
				this.BeforeRmiInvocation(beforeRmiSummary);
			}
			long timeMs = PreciseCurrentTime.GetTimeMs();
			if (!this.RequestPingCheck(remote, rmiContext, p2P_group_id, hero_id))
			{
				base.core.ShowNotImplementedRmiWarning("");
			}
			if (this.enableStubProfiling)
			{
				AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
				afterRmiSummary.rmiID = (RmiID)5004;
				afterRmiSummary.rmiName = "";
				afterRmiSummary.hostID = remote;
				afterRmiSummary.hostTag = hostTag;
				afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - timeMs;
				this.AfterRmiInvocation(afterRmiSummary);
			}
		}

		/// <summary>
		/// Unlike the other handlers, no group HostID comes first. The payload is HeroInfoDto,
		/// weekly ID string and guild id as long, in that order.
		/// </summary>
		private void ProcessReceivedMessage_RequestCreateFriendlyMatch(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			HeroInfoDto hero_info_dto;
			string weekly_id;
			long guild_id;
			// Because the hero data is the first value in this message, BMCommon.Marshaler reads
			// from the start of the arguments here.
			BMCommon.Marshaler.Read(__msg, out hero_info_dto);
			Nettention.Proud.Marshaler.Read(__msg, out weekly_id);
			Nettention.Proud.Marshaler.Read(__msg, out guild_id);
			base.core.PostCheckReadMessage(__msg, "");
			if (this.enableNotifyCallFromStub)
			{
				string strLog = "";
				strLog += hero_info_dto.ToString();
				strLog += ",";
				strLog += weekly_id.ToString();
				strLog += ",";
				strLog += guild_id.ToString();
				strLog += ",";
				this.NotifyCallFromStub((RmiID)5005, "", strLog);
			}
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
				beforeRmiSummary.rmiID = (RmiID)5005;
				beforeRmiSummary.rmiName = "";
				beforeRmiSummary.hostID = remote;
				beforeRmiSummary.hostTag = hostTag;
				this.BeforeRmiInvocation(beforeRmiSummary);
			}
			long timeMs = PreciseCurrentTime.GetTimeMs();
			// The delegate receives no group ID, only the sender's HostID, the context and the
			// three decoded values.
			if (!this.RequestCreateFriendlyMatch(remote, rmiContext, hero_info_dto, weekly_id, guild_id))
			{
				base.core.ShowNotImplementedRmiWarning("");
			}
			if (this.enableStubProfiling)
			{
				AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
				afterRmiSummary.rmiID = (RmiID)5005;
				afterRmiSummary.rmiName = "";
				afterRmiSummary.hostID = remote;
				afterRmiSummary.hostTag = hostTag;
				afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - timeMs;
				this.AfterRmiInvocation(afterRmiSummary);
			}
		}

		/// <summary>
		/// Reads a single group HostID and calls RequestCancelFriendlyMatch under ID 5006.
		/// </summary>
		private void ProcessReceivedMessage_RequestCancelFriendlyMatch(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			HostID p2P_group_id;
			Nettention.Proud.Marshaler.Read(__msg, out p2P_group_id);
			base.core.PostCheckReadMessage(__msg, "");
			if (this.enableNotifyCallFromStub)
			{
				string strLog = "";
				// With only one argument, the log string is that value followed by a single comma.
				strLog += p2P_group_id.ToString();
				strLog += ",";
				this.NotifyCallFromStub((RmiID)5006, "", strLog);
			}
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
				beforeRmiSummary.rmiID = (RmiID)5006;
				beforeRmiSummary.rmiName = "";
				beforeRmiSummary.hostID = remote;
				beforeRmiSummary.hostTag = hostTag;
				this.BeforeRmiInvocation(beforeRmiSummary);
			}
			long timeMs = PreciseCurrentTime.GetTimeMs();
			if (!this.RequestCancelFriendlyMatch(remote, rmiContext, p2P_group_id))
			{
				base.core.ShowNotImplementedRmiWarning("");
			}
			if (this.enableStubProfiling)
			{
				AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
				afterRmiSummary.rmiID = (RmiID)5006;
				afterRmiSummary.rmiName = "";
				afterRmiSummary.hostID = remote;
				afterRmiSummary.hostTag = hostTag;
				afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - timeMs;
				this.AfterRmiInvocation(afterRmiSummary);
			}
		}

		/// <summary>
		/// Reads a group HostID and a long hero id, the same layout as IDs 5003 and 5004, and calls
		/// CompleteDataLoading under ID 5007.
		/// </summary>
		private void ProcessReceivedMessage_CompleteDataLoading(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			HostID p2P_group_id;
			long hero_id;
			Nettention.Proud.Marshaler.Read(__msg, out p2P_group_id);
			Nettention.Proud.Marshaler.Read(__msg, out hero_id);
			base.core.PostCheckReadMessage(__msg, "");
			if (this.enableNotifyCallFromStub)
			{
				string strLog = "";
				strLog += p2P_group_id.ToString();
				strLog += ",";
				strLog += hero_id.ToString();
				strLog += ",";
				this.NotifyCallFromStub((RmiID)5007, "", strLog);
			}
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
				beforeRmiSummary.rmiID = (RmiID)5007;
				beforeRmiSummary.rmiName = "";
				beforeRmiSummary.hostID = remote;
				beforeRmiSummary.hostTag = hostTag;
				this.BeforeRmiInvocation(beforeRmiSummary);
			}
			long timeMs = PreciseCurrentTime.GetTimeMs();
			// A false result here, including from the default delegate, leads only to the
			// not-implemented warning. The message still counts as processed.
			if (!this.CompleteDataLoading(remote, rmiContext, p2P_group_id, hero_id))
			{
				base.core.ShowNotImplementedRmiWarning("");
			}
			if (this.enableStubProfiling)
			{
				AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
				afterRmiSummary.rmiID = (RmiID)5007;
				afterRmiSummary.rmiName = "";
				afterRmiSummary.hostID = remote;
				afterRmiSummary.hostTag = hostTag;
				afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - timeMs;
				this.AfterRmiInvocation(afterRmiSummary);
			}
		}

		/// <summary>
		/// Has the same wire layout as ID 5001, group HostID, HeroInfoDto and weekly ID string. It
		/// dispatches to RequestFriendlyMatchJoinP2P under ID 5008.
		/// </summary>
		private void ProcessReceivedMessage_RequestFriendlyMatchJoinP2P(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext rmiContext = new RmiContext();
			rmiContext.sentFrom = pa.RemoteHostID;
			rmiContext.relayed = pa.IsRelayed;
			rmiContext.hostTag = hostTag;
			rmiContext.encryptMode = pa.EncryptMode;
			rmiContext.compressMode = pa.CompressMode;
			HostID p2P_group_id;
			HeroInfoDto hero_info_dto;
			string weekly_id;
			Nettention.Proud.Marshaler.Read(__msg, out p2P_group_id);
			// The middle value needs BMCommon.Marshaler while its neighbours use the Proud
			// marshaler, matching the order used for ID 5001.
			BMCommon.Marshaler.Read(__msg, out hero_info_dto);
			Nettention.Proud.Marshaler.Read(__msg, out weekly_id);
			base.core.PostCheckReadMessage(__msg, "");
			if (this.enableNotifyCallFromStub)
			{
				string strLog = "";
				strLog += p2P_group_id.ToString();
				strLog += ",";
				strLog += hero_info_dto.ToString();
				strLog += ",";
				strLog += weekly_id.ToString();
				strLog += ",";
				this.NotifyCallFromStub((RmiID)5008, "", strLog);
			}
			if (this.enableStubProfiling)
			{
				BeforeRmiSummary beforeRmiSummary = new BeforeRmiSummary();
				beforeRmiSummary.rmiID = (RmiID)5008;
				beforeRmiSummary.rmiName = "";
				beforeRmiSummary.hostID = remote;
				beforeRmiSummary.hostTag = hostTag;
				this.BeforeRmiInvocation(beforeRmiSummary);
			}
			long timeMs = PreciseCurrentTime.GetTimeMs();
			if (!this.RequestFriendlyMatchJoinP2P(remote, rmiContext, p2P_group_id, hero_info_dto, weekly_id))
			{
				base.core.ShowNotImplementedRmiWarning("");
			}
			if (this.enableStubProfiling)
			{
				AfterRmiSummary afterRmiSummary = new AfterRmiSummary();
				afterRmiSummary.rmiID = (RmiID)5008;
				afterRmiSummary.rmiName = "";
				afterRmiSummary.hostID = remote;
				afterRmiSummary.hostTag = hostTag;
				afterRmiSummary.elapsedTime = PreciseCurrentTime.GetTimeMs() - timeMs;
				this.AfterRmiInvocation(afterRmiSummary);
			}
		}

		/// <summary>
		/// Both profiling hooks start as empty lambdas, so the handlers can invoke them whenever
		/// profiling is on without a null check. Assigning null to either would make that
		/// invocation throw.
		/// </summary>
		public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new RmiStub.AfterRmiInvocationDelegate((AfterRmiSummary summary) =>
		{
		});

		public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new RmiStub.BeforeRmiInvocationDelegate((BeforeRmiSummary summary) =>
		{
		});

		/// <summary>
		/// Each handler delegate defaults to a lambda that returns false. A message arriving before
		/// its delegate is assigned is decoded and then reported as not implemented.
		/// </summary>
		public Stub.RequestJoinP2PDelegate RequestJoinP2P = new Stub.RequestJoinP2PDelegate((HostID remote, RmiContext rmiContext, HostID p2p_group_id, HeroInfoDto hero_info_dto, string weekly_id) => false);

		/// <summary>
		/// The lambda's parameter list mirrors RequestEndArenaDelegate. Any replacement must accept
		/// the same eight values.
		/// </summary>
		public Stub.RequestEndArenaDelegate RequestEndArena = new Stub.RequestEndArenaDelegate((HostID remote, RmiContext rmiContext, HostID p2p_group_id, string arena_stage_uid, bool is_draw, long win_hero_id, long lose_hero_id, ArenaType arena_type) => false);

		public Stub.RequestLeaveArenaDelegate RequestLeaveArena = new Stub.RequestLeaveArenaDelegate((HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) => false);

		public Stub.RequestPingCheckDelegate RequestPingCheck = new Stub.RequestPingCheckDelegate((HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) => false);

		public Stub.RequestCreateFriendlyMatchDelegate RequestCreateFriendlyMatch = new Stub.RequestCreateFriendlyMatchDelegate((HostID remote, RmiContext rmiContext, HeroInfoDto hero_info_dto, string weekly_id, long guild_id) => false);

		public Stub.RequestCancelFriendlyMatchDelegate RequestCancelFriendlyMatch = new Stub.RequestCancelFriendlyMatchDelegate((HostID remote, RmiContext rmiContext, HostID p2p_group_id) => false);

		public Stub.CompleteDataLoadingDelegate CompleteDataLoading = new Stub.CompleteDataLoadingDelegate((HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) => false);

		public Stub.RequestFriendlyMatchJoinP2PDelegate RequestFriendlyMatchJoinP2P = new Stub.RequestFriendlyMatchJoinP2PDelegate((HostID remote, RmiContext rmiContext, HostID p2p_group_id, HeroInfoDto hero_info_dto, string weekly_id) => false);

		/// <summary>
		/// Returns the static Common.RmiIDList array itself, not a copy built per call.
		/// </summary>
		public override RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}

		/// <summary>
		/// Each delegate type takes the sender's HostID and the call context first, then the
		/// decoded arguments in wire order. Returning true marks the call as handled.
		/// </summary>
		public delegate bool RequestJoinP2PDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, HeroInfoDto hero_info_dto, string weekly_id);

		/// <summary>
		/// Declares the eight-parameter signature that ProcessReceivedMessage_RequestEndArena calls
		/// with its six decoded values.
		/// </summary>
		public delegate bool RequestEndArenaDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, string arena_stage_uid, bool is_draw, long win_hero_id, long lose_hero_id, ArenaType arena_type);

		public delegate bool RequestLeaveArenaDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);

		public delegate bool RequestPingCheckDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);

		public delegate bool RequestCreateFriendlyMatchDelegate(HostID remote, RmiContext rmiContext, HeroInfoDto hero_info_dto, string weekly_id, long guild_id);

		/// <summary>
		/// This is the only handler signature with a single decoded argument after the sender and
		/// context.
		/// </summary>
		public delegate bool RequestCancelFriendlyMatchDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id);

		public delegate bool CompleteDataLoadingDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);

		public delegate bool RequestFriendlyMatchJoinP2PDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, HeroInfoDto hero_info_dto, string weekly_id);
	}
}
