// Stand-in for ProudNet's client (Nettention.Proud.NetClient and its settings, errors and event arguments):
// one TCP connection to the server (frames of MessageFraming); every RMI, to the server or to peers, goes
// through the server. A background thread reads frames; FrameMove runs their effects on the caller's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
    public enum ErrorType
    {
        Ok,
        TCPConnectFailure,
        PermissionDenied,
        DisconnectFromRemote,
        InvalidPacketFormat,
        RMIFailed,
    }

    public class ErrorInfo
    {
        public ErrorType errorType;
        public string comment;

        public ErrorInfo(ErrorType type, string text)
        {
            errorType = type;
            comment = text;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(comment) ? errorType.ToString() : errorType + ": " + comment;
        }
    }

    public class Guid
    {
        internal System.Guid value;

        public void Set(System.Guid guid)
        {
            value = guid;
        }
    }

    public class NetConnectionParam
    {
        public string serverIP;
        public ushort serverPort;
        public Guid protocolVersion;
        // Kept, but a lost connection is not recovered: it ends with LeaveServerHandler.
        public bool enableAutoConnectionRecovery;
    }

    public class NetPeerInfo
    {
        public HostID hostID;
        public int recentPingMs;
    }

    public class RemoteOnlineEventArgs
    {
    }

    public class RemoteOfflineEventArgs
    {
    }

    public static class NetClientConfig
    {
        public static string GetVersion()
        {
            // A fixed text in this stub, unlike ProudNet, whose GetVersion reports the version of
            // the library itself.
            return "stand-in 1 (TCP frames)";
        }
    }

    public class NetClient : IRmiHost, IDisposable
    {
        const int kPingIntervalMs = 1000;

        public Action<ErrorInfo, ByteArray> JoinServerCompleteHandler;
        public Action<ErrorInfo> LeaveServerHandler;
        public Action<ErrorInfo> ErrorHandler;
        public Action<ErrorInfo> WarningHandler;
        public Action<ErrorInfo> InformationHandler;
        public Action<HostID, Exception> ExceptionHandler;
        public Action<HostID, HostID, int, ByteArray> P2PMemberJoinHandler;
        // Fired around a connection recovery, which this stand-in does not do.
        public Action<RemoteOfflineEventArgs> ServerOfflineHandler;
        public Action<RemoteOnlineEventArgs> ServerOnlineHandler;

        readonly List<RmiStub> _stubs = new List<RmiStub>();
        readonly ConcurrentQueue<Action> _events = new ConcurrentQueue<Action>();
        readonly HashSet<HostID> _peers = new HashSet<HostID>();
        readonly object _send_lock = new object();
        TcpClient _tcp;
        Stream _stream;
        bool _joined;
        HostID _local_host_id = HostID.HostID_None;
        int _server_ping_ms = -1;
        long _next_ping_ms;

        public HostID LocalHostID { get { return _local_host_id; } }

        public HostID GetLocalHostID()
        {
            return _local_host_id;
        }

        public void AttachProxy(RmiProxy proxy)
        {
            proxy.core = this;
        }

        public void AttachStub(RmiStub stub)
        {
            stub.core = this;
            if (!_stubs.Contains(stub))
                _stubs.Add(stub);
        }

        // Starts connecting; the outcome arrives through JoinServerCompleteHandler on a later FrameMove.
        public bool Connect(NetConnectionParam param)
        {
            if (_tcp != null)
                return false;
            TcpClient tcp = new TcpClient();
            _tcp = tcp;
            string version = param.protocolVersion == null ? "" : param.protocolVersion.value.ToString();
            new Thread(() => Run(tcp, param.serverIP, param.serverPort, version)) { IsBackground = true }.Start();
            return true;
        }

        // True from Connect until Disconnect or the loss of the connection.
        public bool HasServerConnection()
        {
            return _tcp != null;
        }

        public void Disconnect()
        {
            TcpClient tcp = _tcp;
            lock (_send_lock)
            {
                _stream = null;
                _tcp = null;
            }
            if (tcp != null)
                tcp.Close();
            _joined = false;
            _local_host_id = HostID.HostID_None;
            _peers.Clear();
            _events.Clear();
        }

        public void Dispose()
        {
            Disconnect();
        }

        public void FrameMove()
        {
            long now = PreciseCurrentTime.GetTimeMs();
            if (_joined && now >= _next_ping_ms)
            {
                _next_ping_ms = now + kPingIntervalMs;
                Message ping = new Message();
                ping.Write(now);
                SendFrame(new Frame(FrameKind.Ping, _local_host_id, null, ping));
            }
            while (_events.TryDequeue(out Action next))
                next();
        }

        public NetPeerInfo GetPeerInfo(HostID remote)
        {
            if (!_peers.Contains(remote))
                return null;
            return new NetPeerInfo { hostID = remote, recentPingMs = _server_ping_ms };
        }

        // Round trip to the server; a peer is reached through the server, so the same. -1 when unknown.
        public int GetRecentUnreliablePingMs(HostID remote)
        {
            return remote == HostID.HostID_Server || _peers.Contains(remote) ? _server_ping_ms : -1;
        }

        public bool IsSimplePacketMode()
        {
            return false;
        }

        /// <summary>
        /// rmiContext is ignored in this stub, so every message goes over the one TCP stream,
        /// unlike ProudNet, which uses the context's reliability setting to choose between reliable
        /// and unreliable sending.
        /// </summary>
        public bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
        {
            return _joined && SendFrame(new Frame(FrameKind.Rmi, _local_host_id, remotes, msg));
        }

        public void PostCheckReadMessage(Message msg, string rmiName)
        {
            if (msg.ReadOffset != msg.Length)
                Warn(ErrorType.InvalidPacketFormat, rmiName + " read " + msg.ReadOffset + " of " + msg.Length + " bytes");
        }

        public void ShowNotImplementedRmiWarning(string rmiName)
        {
            Warn(ErrorType.RMIFailed, "RMI " + rmiName + " is not implemented");
        }

        void Warn(ErrorType type, string text)
        {
            if (WarningHandler != null)
                WarningHandler(new ErrorInfo(type, text));
            else
                UnityEngine.Debug.LogWarning("[NetClient] " + type + ": " + text);
        }

        bool SendFrame(Frame frame)
        {
            lock (_send_lock)
            {
                if (_stream == null)
                    return false;
                try
                {
                    MessageFraming.Write(_stream, frame);
                    return true;
                }
                catch (IOException)
                {
                    return false; // the reading thread reports the lost connection
                }
            }
        }

        // Queues work for FrameMove that is dropped if this connection is no longer the current one.
        void Post(TcpClient tcp, Action work)
        {
            _events.Enqueue(() => { if (_tcp == tcp) work(); });
        }

        void Run(TcpClient tcp, string host, int port, string version)
        {
            try
            {
                tcp.Connect(host, port);
                lock (_send_lock)
                {
                    if (_tcp != tcp)
                        return;
                    _stream = tcp.GetStream();
                }
                Message hello = new Message();
                hello.Write(version);
                SendFrame(new Frame(FrameKind.Connect, HostID.HostID_None, null, hello));
            }
            catch (Exception e)
            {
                Post(tcp, () => { Disconnect(); JoinServerCompleteHandler?.Invoke(new ErrorInfo(ErrorType.TCPConnectFailure, e.Message), null); });
                return;
            }
            Stream stream = tcp.GetStream();
            ErrorInfo end = new ErrorInfo(ErrorType.DisconnectFromRemote, "the server closed the connection");
            try
            {
                for (Frame frame = MessageFraming.Read(stream); frame != null; frame = MessageFraming.Read(stream))
                {
                    Frame received = frame; // the loop variable is shared: each queued call keeps its own frame
                    Post(tcp, () => OnFrame(received));
                }
            }
            catch (InvalidDataException e)
            {
                end = new ErrorInfo(ErrorType.InvalidPacketFormat, e.Message);
                Post(tcp, () => ErrorHandler?.Invoke(end));
            }
            catch (Exception e)
            {
                end.comment = e.Message;
            }
            Post(tcp, () => { Disconnect(); LeaveServerHandler?.Invoke(end); });
        }

        void OnFrame(Frame frame)
        {
            Message msg = frame.message;
            switch (frame.kind)
            {
                case FrameKind.JoinReply:
                    msg.Read(out int error);
                    ErrorInfo info = new ErrorInfo((ErrorType)error, null);
                    ByteArray reply = new ByteArray(msg.Rest());
                    if (info.errorType == ErrorType.Ok && frame.to.Length > 0)
                    {
                        _local_host_id = frame.to[0];
                        _joined = true;
                    }
                    else
                    {
                        Disconnect();
                    }
                    JoinServerCompleteHandler?.Invoke(info, reply);
                    break;
                case FrameKind.Rmi:
                    Dispatch(frame.from, msg);
                    break;
                case FrameKind.P2PMemberJoin:
                    if (frame.to.Length < 2)
                        break;
                    msg.Read(out int member_count);
                    if (frame.to[0] != _local_host_id)
                        _peers.Add(frame.to[0]);
                    P2PMemberJoinHandler?.Invoke(frame.to[0], frame.to[1], member_count, new ByteArray(msg.Rest()));
                    break;
                case FrameKind.Pong:
                    msg.Read(out long sent_ms);
                    _server_ping_ms = (int)(PreciseCurrentTime.GetTimeMs() - sent_ms);
                    break;
            }
        }

        // Offers the message to each attached stub in turn; the first whose RMI id it is handles it.
        void Dispatch(HostID remote, Message msg)
        {
            ReceivedMessage received = new ReceivedMessage(remote, msg);
            foreach (RmiStub stub in _stubs.ToArray())
            {
                try
                {
                    if (stub.ProcessReceivedMessage(received, null))
                        return;
                }
                catch (Exception e)
                {
                    if (ExceptionHandler == null)
                        throw;
                    ExceptionHandler(remote, e);
                    return;
                }
            }
            msg.Read(out RmiID rmi_id);
            Warn(ErrorType.RMIFailed, "no attached stub handles RMI " + (int)rmi_id + " from host " + (int)remote);
        }
    }
}
