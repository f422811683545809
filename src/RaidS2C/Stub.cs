/*
 * Receives raid messages sent from server to client over ProudNet and turns each one into a call
 * on a handler delegate that other code can replace. ProcessReceivedMessage reads an RmiID from
 * the incoming message and switches on IDs 7501 to 7516. Each ID goes to a private
 * ProcessReceivedMessage_ method that builds an RmiContext, reads that message's arguments in a
 * fixed order and then invokes the matching public delegate field. The inherited flags
 * enableNotifyCallFromStub and enableStubProfiling can wrap each call in a parameter trace and in
 * before and after profiling summaries. The default delegates return false, which leads to a
 * not-implemented warning, so handlers should be assigned before messages arrive.
 */
namespace RaidS2C
{
    using Nettention.Proud;

    /// <summary>
    /// Derives from RmiStub, which supplies core, the two enable flags, NotifyCallFromStub and
    /// ShowUnknownHostIDWarning used below. Its public delegate fields are how outside code
    /// receives the decoded messages. Each field is replaced by plain assignment.
    /// </summary>
    internal class Stub : RmiStub 
    {
        /// <summary>
        /// One name constant for each message case in the switch below, listed in the same order as
        /// IDs 7501 to 7516, plus RmiName_First, which has no case of its own.
        /// </summary>
        public const string RmiName_NotifyStartRaid = "";
        public const string RmiName_NotifyAccept = "";
        public const string RmiName_NotifyDecline = "";
        public const string RmiName_NotifyCompleteDataLoading = "";
        public const string RmiName_NotifyEndRaid = "";
        public const string RmiName_NotifyReadyCount = "";
        public const string RmiName_NotifyExceedReadyCount = "";
        public const string RmiName_NotifyRoomInfoDto = "";
        public const string RmiName_NotifyError = "";
        public const string RmiName_NotifyStartCount = "";
        public const string RmiName_NotifyStartRaidStage = "";
        public const string RmiName_PlayRaid = "";
        public const string RmiName_NotifyRaidTimeout = "";
        public const string RmiName_NotifyGetOut = "";
        public const string RmiName_NotifySendReadyGame = "";
        public const string RmiName_NotifySendNextArea = "";
        public const string RmiName_First = "";

        /// <summary>
        /// Returns true when the ID matched one of the sixteen cases and that case's method ran to
        /// the end. It returns false when the ID could not be read or was not recognised. In both
        /// false paths the message's read offset is put back first, so the caller gets the message
        /// in the state it arrived in.
        /// </summary>
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            // remote is read once here and passed to every case method and handler. A sender of
            // HostID_None only triggers the inherited warning. Dispatch still goes ahead with that
            // value.
            HostID remote = pa.RemoteHostID;
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);

            // 메시지를 읽는다.
            Message __msg = pa.ReadOnlyMessage;

