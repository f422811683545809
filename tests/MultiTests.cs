using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using BMCommon;
using TorsaLio;
using TorsaLio.BehaviorTree;
using TorsaLio.CalraroPlugin;
using TorsaLio.GameServer;
using TorsaLio.Network;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Multiplayer through the game's own entries: games with their own Hub (user, world, room client, game-server client)
    // log in to the stand-in game server, whose entry answers point at the stand-in room server (rooms of 2, arena
    // matching given up after 1 s). Each game runs its own frames in turn (the other games' behaviours are paused).
    // The engine scenes' prefabs are not loaded: where the game changes scene, the test opens what that scene's Start runs.
    [Collection("PlayerLoop")]
    public class MultiTests : IDisposable
    {
        class Game
        {
            public GameObject root;
            public Hub hub;
            public User user;
            public GameWorld world;
            public NetSocketClient net;
            public Answers answers;
            public List<MonoBehaviour> paused = new List<MonoBehaviour>();
            public List<string> events = new List<string>();
        }

        // The game-server answers a game received
        class Answers : MonoBehaviour, TorsaLio.GameServer.Stub
        {
            public ResponseMessage last;
            public bool ProcessReceivedMessage(ResponseMessage msg) { last = msg; return false; }
        }

        static readonly FieldInfo HubInstance = typeof(Hub).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
        readonly StandInServer _room = new StandInServer("RoomServer", "{0} 2 1", "RoomServer listening");
        readonly StandInServer _http;
        readonly List<Game> _games = new List<Game>();

        public MultiTests()
        {
            _http = new StandInServer("GameServer", "--port {0} --room 127.0.0.1:" + _room.Port, "listening");
            GameSetup.StartHub();
            GameSetup.Set(typeof(CalraroPluginManager), "_instance", new GameObject("calraro").AddComponent<CalraroPluginManager>());
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            _room.Dispose();
            _http.Dispose();
        }

        // What Hub.Awake sets up for a game, under one root: the user, world, scenes, the room and game-server clients
        // (Hub.in_game_hud stays null: its prefab is an engine scene).
        Game NewGame()
        {
            Game game = new Game { root = new GameObject("game" + _games.Count) };
            GameObject go = new GameObject("Hub");
            go.SetActive(false);
            game.hub = go.AddComponent<Hub>();
            game.hub.SelectServer = new ServerList { id = "-1", addr = "http://127.0.0.1:" + _http.Port + "/dev" };
            GameSetup.Set(game.hub, "_data_mgr", DataManager.instance);
            GameSetup.Set(game.hub, "_user", game.user = Add<User>(game));
            GameSetup.Set(game.hub, "_game_world", game.world = Add<GameWorld>(game));
            GameSetup.Set(game.hub, "_scene_mgr", new TorsaLio.SceneManager());
            GameSetup.Set(game.hub, "_net_loading", new GameObject("net_loading"));
            game.net = Add<NetSocketClient>(game);
            GameSetup.Set(game.hub, "_net_socket_client", game.net);
            GameServerForHttp http = Add<GameServerForHttp>(game);
            GameSetup.Set(game.hub, "_game_proxy", http);
            game.answers = Add<Answers>(game);
            http.AttachStub(game.answers);
            _games.Add(game);
            return game;
        }

        static T Add<T>(Game game) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.SetParent(game.root.transform, false);
            return go.AddComponent<T>();
        }

        static void Use(Game game)
        {
            HubInstance.SetValue(null, game.hub);
        }

        // One frame of each game in turn, then until done, at most 60 s.
        void Pump(Func<bool> done)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(60);
            while (!done() && DateTime.UtcNow < end)
            {
                foreach (Game game in _games)
                {
                    foreach (Game other in _games)
                        Pause(other, other != game);
                    Use(game);
                    PlayerLoop.RunFrame(0.05f);
                }
                Thread.Sleep(2);
            }
            Assert.True(done());
        }

        static void Pause(Game game, bool pause)
        {
            if (!pause)
            {
                game.paused.ForEach(b => b.enabled = true);
                game.paused.Clear();
                return;
            }
            foreach (MonoBehaviour b in game.root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (b.enabled)
                {
                    b.enabled = false;
                    game.paused.Add(b);
                }
            }
        }

        // A call of the game that reaches an engine prefab that is not loaded: logged, as the player loop does.
        static void Run(Game game, Action call)
        {
            Use(game);
            try { call(); }
            catch (NullReferenceException e) { UnityEngine.Debug.LogException(e); }
        }

        ResponseMessage Answer(Game game, Action send)
        {
            game.answers.last = null;
            Use(game);
            send();
            Pump(() => game.answers.last != null);
            Use(game);
            return game.answers.last;
        }

        // The login and hero screens: an account with one hero of data_id, chosen.
        void LogIn(Game game, string name, int data_id)
        {
            Answer(game, () => Hub.game_proxy.EditorLogin(name));
            long hero_id = Answer(game, () => Hub.game_proxy.CreateHero(data_id, name, true)).cmd_result.hero.hero_id;
            ResultMessage r = Answer(game, () => Hub.game_proxy.ChooseHero(hero_id, data_id)).cmd_result;
            Hub.user.ChooseHero(r.hero, r.item_inventory, r.skill_inventory, r.story_stage_inventory, r.abyss_break_inventory, r.guild_emblem, r.server_time, r.global_switch);
        }

        static T OpenScene<T>(Game game) where T : Component
        {
            Use(game);
            return Add<T>(game);
        }

        static bool InLobby(Game game) => game.net.lobby_client != null && game.net.net_state == NetState.kConnected;

        // The room client reached the raid/arcade server: what the room scene's Start runs once it is loaded.
        void EnterRoomScene(Game game, SceneIndex room_scene)
        {
            Pump(() => game.net.GetRaidClient() != null && game.net.net_state == NetState.kConnected);
            Use(game);
            Hub.scene_mgr._last_scene = room_scene;
            game.net.RaidReadyAction(() => game.events.Add("start"), id => game.events.Add("accept " + id), id => game.events.Add("decline " + id));
            game.net.ReadyForNetGame();
        }

        // Two members of one raid/arcade room: the chief starts, the other accepts, both load the field, a move of the
        // chief's hero reaches the other, the chief clears the field and both get the end of the game.
        void PlayTogether(Game a, Game b, GameMode mode)
        {
            Use(a);
            a.net.GetRaidClient().RequestStartRaid();
            Pump(() => b.events.Contains("start"));
            Use(b);
            typeof(RaidClient).GetMethod("RequestAccept", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b.net.GetRaidClient(), null); // the start popup's OK
            Pump(() => a.world.game_mode == mode && b.world.game_mode == mode);
            foreach (Game game in new[] { a, b })
            {
                Use(game);
                Hub.scene_mgr._last_scene = SceneIndex.kInGame;
                OpenScene<IngameScene>(game);
            }
            Pump(() => a.net.is_raid_battle && b.net.is_raid_battle);

            Use(b);
            long a_id = a.user._selected_hero._hero_id;
            BaseEntity a_on_b = Hub.game_world.CreateEntity(EntityCategory.kPlayerFriendly, a.user._selected_hero._data_id, 1, Vector2.zero, true, BehaviorNodeType.kIdle);
            a_on_b.behavior_tree.SetRemoteControlNode();
            b.net.remote_entitys[a_id] = a_on_b; // the party member's entity, as the field makes it from its prefab
            Use(a);
            Hub.game_world.hero_entity.position = new Vector2(3f, 4f);
            Pump(() => a_on_b.remote_target_position == new Vector2(3f, 4f));

            Use(a);
            Hub.game_world.GetEntities(EntityCategory.kMonster, out List<BaseEntity> monsters);
            Hub.game_world.GetEntities(EntityCategory.kTorsaLio, out List<BaseEntity> bosses);
            foreach (BaseEntity monster in monsters.Concat(bosses))
                monster.Damage(Hub.game_world.hero_entity, monster.hp, 0f, false, BeHitState.kNone, 0f, 0f, 0f, null);
            Pump(() => !a.net.is_raid_battle && !b.net.is_raid_battle);
            foreach (Game game in new[] { a, b })
                Assert.Equal(new[] { a_id, b.user._selected_hero._hero_id }.OrderBy(id => id), game.net.GetRaidRewardData()._entity_data.Values.Select(d => d._hero_id).OrderBy(id => id));
        }

        // The raid screen of a hero who has opened the first released raid: its Start asks the game server to enter
        // (EnterRaid), whose answer points the room client at the room server's entry.
        RaidScene RaidScreen(Game game, string name, int data_id)
        {
            LogIn(game, name, data_id);
            KeyValuePair<int, ExcelSheetData.stage_raid_listData> raid = Hub.data_mgr.GetRaidListData().First(r => r.Value.Release > 0);
            LocalData.GetRaidStageList().Add(raid.Value.StartRaidStageID);
            LocalData.Save();
            RaidScene scene = OpenScene<RaidScene>(game);
            Pump(() => InLobby(game));
            GameSetup.Set(scene, "_select_raid_group", raid.Key); // the raid group the player clicked
            GameSetup.Set(scene, "_select_raid_stage", raid.Value.StartRaidStageID);
            return scene;
        }

        [Fact]
        public void TwoRaidScreensQuickEnterOneRoomPlayAndBothGetTheClear()
        {
            Game a = NewGame(), b = NewGame();
            RaidScene a_scene = RaidScreen(a, "raid_a", 1000), b_scene = RaidScreen(b, "raid_b", 2000);

            Use(a);
            a_scene.OnClickRaidRoom();
            EnterRoomScene(a, SceneIndex.kRaidRoom);
            Pump(() => a.net.hero_info_dto_list.Count == 1);
            Use(b);
            b_scene.OnClickRaidRoom();
            EnterRoomScene(b, SceneIndex.kRaidRoom);
            Pump(() => a.net.hero_info_dto_list.Count == 2 && b.net.hero_info_dto_list.Count == 2);
            Assert.True(a.net.is_super_peer);
            Assert.Equal(a.net.GetRoomInfoDto()._p2p_group_id, b.net.p2p_group_id);

            PlayTogether(a, b, GameMode.kRaid);
        }

        // The arcade screen: its Start asks to enter (EnterArcade), whose answer gives the room server's entry; the hero
        // is at the level the first arcade asks.
        ArcadeScene ArcadeScreen(Game game, string name, int data_id)
        {
            LogIn(game, name, data_id);
            ExcelSheetData.stage_arcadeData arcade = Hub.data_mgr.GetArcadeStageData(Hub.data_mgr.GetArcadeListData().Keys.Min());
            ArcadeScene scene = OpenScene<ArcadeScene>(game);
            Pump(() => game.user._selected_hero._multi_player_session_key != null);
            game.user._selected_hero._level = Math.Max(game.user._selected_hero._level, arcade.ChallengeLV);
            GameSetup.Set(scene, "_select_arcade_group", arcade.ArcadeID); // the arcade the player clicked
            GameSetup.Set(scene, "_select_arcade_stage", arcade.ID);
            return scene;
        }

        // The room number popup with the number typed
        static RaidRoomMakePopup Typed(string number)
        {
            RaidRoomMakePopup popup = new GameObject("room_number").AddComponent<RaidRoomMakePopup>();
            popup._room_number = popup.gameObject.AddComponent<InputField>();
            popup._room_number.text = number;
            return popup;
        }

        // A makes an arcade room; B enters it by its number.
        (Game, Game) TwoInOneArcadeRoom()
        {
            Game a = NewGame(), b = NewGame();
            ArcadeScene a_scene = ArcadeScreen(a, "arcade_a", 1000), b_scene = ArcadeScreen(b, "arcade_b", 2000);
            Use(a);
            a_scene.OnClickRoomMake();
            EnterRoomScene(a, SceneIndex.kArcadeRoom);
            Pump(() => a.net.GetRoomInfoDto()._room_number > 0);
            Run(b, () => b_scene.OnClickRoomInit(Typed(a.net.GetRoomInfoDto()._room_number.ToString())));
            EnterRoomScene(b, SceneIndex.kArcadeRoom);
            Pump(() => a.net.hero_info_dto_list.Count == 2 && b.net.hero_info_dto_list.Count == 2);
            return (a, b);
        }

        [Fact]
        public void AnArcadeRoomMadeOnOneScreenIsEnteredByNumberOnTheOtherAndPlayedToTheClear()
        {
            (Game a, Game b) = TwoInOneArcadeRoom();

            PlayTogether(a, b, GameMode.kArcade);
        }

        [Fact]
        public void TheRoomNumberOfAFullRoomIsRefusedAndTheClientLeaves()
        {
            (Game a, Game b) = TwoInOneArcadeRoom();
            Game c = NewGame();
            ArcadeScene c_scene = ArcadeScreen(c, "arcade_c", 1000);

            Run(c, () => c_scene.OnClickRoomInit(Typed(a.net.GetRoomInfoDto()._room_number.ToString())));
            Pump(() => c.net.GetRaidClient() != null);
            EnterRoomScene(c, SceneIndex.kArcadeRoom);
            Pump(() => c.net.net_state == NetState.kDisConnected);

            Assert.Equal(2, a.net.hero_info_dto_list.Count);
        }

        [Fact]
        public void AnUnknownOrMistypedRoomNumberEntersNoRoom()
        {
            Game d = NewGame();
            ArcadeScene scene = ArcadeScreen(d, "arcade_d", 1000);

            Run(d, () => scene.OnClickRoomInit(Typed("12ab")));
            Assert.Null(d.net.proudnet_client); // no connection was started

            Run(d, () => scene.OnClickRoomInit(Typed("999999")));
            Pump(() => InLobby(d));
            // The lobby's first ping leaves after the request, so its answer is handled once the ping is back; then a few
            // frames in which an accepted answer would move on to the arcade server.
            int frames = 0;
            Pump(() => d.net.proudnet_client.GetRecentUnreliablePingMs(Nettention.Proud.HostID.HostID_Server) >= 0 && ++frames > 3);
            Assert.Null(d.net.GetRaidClient());
            Assert.NotNull(d.net.lobby_client);
        }

        // An arcade whose group (as the server lists it) starts only tomorrow: its quick start enters no room.
        [Fact]
        public void AnArcadeBeforeItsPlannedStartEntersNoRoom()
        {
            Game e = NewGame();
            ArcadeScene scene = ArcadeScreen(e, "arcade_e", 1000);
            int arcade_id = Hub.data_mgr.GetArcadeStageData(Hub.data_mgr.GetArcadeListData().Keys.Min()).ArcadeID;
            e.user._selected_hero.EnterArcadeStage(null, new List<ArcadeGroup> { new ArcadeGroup { arcade_data_id = arcade_id,
                arcade_plan_start_time = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds() } });

            Run(e, () => scene.OnClickArcadeRoom());
            Assert.Null(e.net.proudnet_client); // no connection was started
        }

        // The arena main screen's 1vs1 button (its answer gives the arena entry) or 3vs3 button, then the arena scene opens.
        ArenaScene ArenaScreen(Game game, string name, int data_id, SceneIndex arena = SceneIndex.kArenaPVP)
        {
            LogIn(game, name, data_id);
            ArenaMainScene main = OpenScene<ArenaMainScene>(game);
            main.enabled = false;
            ResponseMessage enter = Answer(game, arena == SceneIndex.kArenaPVP ? main.Btn_1vs1 : main.Btn_3vs3);
            Run(game, () => main.ProcessReceivedMessage(enter));
            Hub.scene_mgr._last_scene = arena; // the scene the answer changed to
            return OpenScene<ArenaScene>(game);
        }

        // The arena field the matching popup goes to after its VS animation, played until the enemy hero falls.
        void WinArenaField(Game game, Action go_to_field)
        {
            Run(game, go_to_field);
            Hub.scene_mgr._last_scene = SceneIndex.kInGame;
            OpenScene<IngameScene>(game);
            Pump(() => game.world.hero_entity != null);
            Use(game);
            BaseEntity enemy = Hub.game_world.CreateEntity(EntityCategory.kPlayerHostile, 2000, 1, new Vector2(2f, 0f), false, BehaviorNodeType.kIdle);
            enemy.Damage(Hub.game_world.hero_entity, enemy.hp, 0f, false, BeHitState.kNone, 0f, 0f, 0f, null);
            Pump(() => game.world.game_mode == GameMode.kTown); // the server's answer to the end took the player back to the lobby
        }

        [Fact]
        public void TwoArenaScenesAreMatchedEachWithTheOtherAndTheMatchEndsWithTheWinner()
        {
            Game a = NewGame(), b = NewGame();
            ArenaScreen(a, "arena_a", 1000);
            ArenaScreen(b, "arena_b", 2000);
            long a_id = a.user._selected_hero._hero_id, b_id = b.user._selected_hero._hero_id;
            Pump(() => a.net.matching_info_dto != null && b.net.matching_info_dto != null);

            foreach (Game game in new[] { a, b })
            {
                Use(game);
                game.net.NextProcess(); // the matching popup, after its VS animation
                Pump(() => game.net.arena_client != null && game.world.game_mode == GameMode.kRealTimePvP);
                Use(game);
                Hub.scene_mgr._last_scene = SceneIndex.kInGame;
                OpenScene<IngameScene>(game);
            }
            Pump(() => a.world.visible_skill_btn && b.world.visible_skill_btn); // both got the start of the match
            Assert.Equal(b_id, a.net.matching_info_dto._hero_id);
            Assert.Equal(a_id, b.net.matching_info_dto._hero_id);

            Use(a);
            BaseEntity enemy = Hub.game_world.CreateEntity(EntityCategory.kPlayerHostile, 2000, 1, new Vector2(2f, 0f), false, BehaviorNodeType.kIdle);
            enemy.Damage(Hub.game_world.hero_entity, enemy.hp, 0f, false, BeHitState.kNone, 0f, 0f, 0f, null);
            Pump(() => !a.world.visible_skill_btn && !b.world.visible_skill_btn); // both got the end
            Assert.True(a.net.GetPlayerRewardData()._is_win);
            Assert.False(b.net.GetPlayerRewardData()._is_win);
        }

        [Fact]
        public void ALonePlayerInTheArenaSceneGetsTheMatchingTimeout()
        {
            Game a = NewGame();
            ArenaScene scene = ArenaScreen(a, "alone", 1000);
            Pump(() => InLobby(a));

            Pump(() => a.net.net_state == NetState.kDisConnected);
            Assert.Null(a.net.lobby_client);

            Run(a, () => scene.OnClickPractice());
            Pump(() => a.world.enemy_hero_list.Count == 1);
            WinArenaField(a, () => Hub.game_world.GoTo1vs1ArenaField());
        }

        [Fact]
        public void TheArenaSceneOpenedFor3vs3DoesNotMatchAndItsMatchEndsAtTheServer()
        {
            Game a = NewGame(), b = NewGame();
            LogIn(b, "arena_3vs3_b", 2000);
            ArenaScene scene = ArenaScreen(a, "arena_3vs3_a", 1000, SceneIndex.kArena3vs3);
            int frames = 0;
            Pump(() => a.net.proudnet_client != null || ++frames > 10);
            Assert.Null(a.net.proudnet_client); // no matching was started

            Run(a, () => scene.OnClick3vs3());
            Pump(() => a.world.enemy_hero_list.Count == 1);
            WinArenaField(a, () => Hub.game_world.GoTo3vs3ArenaField());
        }
    }
}
