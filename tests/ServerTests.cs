// The game-server chain: GameServerForHttp posting to the stand-in game server (stubs/GameServer) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TorsaLio;
using TorsaLio.CalraroPlugin;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Starts stubs/GameServer on a free port of 127.0.0.1 and stops it at the end.
    public sealed class StandInGameServer : IDisposable
    {
        /// <summary>
        /// As an xUnit class fixture, this object is created once for all the tests of ServerTests
        /// and disposed after the last one, so they share one server and its log.
        /// </summary>
        readonly StandInServer _server = new StandInServer("GameServer", "--port {0}", "listening");
        /// <summary>
        /// Tests append paths to this URL, such as "/dev" for the client's address and "/log" for
        /// the command log.
        /// </summary>
        public string Url => "http://127.0.0.1:" + _server.Port;

        // The commands the server received, in order
        public string[] Log() => new HttpClient().GetStringAsync(Url + "/log").Result.Split('\n');

        /// <summary>
        /// StandInServer is disposed exactly once, when xUnit tears the fixture down.
        /// </summary>
        public void Dispose() => _server.Dispose();
    }

    // Through GameServerForHttp: login/create/list/choose a hero, echo-answered requests, server errors and maintenance, the
    // keep-alive and tracer posts, an unpaid cash order; the option popup's server tab.
    [Collection("PlayerLoop")]
    public class ServerTests : IClassFixture<StandInGameServer>, IDisposable
    {
        /// <summary>
        /// The Recorder sits on the same GameObject as the client and is attached as its stub, so
        /// it records every ResponseMessage that the client delivers to its stubs.
        /// </summary>
        class Recorder : MonoBehaviour, Stub
        {
            /// <summary>
            /// The list only grows, and Answer detects a new answer by comparing its count before
            /// and after a send.
            /// </summary>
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
            // Tests that need another endpoint replace SelectServer themselves, as the maintenance
            // and retry tests do.
            hub.SelectServer = new ServerList { id = "-1", addr = server.Url + "/dev" };

            var go = new GameObject("GameServer");
            _client = go.AddComponent<GameServerForHttp>();
            // Making the client the Hub's _game_proxy means screen code that sends through the
            // Hub, such as LoginScene, reaches this client.
            GameSetup.Set(hub, "_game_proxy", _client);
            _stub = go.AddComponent<Recorder>();
            _client.AttachStub(_stub);
            PlayerLoop.RunFrame(); // Start registers the EchoServer's handlers
        }

        /// <summary>
        /// xUnit builds a new ServerTests for each test and disposes it afterwards, so the player
        /// loop is reset after every test; the shared "PlayerLoop" collection keeps these classes
        /// from running in parallel.
        /// </summary>
        public void Dispose() => PlayerLoop.Reset();

        /// <summary>
        /// Answer takes the count before sending and then runs frames for up to 20 s until the
        /// count grows. For example, a count of 3 that rises to 4 returns received[3]; an answer
        /// that arrives during send() itself skips the loop.
        /// </summary>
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
            // If nothing arrives before the deadline, the test fails with "no answer".
            Assert.True(_stub.received.Count > count, "no answer");
            return _stub.received[_stub.received.Count - 1];
        }

        [Fact]
        public void LoginCreateListChooseHero()
        {
            ResponseMessage login = Answer(() => _client.EditorLogin("steam_a"));
            Assert.Equal(Error.kSuccess, login.error_code);
            // A successful login stores the answer's session key on Hub.user.
            Assert.Equal(login.cmd_result.session_key, Hub.user._session_key);

            ResponseMessage created = Answer(() => _client.CreateHero(1000, "Ria", true));
            Assert.Equal(Error.kSuccess, created.error_code);
            // This id, taken from the create answer, is the one looked for in the hero list and
            // then chosen.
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
        public void RequestTheEchoServerAnswersNeverReachesTheServer()
        {
            Answer(() => _client.EditorLogin("steam_d"));
            Assert.Equal(7, Answer(() => _client.RequestRaidGroup(7)).cmd_result.raid_group.raid_data_id);
            // The server's log has no RequestRaidGroup, so the raid-group answer above came from
            // the client side.
            Assert.DoesNotContain("RequestRaidGroup", _server.Log());
            // a cash order is the server's: the stand-in answers it unpaid
            ResponseMessage unpaid = Answer(() => _client.ReserveCashProduct(7, 1, 1f, 1f, 100, 1, 0, 0, 0, 1f));
            Assert.Equal(RmiID.kReserveCashProduct, unpaid.rmi_id);
            // Both sides are cast to int so that the two enum types compare by value.
            Assert.Equal((int)TorsaLio.ErrorCode.ERROR_NOT_CHARGED_STATE, (int)unpaid.error_code);
            Assert.Contains("ReserveCashProduct", _server.Log());
        }

        [Fact]
        public void ServerErrorReachesTheStubAsErrorCode()
        {
            ResponseMessage refused = Answer(() => _client.GetAccountInfo()); // no login: no session
            Assert.Equal(RmiID.kGetAccountInfo, refused.rmi_id);
            Assert.Equal((int)TorsaLio.ErrorCode.FATAL_INVALID_SESSION, (int)refused.error_code);
        }

        // Any answer with the maintenance error makes the client ask CheckMaintenance; the screens get that answer, whose
        // remaining time LoginScene shows in minutes.
        [Fact]
        public void MaintenanceErrorOpensTheMaintenanceCheck()
        {
            // This second server is started with the maintenance option; the using block disposes
            // it before the test ends.
            using (var closed = new StandInServer("GameServer", "--port {0} --maintenance 300", "listening"))
            {
                Hub.instance.SelectServer = new ServerList { id = "-1", addr = "http://127.0.0.1:" + closed.Port };
                ResponseMessage check = Answer(() => _client.EditorLogin("steam_m"));
                Assert.Equal(RmiID.kCheckMaintenance, check.rmi_id);
                Assert.True(check.cmd_result.server_maintenance.is_under_maintenance);
                // The 300 passed to the server comes back as a remaining time that the formatter
                // shows as "5 minutes".
                Assert.Equal("5 minutes", Utill.ConvertServerMaintenanceTimeString(check.cmd_result.server_maintenance.expected_remaining_maintenance_time));
            }
        }

        // LoginScene's login answer starts the keep-alive at the interval of the server's client_config (60 s).
        [Fact]
        public void LoginStartsTheKeepAlive()
        {
            new GameObject("Calraro").AddComponent<CalraroPluginManager>();
            GameSetup.Set(Hub.instance, "_client_keep_alive", new GameObject("KeepAlive").AddComponent<ClientKeepAlive>());
            PlayerLoop.RunFrame(); // the keep-alive has started, as the Hub's components have before a login (a fast answer runs no frame)
            var scene = new GameObject("login");
            // Components added to an inactive GameObject get no Awake or Start until it is
            // activated, so LoginScene does nothing on its own here.
            scene.SetActive(false);
            GameSetup.Set(Hub.instance, "_net_socket_client", scene.AddComponent<TorsaLio.Network.NetSocketClient>());
            LoginScene login_scene = scene.AddComponent<LoginScene>();

            // The login answer is only captured here; the scene handles it on the next line.
            ResponseMessage login = Answer(() => _client.CSLogin("steam_k"));
            float logged_in = 0f;
            // Time.time is taken just before the scene processes the login, and the scene's
            // follow-up GetAccountInfo is the answer awaited.
            Assert.Equal(RmiID.kGetAccountInfo, Answer(() => { logged_in = Time.time; login_scene.ProcessReceivedMessage(login); }).rmi_id);
            // The argument is the gap from the current Time.time to 59 s after the login, so the
            // server's log is checked just before the interval ends.
            PlayerLoop.RunFrame(logged_in + 59f - Time.time);
            Assert.DoesNotContain("KeepAlive", _server.Log());
            PlayerLoop.RunFrame(2f);
            // This polls the server's log for up to about 10 s (2000 × 5 ms) before asserting.
            for (int i = 0; i < 2000 && Array.IndexOf(_server.Log(), "KeepAlive") < 0; ++i)
                Thread.Sleep(5);
            Assert.Contains("KeepAlive", _server.Log());
        }

        [Fact]
        public void AnErrorReachesTheServersClientTrace()
        {
            // The tracer's posts go to the server's URL, so its log records them.
            NetSocketSetting.Log_url = _server.Url;
            ClientTracer tracer = new GameObject("Tracer").AddComponent<ClientTracer>();
            tracer.StartClientTracer();
            try
            {
                UnityEngine.Debug.LogError("broken save");
                for (int i = 0; i < 2000 && Array.IndexOf(_server.Log(), "ClientTrace Error") < 0; ++i)
                {
                    PlayerLoop.RunFrame();
                    Thread.Sleep(5);
                }
                Assert.Contains("ClientTrace Error", _server.Log());
            }
            finally
            {
                // A delegate built for the same target and method compares equal, so this removes
                // the tracer's OnLogCallback from the static event, and later tests' log messages
                // no longer reach a destroyed tracer.
                Application.logMessageReceived -= (Application.LogCallback)Delegate.CreateDelegate(typeof(Application.LogCallback), tracer, "OnLogCallback");
            }
        }

        // A slow answer's retry sends the awaited command again, not one that a screen called meanwhile (Send refused it).
        [Fact]
        public void ARetrySendsTheAwaitedCommandAgain()
        {
            string url = "http://127.0.0.1:" + GameSetup.FreePort();
            // The listener accepts each post but never answers it, so the client's request stays
            // awaited and its retry fires.
            var silent = new HttpListener(); // takes the posts and answers none
            silent.Prefixes.Add(url + "/");
            silent.Start();
            try
            {
                Hub.instance.SelectServer = new ServerList { id = "-1", addr = url };
                _client.SetHttpRetryOption(1, 1);
                _client.GetAccountInfo();
                _client.CheckMaintenance();
                // Two posts are expected, the first send and its retry, and both must carry
                // GetAccountInfo's "RequestUserInfo" and not CheckMaintenance's command.
                for (int i = 0; i < 2; ++i)
                {
                    Task<HttpListenerContext> post = silent.GetContextAsync();
                    // post.Wait(5) blocks 5 ms per frame, so this runs up to 1000 frames until the
                    // next post is taken.
                    for (int frame = 0; frame < 1000 && !post.Wait(5); ++frame)
                        PlayerLoop.RunFrame();
                    Assert.True(post.IsCompleted, "no post");
                    Assert.Contains("\"RequestUserInfo\"", new StreamReader(post.Result.Request.InputStream).ReadToEnd());
                }
            }
            finally
            {
                // Closing the listener in finally frees the port even when an assertion fails.
                silent.Close();
            }
        }

        // A Steam login gets no platform server list: the server tab lists the servers of the server_list table.
        [Fact]
        public void ServerTabListsTheTablesServersAfterASteamLogin()
        {
            var go = new GameObject("pop_option");
            // The popup's GameObject stays inactive so that Awake doesn't run before the fields
            // below are wired.
            go.SetActive(false);
            OptionPopup popup = go.AddComponent<OptionPopup>();
            var item = new GameObject("server_item");
            ChangeServerListItem prefab = item.AddComponent<ChangeServerListItem>();
            GameSetup.Set(prefab, "_status", new GameObject().AddComponent<Text>());
            GameSetup.Set(prefab, "_server_name", new GameObject().AddComponent<Text>());
            GameSetup.Set(prefab, "_deco_icon", new GameObject().AddComponent<Image>());
            Transform content = new GameObject("content").transform;
            GameSetup.Set(popup, "_server_list_item_prefab", item);
            GameSetup.Set(popup, "_server_list_content", content);
            GameSetup.Set(popup, "_tab_active", new GameObject[0]);
            GameSetup.Set(popup, "_board", new[] { new GameObject(), new GameObject(), new GameObject(), new GameObject(), new GameObject() });
            GameSetup.Set(popup, "_unregister_root", new GameObject());

            // Tab 5 is the server tab; it should add one ChangeServerListItem per server_list row,
            // in table order, under content.
            popup.OnClickTab(5);
            Assert.Equal(2, content.childCount);
            Assert.Equal("1", content.GetChild(0).GetComponent<ChangeServerListItem>().ServerList.id);
            Assert.Equal("2", content.GetChild(1).GetComponent<ChangeServerListItem>().ServerList.id);
        }
    }
}