            // RMI 이름, 그리고 인수들을 읽는다.
            int readOffset = __msg.ReadOffset;
            // readOffset is saved just before the ID is read. Both false-returning branches
            // restore it, so a rejected message keeps the read position it had on entry.
            RmiID rmiID;
            // Read returns false when no RmiID can be taken from the message, and that path goes
            // to the else branch without calling any handler.
            if (__msg.Read(out rmiID))
            {
                // Each case passes on the same message object, whose read position now sits just
                // past the ID, and the case method reads the arguments from there. Example: a
                // message with ID 7506 goes to ProcessReceivedMessage_NotifyReadyCount, which then
                // reads one int.
                switch (rmiID)
                {
                case (RmiID)7501:
                    ProcessReceivedMessage_NotifyStartRaid(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7502:
                    ProcessReceivedMessage_NotifyAccept(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7503:
                    ProcessReceivedMessage_NotifyDecline(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7504:
                    ProcessReceivedMessage_NotifyCompleteDataLoading(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7505:
                    ProcessReceivedMessage_NotifyEndRaid(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7506:
                    ProcessReceivedMessage_NotifyReadyCount(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7507:
                    ProcessReceivedMessage_NotifyExceedReadyCount(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7508:
                    ProcessReceivedMessage_NotifyRoomInfoDto(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7509:
                    ProcessReceivedMessage_NotifyError(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7510:
                    ProcessReceivedMessage_NotifyStartCount(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7511:
                    ProcessReceivedMessage_NotifyStartRaidStage(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7512:
                    ProcessReceivedMessage_PlayRaid(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7513:
                    ProcessReceivedMessage_NotifyRaidTimeout(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7514:
                    ProcessReceivedMessage_NotifyGetOut(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7515:
                    ProcessReceivedMessage_NotifySendReadyGame(__msg, pa, hostTag, remote);
                    break;
                case (RmiID)7516:
                    ProcessReceivedMessage_NotifySendNextArea(__msg, pa, hostTag, remote);
                    break;
                // Any ID outside 7501 to 7516, such as 7500 or 7517, is rewound and reported as
                // not processed, so the caller sees the message with its ID still unread.
                default:
                    __msg.ReadOffset = readOffset;
                    return false; // caution: processed = false
                }
                // True is returned even when the handler itself returned false. That outcome shows
                // up only as the not-implemented warning issued inside the case method.
                return true; // processed = true
            }
            else
            {
                // id가 읽어지지 않았을 경우에는 더이상 처리할 것이 없다.
                __msg.ReadOffset = readOffset;
                return false; // caution: processed = false
            }
        }

        /// <summary>
        /// Every handler delegate takes the sender's HostID and an RmiContext first, then the
        /// message arguments in the order they are read from the message. A true return tells the
        /// stub the call was handled.
        /// </summary>
        public delegate bool NotifyStartRaidDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code);
        /// <summary>
        /// The default body returns false. Until this field is replaced, every 7501 message ends in
        /// ShowNotImplementedRmiWarning. Assigning null would make the call in the case method
        /// throw.
        /// </summary>
        public NotifyStartRaidDelegate NotifyStartRaid = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code) => { return false; };

        /// <summary>
        /// Takes an error code followed by a long hero_id, the same shape as NotifyDeclineDelegate
        /// below.
        /// </summary>
        public delegate bool NotifyAcceptDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code,long hero_id);
        /// <summary>
        /// Defaults to returning false, like every other handler field here, so an unassigned
        /// NotifyAccept leads to the not-implemented warning for 7502.
        /// </summary>
        public NotifyAcceptDelegate NotifyAccept = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code,long hero_id) => { return false; };

        /// <summary>
        /// Same parameters as NotifyAcceptDelegate. The two are told apart only by RmiID, 7503 here
        /// against 7502.
        /// </summary>
        public delegate bool NotifyDeclineDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code,long hero_id);
        public NotifyDeclineDelegate NotifyDecline = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code,long hero_id) => { return false; };

        /// <summary>
        /// Carries only the error code after the context.
        /// </summary>
        public delegate bool NotifyCompleteDataLoadingDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code);
        public NotifyCompleteDataLoadingDelegate NotifyCompleteDataLoading = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code) => { return false; };

        /// <summary>
        /// Has the longest parameter list of any handler here: an error code, a string, a list of
        /// BMCommon.PlayerInfoDto and a bool. They match, in order, the four reads in
        /// ProcessReceivedMessage_NotifyEndRaid.
        /// </summary>
        public delegate bool NotifyEndRaidDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code,string reward_map,System.Collections.Generic.List<BMCommon.PlayerInfoDto> player_info_dto_list,bool is_clear);
        public NotifyEndRaidDelegate NotifyEndRaid = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code,string reward_map,System.Collections.Generic.List<BMCommon.PlayerInfoDto> player_info_dto_list,bool is_clear) => { return false; };

        /// <summary>
        /// Carries a single int and no error code, unlike most handlers in this stub.
        /// </summary>
        public delegate bool NotifyReadyCountDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int ready_count);
        public NotifyReadyCountDelegate NotifyReadyCount = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int ready_count) => { return false; };

        /// <summary>
        /// Takes no message arguments; the handler receives only remote and rmiContext.
        /// </summary>
        public delegate bool NotifyExceedReadyCountDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
        public NotifyExceedReadyCountDelegate NotifyExceedReadyCount = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext) => { return false; };

