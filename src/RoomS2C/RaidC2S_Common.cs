/*
 * Decodes incoming remote calls for six room notifications and hands each one to a replaceable
 * handler delegate. ProcessReceivedMessage reads an RmiID from the received message and sends IDs
 * 6001 to 6006 to a matching per-call method. When the ID can't be read or isn't one of these, it
 * puts the read offset back and returns false. Each per-call method builds an RmiContext from the
 * packet, reads the arguments in a fixed order, optionally logs and profiles the call, then
 * invokes the delegate and warns when it returns false. A second namespace holds constant RmiIDs
 * 8001 to 8009 and a static RmiID array.
 */
namespace RoomS2C
{
    /// <summary>
    /// Receiving stub: callers swap the public delegate fields below for their own handlers, and
    /// the ProudNet core calls ProcessReceivedMessage for each incoming message so the matching
    /// delegate runs.
    /// </summary>
    internal class Stub : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// These names are used in three places: the PostCheckReadMessage check, the
        /// not-implemented warning, and the log and profiling summaries. Keep each constant paired
        /// with the RmiID that uses it in the methods below.
        /// </summary>
        public const string RmiName_NotifyJoinP2P = "";
        public const string RmiName_NotifySetRoomToggle = "";
        public const string RmiName_NotifyLeaveRoom = "";
        public const string RmiName_NotifyExceedExpiredTime = "";
        public const string RmiName_NotifyError = "";
        public const string RmiName_NotifyLeaveRoom_Steam = "";
        public const string RmiName_First = "";
        /// <summary>
        /// Every handler delegate takes the sending host and an RmiContext first, then the decoded
        /// arguments, and returns whether it handled the call.
        /// </summary>
        public delegate bool NotifyJoinP2PDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, BMCommon.SocketErrorCode error_code, BMCommon.HeroInfoDto hero_info_dto, BMCommon.RoomInfoDto room_info_dto);
        /// <summary>
        /// Each default handler returns false, so until a real handler is assigned every received
        /// call of this kind triggers core.ShowNotImplementedRmiWarning. The message still counts
        /// as processed.
        /// </summary>
        public NotifyJoinP2PDelegate NotifyJoinP2P  = (remote, rmiContext, error_code, hero_info_dto, room_info_dto) => 
        {
            return false; 
        };
        public delegate bool NotifySetRoomToggleDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, BMCommon.SocketErrorCode error_code);
        public NotifySetRoomToggleDelegate NotifySetRoomToggle  = (remote, rmiContext, error_code) => 
        {
            return false; 
        };
        public delegate bool NotifyLeaveRoomDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long leave_hero_id, Nettention.Proud.HostID super_peer_host_id, long super_peer_hero_id);
        public NotifyLeaveRoomDelegate NotifyLeaveRoom  = (remote, rmiContext, leave_hero_id, super_peer_host_id, super_peer_hero_id) => 
        {
            return false; 
        };
        public delegate bool NotifyExceedExpiredTimeDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        public NotifyExceedExpiredTimeDelegate NotifyExceedExpiredTime  = (remote, rmiContext) => 
        {
            return false; 
        };
        public delegate bool NotifyErrorDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, BMCommon.SocketErrorCode error_code);
        public NotifyErrorDelegate NotifyError  = (remote, rmiContext, error_code) => 
        {
            return false; 
        };
        public delegate bool NotifyLeaveRoom_SteamDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.UInt64  leave_hero_unique_id, Nettention.Proud.HostID super_peer_host_id, System.UInt64  super_peer_unique_id);
        public NotifyLeaveRoom_SteamDelegate NotifyLeaveRoom_Steam  = (remote, rmiContext, leave_hero_unique_id, super_peer_host_id, super_peer_unique_id) => 
        {
            return false; 
        };
        /// <summary>
        /// No-op defaults. These hooks only run when enableStubProfiling is set, once before and
        /// once after each handler call.
        /// </summary>
        public BeforeRmiInvocationDelegate BeforeRmiInvocation = (summary) => {};
        public AfterRmiInvocationDelegate AfterRmiInvocation = (summary) => {};
        /// <summary>
        /// Returns true once a known ID has been dispatched, even if the handler itself returned
        /// false. It returns false only when no RmiID could be read or the ID is outside 6001 to
        /// 6006.
        /// </summary>
        public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
        {
            var remote = pa.RemoteHostID;
            // A sender of HostID_None only raises a warning; decoding and dispatch go on as usual.
            if(remote == Nettention.Proud.HostID.HostID_None) {ShowUnknownHostIDWarning(remote);}
            var __msg = pa.ReadOnlyMessage;
            var __offset = __msg.ReadOffset; // just in case of exception in user's RMI code, we do not reset the offset.
            Nettention.Proud.RmiID rmiID;
            // If the RmiID can't be read, the offset is put back first so the message is left as
            // it was before this call, then false is returned.
            if(!__msg.Read(out rmiID)) { __msg.ReadOffset = __offset; return false; }
            // The IDs here must match the ones the sender writes. For example, a message whose
            // RmiID reads as 6003 is decoded as NotifyLeaveRoom.
            switch(rmiID)
            {
                case (Nettention.Proud.RmiID)6001:
                    ProcessReceivedMessage_NotifyJoinP2P(__msg,pa,hostTag,remote);
                    break;
                case (Nettention.Proud.RmiID)6002:
                    ProcessReceivedMessage_NotifySetRoomToggle(__msg,pa,hostTag,remote);
                    break;
                case (Nettention.Proud.RmiID)6003:
                    ProcessReceivedMessage_NotifyLeaveRoom(__msg,pa,hostTag,remote);
                    break;
                case (Nettention.Proud.RmiID)6004:
                    ProcessReceivedMessage_NotifyExceedExpiredTime(__msg,pa,hostTag,remote);
                    break;
                case (Nettention.Proud.RmiID)6005:
                    ProcessReceivedMessage_NotifyError(__msg,pa,hostTag,remote);
                    break;
                case (Nettention.Proud.RmiID)6006:
                    ProcessReceivedMessage_NotifyLeaveRoom_Steam(__msg,pa,hostTag,remote);
                    break;
                // An unknown ID rewinds the offset so the RmiID read above is undone before false
                // is returned.
                default:
                    __msg.ReadOffset = __offset;
                    return false;
            }
            // Reaching here means one per-call method ran. The offset stays wherever that method's
            // reads left it.
            return true;
        }
        /// <summary>
        /// Decodes the three NotifyJoinP2P arguments, then runs logging, the before-profiling hook,
        /// the handler and the after-profiling hook, in that order.
        /// </summary>
        void ProcessReceivedMessage_NotifyJoinP2P(Nettention.Proud.Message __msg,Nettention.Proud.ReceivedMessage pa, object hostTag, Nettention.Proud.HostID remote)
        {
            // The context tells the handler who sent the call and whether it was relayed, along
            // with the packet's encryption and compression modes and the host tag given to
            // ProcessReceivedMessage.
            Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
            __rmiContext.sentFrom = pa.RemoteHostID;
            __rmiContext.relayed = pa.IsRelayed;
            __rmiContext.hostTag = hostTag;
            __rmiContext.encryptMode = pa.EncryptMode;
            __rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            // The read order must match the sender's write order exactly: error code, then hero
            // info, then room info. Swapping two reads would misinterpret every later byte.
            BMCommon.Marshaler.Read(__msg, out error_code);
            BMCommon.HeroInfoDto hero_info_dto;
            BMCommon.Marshaler.Read(__msg, out hero_info_dto);
            BMCommon.RoomInfoDto room_info_dto;
            BMCommon.Marshaler.Read(__msg, out room_info_dto);
            // Called only after the last argument is read, so the check sees the offset at the end
            // of the payload.
            core.PostCheckReadMessage(__msg, RmiName_NotifyJoinP2P);
            // The log string is each argument's ToString followed by a comma. With three arguments
            // it looks like "A,B,C," including the trailing comma.
            if(enableNotifyCallFromStub)
            {
                string strLog="";
                strLog=strLog+error_code.ToString()+",";
                strLog=strLog+hero_info_dto.ToString()+",";
                strLog=strLog+room_info_dto.ToString()+",";
                NotifyCallFromStub((Nettention.Proud.RmiID)6001,RmiName_NotifyJoinP2P,strLog);
            }

            // The summary is built only when profiling is on. It carries the ID, the name, the
            // sending host and the host tag, but no timing.
            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6001;
                summary.rmiName = RmiName_NotifyJoinP2P;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                BeforeRmiInvocation(summary);
            }

            // The start time is taken every time, even with profiling off, and after
            // BeforeRmiInvocation. The hook's own cost is therefore not counted in elapsedTime.
            long __elapsedTimeForProfiling = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
            // A false return only produces a warning. It does not change what
            // ProcessReceivedMessage returns.
            if( !NotifyJoinP2P( remote,__rmiContext,error_code, hero_info_dto, room_info_dto ) )
            {
                core.ShowNotImplementedRmiWarning(RmiName_NotifyJoinP2P);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6001;
                summary.rmiName = RmiName_NotifyJoinP2P;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                // Elapsed time is end minus start in milliseconds. For example, a start of 1000
                // and an end of 1012 give 12.
                summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeForProfiling;
                AfterRmiInvocation(summary);
            }

        }
        /// <summary>
        /// Same pipeline as NotifyJoinP2P, with one argument, the error code, read through
        /// BMCommon.Marshaler.
        /// </summary>
        void ProcessReceivedMessage_NotifySetRoomToggle(Nettention.Proud.Message __msg,Nettention.Proud.ReceivedMessage pa, object hostTag, Nettention.Proud.HostID remote)
        {
            Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
            __rmiContext.sentFrom = pa.RemoteHostID;
            __rmiContext.relayed = pa.IsRelayed;
            __rmiContext.hostTag = hostTag;
            __rmiContext.encryptMode = pa.EncryptMode;
            __rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            BMCommon.Marshaler.Read(__msg, out error_code);
            // With only one field, the check runs right after reading the error code.
            core.PostCheckReadMessage(__msg, RmiName_NotifySetRoomToggle);
            if(enableNotifyCallFromStub)
            {
                string strLog="";
                strLog=strLog+error_code.ToString()+",";
                NotifyCallFromStub((Nettention.Proud.RmiID)6002,RmiName_NotifySetRoomToggle,strLog);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6002;
                summary.rmiName = RmiName_NotifySetRoomToggle;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                BeforeRmiInvocation(summary);
            }

            long __elapsedTimeForProfiling = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
            if( !NotifySetRoomToggle( remote,__rmiContext,error_code ) )
            {
                core.ShowNotImplementedRmiWarning(RmiName_NotifySetRoomToggle);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6002;
                summary.rmiName = RmiName_NotifySetRoomToggle;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeForProfiling;
                AfterRmiInvocation(summary);
            }

        }
        /// <summary>
        /// Reads two hero IDs as long and a HostID between them, all through
        /// Nettention.Proud.Marshaler rather than BMCommon.Marshaler. The order is leave_hero_id,
        /// super_peer_host_id, super_peer_hero_id.
        /// </summary>
        void ProcessReceivedMessage_NotifyLeaveRoom(Nettention.Proud.Message __msg,Nettention.Proud.ReceivedMessage pa, object hostTag, Nettention.Proud.HostID remote)
        {
            Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
            __rmiContext.sentFrom = pa.RemoteHostID;
            __rmiContext.relayed = pa.IsRelayed;
            __rmiContext.hostTag = hostTag;
            __rmiContext.encryptMode = pa.EncryptMode;
            __rmiContext.compressMode = pa.CompressMode;
            long leave_hero_id;
            // Plain long and HostID values use the library marshaler; only the BMCommon types
            // above go through BMCommon.Marshaler.
            Nettention.Proud.Marshaler.Read(__msg, out leave_hero_id);
            Nettention.Proud.HostID super_peer_host_id;
            Nettention.Proud.Marshaler.Read(__msg, out super_peer_host_id);
            long super_peer_hero_id;
            Nettention.Proud.Marshaler.Read(__msg, out super_peer_hero_id);
            core.PostCheckReadMessage(__msg, RmiName_NotifyLeaveRoom);
            // With leave_hero_id 42 and super_peer_hero_id 7, the log reads "42,", then the host
            // ID's text, then ",7,".
            if(enableNotifyCallFromStub)
            {
                string strLog="";
                strLog=strLog+leave_hero_id.ToString()+",";
                strLog=strLog+super_peer_host_id.ToString()+",";
                strLog=strLog+super_peer_hero_id.ToString()+",";
                NotifyCallFromStub((Nettention.Proud.RmiID)6003,RmiName_NotifyLeaveRoom,strLog);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6003;
                summary.rmiName = RmiName_NotifyLeaveRoom;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                BeforeRmiInvocation(summary);
            }

            long __elapsedTimeForProfiling = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
            if( !NotifyLeaveRoom( remote,__rmiContext,leave_hero_id, super_peer_host_id, super_peer_hero_id ) )
            {
                core.ShowNotImplementedRmiWarning(RmiName_NotifyLeaveRoom);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6003;
                summary.rmiName = RmiName_NotifyLeaveRoom;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeForProfiling;
                AfterRmiInvocation(summary);
            }

        }
        /// <summary>
        /// This call carries no arguments. Only the RmiID is read before the check, and the handler
        /// gets just the sender and the context.
        /// </summary>
        void ProcessReceivedMessage_NotifyExceedExpiredTime(Nettention.Proud.Message __msg,Nettention.Proud.ReceivedMessage pa, object hostTag, Nettention.Proud.HostID remote)
        {
            Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
            __rmiContext.sentFrom = pa.RemoteHostID;
            __rmiContext.relayed = pa.IsRelayed;
            __rmiContext.hostTag = hostTag;
            __rmiContext.encryptMode = pa.EncryptMode;
            __rmiContext.compressMode = pa.CompressMode;
            // Nothing is read before this check, so the check runs with the offset directly after
            // the RmiID.
            core.PostCheckReadMessage(__msg, RmiName_NotifyExceedExpiredTime);
            if(enableNotifyCallFromStub)
            {
                // With no arguments, an empty log string is passed to NotifyCallFromStub.
                string strLog="";
                NotifyCallFromStub((Nettention.Proud.RmiID)6004,RmiName_NotifyExceedExpiredTime,strLog);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6004;
                summary.rmiName = RmiName_NotifyExceedExpiredTime;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                BeforeRmiInvocation(summary);
            }

            long __elapsedTimeForProfiling = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
            // Like the other handlers, the default returns false and leads to the not-implemented
            // warning.
            if( !NotifyExceedExpiredTime( remote,__rmiContext ) )
            {
                core.ShowNotImplementedRmiWarning(RmiName_NotifyExceedExpiredTime);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6004;
                summary.rmiName = RmiName_NotifyExceedExpiredTime;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeForProfiling;
                AfterRmiInvocation(summary);
            }

        }
        /// <summary>
        /// Same single-argument layout as NotifySetRoomToggle under its own ID, 6005, and its own
        /// handler delegate.
        /// </summary>
        void ProcessReceivedMessage_NotifyError(Nettention.Proud.Message __msg,Nettention.Proud.ReceivedMessage pa, object hostTag, Nettention.Proud.HostID remote)
        {
            Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
            __rmiContext.sentFrom = pa.RemoteHostID;
            __rmiContext.relayed = pa.IsRelayed;
            __rmiContext.hostTag = hostTag;
            __rmiContext.encryptMode = pa.EncryptMode;
            __rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            // Only the error code is read, so this message's payload must be exactly that one
            // BMCommon value.
            BMCommon.Marshaler.Read(__msg, out error_code);
            core.PostCheckReadMessage(__msg, RmiName_NotifyError);
            if(enableNotifyCallFromStub)
            {
                string strLog="";
                strLog=strLog+error_code.ToString()+",";
                NotifyCallFromStub((Nettention.Proud.RmiID)6005,RmiName_NotifyError,strLog);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6005;
                summary.rmiName = RmiName_NotifyError;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                BeforeRmiInvocation(summary);
            }

            long __elapsedTimeForProfiling = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
            if( !NotifyError( remote,__rmiContext,error_code ) )
            {
                core.ShowNotImplementedRmiWarning(RmiName_NotifyError);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6005;
                summary.rmiName = RmiName_NotifyError;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeForProfiling;
                AfterRmiInvocation(summary);
            }

        }
        /// <summary>
        /// Same field layout as NotifyLeaveRoom, but both hero identifiers are read as unsigned
        /// 64-bit values instead of long, and the call uses ID 6006.
        /// </summary>
        void ProcessReceivedMessage_NotifyLeaveRoom_Steam(Nettention.Proud.Message __msg,Nettention.Proud.ReceivedMessage pa, object hostTag, Nettention.Proud.HostID remote)
        {
            Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
            __rmiContext.sentFrom = pa.RemoteHostID;
            __rmiContext.relayed = pa.IsRelayed;
            __rmiContext.hostTag = hostTag;
            __rmiContext.encryptMode = pa.EncryptMode;
            __rmiContext.compressMode = pa.CompressMode;
            // The reads go unsigned ID, HostID, then unsigned ID. If the sender writes signed
            // longs in these places, the same bytes are read back as UInt64 values.
            System.UInt64  leave_hero_unique_id;
            Nettention.Proud.Marshaler.Read(__msg, out leave_hero_unique_id);
            Nettention.Proud.HostID super_peer_host_id;
            Nettention.Proud.Marshaler.Read(__msg, out super_peer_host_id);
            System.UInt64  super_peer_unique_id;
            Nettention.Proud.Marshaler.Read(__msg, out super_peer_unique_id);
            core.PostCheckReadMessage(__msg, RmiName_NotifyLeaveRoom_Steam);
            if(enableNotifyCallFromStub)
            {
                string strLog="";
                strLog=strLog+leave_hero_unique_id.ToString()+",";
                strLog=strLog+super_peer_host_id.ToString()+",";
                strLog=strLog+super_peer_unique_id.ToString()+",";
                NotifyCallFromStub((Nettention.Proud.RmiID)6006,RmiName_NotifyLeaveRoom_Steam,strLog);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6006;
                summary.rmiName = RmiName_NotifyLeaveRoom_Steam;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                BeforeRmiInvocation(summary);
            }

            long __elapsedTimeForProfiling = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
            // Gets the decoded arguments in the order they were read: the leaving ID, the host ID,
            // and the super peer's unique ID.
            if( !NotifyLeaveRoom_Steam( remote,__rmiContext,leave_hero_unique_id, super_peer_host_id, super_peer_unique_id ) )
            {
                core.ShowNotImplementedRmiWarning(RmiName_NotifyLeaveRoom_Steam);
            }

            if(enableStubProfiling)
            {
                // We don't do 'using' for the following statement because of performance concern.
                Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
                summary.rmiID = (Nettention.Proud.RmiID)6006;
                summary.rmiName = RmiName_NotifyLeaveRoom_Steam;
                summary.hostID = remote;
                summary.hostTag = hostTag;
                summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __elapsedTimeForProfiling;
                AfterRmiInvocation(summary);
            }

        }
        /// <summary>
        /// Reports which IDs this stub accepts by returning the array in Common.RmiIDList, resolved
        /// from inside namespace RoomS2C. Keep that array consistent with the cases handled in
        /// ProcessReceivedMessage.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList
        {
            get
            {
                return Common.RmiIDList;
            }
        }
    } //class
} //namespace

