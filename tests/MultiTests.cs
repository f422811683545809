using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using BMCommon;
using TorsaLio;
using TorsaLio.CalraroPlugin;
using TorsaLio.Network;
using TorsaLio.UserData;
using UnityEngine;
using Xunit;
using Hero = TorsaLio.UserData.Hero;

namespace Tests
{
    // Multiplayer raid rooms (issue 9): games with their own Hub and NetSocketClient join, start and talk through the stand-in room server.
    [Collection("PlayerLoop")]
    public class MultiTests : IDisposable
    {
        class Game
        {
            public Hub hub;
            public NetSocketClient net;
            public List<string> events = new List<string>();
        }

        static readonly FieldInfo HubInstance = typeof(Hub).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly MethodInfo NetUpdate = typeof(NetSocketClient).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
        readonly StandInServer _server = new StandInServer("RoomServer", "{0} 2", "RoomServer listening");
        readonly List<Game> _games = new List<Game>();

        public MultiTests()
        {
            GameSetup.StartHub();
            GameSetup.Set(typeof(CalraroPluginManager), "_instance", new GameObject("calraro").AddComponent<CalraroPluginManager>());
        }

        public void Dispose() => _server.Dispose();

        // What Hub.Awake sets up for the network: the user with the selected hero, the world, scenes, hud and the client.
        Game NewGame(long hero_id)
        {
            GameObject go = new GameObject("Hub");
            go.SetActive(false);
            Game game = new Game { hub = go.AddComponent<Hub>() };
            GameSetup.Set(game.hub, "_data_mgr", DataManager.instance);
            User user = new GameObject("user").AddComponent<User>();
            user._selected_hero = new Hero { _hero_id = hero_id, _unique_id = (ulong)hero_id, _nickname = "hero" + hero_id };
            GameSetup.Set(game.hub, "_user", user);
            GameSetup.Set(game.hub, "_game_world", new GameObject("world").AddComponent<GameWorld>());
            GameSetup.Set(game.hub, "_scene_mgr", new SceneManager());
            GameSetup.Set(game.hub, "_in_game_hud", new GameObject("hud").AddComponent<InGameHud>());
            GameSetup.Set(game.hub, "_net_loading", new GameObject("net_loading"));
            game.net = new GameObject("net").AddComponent<NetSocketClient>();
            GameSetup.Set(game.hub, "_net_socket_client", game.net);
            _games.Add(game);
            return game;
        }

        static void Use(Game game)
        {
            HubInstance.SetValue(null, game.hub);
        }

        // Frames of every game until done, at most 5 s.
        void Pump(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                foreach (Game game in _games)
                {
                    Use(game);
                    try { NetUpdate.Invoke(game.net, null); }
                    catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e.InnerException); } // as the player loop does: the room scene's prefab is missing
                }
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        // Entry -> lobby of the raid server; then the room the lobby points at, joined as the room scene does once loaded.
        void EnterRoom(Game game, RaidEnterType enter_type, long room_number)
        {
            Use(game);
            game.net.EntrySetting("127.0.0.1", (ushort)_server.Port);
            game.net.SetMode(NetMode.kRaid);
            Pump(() => game.net.lobby_client != null && game.net.net_state == NetState.kConnected);
            Use(game);
            game.net.CreateRaidRoom(enter_type, enter_type == RaidEnterType.kCreateEnter ? RaidLobbyMenu.CreateRoom : RaidLobbyMenu.None, room_number, 101);
            if (enter_type == RaidEnterType.kReserveEnter)
                game.net.lobby_client.RequestRaidInfoAboutRoomNumber_Steam(room_number);
            else
                game.net.lobby_client.RequestRaidInfo_Steam();
            Pump(() => game.net.raid_client != null && game.net.net_state == NetState.kConnected);
            Use(game);
            Hub.scene_mgr._last_scene = SceneIndex.kRaidRoom;
            game.net.RaidReadyAction(() => game.events.Add("start"), id => game.events.Add("accept " + id), id => game.events.Add("decline " + id));
            game.net.ReadyForNetGame();
        }

