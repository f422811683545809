using System;
using System.Collections.Generic;
using System.Threading;
using TorsaLio;
using TorsaLio.BehaviorTree;
using TorsaLio.CalraroPlugin;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Battle: a hero's skill hits through its animation event, monster AI chases, death and stage clear.
    // Hub.in_game_hud stays null (its prefab is an engine scene): damage and death apply without it.
    // Entities are made by GameWorld from the shipped tables (data/bundles/table_data_eng): hero 1000 (sorceress,
    // normal attack skill 190: range 0..2, Ydepth 0.5), monster 900101 (goblin, AI 101: recognition range 6),
    // monster level code 1001 (monster_LV row 1000, level 1), story stage 101 (two monsters, energy 5, stage level 1,
    // S clear under 60 s for 130 exp: level 1 needs 100), abyss-break floor 1001 (three monsters), spirit island stage 5001.
    // Stages are played against the stand-in game server (stubs/GameServer), through the stage info screen.
    [Collection("PlayerLoop")]
    public class BattleTests : IClassFixture<StandInGameServer>
    {
        readonly StandInGameServer _server;

        public BattleTests(StandInGameServer server)
        {
            _server = server;
        }

        // Takes the answers no scene here handles (login, hero create/choose, cheat), as the login and hero select scenes do.
        class Answers : Stub
        {
            public ResponseMessage last;
            public bool ProcessReceivedMessage(ResponseMessage msg) { last = msg; return true; }
        }

        Answers _answers;
        Transform _scene_root;

        static void RunUntil(Func<bool> done)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (!done() && DateTime.UtcNow < end)
            {
                PlayerLoop.RunFrame(0.02f);
                Thread.Sleep(5);
            }
            Assert.True(done(), "no answer");
        }

        ResultMessage Ask(Action send)
        {
            _answers.last = null;
            send();
            RunUntil(() => _answers.last != null);
            Assert.Equal(Error.kSuccess, _answers.last.error_code);
            return _answers.last.cmd_result;
        }

        // Hub as Hub.Init leaves it for a stage against the stand-in server: logged in as user_name with heroes of the data
        // ids given (named after the user), the first chosen (its answer given to Hub.user.ChooseHero as the hero select scene
        // does); under the scene root the in-game scene and the story and abyss-break lobbies kept as their prefabs would open
        // them. Returns the ids of the heroes.
        List<long> Login(string user_name, params int[] hero_data_ids)
        {
            Hub hub = GameSetup.StartHub();
            new GameObject(HierarchyPath.kAnimationEventManager).AddComponent<AnimationEventManager>().Init();
            GameSetup.Set(hub, "_animation_event_mgr", AnimationEventManager.instance);
            GameSetup.Set(hub, "_net_socket_client", hub.gameObject.AddComponent<TorsaLio.Network.NetSocketClient>());
            GameSetup.Set(hub, "_net_loading", new GameObject("NetLoading"));
            GameSetup.Set(hub, "_scene_loading", new GameObject("SceneLoading"));
            GameSetup.Set(typeof(SceneManager), "_instance", null); // a new scene stack
            GameSetup.Set(hub, "_scene_mgr", SceneManager.instance);
            hub.SelectServer = new ServerList { id = "-1", addr = _server.Url + "/dev" };
            GameServerForHttp client = new GameObject("GameServer").AddComponent<GameServerForHttp>();
            GameSetup.Set(hub, "_game_proxy", client);
            _answers = new Answers();
            client.AttachStub(_answers);

            _scene_root = new GameObject("UI").transform;
            foreach (string name in new[] { "Canvas", "max_size_guide", "Canvas", "Scene" })
            {
                Transform child = new GameObject(name).transform;
                child.SetParent(_scene_root, false);
                _scene_root = child;
            }
            KeepScene<IngameScene>(AssetBundlePath.kInGame);
            KeepScene<BaseScene>(AssetBundlePath.kStory);
            KeepScene<BaseScene>(AssetBundlePath.kAbyssBreak);
            PlayerLoop.RunFrame();

            Ask(() => client.EditorLogin(user_name));
            var ids = new List<long>();
            foreach (int data_id in hero_data_ids)
                ids.Add(Ask(() => client.CreateHero(data_id, user_name + ids.Count, true)).hero.hero_id);
            ResultMessage r = Ask(() => client.ChooseHero(ids[0], hero_data_ids[0]));
            Hub.user.ChooseHero(r.hero, r.item_inventory, r.skill_inventory, r.story_stage_inventory, r.abyss_break_inventory, r.guild_emblem, r.server_time, r.global_switch);
            return ids;
        }

        T KeepScene<T>(string prefab_name) where T : BaseScene
        {
            var go = new GameObject(prefab_name);
            go.SetActive(false);
            go.transform.SetParent(_scene_root, false);
            return go.AddComponent<T>();
        }

        // The stage info screen of the chapter's stage no, opened as the world map (or the tower gate) opens it; its prefab's
        // texts and mop-up locks wired as the editor would, without icon slots (the icon prefabs are engine scenes).
        StageInfoScene OpenStageInfo(GameMode game_mode, int no)
        {
            StageInfoScene scene = KeepScene<StageInfoScene>(AssetBundlePath.kStageInfo);
            foreach (string field in new[] { "_title_text", "_energy_text", "_recommend_power_text", "_clear_grade_text" })
                GameSetup.Set(scene, field, new GameObject(field).AddComponent<Text>());
            foreach (string field in new[] { "_left_arrow_object", "_right_arrow_object", "_mop_up_lock_1", "_mop_up_lock_2" })
                GameSetup.Set(scene, field, new GameObject(field));
            GameSetup.Set(scene, "_monster_icon_transform", new Transform[0]);
            GameSetup.Set(scene, "_reward_icon_transform", new Transform[0]);
            StageInfoScene.Set(game_mode, Hub.user._selected_hero._latest_chapter, no);
            Hub.scene_mgr.ChangeScene(SceneIndex.kStageInfo);
            PlayerLoop.RunFrame();
            return scene;
        }

        // Start on the stage info screen: the answer changes to the in-game scene, whose Start starts the stage.
        static List<BaseEntity> Start(StageInfoScene scene)
        {
            scene.OnClickStart();
            RunUntil(() => Hub.scene_mgr.current_scene is IngameScene);
            PlayerLoop.RunFrame(0.02f);
            List<BaseEntity> monsters;
            GameWorld.instance.GetEntities(EntityCategory.kMonster, out monsters);
            return monsters;
        }

        static int[] DataIds(List<BaseEntity> entities) => entities.ConvertAll(e => e.data_id).ToArray();

        // What Hub.Init sets up for battle (world, animation event manager, user, room client), and the hero played.
        internal static GameWorld World()
        {
            Hub hub = GameSetup.StartHub();
            new GameObject(HierarchyPath.kAnimationEventManager).AddComponent<AnimationEventManager>().Init();
            GameSetup.Set(hub, "_animation_event_mgr", AnimationEventManager.instance);
            GameSetup.Set(hub, "_net_socket_client", hub.gameObject.AddComponent<TorsaLio.Network.NetSocketClient>());
            Hub.user._selected_hero = new TorsaLio.UserData.Hero { _data_id = 1000, _level = 1, _nickname = "hero" };
            PlayerLoop.RunFrame();
            return GameWorld.instance;
        }

        // The attack key: the hero's tree runs the normal attack, whose animation event (data/bundles/game_data/
        // animation_event: a collision 2 wide in front of the hero at 0.1 s) hits through SkillEvent.
        [Fact]
        public void HeroSkillHitsTheMonsterInItsRangeForCalculaterDamageAndNotTheOneOutside()
        {
            GameWorld world = World();
            BaseEntity hero = world.CreateEntity(EntityCategory.kHero, 1000, 1, Vector2.zero, true, BehaviorNodeType.kHero);
            BaseEntity near = world.CreateEntity(EntityCategory.kMonster, 900101, 1001, new Vector2(1.5f, 0f), false, BehaviorNodeType.kIdle);
            BaseEntity far = world.CreateEntity(EntityCategory.kMonster, 900101, 1001, new Vector2(10f, 0f), false, BehaviorNodeType.kIdle);
            hero.final_stat.Set(StatType.kCriticalRate, 0f);

            SkillState skill = new SkillState();
            skill.Init(Hub.data_mgr.GetSkillData(190), BaseEntity.kDefaultSkillSlot);
            float attack = 0f, spell = 0f;
            int core = 0;
            ExcelSheetData.SkillType type = ExcelSheetData.SkillType.kNone;
            bool critical = false;
            SpecialOption.GetValue(skill, hero.final_stat, ref attack, ref spell, ref core, ref type);
            Calculater.CalculateDamage(hero, near, type, core, ref attack, ref spell, ref critical);

            // The attack key (the option's binding) pressed for a frame in the in-game scene.
            new GameObject("ingame").AddComponent<IngameScene>();
            GameSetup.Set(typeof(Input), "_held", new HashSet<KeyCode> { GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Attack) });
            PlayerLoop.RunFrame(0.02f);
            GameSetup.Set(typeof(Input), "_held", new HashSet<KeyCode>());
            Assert.Equal(near.final_stat.GetMaxHp(), near.hp);
            for (int i = 0; i < 10; ++i) PlayerLoop.RunFrame(0.02f);

            Assert.True(attack + spell > 0f);
            Assert.Equal(near.final_stat.GetMaxHp() - (attack + spell), near.hp, 3);
            Assert.Equal(far.final_stat.GetMaxHp(), far.hp);
        }

        [Fact]
        public void MonsterTreeChasesAHeroInRecognitionRangeAndIdlesOtherwise()
        {
            GameWorld world = World();
            BaseEntity hero = world.CreateEntity(EntityCategory.kHero, 1000, 1, Vector2.zero, true, BehaviorNodeType.kHero);
            BaseEntity chaser = world.CreateEntity(EntityCategory.kMonster, 900101, 1001, new Vector2(4f, 0f), false, BehaviorNodeType.kDefaultMonster);
            BaseEntity idler = world.CreateEntity(EntityCategory.kMonster, 900101, 1001, new Vector2(20f, 0f), false, BehaviorNodeType.kDefaultMonster);
            Assert.Equal(6f, Hub.data_mgr.GetAIData(chaser.ai).RecognitionRange);

            for (int i = 0; i < 20; ++i) PlayerLoop.RunFrame(0.02f);

            Assert.Equal(hero.entity_id, chaser._target_entity_id);
            Assert.True(chaser.position.x < 4f);
            Assert.Equal(20f, idler.position.x);
            Assert.Equal(AnimationName.IndexToString(AnimationIndex.kIdle), idler.last_animation_name);
        }

        // The story stage info shows the stage row's energy cost and the hero's power against its stage level; its start
        // spawns the row's monsters.
        [Fact]
        public void StoryStageStartedFromItsInfoScreenSpawnsItsTableMonsters()
        {
            Login("story_start", 1000);
            StageInfoScene scene = OpenStageInfo(GameMode.kStory, 0);
            Assert.Equal("5", ((Text)GetField(scene, "_energy_text")).text);
            string power = Hub.user._selected_hero.GetBattlePower().ToString("n0");
            Assert.Equal("<color=#00FF00>" + power + "</color>", ((Text)GetField(scene, "_recommend_power_text")).text);

            List<BaseEntity> monsters = Start(scene);
            Assert.Equal(GameMode.kStory, GameWorld.instance.game_mode);
            Assert.Equal(new[] { 900101, 900102 }, DataIds(monsters));
            Assert.NotNull(GameWorld.instance.hero_entity);
        }

        static object GetField(object target, string field) =>
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target);

        [Fact]
        public void AbyssBreakFloorStartedFromItsInfoScreenSpawnsItsTableMonsters()
        {
            Login("abyss_start", 1000);
            List<BaseEntity> monsters = Start(OpenStageInfo(GameMode.kAbyssBreak, 0));
            Assert.Equal(GameMode.kAbyssBreak, GameWorld.instance.game_mode);
            Assert.Equal(new[] { 900101, 900102, 900103 }, DataIds(monsters));
        }

        // Spirit island: on its scene (island 1 chosen, as its click leaves it) the level of stage 5001, open in the hero's stage
        // inventory as the mode's entry answer gives it; its team scene is not in the source: the test sends the start as it
        // would. The stage row's monsters, and the team's other hero fights beside the player on the friendly tree.
        [Fact]
        public void SpiritIslandStageSpawnsItsMonstersAndTheTeamHeroFightsBeside()
        {
            List<long> heroes = Login("spirit", 1000, 2000);
            KeepScene<BaseScene>(AssetBundlePath.kSpiritIslandStage);
            SpiritIslandScene island = KeepScene<SpiritIslandScene>(AssetBundlePath.kSpiritIsland);
            GameSetup.Set(island, "_select_stage_id", 1);
            var open_stages = new List<SpiritIslandStage> { new SpiritIslandStage { data_id = 5001 } };
            Hub.user._selected_hero.EnterSpiritIsland(0, 0, new SpiritIslandStageInventory { spirit_island_stage_list = open_stages });
            island.OnClickLevel(0);
            Hub.game_proxy.StartSpiritIslandStage(Hub.user._selected_hero._select_spirit_island_stage_id, heroes);
            RunUntil(() => Hub.scene_mgr.current_scene is IngameScene);
            PlayerLoop.RunFrame(0.02f);

            List<BaseEntity> monsters, party;
            GameWorld.instance.GetEntities(EntityCategory.kMonster, out monsters);
            GameWorld.instance.GetEntities(EntityCategory.kNpcPlayer, out party);
            Assert.Equal(GameMode.kSpiritIsland, GameWorld.instance.game_mode);
            Assert.Equal(new[] { 900101, 900102, 900103 }, DataIds(monsters));
            Assert.Equal(new[] { 2000 }, DataIds(party));
            for (int i = 0; i < 5; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.Contains(monsters, m => m.entity_id == party[0]._target_entity_id);
        }

        // Kills the started stage's monsters; after the end delay the clear goes to the server as its mode's End*Stage.
        static void ClearStage(List<BaseEntity> monsters)
        {
            foreach (BaseEntity monster in monsters)
                monster.Damage(GameWorld.instance.hero_entity, monster.hp, 0f, false, BeHitState.kNone, 0f, 0f, 0f, null);
            RunUntil(() => Hub.scene_mgr.current_scene != null && !(Hub.scene_mgr.current_scene is IngameScene));
        }

        // A monster dies at zero hp; the last one clears the stage (S in time), its End answer raises the hero's
        // level (130 exp: level 2 with 30) and opens the next stage, and the game goes back to the story lobby.
        [Fact]
        public void StageClearEndsOnTheServerAndItsAnswerLevelsUpAndOpensTheNextStage()
        {
            Login("story_clear", 1000);
            List<BaseEntity> monsters = Start(OpenStageInfo(GameMode.kStory, 0));
            GameWorld world = GameWorld.instance;
            Assert.Equal(2, monsters.Count);
            Assert.Equal((int)StageClearLevel.STATE_CLEAR_LEVEL_NONE, world.GetStageClearLevel());

            monsters[0].Damage(world.hero_entity, monsters[0].hp, 0f, false, BeHitState.kNone, 0f, 0f, 0f, null);
            Assert.True(monsters[0].is_death);
            Assert.Equal(0f, monsters[0].hp);
            Assert.Equal((int)StageClearLevel.STATE_CLEAR_LEVEL_NONE, world.GetStageClearLevel());

            monsters[1].Damage(world.hero_entity, monsters[1].hp, 0f, false, BeHitState.kNone, 0f, 0f, 0f, null);
            Assert.Equal((int)StageClearLevel.STATE_CLEAR_LEVEL_S, world.GetStageClearLevel());

            RunUntil(() => !(Hub.scene_mgr.current_scene is IngameScene));
            Assert.Contains("EndStoryStage", _server.Log());
            TorsaLio.UserData.Hero hero = Hub.user._selected_hero;
            Assert.Equal(new[] { 2, 30 }, new[] { hero._level, hero._exp });
            Assert.Equal(new[] { StageClearState.kClear_S, StageClearState.kOpen, StageClearState.kLock }, hero._latest_chapter._stage_state[0].GetRange(0, 3));
            Assert.Equal(SceneIndex.kStory, Hub.scene_mgr._last_scene);
        }

        // Mop-up of a story stage cleared S or a cleared abyss-break floor, from its info screen: a clear ticket (given by the
        // cheat items) is spent and the hero gets the S clear's exp without a fight (story: level 2 with 30 + 130, level 3 needs
        // 150; abyss floor 1001: 330 exp, level 3 with 80 + 330, level 4 needs 300).
        [Theory]
        [InlineData(GameMode.kStory, 3, 30 + 130 - 150)]
        [InlineData(GameMode.kAbyssBreak, 4, 80 + 330 - 300)]
        public void MopUpSpendsAClearTicketForTheStageClearExp(GameMode game_mode, int level, int exp)
        {
            Login("mop_up_" + (int)game_mode, 1000);
            StageInfoScene scene = OpenStageInfo(game_mode, 0);
            GameObject mop_up_lock = (GameObject)GetField(scene, "_mop_up_lock_1");
            Assert.True(mop_up_lock.activeSelf);
            scene.OnClickMopup1();
            Assert.False(((GameServerForHttp)Hub.game_proxy).IsWaiting()); // nothing sent while locked
            ClearStage(Start(scene));
            UnityEngine.Object.Destroy(scene.gameObject);
            PlayerLoop.RunFrame();
            Hub.user._selected_hero.ChangeInventory(Ask(() => Hub.game_proxy.CheatItems(eItemData.CLEAR_TICKET, 2, 1, 1)).item_inventory);

            scene = OpenStageInfo(game_mode, 0);
            Assert.False(((GameObject)GetField(scene, "_mop_up_lock_1")).activeSelf);
            scene.OnClickMopup1();
            RunUntil(() => Hub.user._selected_hero.GetConsumableItemCount(eItemData.CLEAR_TICKET) == 1);
            Assert.Equal(new[] { level, exp }, new[] { Hub.user._selected_hero._level, Hub.user._selected_hero._exp });
            Assert.Contains("UseClearTicket", _server.Log());
        }

        // Damage bonus against a defender in a condition reads the attacker's stat for that condition.
        [Fact]
        public void DamageRisesAgainstAStunnedDefenderByTheAttackersStunBonus()
        {
            GameWorld world = World();
            BaseEntity hero = world.CreateEntity(EntityCategory.kHero, 1000, 1, Vector2.zero, true, BehaviorNodeType.kHero);
            BaseEntity monster = world.CreateEntity(EntityCategory.kMonster, 900101, 1001, new Vector2(1f, 0f), false, BehaviorNodeType.kDefaultMonster);
            hero.final_stat.Set(StatType.kCriticalRate, 0f);
            hero.final_stat.Set(StatType.kFaintingAddDamage, 1f);

            float attack = 100f, spell = 0f;
            bool critical = false;
            Calculater.CalculateDamage(hero, monster, ExcelSheetData.SkillType.kNone, 0, ref attack, ref spell, ref critical);
            monster.unusual_condition[(int)UnusualCondition.kFainting] = 0.5f;
            float stunned_attack = 100f;
            Calculater.CalculateDamage(hero, monster, ExcelSheetData.SkillType.kNone, 0, ref stunned_attack, ref spell, ref critical);

            Assert.Equal(attack * 2f, stunned_attack, 3);
        }
    }
}
