/*
 * Sends a hero record through the game's ArenaC2S proxy over a live NetClient connection and
 * checks that the ArenaC2S stub hands it, unchanged, to OnRequestJoinP2P on this test. The test
 * first connects and pumps frames until the join completes. It then has the RoomC2S proxy create a
 * room and pumps until a P2P member-join event yields the group's HostID. Finally it sends
 * RequestJoinP2P to that group and pumps until the handler fills the _got_ fields. Equality is
 * judged by comparing the JSON of the sent and received heroes.
 */
using System;
using System.Reflection;
using System.Threading;
using BMCommon;
using Nettention.Proud;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    // The game's generated proxies and stubs (internal, so reached by reflection) talking over NetClient through the
    // stand-in room server, which relays an RMI sent to a room's P2P group to its members (the sender too).
    public class ProtocolTests
    {
        /// <summary>
        /// Make looks up the proxy and stub types by name in this assembly, the one that holds
        /// HeroInfoDto.
        /// </summary>
        static readonly Assembly Game = typeof(HeroInfoDto).Assembly;
        /// <summary>
        /// The _got_ fields are written only by OnRequestJoinP2P, and _got_hero stays null until
        /// the call arrives, which is what the final Pump waits on.
        /// </summary>
        HostID _got_group;
        HeroInfoDto _got_hero;
        string _got_weekly;

        /// <summary>
        /// The parameter list must match the type of the stub's RequestJoinP2P delegate field, or
        /// Delegate.CreateDelegate in the test throws.
        /// </summary>
        public bool OnRequestJoinP2P(HostID remote, RmiContext rmiContext, HostID p2p_group_id, HeroInfoDto hero_info_dto, string weekly_id)
        {
            _got_group = p2p_group_id;
            _got_hero = hero_info_dto;
            _got_weekly = weekly_id;
            return true;
        }

        /// <summary>
        /// Passing true to Activator.CreateInstance also accepts a non-public constructor, and an
        /// unknown type name gives a null type, which makes CreateInstance throw.
        /// </summary>
        static object Make(string type) => Activator.CreateInstance(Game.GetType(type), true);

        static void Pump(NetClient client, Func<bool> done)
        {
            // This runs at most 500 rounds of 10 ms, so about 5 s, and stops early as soon as
            // done() holds.
            for (int i = 0; i < 500 && !done(); i++)
            {
                // NetClient raises its handlers and stub calls from FrameMove, so nothing arrives
                // unless this is called.
                client.FrameMove();
                Thread.Sleep(10);
            }
            // On timeout done() is still false, so the test fails here and not later on a null
            // value.
            Assert.True(done());
        }

        [Fact]
        public void ProxyCallArrivesAtTheStubDelegateWithEqualValues()
        {
            using var server = new StandInServer("RoomServer", "{0}", "RoomServer listening");
            RmiProxy room = (RmiProxy)Make("RoomC2S.Proxy");
            RmiProxy proxy = (RmiProxy)Make("ArenaC2S.Proxy");
            RmiStub stub = (RmiStub)Make("ArenaC2S.Stub");
            FieldInfo handler = stub.GetType().GetField("RequestJoinP2P");
            handler.SetValue(stub, Delegate.CreateDelegate(handler.FieldType, this, nameof(OnRequestJoinP2P)));
            NetClient client = new NetClient();
            bool joined = false;
            HostID group = HostID.HostID_None;
            client.JoinServerCompleteHandler = (info, reply) => joined = info.errorType == ErrorType.Ok;
            client.P2PMemberJoinHandler = (member, p2p_group, count, field) => group = p2p_group;
            client.AttachProxy(room);
            client.AttachProxy(proxy);
            client.AttachStub(stub);
            client.Connect(new NetConnectionParam { serverIP = "127.0.0.1", serverPort = (ushort)server.Port });
            Pump(client, () => joined);
            // The exact parameter types select the RequestCreateRoom_Steam overload to invoke.
            room.GetType().GetMethod("RequestCreateRoom_Steam", new[] { typeof(HostID), typeof(RmiContext), typeof(HeroInfoDto), typeof(int) })
                .Invoke(room, new object[] { HostID.HostID_Server, RmiContext.SecureReliableSend, new HeroInfoDto { _hero_id = 1 }, 101 });
            Pump(client, () => group != HostID.HostID_None);

            HeroInfoDto hero = new HeroInfoDto { _hero_id = 42, _nickname = "Rïo", _hp = 12.5f, _unique_id = ulong.MaxValue, _host_id = (HostID)7 };
            hero._equip_item_list.Add(new ItemInfoDto { _data_id = 1001, _level = 3, _random_option_id_list = { 5, -6 }, _is_transcendence = true });
            hero._equip_skill_list.Add(new SkillInfoDto { _data_id = 20, _rune_data_id_list = { 7 } });
            hero._servant._enchant_item_grade_list.Add(2);
            // The message is addressed to group, and the relay also delivers it back to the
            // sender, so this client's own stub receives it; the HostID 900 is only data carried
            // in the message.
            proxy.GetType().GetMethod("RequestJoinP2P", new[] { typeof(HostID), typeof(RmiContext), typeof(HostID), typeof(HeroInfoDto), typeof(string) })
                .Invoke(proxy, new object[] { group, RmiContext.SecureReliableSend, (HostID)900, hero, "week-7" });
            Pump(client, () => _got_hero != null);
            client.Disconnect();

            Assert.Equal((HostID)900, _got_group);
            Assert.Equal("week-7", _got_weekly);
            // Comparing the serialized JSON checks every serialized member, including the nested
            // item, skill and servant lists, without needing Equals on the DTOs.
            Assert.Equal(JsonConvert.SerializeObject(hero), JsonConvert.SerializeObject(_got_hero));
        }
    }
}
