// Stand-in for ProudNet (Nettention.Proud): the base classes of the generated proxies and stubs, and what they pass around.
using System.Diagnostics;

namespace Nettention.Proud
{
    public enum EncryptMode
    {
        EM_None,
        EM_Secure,
    }

    public enum CompressMode
    {
        CM_None,
    }

    // What a proxy or stub is attached to: NetClient here, a room server later.
    public interface IRmiHost
    {
        bool IsSimplePacketMode();
        bool Send(HostID[] remotes, RmiContext rmiContext, Message msg);
        void PostCheckReadMessage(Message msg, string rmiName);
        void ShowNotImplementedRmiWarning(string rmiName);
    }

    public class RmiContext
    {
        // Every send is reliable here (one TCP stream); the mode is kept for whoever reads it.
        public static readonly RmiContext SecureReliableSend = new RmiContext { encryptMode = EncryptMode.EM_Secure };

        public HostID sentFrom;
        public bool relayed;
        public object hostTag;
        public EncryptMode encryptMode;
        public CompressMode compressMode;
    }

    public class ReceivedMessage
    {
        public ReceivedMessage(HostID remote, Message msg)
        {
            RemoteHostID = remote;
            ReadOnlyMessage = msg;
        }

        public HostID RemoteHostID { get; }
        public Message ReadOnlyMessage { get; }
        // A message from anyone but the server came relayed through it.
        public bool IsRelayed { get { return RemoteHostID != HostID.HostID_Server; } }
        public EncryptMode EncryptMode { get { return EncryptMode.EM_None; } }
        public CompressMode CompressMode { get { return CompressMode.CM_None; } }
    }

    public class BeforeRmiSummary
    {
        public RmiID rmiID;
        public string rmiName;
        public HostID hostID;
        public object hostTag;
    }

    public class AfterRmiSummary
    {
        public RmiID rmiID;
        public string rmiName;
        public HostID hostID;
        public object hostTag;
        public long elapsedTime;
    }

    public static class PreciseCurrentTime
    {
        static readonly Stopwatch _clock = Stopwatch.StartNew();

        public static long GetTimeMs()
        {
            return _clock.ElapsedMilliseconds;
        }
    }

    public abstract class RmiProxy
    {
        public IRmiHost core;

        public abstract RmiID[] GetRmiIDList();

        protected bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiID)
        {
            return core != null && core.Send(remotes, rmiContext, msg);
        }
    }

    public abstract class RmiStub
    {
        public delegate void BeforeRmiInvocationDelegate(BeforeRmiSummary summary);
        public delegate void AfterRmiInvocationDelegate(AfterRmiSummary summary);

        public IRmiHost core;
        public bool enableNotifyCallFromStub;
        public bool enableStubProfiling;

        public abstract RmiID[] GetRmiIDList { get; }

        // Reads the RMI id and hands the arguments to the matching delegate; false if the id is not this stub's.
        public abstract bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag);

        protected void NotifyCallFromStub(RmiID rmiID, string rmiName, string args)
        {
            UnityEngine.Debug.Log("RMI " + (int)rmiID + " " + rmiName + "(" + args + ")");
        }

        protected void ShowUnknownHostIDWarning(HostID remote)
        {
            UnityEngine.Debug.LogWarning("RMI from an unknown host id " + (int)remote);
        }
    }
}