        (Game, Game) TwoInOneRoom()
        {
            Game a = NewGame(11), b = NewGame(22);
            EnterRoom(a, RaidEnterType.kCreateEnter, -1);
            Pump(() => a.net.GetRoomInfoDto()._room_number > 0);
            EnterRoom(b, RaidEnterType.kReserveEnter, a.net.GetRoomInfoDto()._room_number);
            Pump(() => a.net.hero_info_dto_list.Count == 2 && b.net.hero_info_dto_list.Count == 2);
            return (a, b);
        }

        [Fact]
        public void TwoClientsJoinOneRaidRoomAndBothGetTheMemberJoinedNotice()
        {
            (Game a, Game b) = TwoInOneRoom();

            Assert.True(a.net.is_super_peer);
            Assert.False(b.net.is_super_peer);
            Assert.Equal(new long[] { 11, 22 }, new SortedSet<long>(b.net.hero_info_dto_list.Keys));
            Assert.Equal(a.net.GetRoomInfoDto()._p2p_group_id, b.net.p2p_group_id);
        }

        [Fact]
        public void TheChiefReadiesAndStartsAndTheOtherMemberGetsTheStart()
        {
            (Game a, Game b) = TwoInOneRoom();

            Use(a);
            a.net.raid_client.RequestStartRaid();
            // The chief's start is its own accept; the other member is asked (its accept popup is an engine prefab, not loaded).
            Pump(() => b.events.Contains("start") && b.events.Contains("accept 11") && a.events.Contains("accept 11"));
            Assert.DoesNotContain("accept 22", a.events);
        }

        [Fact]
        public void AJoinToAFullRoomIsRefusedAndLeavesTheServer()
        {
            (Game a, Game b) = TwoInOneRoom();
            Game c = NewGame(33);

            EnterRoom(c, RaidEnterType.kReserveEnter, a.net.GetRoomInfoDto()._room_number);
            Pump(() => c.net.net_state == NetState.kDisConnected);

            Assert.Equal(2, a.net.hero_info_dto_list.Count);
        }

        [Fact]
        public void AnUnknownRoomNumberIsRefusedByTheLobby()
        {
            Game d = NewGame(44);
            Use(d);
            d.net.EntrySetting("127.0.0.1", (ushort)_server.Port);
            d.net.SetMode(NetMode.kRaid);
            Pump(() => d.net.lobby_client != null && d.net.net_state == NetState.kConnected);
            Use(d);
            d.net.CreateRaidRoom(RaidEnterType.kReserveEnter, RaidLobbyMenu.None, 999999);
            d.net.lobby_client.RequestRaidInfoAboutRoomNumber_Steam(999999);
            // The lobby's first ping leaves after the request, so its answer is handled once the ping is back; then a few frames
            // in which an accepted answer would move on to the raid server.
            int frames = 0;
            Pump(() => d.net.proudnet_client.GetRecentUnreliablePingMs(Nettention.Proud.HostID.HostID_Server) >= 0 && ++frames > 3);

            Assert.Null(d.net.raid_client);
            Assert.NotNull(d.net.lobby_client);
        }

        [Fact]
        public void AFieldMessageFromOneMemberReachesTheOther()
        {
            (Game a, Game b) = TwoInOneRoom();
            BaseEntity a_on_b = new GameObject("a_on_b").AddComponent<BaseEntity>();
            GameSetup.Set(a_on_b, "_skeleton_obj", new GameObject("body")); // what the hero prefab gives it
            b.net.remote_entitys[11] = a_on_b;
            BaseEntity a_hero = new GameObject("a_hero").AddComponent<BaseEntity>();
            a_hero.position = new Vector2(3f, 4f);
            Use(a);
            GameSetup.Set(Hub.game_world, "_hero_entity", a_hero);

            // A's field client sends its hero's move to the room's P2P group each kPredictionTime; the server relays it.
            Pump(() => a_on_b.remote_target_position == new Vector2(3f, 4f));
        }
    }
}
