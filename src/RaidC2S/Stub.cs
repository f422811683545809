/*
 * Turns incoming client-to-server raid messages into calls on handler delegates that other code
 * can assign. ProcessReceivedMessage reads the message ID and, for IDs 8001 through 8009, passes
 * the message to a per-message method. That method copies packet details into an RmiContext, reads
 * the parameters in a fixed order and can report the call as text. It then runs the handler
 * between before and after profiling summaries. Handlers are public delegate fields that return
 * false by default, which makes the stub log a not-implemented warning until real code is
 * assigned.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;
using BMCommon;
using Marshaler = BMCommon.Marshaler;

namespace RaidC2S
{
	/// <summary>
	/// Each instance keeps its own handler, profiling and name members, so two stubs can route the
	/// same message IDs to different code.
	/// </summary>
	internal class Stub : RmiStub
	{
		/// <summary>
		/// Returns true only when the ID is one of the nine handled here. In that case the handler
		/// has already run, even if it returned false, because a false handler result is reported
		/// as a warning and not through this return value. Example: ID 8005 routes to the
		/// RequestEndRaid reader and yields true, while ID 8010 rewinds the message and yields
		/// false.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remote = pa.RemoteHostID;
			// A missing sender ID only triggers a warning; the message is still decoded and
			// dispatched afterwards.
			if (remote == HostID.HostID_None)
				base.ShowUnknownHostIDWarning(remote);

			Message __msg = pa.ReadOnlyMessage;
			// Saved so that every path that does not handle the message can rewind it to its
			// position on entry, including past the ID read just below.
			int __msg_read_pos_backup = __msg.ReadOffset;
			RmiID __rmiID;
			// If the ID itself cannot be read, nothing is dispatched and the offset is rewound
			// after this block.
			if (__msg.Read(out __rmiID))
			{
				switch(__rmiID)
				{
					case (RmiID)8001:
						ProcessReceivedMessage_RequestStartRaid(__msg, pa, hostTag, remote);
						break;
					case (RmiID)8002:
						ProcessReceivedMessage_RequestAccept(__msg, pa, hostTag, remote);
						break;
					case (RmiID)8003:
						ProcessReceivedMessage_RequestDecline(__msg, pa, hostTag, remote);
						break;
					case (RmiID)8004:
						ProcessReceivedMessage_CompleteDataLoading(__msg, pa, hostTag, remote);
						break;
					case (RmiID)8005:
						ProcessReceivedMessage_RequestEndRaid(__msg, pa, hostTag, remote);
						break;
					case (RmiID)8006:
						ProcessReceivedMessage_PingCheck(__msg, pa, hostTag, remote);
						break;
					case (RmiID)8007:
						ProcessReceivedMessage_MonsterAttackDamage(__msg, pa, hostTag, remote);
						break;
					case (RmiID)8008:
						ProcessReceivedMessage_SendReadyGame(__msg, pa, hostTag, remote);
						break;
					case (RmiID)8009:
						ProcessReceivedMessage_SendNextArea(__msg, pa, hostTag, remote);
						break;
					default:
						// Rewinds past the ID already read, so the message is returned unconsumed
						// along with false.
						__msg.ReadOffset = __msg_read_pos_backup;
						return false;
				}

				return true;
			}
			__msg.ReadOffset = __msg_read_pos_backup;
			return false;
		}

		/// <summary>
		/// Expects the payload as a HostID group ID followed by a long hero ID. The reads consume
		/// the message in sequence, so their order must match the order the sender wrote the fields
		/// in. The other two-field readers below follow the same steps and differ only in ID, name
		/// and handler.
		/// </summary>
		void ProcessReceivedMessage_RequestStartRaid(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			// The context copies the packet's sender, relay flag, encryption mode and compression
			// mode so the handler can see how the call arrived; sentFrom is the same value as
			// remote.
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			long hero_id;
			Marshaler.Read(__msg, out hero_id);
			// Called only after the last parameter read, so any parameter added to this message
			// must be read before this call.
			core.PostCheckReadMessage(__msg,RmiName_RequestStartRaid);

			if (enableNotifyCallFromStub)
			{
				// Builds one comma-terminated entry per parameter, in read order; with hero_id 42
				// the text ends in "42,".
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				__text += hero_id.ToString() + ",";
				NotifyCallFromStub((RmiID)8001,RmiName_RequestStartRaid,__text);
			}

			// The before summary is published before the timer starts, so time spent in
			// before-listeners is not counted in elapsedTime.
			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8001;
				__summary.rmiName = RmiName_RequestStartRaid;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			// Taken whether or not profiling is on; only the after summary uses it.
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			// A false return logs a not-implemented warning but does not stop the after summary.
			// This includes the default delegate's false when no handler was assigned.
			if (!RequestStartRaid.Invoke(remote, __rmiContext, p2p_group_id, hero_id))
				core.ShowNotImplementedRmiWarning( RmiName_RequestStartRaid );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8001;
				__summary.rmiName = RmiName_RequestStartRaid;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				// Covers the handler plus any warning call. For example, 1000 ms before and 1012
				// ms after gives an elapsedTime of 12.
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Same payload layout and steps as RequestStartRaid, with ID 8002 and the RequestAccept
		/// handler.
		/// </summary>
		void ProcessReceivedMessage_RequestAccept(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			long hero_id;
			Marshaler.Read(__msg, out hero_id);
			core.PostCheckReadMessage(__msg,RmiName_RequestAccept);

			if (enableNotifyCallFromStub)
			{
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				__text += hero_id.ToString() + ",";
				NotifyCallFromStub((RmiID)8002,RmiName_RequestAccept,__text);
			}

			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8002;
				__summary.rmiName = RmiName_RequestAccept;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			if (!RequestAccept.Invoke(remote, __rmiContext, p2p_group_id, hero_id))
				core.ShowNotImplementedRmiWarning( RmiName_RequestAccept );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8002;
				__summary.rmiName = RmiName_RequestAccept;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Same group ID and hero ID layout, with ID 8003 and the RequestDecline handler.
		/// </summary>
		void ProcessReceivedMessage_RequestDecline(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			long hero_id;
			Marshaler.Read(__msg, out hero_id);
			core.PostCheckReadMessage(__msg,RmiName_RequestDecline);

			if (enableNotifyCallFromStub)
			{
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				__text += hero_id.ToString() + ",";
				NotifyCallFromStub((RmiID)8003,RmiName_RequestDecline,__text);
			}

			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8003;
				__summary.rmiName = RmiName_RequestDecline;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			if (!RequestDecline.Invoke(remote, __rmiContext, p2p_group_id, hero_id))
				core.ShowNotImplementedRmiWarning( RmiName_RequestDecline );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8003;
				__summary.rmiName = RmiName_RequestDecline;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Same group ID and hero ID layout, with ID 8004 and the CompleteDataLoading handler.
		/// </summary>
		void ProcessReceivedMessage_CompleteDataLoading(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			long hero_id;
			Marshaler.Read(__msg, out hero_id);
			core.PostCheckReadMessage(__msg,RmiName_CompleteDataLoading);

			if (enableNotifyCallFromStub)
			{
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				__text += hero_id.ToString() + ",";
				NotifyCallFromStub((RmiID)8004,RmiName_CompleteDataLoading,__text);
			}

			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8004;
				__summary.rmiName = RmiName_CompleteDataLoading;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			if (!CompleteDataLoading.Invoke(remote, __rmiContext, p2p_group_id, hero_id))
				core.ShowNotImplementedRmiWarning( RmiName_CompleteDataLoading );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8004;
				__summary.rmiName = RmiName_CompleteDataLoading;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Reads the largest payload in this order: group ID, clear flag, clear time, stage UID,
		/// MVP hero ID and a list of PlayerInfoDto. A sender must write these six fields in the
		/// same order, or every later read is shifted.
		/// </summary>
		void ProcessReceivedMessage_RequestEndRaid(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			bool is_clear;
			Marshaler.Read(__msg, out is_clear);
			long clear_time;
			Marshaler.Read(__msg, out clear_time);
			string raid_stage_uid;
			Marshaler.Read(__msg, out raid_stage_uid);
			long mvp_hero_id;
			Marshaler.Read(__msg, out mvp_hero_id);
			List<PlayerInfoDto> player_info_dto_list;
			// The list goes through a BMCommon.Marshaler overload that takes List<PlayerInfoDto>;
			// the handler receives that list object as read.
			BMCommon.Marshaler.Read(__msg, out player_info_dto_list);
			core.PostCheckReadMessage(__msg,RmiName_RequestEndRaid);

			if (enableNotifyCallFromStub)
			{
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				__text += is_clear.ToString() + ",";
				__text += clear_time.ToString() + ",";
				__text += raid_stage_uid.ToString() + ",";
				__text += mvp_hero_id.ToString() + ",";
				// List<T>.ToString returns the type name, so the notification text shows the
				// list's type and not its entries.
				__text += player_info_dto_list.ToString() + ",";
				NotifyCallFromStub((RmiID)8005,RmiName_RequestEndRaid,__text);
			}

			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8005;
				__summary.rmiName = RmiName_RequestEndRaid;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			// The handler receives the six parameters in read order; the delegate's parameter list
			// below must keep this order.
			if (!RequestEndRaid.Invoke(remote, __rmiContext, p2p_group_id, is_clear, clear_time, raid_stage_uid, mvp_hero_id, player_info_dto_list))
				core.ShowNotImplementedRmiWarning( RmiName_RequestEndRaid );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8005;
				__summary.rmiName = RmiName_RequestEndRaid;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Carries the group ID and a super-peer hero ID in place of a plain hero ID; otherwise it
		/// follows the same steps under ID 8006.
		/// </summary>
		void ProcessReceivedMessage_PingCheck(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			long super_peer_hero_id;
			Marshaler.Read(__msg, out super_peer_hero_id);
			core.PostCheckReadMessage(__msg,RmiName_PingCheck);

			if (enableNotifyCallFromStub)
			{
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				__text += super_peer_hero_id.ToString() + ",";
				NotifyCallFromStub((RmiID)8006,RmiName_PingCheck,__text);
			}

			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8006;
				__summary.rmiName = RmiName_PingCheck;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			if (!PingCheck.Invoke(remote, __rmiContext, p2p_group_id, super_peer_hero_id))
				core.ShowNotImplementedRmiWarning( RmiName_PingCheck );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8006;
				__summary.rmiName = RmiName_PingCheck;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Reads the group ID, then a map from long keys to float values through a
		/// BMCommon.Marshaler overload for that dictionary type.
		/// </summary>
		void ProcessReceivedMessage_MonsterAttackDamage(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			Dictionary<long, float> attack_damage_map;
			BMCommon.Marshaler.Read(__msg, out attack_damage_map);
			core.PostCheckReadMessage(__msg,RmiName_MonsterAttackDamage);

			if (enableNotifyCallFromStub)
			{
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				// Dictionary ToString returns the type name, so the notification text shows no
				// keys or values.
				__text += attack_damage_map.ToString() + ",";
				NotifyCallFromStub((RmiID)8007,RmiName_MonsterAttackDamage,__text);
			}

			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8007;
				__summary.rmiName = RmiName_MonsterAttackDamage;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			// The handler gets the dictionary object produced by the read, not a copy made here.
			if (!MonsterAttackDamage.Invoke(remote, __rmiContext, p2p_group_id, attack_damage_map))
				core.ShowNotImplementedRmiWarning( RmiName_MonsterAttackDamage );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8007;
				__summary.rmiName = RmiName_MonsterAttackDamage;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Same group ID and hero ID layout, with ID 8008 and the SendReadyGame handler.
		/// </summary>
		void ProcessReceivedMessage_SendReadyGame(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			long hero_id;
			Marshaler.Read(__msg, out hero_id);
			core.PostCheckReadMessage(__msg,RmiName_SendReadyGame);

			if (enableNotifyCallFromStub)
			{
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				__text += hero_id.ToString() + ",";
				NotifyCallFromStub((RmiID)8008,RmiName_SendReadyGame,__text);
			}

			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8008;
				__summary.rmiName = RmiName_SendReadyGame;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			if (!SendReadyGame.Invoke(remote, __rmiContext, p2p_group_id, hero_id))
				core.ShowNotImplementedRmiWarning( RmiName_SendReadyGame );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8008;
				__summary.rmiName = RmiName_SendReadyGame;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Same group ID and hero ID layout, with ID 8009 and the SendNextArea handler.
		/// </summary>
		void ProcessReceivedMessage_SendNextArea(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
		{
			RmiContext __rmiContext = new RmiContext();
			__rmiContext.sentFrom = pa.RemoteHostID;
			__rmiContext.relayed = pa.IsRelayed;
			__rmiContext.hostTag = hostTag;
			__rmiContext.encryptMode = pa.EncryptMode;
			__rmiContext.compressMode = pa.CompressMode;

			HostID p2p_group_id;
			Marshaler.Read(__msg, out p2p_group_id);
			long hero_id;
			Marshaler.Read(__msg, out hero_id);
			core.PostCheckReadMessage(__msg,RmiName_SendNextArea);

			if (enableNotifyCallFromStub)
			{
				String __text="";
				__text += p2p_group_id.ToString() + ",";
				__text += hero_id.ToString() + ",";
				NotifyCallFromStub((RmiID)8009,RmiName_SendNextArea,__text);
			}

			if (enableStubProfiling)
			{
				BeforeRmiSummary __summary = new BeforeRmiSummary();
				__summary.rmiID = (RmiID)8009;
				__summary.rmiName = RmiName_SendNextArea;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				BeforeRmiInvocation.Invoke(__summary);
			}
			var __timeWatch = PreciseCurrentTime.GetTimeMs();
			if (!SendNextArea.Invoke(remote, __rmiContext, p2p_group_id, hero_id))
				core.ShowNotImplementedRmiWarning( RmiName_SendNextArea );
			if (enableStubProfiling)
			{
				AfterRmiSummary __summary = new AfterRmiSummary();
				__summary.rmiID = (RmiID)8009;
				__summary.rmiName = RmiName_SendNextArea;
				__summary.hostID = remote;
				__summary.hostTag = hostTag;
				__summary.elapsedTime = PreciseCurrentTime.GetTimeMs()-__timeWatch;
				AfterRmiInvocation.Invoke(__summary);
			}
		}

		/// <summary>
		/// Gives the base class the ID list held by Common for this stub.
		/// </summary>
		public override RmiID[] GetRmiIDList{ get { return Common.RmiIDList; } }

		/// <summary>
		/// Profiling listeners start as empty delegates, so invoking them with profiling on does
		/// nothing until code replaces them.
		/// </summary>
		public AfterRmiInvocationDelegate  AfterRmiInvocation = delegate (AfterRmiSummary summary) {};
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate (BeforeRmiSummary summary) {};

		/// <summary>
		/// Each message has a delegate type, a handler field and a name constant. The handler field
		/// defaults to an anonymous method that returns false, which the dispatch methods treat as
		/// not implemented; assigning a handler replaces that default.
		/// </summary>
		public delegate bool RequestStartRaidDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);
		public RequestStartRaidDelegate RequestStartRaid = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) { return false; };
		/// <summary>
		/// Passed to PostCheckReadMessage, NotifyCallFromStub, both profiling summaries and the
		/// not-implemented warning for this message.
		/// </summary>
		public const string RmiName_RequestStartRaid = "";
		public delegate bool RequestAcceptDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);
		public RequestAcceptDelegate RequestAccept = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) { return false; };
		public const string RmiName_RequestAccept = "";
		public delegate bool RequestDeclineDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);
		public RequestDeclineDelegate RequestDecline = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) { return false; };
		public const string RmiName_RequestDecline = "";
		public delegate bool CompleteDataLoadingDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);
		public CompleteDataLoadingDelegate CompleteDataLoading = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) { return false; };
		public const string RmiName_CompleteDataLoading = "";
		/// <summary>
		/// The parameter order matches the read order in ProcessReceivedMessage_RequestEndRaid.
		/// </summary>
		public delegate bool RequestEndRaidDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, bool is_clear, long clear_time, string raid_stage_uid, long mvp_hero_id, List<PlayerInfoDto> player_info_dto_list);
		public RequestEndRaidDelegate RequestEndRaid = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, bool is_clear, long clear_time, string raid_stage_uid, long mvp_hero_id, List<PlayerInfoDto> player_info_dto_list) { return false; };
		public const string RmiName_RequestEndRaid = "";
		public delegate bool PingCheckDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long super_peer_hero_id);
		public PingCheckDelegate PingCheck = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, long super_peer_hero_id) { return false; };
		public const string RmiName_PingCheck = "";
		/// <summary>
		/// The dictionary parameter receives the map read from the message, keyed by long with
		/// float values.
		/// </summary>
		public delegate bool MonsterAttackDamageDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, Dictionary<long, float> attack_damage_map);
		public MonsterAttackDamageDelegate MonsterAttackDamage = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, Dictionary<long, float> attack_damage_map) { return false; };
		public const string RmiName_MonsterAttackDamage = "";
		public delegate bool SendReadyGameDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);
		public SendReadyGameDelegate SendReadyGame = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) { return false; };
		public const string RmiName_SendReadyGame = "";
		public delegate bool SendNextAreaDelegate(HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id);
		public SendNextAreaDelegate SendNextArea = delegate (HostID remote, RmiContext rmiContext, HostID p2p_group_id, long hero_id) { return false; };
		public const string RmiName_SendNextArea = "";
		public const string RmiName_First = "First";
	}
}
