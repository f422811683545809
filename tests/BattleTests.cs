using System.Collections.Generic;
using TorsaLio;
using TorsaLio.BehaviorTree;
using TorsaLio.UserData;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Battle (issue 8): a hero's skill hits through its animation event, monster AI chases, death and stage clear.
    // Hub.in_game_hud stays null (its prefab is an engine scene): damage and death apply without it.
    // Entities are made by GameWorld from the shipped tables (data/bundles/table_data_eng): hero 1000 (sorceress,
    // normal attack skill 190: range 0..2, Ydepth 0.5), monster 900101 (goblin, AI 101: recognition range 6),
    // monster level code 1001 (monster_LV row 1000, level 1), story stage 101 (two monsters, S clear under 60 s).
    [Collection("PlayerLoop")]
    public class BattleTests
    {
        // What Hub.Init sets up for battle (world, animation event manager, user, room client), and the hero played.
        static GameWorld World()
        {
            Hub hub = GameSetup.StartHub();
            new GameObject(HierarchyPath.kAnimationEventManager).AddComponent<AnimationEventManager>().Init();
            GameSetup.Set(hub, "_animation_event_mgr", AnimationEventManager.instance);
            GameSetup.Set(hub, "_net_socket_client", hub.gameObject.AddComponent<TorsaLio.Network.NetSocketClient>());
            Hub.user._selected_hero = new Hero { _data_id = 1000, _level = 1, _nickname = "hero" };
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

        [Fact]
        public void MonsterDiesAtZeroHpAndTheStageClearCheckSeesIt()
        {
            GameWorld world = World();
            world.SetStage(GameMode.kStory, 101);
            world.StartStage();
            List<BaseEntity> monsters;
            world.GetEntities(EntityCategory.kMonster, out monsters);
            Assert.Equal(2, monsters.Count);
            Assert.Equal((int)StageClearLevel.STATE_CLEAR_LEVEL_NONE, world.GetStageClearLevel());

            monsters[0].Damage(world.hero_entity, monsters[0].hp, 0f, false, BeHitState.kNone, 0f, 0f, 0f, null);
            Assert.True(monsters[0].is_death);
            Assert.Equal(0f, monsters[0].hp);
            Assert.Equal((int)StageClearLevel.STATE_CLEAR_LEVEL_NONE, world.GetStageClearLevel());

            monsters[1].Damage(world.hero_entity, monsters[1].hp, 0f, false, BeHitState.kNone, 0f, 0f, 0f, null);
            Assert.Equal((int)StageClearLevel.STATE_CLEAR_LEVEL_S, world.GetStageClearLevel());

            // The dead fade out and leave the field.
            for (int i = 0; i < 250; ++i) PlayerLoop.RunFrame(0.02f);
            Assert.Null(world.FindEntity(monsters[0].entity_id));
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

            Assert.Equal(attack * 4f, stunned_attack, 3);
        }
    }
}