// The followings are helper shortcuts.
namespace RaidC2S
{
    /// <summary>
    /// Groups the RmiID constants of this namespace so callers can refer to IDs by name instead of
    /// by number.
    /// </summary>
    internal class Common
    {
        /// <summary>
        /// The IDs run from 8001 to 8009, one apart, apart from the 6001 to 6006 range the stub
        /// above switches on.
        /// </summary>
        public const Nettention.Proud.RmiID RequestStartRaid = (Nettention.Proud.RmiID)8001;
        public const Nettention.Proud.RmiID RequestAccept = (Nettention.Proud.RmiID)8002;
        public const Nettention.Proud.RmiID RequestDecline = (Nettention.Proud.RmiID)8003;
        public const Nettention.Proud.RmiID CompleteDataLoading = (Nettention.Proud.RmiID)8004;
        public const Nettention.Proud.RmiID RequestEndRaid = (Nettention.Proud.RmiID)8005;
        public const Nettention.Proud.RmiID PingCheck = (Nettention.Proud.RmiID)8006;
        public const Nettention.Proud.RmiID MonsterAttackDamage = (Nettention.Proud.RmiID)8007;
        public const Nettention.Proud.RmiID SendReadyGame = (Nettention.Proud.RmiID)8008;
        public const Nettention.Proud.RmiID SendNextArea = (Nettention.Proud.RmiID)8009;
        /// <summary>
        /// Static, so one array is shared by all users of the class. As a static reference field it
        /// is null until some code assigns it.
        /// </summary>
        public static Nettention.Proud.RmiID[] RmiIDList;
    } //class
} //namespace
