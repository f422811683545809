/*
 * Defines two server-to-client calls, each carrying an error code, a server address string and a
 * port number. Proxy builds and sends them and Stub reads them back, so both share Common's IDs
 * and must agree on one field order: error code, address, then port. On arrival,
 * ProcessReceivedMessage reads the leading ID and routes to a per-call handler. That handler
 * rebuilds an RmiContext and reads the fields, then optionally traces and times the call. It then
 * invokes a replaceable delegate whose default returns false and triggers a not-implemented
 * warning.
 */
namespace EntryS2C
{
    using Nettention.Proud;

    /// <summary>
    /// RmiIDList can be filled by a static initializer from the constants below because consts are
    /// compile-time values, so their position after the field does not matter.
    /// </summary>
    internal class Common
    {
        public static RmiID[] RmiIDList = new RmiID[] { NotifyLobbyInfo, NotifyGameInfo };

        /// <summary>
        /// Consecutive IDs. The Stub's switch matches on these exact values, so Proxy and Stub stay
        /// in step only while both take them from this class.
        /// </summary>
        public const RmiID NotifyLobbyInfo = (RmiID) 0x9c5;
        public const RmiID NotifyGameInfo = (RmiID) 0x9c6;
    }

    internal class Proxy : RmiProxy
    {
        /// <summary>
        /// error_code goes through the BMCommon marshaler, while the string and ushort go through
        /// the library one. The port is an unsigned 16-bit value, so it covers 0 to 65535.
        /// </summary>
        public bool NotifyLobbyInfo(HostID remote, RmiContext rmiContext, global::BMCommon.SocketErrorCode error_code, string lobby_server_ip, ushort lobby_server_port)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = global::EntryS2C.Common.NotifyLobbyInfo;
            msg.Write(rmiID);
            global::BMCommon.Marshaler.Write(msg, error_code);
            Marshaler.Write(msg, lobby_server_ip);
            Marshaler.Write(msg, lobby_server_port);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_NotifyLobbyInfo, global::EntryS2C.Common.NotifyLobbyInfo);
        }

        /// <summary>
        /// Array form sends one packet to all hosts in remotes. The single-host overload above
        /// wraps its target and reaches the same RmiSend.
        /// </summary>
        public bool NotifyLobbyInfo(HostID[] remotes, RmiContext rmiContext, global::BMCommon.SocketErrorCode error_code, string lobby_server_ip, ushort lobby_server_port)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = global::EntryS2C.Common.NotifyLobbyInfo;
            msg.Write(rmiID);
            global::BMCommon.Marshaler.Write(msg, error_code);
            Marshaler.Write(msg, lobby_server_ip);
            Marshaler.Write(msg, lobby_server_port);
            return RmiSend(remotes, rmiContext, msg, RmiName_NotifyLobbyInfo, global::EntryS2C.Common.NotifyLobbyInfo);
        }

        /// <summary>
        /// Mirrors NotifyLobbyInfo field for field; only the ID and the name tell a receiver which
        /// of the two it got.
        /// </summary>
        public bool NotifyGameInfo(HostID remote, RmiContext rmiContext, global::BMCommon.SocketErrorCode error_code, string game_server_ip, ushort game_server_port)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = global::EntryS2C.Common.NotifyGameInfo;
            msg.Write(rmiID);
            global::BMCommon.Marshaler.Write(msg, error_code);
            Marshaler.Write(msg, game_server_ip);
            Marshaler.Write(msg, game_server_port);
            HostID[] remotes = new HostID[1] { remote };
            return RmiSend(remotes, rmiContext, msg, RmiName_NotifyGameInfo, global::EntryS2C.Common.NotifyGameInfo);
        }

        public bool NotifyGameInfo(HostID[] remotes, RmiContext rmiContext, global::BMCommon.SocketErrorCode error_code, string game_server_ip, ushort game_server_port)
        {
            Message msg = new Message();
            msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID rmiID = global::EntryS2C.Common.NotifyGameInfo;
            msg.Write(rmiID);
            global::BMCommon.Marshaler.Write(msg, error_code);
            Marshaler.Write(msg, game_server_ip);
            Marshaler.Write(msg, game_server_port);
            return RmiSend(remotes, rmiContext, msg, RmiName_NotifyGameInfo, global::EntryS2C.Common.NotifyGameInfo);
        }

        /// <summary>
        /// Returns the same shared array the Stub returns, so both sides report identical ID lists.
        /// </summary>
        public override RmiID[] GetRmiIDList()
        {
            return EntryS2C.Common.RmiIDList;
        }

        public const string RmiName_NotifyLobbyInfo = "EntryS2C.NotifyLobbyInfo";
        public const string RmiName_NotifyGameInfo = "EntryS2C.NotifyGameInfo";
        public const string RmiName_First = "";
    }

    /// <summary>
    /// Receives the two calls. Application code hooks in by replacing the NotifyLobbyInfo and
    /// NotifyGameInfo delegate fields, which the handlers call after decoding.
    /// </summary>
    internal class Stub : RmiStub
    {
        public const string RmiName_NotifyLobbyInfo = "EntryS2C.NotifyLobbyInfo";
        public const string RmiName_NotifyGameInfo = "EntryS2C.NotifyGameInfo";
        public const string RmiName_First = "";

        /// <summary>
        /// Returns true only when the leading ID is one of the two known calls. Otherwise it puts
        /// the read position back where it found it and returns false, leaving the message as it
        /// arrived.
        /// </summary>
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            HostID remote = pa.RemoteHostID;
            // A message with no sender ID only raises a warning; processing still continues with
            // HostID_None as the sender.
            if (remote == HostID.HostID_None)
            {
                ShowUnknownHostIDWarning(remote);
            }

            Message __msg = pa.ReadOnlyMessage;
            // Saved so that either failure path below can undo the ID read.
            int remoteOffset = __msg.ReadOffset;

            RmiID rmiID;
            if (!__msg.Read(out rmiID))
            {
                __msg.ReadOffset = remoteOffset;
                return false;
            }

            // Example: an ID of 0x9c6 routes to the game-info handler, while any other value such
            // as 0x9c7 takes the default branch and is rejected.
            switch (rmiID)
            {
                case Common.NotifyLobbyInfo:
                    ProcessReceivedMessage_NotifyLobbyInfo(__msg, pa, hostTag, remote);
                    break;
                case Common.NotifyGameInfo:
                    ProcessReceivedMessage_NotifyGameInfo(__msg, pa, hostTag, remote);
                    break;
                default:
                    __msg.ReadOffset = remoteOffset;
                    return false;
            }
            return true;
        }

        private void ProcessReceivedMessage_NotifyLobbyInfo(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            // The context copies the sender, relay flag, host tag, and encryption and compression
            // modes from the received packet, so the delegate can see how the call arrived.
            RmiContext rmiContext = new RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            global::BMCommon.SocketErrorCode error_code = new global::BMCommon.SocketErrorCode();
            // Fields are read in the order Proxy.NotifyLobbyInfo writes them. Reordering either
            // side shifts every later value.
            global::BMCommon.Marshaler.Read(__msg, out error_code);
            string lobby_server_ip;
            Marshaler.Read(__msg, out lobby_server_ip);
            ushort lobby_server_port;
            Marshaler.Read(__msg, out lobby_server_port);
            // Runs after every field has been read, so it sees the message's final read position
            // for this call's name.
            core.PostCheckReadMessage(__msg, global::EntryS2C.Stub.RmiName_NotifyLobbyInfo);
            if (enableNotifyCallFromStub)
            {
                // Each value is followed by a comma. Error code E, address A and port 5000
                // therefore give "E,A,5000," with a trailing comma.
                string s_out = "";
                s_out += error_code.ToString() + ",";
                s_out += lobby_server_ip + ",";
                s_out += lobby_server_port + ",";
                NotifyCallFromStub(Common.NotifyLobbyInfo, RmiName_NotifyLobbyInfo, s_out);
            }

            long __stopWatch = 0;
            if (enableStubProfiling)
            {
                BeforeRmiSummary __summary = new BeforeRmiSummary();
                __summary.rmiID = Common.NotifyLobbyInfo;
                __summary.rmiName = global::EntryS2C.Stub.RmiName_NotifyLobbyInfo;
                __summary.hostID = remote;
                __summary.hostTag = hostTag;
                BeforeRmiInvocation(__summary);
                // The clock starts after BeforeRmiInvocation returns, so the hook's own time is
                // left out of elapsedTime.
                __stopWatch = PreciseCurrentTime.GetTimeMs();
            }

            // remote and rmiContext.sentFrom both come from pa.RemoteHostID, so the delegate gets
            // the sender twice.
            bool __result = NotifyLobbyInfo(remote/*sentFrom*/, rmiContext, error_code, lobby_server_ip, lobby_server_port);
            if (!__result)
            {
                // With the default delegate, which returns false, every call ends in this warning.
                // A handler must return true to avoid it.
                core.ShowNotImplementedRmiWarning(global::EntryS2C.Stub.RmiName_NotifyLobbyInfo);
            }
            if (enableStubProfiling)
            {
                AfterRmiSummary __summary = new AfterRmiSummary();
                __summary.rmiID = Common.NotifyLobbyInfo;
                __summary.rmiName = global::EntryS2C.Stub.RmiName_NotifyLobbyInfo;
                __summary.hostID = remote;
                __summary.hostTag = hostTag;
                // Milliseconds between the start mark and now; for example, a start of 1000 and an
                // end of 1012 give 12.
                __summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch;
                AfterRmiInvocation(__summary);
            }
        }

        private void ProcessReceivedMessage_NotifyGameInfo(Message __msg, ReceivedMessage pa, object hostTag, HostID remote)
        {
            RmiContext rmiContext = new RmiContext();
            rmiContext.sentFrom = pa.RemoteHostID;
            rmiContext.relayed = pa.IsRelayed;
            rmiContext.hostTag = hostTag;
            rmiContext.encryptMode = pa.EncryptMode;
            rmiContext.compressMode = pa.CompressMode;
            global::BMCommon.SocketErrorCode error_code = new global::BMCommon.SocketErrorCode();
            // Same three reads as the lobby handler, in the order Proxy.NotifyGameInfo writes
            // them.
            global::BMCommon.Marshaler.Read(__msg, out error_code);
            string game_server_ip;
            Marshaler.Read(__msg, out game_server_ip);
            ushort game_server_port;
            Marshaler.Read(__msg, out game_server_port);
            core.PostCheckReadMessage(__msg, global::EntryS2C.Stub.RmiName_NotifyGameInfo);
            if (enableNotifyCallFromStub)
            {
                string s_out = "";
                s_out += error_code.ToString() + ",";
                s_out += game_server_ip + ",";
                s_out += game_server_port + ",";
                NotifyCallFromStub(Common.NotifyGameInfo, RmiName_NotifyGameInfo, s_out);
            }

            long __stopWatch = 0;
            if (enableStubProfiling)
            {
                BeforeRmiSummary __summary = new BeforeRmiSummary();
                __summary.rmiID = Common.NotifyGameInfo;
                __summary.rmiName = global::EntryS2C.Stub.RmiName_NotifyGameInfo;
                __summary.hostID = remote;
                __summary.hostTag = hostTag;
                BeforeRmiInvocation(__summary);
                __stopWatch = PreciseCurrentTime.GetTimeMs();
            }

            bool __result = NotifyGameInfo(remote/*sentFrom*/, rmiContext, error_code, game_server_ip, game_server_port);
            if (!__result)
            {
                core.ShowNotImplementedRmiWarning(global::EntryS2C.Stub.RmiName_NotifyGameInfo);
            }
            if (enableStubProfiling)
            {
                AfterRmiSummary __summary = new AfterRmiSummary();
                __summary.rmiID = Common.NotifyGameInfo;
                __summary.rmiName = global::EntryS2C.Stub.RmiName_NotifyGameInfo;
                __summary.hostID = remote;
                __summary.hostTag = hostTag;
                __summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch;
                AfterRmiInvocation(__summary);
            }
        }

        public delegate bool NotifyLobbyInfoDelegate(HostID remote, RmiContext rmiContext, global::BMCommon.SocketErrorCode error_code, string lobby_server_ip, ushort lobby_server_port);
        /// <summary>
        /// The default returns false, so an unassigned handler is reported as not implemented on
        /// each call.
        /// </summary>
        public NotifyLobbyInfoDelegate NotifyLobbyInfo = (HostID remote, RmiContext rmiContext, global::BMCommon.SocketErrorCode error_code, string lobby_server_ip, ushort lobby_server_port) => { return false; };

        public delegate bool NotifyGameInfoDelegate(HostID remote, RmiContext rmiContext, global::BMCommon.SocketErrorCode error_code, string game_server_ip, ushort game_server_port);
        public NotifyGameInfoDelegate NotifyGameInfo = (HostID remote, RmiContext rmiContext, global::BMCommon.SocketErrorCode error_code, string game_server_ip, ushort game_server_port) => { return false; };

        /// <summary>
        /// No-op defaults let the profiling path call these hooks without null checks when none are
        /// assigned.
        /// </summary>
        public AfterRmiInvocationDelegate AfterRmiInvocation = (AfterRmiSummary summary) => { return; };
        public BeforeRmiInvocationDelegate BeforeRmiInvocation = (BeforeRmiSummary summary) => { return; };

        /// <summary>
        /// Overridden as a property, returning the same shared two-ID array as Proxy.GetRmiIDList.
        /// </summary>
        public override RmiID[] GetRmiIDList
        {
            get
            {
                return EntryS2C.Common.RmiIDList;
            }
        }
    }
}
