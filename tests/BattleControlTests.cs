using System.Collections.Generic;
using System.Reflection;
using ExcelSheetData;
using TorsaLio;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The in-game controls and what moves during a stage: skill buttons on their bound keys, effects advanced by the
    // world, stun, the camera. Hero 1000 (sorceress, skill 101 in its first slot: MpUse 20), monsters 900101 (goblin)
    // and 900102 (goblin archer: skill 9001021 shoots ef_arrow_01, data/bundles/game_data/animation_event.json).
    [Collection("PlayerLoop")]
    public class BattleControlTests
    {
        // What Hub.Init sets up for battle (as BattleTests), with the single effects, and the hero played.
        static GameWorld World()
        {
            GameWorld world = BattleTests.World();
            GameSetup.Set(Hub.instance, "_single_effect_mgr", SingleEffectManager.instance);
            SingleEffectManager.instance.Init();
            Hub.user._selected_hero = new Hero { _data_id = 1000, _level = 1, _nickname = "hero", _equip_skill_list = new[] { new Skill { data_id = 101 } } };
            Hub.user._selected_hero.RefreshStat();
            return world;
        }

        // The in-game scene opens: its first frame starts the stage (the hero at its spawn point).
        static BaseEntity StartScene()
        {
            new GameObject("ingame").AddComponent<IngameScene>();
            PlayerLoop.RunFrame(0.02f);
            return GameWorld.instance.hero_entity;
        }

        [Fact]
        public void SkillIconCastsItsSkillOnItsBoundKeyAndSpendsItsMp()
        {
            World();
            BaseEntity hero = StartScene();
            SkillState skill = hero.skills[0];
            Assert.Equal(101, skill._skill_data.ID);

            // The first skill button, as UsedSkillIcon.Create leaves it for the hero's first slot.
            GameObject button = new GameObject("bt_skill");
            UsedSkillIcon icon = button.AddComponent<UsedSkillIcon>();
            GameSetup.Set(icon, "_active_state_object", new GameObject("active"));
            GameSetup.Set(icon, "_cool_time_image", button.AddComponent<Image>());
            GameSetup.Set(icon, "_cool_time_text", button.AddComponent<Text>());
            GameSetup.Set(icon, "_skill", skill);
            GameSetup.Set(icon, "_slot", 0);

            // The skill key of the first slot held for two frames, as the keyboard would (the stand-in Input's held keys).
            void Press()
            {
                GameSetup.Set(typeof(Input), "_held", new HashSet<KeyCode> { GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Skill_1) });
                PlayerLoop.RunFrame(0.02f);
                PlayerLoop.RunFrame(0.02f);
                GameSetup.Set(typeof(Input), "_held", new HashSet<KeyCode>());
                PlayerLoop.RunFrame(0.02f);
            }

            hero.SetMp(19f);
            Press();
            Assert.Equal(19f, hero.mp); // too little MP: refused
            Assert.Equal(SkillStep.kReady, skill._step);

            hero.SetMp(20f);
            Press();
            Assert.Equal(0f, hero.mp);
            Assert.NotEqual(SkillStep.kReady, skill._step);
            Assert.Null(GameWorld.instance.active_skill_event);
        }

        [Fact]
        public void ArchersArrowFliesToTheHeroAndHitsIt()
        {
            GameWorld world = World();
            // The engine asset the projectile's flight reads (Resources curve/curve_projectile): straight ahead at its height.
            Curve curve = new GameObject("curve_projectile").AddComponent<Curve>();
            curve._curve_data = new[] { new CurveData { _loop_count = 1, _duration = 0.1f, _scale = new[] { 1f },
                _animation_curve_x = new[] { new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f)) },
                _animation_curve_y = new[] { new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f)) } } };
            var resources = (Dictionary<string, Object>)typeof(ResourceManager).GetField("_cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            for (int i = 0; i < 3; ++i) resources[ResourcePath.GetCurvePath(i)] = curve.gameObject;
            // A stage left (as the pause exit releases the world) while the archer's arrow flies.
            StartScene();
            world.CreateEntity(EntityCategory.kMonster, 900102, 1001, new Vector2(5f, 0f), false, TorsaLio.BehaviorNodeType.kDefaultMonster);
            var flying = (System.Collections.IList)typeof(SingleEffectManager).GetField("_used_single_effect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SingleEffectManager.instance);
            for (int i = 0; i < 250 && flying.Count == 0; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.NotEmpty(flying);
            world.ReleaseAll();

            BaseEntity hero = StartScene();
            BaseEntity archer = world.CreateEntity(EntityCategory.kMonster, 900102, 1001, new Vector2(5f, 0f), false, TorsaLio.BehaviorNodeType.kDefaultMonster);

            for (int i = 0; i < 250 && hero.hp == hero.final_stat.GetMaxHp(); ++i) PlayerLoop.RunFrame(0.02f);
            for (int i = 0; i < 3; ++i) resources.Remove(ResourcePath.GetCurvePath(i));

            Assert.True(hero.hp < hero.final_stat.GetMaxHp());
            Assert.True(Mathf.Abs(archer.position.x - hero.position.x) > 2f); // shot from afar, not struck
        }

        // A skill whose hit stuns (a condition option row: fainting, condition 5, for 1 s), as the tables would hold it.
        [Fact]
        public void StunnedMonsterStandsStillUntilTheStunWearsOff()
        {
            GameWorld world = World();
            BaseEntity hero = StartScene();
            BaseEntity goblin = world.CreateEntity(EntityCategory.kMonster, 900101, 1001, new Vector2(5f, 0f), false, TorsaLio.BehaviorNodeType.kDefaultMonster);
            option_listData stun = new option_listData { ID = 9905, SkillType = SkillType.kHit, TargetType = TargetType.kEnemy, Chance = 100, HoldingTime = 1f,
                OverlapCode = 5, EffectType = EffectType.kdebuff_stun, OptionType = 1010, OptionTypeParam = new[] { 5f, 0f } };
            var options = (Dictionary<int, option_listData>)typeof(DataManager).GetField("_option_list_data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hub.data_mgr);
            options[stun.ID] = stun;
            SkillState skill = new SkillState();
            skill.Init(new skillData { ID = 101, OptionID = new[] { stun.ID, -1 } });

            for (int i = 0; i < 10; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.True(goblin.position.x < 5f); // chasing the hero

            hero.tracker_executer.SetDebufOption(hero.entity_id, skill, 0f, new List<BaseEntity> { goblin });
            options.Remove(stun.ID);
            float stopped_at = goblin.position.x;
            for (int i = 0; i < 45; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.Equal(stopped_at, goblin.position.x);
            Assert.Equal(AnimationName.IndexToString(AnimationIndex.kGroggy), goblin.last_animation_name);

            for (int i = 0; i < 20; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.Equal(1f, goblin.unusual_condition[(int)UnusualCondition.kFainting]);
            Assert.True(goblin.position.x < stopped_at); // chasing again
        }

        // A cooltime option for slot 5 (receive target 6) lengthens that slot's cooldown once, whatever other skills are held.
        [Fact]
        public void CooltimeOptionForSlotFiveLengthensItOnce()
        {
            BaseEntity hero = World().CreateEntity(EntityCategory.kHero, 1000, 1, Vector2.zero, true, TorsaLio.BehaviorNodeType.kHero);
            hero.SetSkill(0, 101);
            hero.SetSkill(5, 101);
            option_listData cooltime = new option_listData { ID = 9906, ReceiveTarget = 6, OptionType = 1130, OptionTypeParam = new[] { 1f, 0f } };
            var options = (Dictionary<int, option_listData>)typeof(DataManager).GetField("_option_list_data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hub.data_mgr);
            options[cooltime.ID] = cooltime;
            SpecialOption.GetOptionType(hero.entity_id, hero.final_stat, cooltime.ID, out _, out _, out _, out _);
            options.Remove(cooltime.ID);
            Assert.Equal(1f, hero.skills[5]._cool_time);
        }

        // A node left running when a tick ends on a shorter path (a higher-priority child succeeded) is closed, so it opens again.
        [Fact]
        public void NodeLeftRunningByAShorterTickOpensAgainWhenRunNext()
        {
            var tree = new TorsaLio.BehaviorTree.BehaviorTree(null);
            var first = new Leaf { _result = TorsaLio.BehaviorTree.NodeStates.kFailure };
            var second = new Leaf { _result = TorsaLio.BehaviorTree.NodeStates.kRunning };
            var selector = new TorsaLio.BehaviorTree.Selector();
            selector.AddNode(first);
            selector.AddNode(second);
            tree.AddNode(selector);
            tree.Tick();
            first._result = TorsaLio.BehaviorTree.NodeStates.kSuccess;
            tree.Tick();
            first._result = TorsaLio.BehaviorTree.NodeStates.kFailure;
            tree.Tick();
            Assert.Equal(2, second._opens);
        }

        class Leaf : TorsaLio.BehaviorTree.BaseNode
        {
            public TorsaLio.BehaviorTree.NodeStates _result;
            public int _opens;
            public override void Open(TorsaLio.BehaviorTree.BehaviorTree tree) { ++_opens; }
            public override TorsaLio.BehaviorTree.NodeStates Tick(TorsaLio.BehaviorTree.BehaviorTree tree) { return _result; }
        }

        // The stage scene's camera, with its fade sprite.
        static GameObject StageCamera()
        {
            GameObject camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -50f);
            GameObject fade = new GameObject("fade");
            fade.transform.SetParent(camera.transform, false);
            fade.AddComponent<SpriteRenderer>();
            fade.AddComponent<FadeInOut>();
            camera.AddComponent<CameraHandler>();
            return camera;
        }

        [Fact]
        public void CameraFollowsTheHeroInsideTheStagesScrollArea()
        {
            World();
            // The stage's camera and scroll area: x 0..40, y -5..5.
            GameObject camera = StageCamera();
            GameObject area = new GameObject("scroll_area");
            area.SetActive(false);
            area.transform.position = new Vector3(20f, 0f, 0f);
            area.AddComponent<ScrollArea>()._size = new Vector2(20f, 5f);
            area.SetActive(true);
            BaseEntity hero = StartScene();

            hero.position = new Vector2(30f, 0f);
            for (int i = 0; i < 100; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.Equal(28.5f, camera.transform.position.x, 2); // 1.5 behind the hero

            hero.position = new Vector2(0f, 0f);
            for (int i = 0; i < 100; ++i) PlayerLoop.RunFrame(0.02f);
            float half_width = camera.GetComponent<Camera>().orthographicSize * Screen.width / Screen.height;
            Assert.Equal(half_width, camera.transform.position.x, 2); // the left edge of the area, not past it
        }

        // A count shake shakes the camera that many turns (a turn is 2 pi / shake_speed 50, 0.126 s), then puts its view back.
        [Fact]
        public void CountShakeShakesTheCameraThatManyTurns()
        {
            World();
            Camera camera = StageCamera().GetComponent<Camera>();
            PlayerLoop.RunFrame(0.02f);
            float still = camera.worldToCameraMatrix[0, 3];

            camera.GetComponent<CameraHandler>().StartCountShake(4);
            for (int i = 0; i < 20; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.NotEqual(still, camera.worldToCameraMatrix[0, 3]); // in its third turn
            for (int i = 0; i < 20; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.Equal(still, camera.worldToCameraMatrix[0, 3]);
        }
    }
}
