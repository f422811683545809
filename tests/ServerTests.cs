// The game-server chain (issue 6): GameServerForHttp posting to the stand-in game server (stubs/GameServer) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using TorsaLio;
using TorsaLio.CalraroPlugin;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Starts stubs/GameServer on a free port of 127.0.0.1 and stops it at the end.
    public sealed class StandInGameServer : IDisposable
    {
        readonly StandInServer _server = new StandInServer("GameServer", "--port {0}", "listening");
        public string Url => "http://127.0.0.1:" + _server.Port;

        // The commands the server received, in order
        public string[] Log() => new HttpClient().GetStringAsync(Url + "/log").Result.Split('\n');

        public void Dispose() => _server.Dispose();
    }

    // Issue 6 through GameServerForHttp: login/create/list/choose a hero, a taken nickname, echo-answered requests, server errors.
    [Collection("PlayerLoop")]
    public class ServerTests : IClassFixture<StandInGameServer>, IDisposable
    {
        class Recorder : MonoBehaviour, Stub
        {
            public readonly List<ResponseMessage> received = new List<ResponseMessage>();
            public bool ProcessReceivedMessage(ResponseMessage msg) { received.Add(msg); return true; }
        }

        readonly StandInGameServer _server;
        readonly GameServerForHttp _client;
        readonly Recorder _stub;

        // The Hub as Hub.Init leaves it with the scene's User and net loading objects, the selected server at the stand-in.
        public ServerTests(StandInGameServer server)
        {
            _server = server;
            Hub hub = GameSetup.StartHub();
            GameSetup.Set(hub, "_net_loading", new GameObject("NetLoading"));
            hub.SelectServer = new ServerList { id = "-1", addr = server.Url + "/dev" };

            var go = new GameObject("GameServer");
            _client = go.AddComponent<GameServerForHttp>();
            GameSetup.Set(hub, "_game_proxy", _client);
            _stub = go.AddComponent<Recorder>();
            _client.AttachStub(_stub);
            PlayerLoop.RunFrame(); // Start registers the EchoServer's handlers
        }

        public void Dispose() => PlayerLoop.Reset();

        ResponseMessage Answer(Action send)
        {
            int count = _stub.received.Count;
            send();
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (_stub.received.Count == count && DateTime.UtcNow < end)
            {
                PlayerLoop.RunFrame();
                Thread.Sleep(5);
            }
            Assert.True(_stub.received.Count > count, "no answer");
            return _stub.received[_stub.received.Count - 1];
        }

        [Fact]
        public void LoginCreateListChooseHero()
        {
            ResponseMessage login = Answer(() => _client.EditorLogin("steam_a"));
            Assert.Equal(Error.kSuccess, login.error_code);
            Assert.Equal(login.cmd_result.session_key, Hub.user._session_key);

            ResponseMessage created = Answer(() => _client.CreateHero(1000, "Ria", true));
            Assert.Equal(Error.kSuccess, created.error_code);
            long hero_id = created.cmd_result.hero.hero_id;
            Assert.Equal("Ria", created.cmd_result.hero.nickname);

            ResponseMessage info = Answer(() => _client.GetAccountInfo());
            Assert.Equal(RmiID.kGetAccountInfo, info.rmi_id);
            Assert.Contains(info.cmd_result.hero_list, h => h.hero_id == hero_id && h.data_id == 1000 && h.nickname == "Ria");

            ResponseMessage chosen = Answer(() => _client.ChooseHero(hero_id, 1000));
            Assert.Equal(Error.kSuccess, chosen.error_code);
            Assert.Equal(hero_id, chosen.cmd_result.hero.hero_id);
            Assert.NotNull(chosen.cmd_result.item_inventory.equipment_item_inventory.item_list);
        }

        [Fact]
        public void TakenNicknameIsRefusedWithTheDuplicateNicknameError()
        {
            Answer(() => _client.EditorLogin("steam_b"));
            Assert.Equal(Error.kSuccess, Answer(() => _client.CreateHero(2000, "Taken", true)).error_code);

            Answer(() => _client.EditorLogin("steam_c"));
            ResponseMessage refused = Answer(() => _client.CreateHero(2000, "taken", true));
            // LoginScene shows NoticePopup.OpenError((int)msg.error_code, msg.error_msg)
            Assert.Equal((int)TorsaLio.ErrorCode.WARNING_DUPLICATE_NICKNAME, (int)refused.error_code);
            Assert.Equal("WARNING_DUPLICATE_NICKNAME", refused.error_msg);
        }

        [Fact]
        public void RequestTheEchoServerAnswersNeverReachesTheServer()
        {
            Answer(() => _client.EditorLogin("steam_d"));
            ResponseMessage unpaid = Answer(() => _client.ReserveCashProduct(7, 1, 1f, 1f, 100, 1, 0, 0, 0, 1f));
            Assert.Equal(RmiID.kReserveCashProduct, unpaid.rmi_id);
            Assert.Equal((int)TorsaLio.ErrorCode.ERROR_NOT_CHARGED_STATE, (int)unpaid.error_code);
            Assert.Equal(7, unpaid.cmd_result.echo_product_id);
            Assert.DoesNotContain("ReserveCashProduct", _server.Log());
            Assert.Contains("EditorLogin", _server.Log());
        }

        [Fact]
        public void ServerErrorReachesTheStubAsErrorCode()
        {
            ResponseMessage refused = Answer(() => _client.GetAccountInfo()); // no login: no session
            Assert.Equal(RmiID.kGetAccountInfo, refused.rmi_id);
            Assert.Equal((int)TorsaLio.ErrorCode.FATAL_INVALID_SESSION, (int)refused.error_code);
        }
    }
}
