using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BMCommon;
using Nettention.Proud;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    // The game's generated proxies and stubs (internal, so reached by reflection) talking over NetClient
    // to a tiny loopback server that sends every RMI frame back.
    public class ProtocolTests
    {
        static readonly Assembly Game = typeof(HeroInfoDto).Assembly;
        HostID _got_group;
        HeroInfoDto _got_hero;
        string _got_weekly;

        public bool OnRequestJoinP2P(HostID remote, RmiContext rmiContext, HostID p2p_group_id, HeroInfoDto hero_info_dto, string weekly_id)
        {
            _got_group = p2p_group_id;
            _got_hero = hero_info_dto;
            _got_weekly = weekly_id;
            return true;
        }

        static object Make(string type) => Activator.CreateInstance(Game.GetType(type), true);

        static void Pump(NetClient client, Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                client.FrameMove();
                Thread.Sleep(10);
            }
        }

        // A connected client with the proxy and stub attached; the server gives it host id 7.
        static NetClient Connect(TcpListener listener, RmiProxy proxy, RmiStub stub)
        {
            Task.Run(() =>
            {
                using TcpClient tcp = listener.AcceptTcpClient();
                NetworkStream stream = tcp.GetStream();
                MessageFraming.Read(stream);
                Message ok = new Message();
                ok.Write((int)ErrorType.Ok);
                MessageFraming.Write(stream, new Frame(FrameKind.JoinReply, HostID.HostID_Server, new[] { (HostID)7 }, ok));
                for (Frame f = MessageFraming.Read(stream); f != null; f = MessageFraming.Read(stream))
                    if (f.kind == FrameKind.Rmi)
                        MessageFraming.Write(stream, new Frame(FrameKind.Rmi, HostID.HostID_Server, f.to, f.message));
            });
            NetClient client = new NetClient();
            ErrorInfo joined = null;
            client.JoinServerCompleteHandler = (info, reply) => joined = info;
            client.AttachProxy(proxy);
            client.AttachStub(stub);
            client.Connect(new NetConnectionParam { serverIP = "127.0.0.1", serverPort = (ushort)((IPEndPoint)listener.LocalEndpoint).Port });
            Pump(client, () => joined != null);
            Assert.Equal(ErrorType.Ok, joined.errorType);
            Assert.Equal((HostID)7, client.GetLocalHostID());
            return client;
        }

        [Fact]
        public void ProxyCallArrivesAtTheStubDelegateWithEqualValues()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            RmiProxy proxy = (RmiProxy)Make("ArenaC2S.Proxy");
            RmiStub stub = (RmiStub)Make("ArenaC2S.Stub");
            FieldInfo handler = stub.GetType().GetField("RequestJoinP2P");
            handler.SetValue(stub, Delegate.CreateDelegate(handler.FieldType, this, nameof(OnRequestJoinP2P)));
            NetClient client = Connect(listener, proxy, stub);

            HeroInfoDto hero = new HeroInfoDto { _hero_id = 42, _nickname = "Rïo", _hp = 12.5f, _unique_id = ulong.MaxValue, _host_id = (HostID)7 };
            hero._equip_item_list.Add(new ItemInfoDto { _data_id = 1001, _level = 3, _random_option_id_list = { 5, -6 }, _is_transcendence = true });
            hero._equip_skill_list.Add(new SkillInfoDto { _data_id = 20, _rune_data_id_list = { 7 } });
            hero._servant._enchant_item_grade_list.Add(2);
            proxy.GetType().GetMethod("RequestJoinP2P", new[] { typeof(HostID), typeof(RmiContext), typeof(HostID), typeof(HeroInfoDto), typeof(string) })
                .Invoke(proxy, new object[] { HostID.HostID_Server, RmiContext.SecureReliableSend, (HostID)900, hero, "week-7" });
            Pump(client, () => _got_hero != null);
            client.Disconnect();
            listener.Stop();

            Assert.Equal((HostID)900, _got_group);
            Assert.Equal("week-7", _got_weekly);
            Assert.Equal(JsonConvert.SerializeObject(hero), JsonConvert.SerializeObject(_got_hero));
        }

        [Fact]
        public void MessageOfAnRmiIdNoAttachedStubKnowsIsReportedUnhandled()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            RmiProxy proxy = (RmiProxy)Make("ArenaC2S.Proxy");
            NetClient client = Connect(listener, proxy, (RmiStub)Make("ArenaS2C.Stub"));
            ErrorInfo warning = null;
            client.WarningHandler = info => warning = info;

            proxy.GetType().GetMethod("RequestLeaveArena", new[] { typeof(HostID), typeof(RmiContext), typeof(HostID), typeof(long) })
                .Invoke(proxy, new object[] { HostID.HostID_Server, RmiContext.SecureReliableSend, (HostID)900, 42L });
            Pump(client, () => warning != null);
            client.Disconnect();
            listener.Stop();

            Assert.Equal(ErrorType.RMIFailed, warning.errorType);
            Assert.Contains("RMI 5003 ", warning.comment);
        }
    }
}