        /// <summary>
        /// Receives a BMCommon.RoomInfoDto that was read with BMCommon.Marshaler rather than the
        /// Nettention marshaler.
        /// </summary>
        public delegate bool NotifyRoomInfoDtoDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.RoomInfoDto room_info_dto);
        public NotifyRoomInfoDtoDelegate NotifyRoomInfoDto = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.RoomInfoDto room_info_dto) => { return false; };

        /// <summary>
        /// Takes a single SocketErrorCode, the same shape as the start-raid and stage handlers.
        /// </summary>
        public delegate bool NotifyErrorDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code);
        public NotifyErrorDelegate NotifyError = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code) => { return false; };

        /// <summary>
        /// Carries one int, passed through from the message unchanged.
        /// </summary>
        public delegate bool NotifyStartCountDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int start_count);
        public NotifyStartCountDelegate NotifyStartCount = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int start_count) => { return false; };

        /// <summary>
        /// One error code, dispatched for ID 7511.
        /// </summary>
        public delegate bool NotifyStartRaidStageDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code);
        public NotifyStartRaidStageDelegate NotifyStartRaidStage = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code) => { return false; };

        /// <summary>
        /// One int, remaining_expired_time. The stub does no range check on it.
        /// </summary>
        public delegate bool PlayRaidDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int remaining_expired_time);
        public PlayRaidDelegate PlayRaid = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int remaining_expired_time) => { return false; };

        /// <summary>
        /// No message arguments, like NotifyExceedReadyCount and NotifyGetOut.
        /// </summary>
        public delegate bool NotifyRaidTimeoutDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
        public NotifyRaidTimeoutDelegate NotifyRaidTimeout = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext) => { return false; };

        /// <summary>
        /// No message arguments; dispatched for ID 7514.
        /// </summary>
        public delegate bool NotifyGetOutDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
        public NotifyGetOutDelegate NotifyGetOut = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext) => { return false; };

        /// <summary>
        /// One error code, dispatched for ID 7515.
        /// </summary>
        public delegate bool NotifySendReadyGameDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code);
        public NotifySendReadyGameDelegate NotifySendReadyGame = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code) => { return false; };

        /// <summary>
        /// One error code, dispatched for ID 7516, the highest ID in the switch.
        /// </summary>
        public delegate bool NotifySendNextAreaDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code);
        public NotifySendNextAreaDelegate NotifySendNextArea = 
            (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,BMCommon.SocketErrorCode error_code) => { return false; };

        /// <summary>
        /// Handles ID 7501 and follows the pattern every case method below repeats. The order is:
        /// build a context, read the arguments, check the read, optionally trace, optionally send a
        /// before summary, time and call the handler, then optionally send an after summary.
        /// </summary>
        private void ProcessReceivedMessage_NotifyStartRaid(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            // A fresh RmiContext is created for each message, so a handler that keeps a reference
            // to it will not see it changed by later messages.
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            // The sender, relay flag, host tag, encryption mode and compression mode are copied
            // from the received message, so the handler can tell how this particular message
            // arrived.
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            
            // The SocketErrorCode is read with the BMCommon.Marshaler overload. Reads must follow
            // the order in which the sender wrote the values.
            BMCommon.Marshaler.Read(__msg, out error_code);

            // Called only after the last argument read, so it sees the read position at the end of
            // the payload. Moving it above a Read would change what it checks.
            core.PostCheckReadMessage(__msg, "");
            // The trace text is built from one ToString per argument, each followed by a comma.
            // With a single error code it is that code's text plus a trailing comma.
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                
                // The trace hook gets the numeric ID together with the assembled argument text.
                NotifyCallFromStub((RmiID)7501/*RmiName_NotifyStartRaid*/, ""/*RmiName_NotifyStartRaid*/, tempParseVarName2);
            }

            // The flag is read separately before and after the handler call, so a before and an
            // after summary pair up only if the flag stays the same across the call.
            if(enableStubProfiling)
            {
                // The before summary carries only ID, name, host and tag. Timing appears only in
                // the after summary.
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7501/*RmiName_NotifyStartRaid*/;
                bs.rmiName = ""/*RmiName_NotifyStartRaid*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            // The start time is taken even when profiling is off. Elapsed time therefore covers
            // only the handler call, not the reads above it.
            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // A false return, including the default lambda's, only produces a warning.
            // ProcessReceivedMessage still returns true for this message.
            if (!this.NotifyStartRaid(remote,rmiContext,error_code))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyStartRaid*/);

            // If the handler throws, execution never reaches this block, so no AfterRmiSummary is
            // sent for that call.
            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7501/*RmiName_NotifyStartRaid*/;
                    summary_.rmiName = ""/*RmiName_NotifyStartRaid*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                // Example: a start of 1000 ms and a finish of 1004 ms give an elapsedTime of 4.
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7502: reads an error code and then a long hero_id, and passes both to
        /// NotifyAccept.
        /// </summary>
        private void ProcessReceivedMessage_NotifyAccept(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            long hero_id;
            
            BMCommon.Marshaler.Read(__msg, out error_code);
            // hero_id is read with the Nettention marshaler right after the error code. Reading
            // them in the other order would misparse the payload.
            Nettention.Proud.Marshaler.Read(__msg,out hero_id);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                // Example: for hero_id 42 the trace is the error code's text, a comma, then "42,".
                tempParseVarName2 += hero_id.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7502/*RmiName_NotifyAccept*/, ""/*RmiName_NotifyAccept*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7502/*RmiName_NotifyAccept*/;
                bs.rmiName = ""/*RmiName_NotifyAccept*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // The handler gets hero_id exactly as read; the stub does not check its value.
            if (!this.NotifyAccept(remote,rmiContext,error_code,hero_id))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyAccept*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7502/*RmiName_NotifyAccept*/;
                    summary_.rmiName = ""/*RmiName_NotifyAccept*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7503 with the same payload layout as 7502, an error code then a long hero_id,
        /// but calls NotifyDecline.
        /// </summary>
        private void ProcessReceivedMessage_NotifyDecline(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            long hero_id;
            
            BMCommon.Marshaler.Read(__msg, out error_code);
            // Same read order as the accept case. The two messages differ only in the ID that
            // selected this method.
            Nettention.Proud.Marshaler.Read(__msg,out hero_id);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                tempParseVarName2 += hero_id.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7503/*RmiName_NotifyDecline*/, ""/*RmiName_NotifyDecline*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7503/*RmiName_NotifyDecline*/;
                bs.rmiName = ""/*RmiName_NotifyDecline*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // An unassigned NotifyDecline returns false here and produces the warning for this
            // RMI.
            if (!this.NotifyDecline(remote,rmiContext,error_code,hero_id))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyDecline*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7503/*RmiName_NotifyDecline*/;
                    summary_.rmiName = ""/*RmiName_NotifyDecline*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7504: the payload holds only an error code.
        /// </summary>
        private void ProcessReceivedMessage_NotifyCompleteDataLoading(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            
            BMCommon.Marshaler.Read(__msg, out error_code);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7504/*RmiName_NotifyCompleteDataLoading*/, ""/*RmiName_NotifyCompleteDataLoading*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7504/*RmiName_NotifyCompleteDataLoading*/;
                bs.rmiName = ""/*RmiName_NotifyCompleteDataLoading*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // The handler receives the error code as read and decides for itself what each code
            // means.
            if (!this.NotifyCompleteDataLoading(remote,rmiContext,error_code))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyCompleteDataLoading*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7504/*RmiName_NotifyCompleteDataLoading*/;
                    summary_.rmiName = ""/*RmiName_NotifyCompleteDataLoading*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7505, the case with the longest payload: error code, string reward_map, a
        /// list of PlayerInfoDto, then bool is_clear.
        /// </summary>
        private void ProcessReceivedMessage_NotifyEndRaid(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            string reward_map;
            System.Collections.Generic.List<BMCommon.PlayerInfoDto> player_info_dto_list;
            bool is_clear;
            
            // The four reads switch between BMCommon.Marshaler for BMCommon types and
            // Nettention.Proud.Marshaler for the string and the bool. Their order must exactly
            // match the order the sender wrote.
            BMCommon.Marshaler.Read(__msg, out error_code);
            Nettention.Proud.Marshaler.Read(__msg,out reward_map);
            // The list is built by the BMCommon marshaler overload for List of PlayerInfoDto.
            BMCommon.Marshaler.Read(__msg,out player_info_dto_list);
            Nettention.Proud.Marshaler.Read(__msg,out is_clear);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                tempParseVarName2 += reward_map.ToString() + ",";
                tempParseVarName2 += player_info_dto_list.ToString() + ",";
                // Example: when is_clear is true the trace ends with "True,", because
                // bool.ToString gives True or False.
                tempParseVarName2 += is_clear.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7505/*RmiName_NotifyEndRaid*/, ""/*RmiName_NotifyEndRaid*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7505/*RmiName_NotifyEndRaid*/;
                bs.rmiName = ""/*RmiName_NotifyEndRaid*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // The string, list and bool read above are passed straight to the handler; this method
            // does nothing else with them afterwards.
            if (!this.NotifyEndRaid(remote,rmiContext,error_code,reward_map,player_info_dto_list,is_clear))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyEndRaid*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7505/*RmiName_NotifyEndRaid*/;
                    summary_.rmiName = ""/*RmiName_NotifyEndRaid*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7506: a single int with no error code before it.
        /// </summary>
        private void ProcessReceivedMessage_NotifyReadyCount(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            int ready_count;
            
            // The int is read with the Nettention marshaler and is the only value after the ID.
            Nettention.Proud.Marshaler.Read(__msg,out ready_count);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                // Example: a ready_count of 3 gives the trace text "3,".
                tempParseVarName2 += ready_count.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7506/*RmiName_NotifyReadyCount*/, ""/*RmiName_NotifyReadyCount*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7506/*RmiName_NotifyReadyCount*/;
                bs.rmiName = ""/*RmiName_NotifyReadyCount*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            if (!this.NotifyReadyCount(remote,rmiContext,ready_count))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyReadyCount*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7506/*RmiName_NotifyReadyCount*/;
                    summary_.rmiName = ""/*RmiName_NotifyReadyCount*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7507, which carries nothing after the ID, so no read happens before
        /// PostCheckReadMessage.
        /// </summary>
        private void ProcessReceivedMessage_NotifyExceedReadyCount(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;

            // The message has no arguments, so this check runs with the read position still just
            // past the ID.
            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                
                // With no arguments the trace text stays empty.
                NotifyCallFromStub((RmiID)7507/*RmiName_NotifyExceedReadyCount*/, ""/*RmiName_NotifyExceedReadyCount*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7507/*RmiName_NotifyExceedReadyCount*/;
                bs.rmiName = ""/*RmiName_NotifyExceedReadyCount*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // Only remote and rmiContext reach the handler.
            if (!this.NotifyExceedReadyCount(remote,rmiContext))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyExceedReadyCount*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7507/*RmiName_NotifyExceedReadyCount*/;
                    summary_.rmiName = ""/*RmiName_NotifyExceedReadyCount*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7508: one RoomInfoDto read through BMCommon.Marshaler.
        /// </summary>
        private void ProcessReceivedMessage_NotifyRoomInfoDto(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.RoomInfoDto room_info_dto;
            
            // The whole DTO is filled by one call to the BMCommon marshaler overload for
            // RoomInfoDto.
            BMCommon.Marshaler.Read(__msg, out room_info_dto);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                // The trace text for this message is whatever RoomInfoDto's ToString returns.
                tempParseVarName2 += room_info_dto.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7508/*RmiName_NotifyRoomInfoDto*/, ""/*RmiName_NotifyRoomInfoDto*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7508/*RmiName_NotifyRoomInfoDto*/;
                bs.rmiName = ""/*RmiName_NotifyRoomInfoDto*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            if (!this.NotifyRoomInfoDto(remote,rmiContext,room_info_dto))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyRoomInfoDto*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7508/*RmiName_NotifyRoomInfoDto*/;
                    summary_.rmiName = ""/*RmiName_NotifyRoomInfoDto*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7509: one error code, passed to NotifyError.
        /// </summary>
        private void ProcessReceivedMessage_NotifyError(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            
            BMCommon.Marshaler.Read(__msg, out error_code);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7509/*RmiName_NotifyError*/, ""/*RmiName_NotifyError*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7509/*RmiName_NotifyError*/;
                bs.rmiName = ""/*RmiName_NotifyError*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // The handler's return value affects only whether the not-implemented warning appears.
            if (!this.NotifyError(remote,rmiContext,error_code))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyError*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7509/*RmiName_NotifyError*/;
                    summary_.rmiName = ""/*RmiName_NotifyError*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7510: one int, start_count.
        /// </summary>
        private void ProcessReceivedMessage_NotifyStartCount(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            int start_count;
            
            Nettention.Proud.Marshaler.Read(__msg,out start_count);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                // Example: a start_count of 5 gives "5,".
                tempParseVarName2 += start_count.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7510/*RmiName_NotifyStartCount*/, ""/*RmiName_NotifyStartCount*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7510/*RmiName_NotifyStartCount*/;
                bs.rmiName = ""/*RmiName_NotifyStartCount*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            if (!this.NotifyStartCount(remote,rmiContext,start_count))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyStartCount*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7510/*RmiName_NotifyStartCount*/;
                    summary_.rmiName = ""/*RmiName_NotifyStartCount*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7511: one error code, same layout as 7501, 7504 and 7509.
        /// </summary>
        private void ProcessReceivedMessage_NotifyStartRaidStage(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            
            BMCommon.Marshaler.Read(__msg, out error_code);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7511/*RmiName_NotifyStartRaidStage*/, ""/*RmiName_NotifyStartRaidStage*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7511/*RmiName_NotifyStartRaidStage*/;
                bs.rmiName = ""/*RmiName_NotifyStartRaidStage*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // The error code is passed to NotifyStartRaidStage unchanged.
            if (!this.NotifyStartRaidStage(remote,rmiContext,error_code))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyStartRaidStage*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7511/*RmiName_NotifyStartRaidStage*/;
                    summary_.rmiName = ""/*RmiName_NotifyStartRaidStage*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7512: one int, remaining_expired_time, passed on without any range check.
        /// </summary>
        private void ProcessReceivedMessage_PlayRaid(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            int remaining_expired_time;
            
            Nettention.Proud.Marshaler.Read(__msg,out remaining_expired_time);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                // Example: a value of 120 gives "120,", and a value of -1 gives "-1,".
                tempParseVarName2 += remaining_expired_time.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7512/*RmiName_PlayRaid*/, ""/*RmiName_PlayRaid*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7512/*RmiName_PlayRaid*/;
                bs.rmiName = ""/*RmiName_PlayRaid*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            if (!this.PlayRaid(remote,rmiContext,remaining_expired_time))
                core.ShowNotImplementedRmiWarning(""/*RmiName_PlayRaid*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7512/*RmiName_PlayRaid*/;
                    summary_.rmiName = ""/*RmiName_PlayRaid*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7513 with no arguments, the same shape as 7507 and 7514.
        /// </summary>
        private void ProcessReceivedMessage_NotifyRaidTimeout(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                
                // The trace for this message carries only the ID and an empty argument string.
                NotifyCallFromStub((RmiID)7513/*RmiName_NotifyRaidTimeout*/, ""/*RmiName_NotifyRaidTimeout*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7513/*RmiName_NotifyRaidTimeout*/;
                bs.rmiName = ""/*RmiName_NotifyRaidTimeout*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            if (!this.NotifyRaidTimeout(remote,rmiContext))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyRaidTimeout*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7513/*RmiName_NotifyRaidTimeout*/;
                    summary_.rmiName = ""/*RmiName_NotifyRaidTimeout*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7514 with no arguments.
        /// </summary>
        private void ProcessReceivedMessage_NotifyGetOut(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                
                NotifyCallFromStub((RmiID)7514/*RmiName_NotifyGetOut*/, ""/*RmiName_NotifyGetOut*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7514/*RmiName_NotifyGetOut*/;
                bs.rmiName = ""/*RmiName_NotifyGetOut*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // As with every case here, a false return still counts as processed at the dispatch
            // level.
            if (!this.NotifyGetOut(remote,rmiContext))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifyGetOut*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7514/*RmiName_NotifyGetOut*/;
                    summary_.rmiName = ""/*RmiName_NotifyGetOut*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7515: one error code.
        /// </summary>
        private void ProcessReceivedMessage_NotifySendReadyGame(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            
            BMCommon.Marshaler.Read(__msg, out error_code);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7515/*RmiName_NotifySendReadyGame*/, ""/*RmiName_NotifySendReadyGame*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7515/*RmiName_NotifySendReadyGame*/;
                bs.rmiName = ""/*RmiName_NotifySendReadyGame*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // The handler receives the error code as read from the message.
            if (!this.NotifySendReadyGame(remote,rmiContext,error_code))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifySendReadyGame*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7515/*RmiName_NotifySendReadyGame*/;
                    summary_.rmiName = ""/*RmiName_NotifySendReadyGame*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
        /// <summary>
        /// Handles ID 7516, the highest ID in the switch: one error code.
        /// </summary>
        private void ProcessReceivedMessage_NotifySendNextArea(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            BMCommon.SocketErrorCode error_code;
            
            BMCommon.Marshaler.Read(__msg, out error_code);

            core.PostCheckReadMessage(__msg, "");
            if (enableNotifyCallFromStub)
            {
                // Notify parameters
                string tempParseVarName2 = "";
                tempParseVarName2 += error_code.ToString() + ",";
                
                NotifyCallFromStub((RmiID)7516/*RmiName_NotifySendNextArea*/, ""/*RmiName_NotifySendNextArea*/, tempParseVarName2);
            }

            if(enableStubProfiling)
            {
                BeforeRmiSummary bs = new BeforeRmiSummary();
                bs.rmiID = (RmiID)7516/*RmiName_NotifySendNextArea*/;
                bs.rmiName = ""/*RmiName_NotifySendNextArea*/;
                bs.hostID = remote;
                bs.hostTag = hostTag;
                BeforeRmiInvocation(bs);
            }

            long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
            // The final handler call; profiling after it mirrors every other case method.
            if (!this.NotifySendNextArea(remote,rmiContext,error_code))
                core.ShowNotImplementedRmiWarning(""/*RmiName_NotifySendNextArea*/);

            if(enableStubProfiling)
            {
                AfterRmiSummary summary_ = new AfterRmiSummary();
                summary_.rmiID = (RmiID)7516/*RmiName_NotifySendNextArea*/;
                    summary_.rmiName = ""/*RmiName_NotifySendNextArea*/;
                summary_.hostID = remote;
                summary_.hostTag = hostTag;
                summary_.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                AfterRmiInvocation(summary_);
            }
        }
    
        /// <summary>
        /// Returns Common.RmiIDList unchanged; this stub does not compare it with the IDs its
        /// switch handles.
        /// </summary>
        public override RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }

        /// <summary>
        /// Both profiling callbacks default to empty lambdas, so the enableStubProfiling blocks can
        /// call them without a null check. Assign them to receive the summaries.
        /// </summary>
        public AfterRmiInvocationDelegate AfterRmiInvocation = (AfterRmiSummary summary) => {};
        public BeforeRmiInvocationDelegate BeforeRmiInvocation = (BeforeRmiSummary summary) => {};
    }
}
