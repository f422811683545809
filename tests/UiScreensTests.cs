using System;
using System.Collections.Generic;
using System.Reflection;
using TorsaLio;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Screens' rules that run without their prefabs (the prefab's wiring is set as the editor would): smith upgrade and
    // evolution, alchemy cost, selling, mail, achievements, shop marks, world-map stage nodes.
    [Collection("PlayerLoop")]
    public class UiScreensTests
    {
        // Records the game-server calls a screen makes (Hub.game_proxy is the GameServer.Proxy interface).
        public class ProxyRecorder : DispatchProxy
        {
            public List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                calls.Add(new KeyValuePair<string, object[]>(method.Name, args));
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
        }

        static ProxyRecorder Game()
        {
            Hub hub = GameSetup.StartHub();
            User.instance._selected_hero = new TorsaLio.UserData.Hero { _data_id = 1000, _level = 1, _nickname = "hero" };
            ProxyRecorder proxy = DispatchProxy.Create<Proxy, ProxyRecorder>() as ProxyRecorder;
            GameSetup.Set(hub, "_game_proxy", proxy);
            return proxy;
        }

        static EquipmentItem Helmet(long item_id, int level, int exp)
        {
            return new EquipmentItem { item_id = item_id, data_id = 10000110, grade = 1, level = level, exp = exp };
        }

        // Smith upgrade: a grade-1 material gives 90 exp (level 1 -> 2 with 40 left), costs 90 * 20 / 10 gold,
        // and the run is refused without materials or with one gold too few.
        [Fact]
        public void SmithUpgradeCostAndSuccessCheck()
        {
            Game();
            EquipmentItem target = Helmet(1, 1, 0);
            var materials = new List<ItemBase> { Helmet(2, 1, 0) };

            int level, exp;
            SmithMainUpgrade.GetUpgradeResult(target, SmithMainUpgrade.GetMaterialExp(materials), out level, out exp);
            Assert.Equal(2, level);
            Assert.Equal(40, exp);
            Assert.Equal(180, SmithMainUpgrade.GetUpgradeCost(target, 90));
            Assert.Equal(ExcelSheetData.GlobalText.kSelectMaterialEquip, SmithMainUpgrade.CheckUpgrade(target, new List<ItemBase>(), 1000));
            Assert.Equal(ExcelSheetData.GlobalText.kNotEnoughGold, SmithMainUpgrade.CheckUpgrade(target, materials, 179));
            Assert.Equal(ExcelSheetData.GlobalText.kNone, SmithMainUpgrade.CheckUpgrade(target, materials, 180));
        }

        // The alchemy equip change costs what alchemy_basic says; gold short of it shows red.
        [Fact]
        public void AlchemyEquipChangeCostShowsWhatIsShort()
        {
            Game();
            Hub.user.gold = 4000;
            Hub.user.pstone = 10;
            var go = new GameObject("alchemy");
            go.SetActive(false);
            AlchemyEquipChangeScene scene = go.AddComponent<AlchemyEquipChangeScene>();
            Text cost = new GameObject("cost").AddComponent<Text>(), pstone = new GameObject("pstone").AddComponent<Text>();
            GameSetup.Set(scene, "_cost_text", cost);
            GameSetup.Set(scene, "_pstone_cost_text", pstone);
            GameSetup.Set(scene, "_cost_gold_icon", new GameObject("gold"));
            GameSetup.Set(scene, "_cost_ruby_icon", new GameObject("ruby"));
            ExcelSheetData.alchemy_basicData basic = Hub.data_mgr.GetAlchemyBasicData();
            GameSetup.Set(scene, "_gold_cost", basic.EquipChangeGold);
            GameSetup.Set(scene, "_pstone_cost", basic.EquipChangePstone);

            Call(scene, "RefreshCostUI");
            Assert.Equal("<color=red>4,000</color>/5,000", cost.text);
            Assert.Equal("10/10", pstone.text);
        }

        // Selling the selected items: the check popup sums Sell * grade value * level value / 10 for equipment
        // (100 * 10 * 5 / 10) and Sell times the count for consumables (10 * 3).
        [Fact]
        public void SellPriceSumOfSelectedItems()
        {
            Game();
            var go = new GameObject("pop_check_sell");
            go.SetActive(false);
            CheckSellPopup popup = go.AddComponent<CheckSellPopup>();
            foreach (string field in new[] { "_title_obj", "_info1_obj", "_item_info_obj", "_cost_obj", "_slider_obj", "_slider_cost_obj" })
                GameSetup.Set(popup, field, Child(go, field));
            foreach (string field in new[] { "_title", "_info1_text" })
                GameSetup.Set(popup, field, Child(go, field).AddComponent<Text>());
            Text cost = Child(go, "cost").AddComponent<Text>();
            GameSetup.Set(popup, "_cost_text", cost);
            var icons = new List<ItemIcon>();
            foreach (ItemBase item in new ItemBase[] { Helmet(1, 1, 0), new ConsumableItem { item_id = 3, data_id = 20101, number = 3 } })
            {
                icons.Add(Child(go, "icon").AddComponent<ItemIcon>());
                GameSetup.Set(icons[icons.Count - 1], "_item", item);
            }
            GameSetup.Set(popup, "_icon_list", icons);

            Call(popup, "Setting", CheckSellPopup.PopupType.SellItemMultiple);
            Assert.Equal("530", cost.text);
        }

        // Evolution: the cost row is the one of the item's part and grade (ItemBase.GetEvolutionTableID: part * 10 + grade;
        // pets have no part digit); gold or stones short refuse it, the top grade can't evolve.
        [Fact]
        public void EvolutionCheckUsesTheRowOfThePartAndGrade()
        {
            Game();
            TorsaLio.UserData.Hero hero = Hub.user._selected_hero;
            var weapon = new EquipmentItem { item_id = 1, data_id = 10000330, grade = 3, level = 1 };
            Assert.Equal(ExcelSheetData.GlobalText.kNotEnoughGold, SmithMainEvolution.CheckEvolution(hero, weapon, 5999));
            Assert.Equal(ExcelSheetData.GlobalText.kRightEvolutionItemSelectMsg, SmithMainEvolution.CheckEvolution(hero, weapon, 6000));
            hero._consumable_item_inventory[5] = new ConsumableItem { item_id = 5, data_id = 20101, number = 3 };
            hero._consumable_item_inventory[6] = new ConsumableItem { item_id = 6, data_id = 20301, number = 1 };
            Assert.Equal(ExcelSheetData.GlobalText.kNone, SmithMainEvolution.CheckEvolution(hero, weapon, 6000));
            weapon.grade = 7;
            Assert.Equal(ExcelSheetData.GlobalText.kSelectPromotionEquip, SmithMainEvolution.CheckEvolution(hero, weapon, 99999));

            var pet = new PetItem { item_id = 2, data_id = 60101, grade = 3, level = 1 };
            Assert.Equal(ExcelSheetData.GlobalText.kNotEnoughGold, PetPromoteScene.CheckPromote(hero, pet, 2999));
            Assert.Equal(ExcelSheetData.GlobalText.kNone, PetPromoteScene.CheckPromote(hero, pet, 3000));
        }

        // "Receive all" on the hero tab takes the hero's mails that carry an item, not the account's.
        [Fact]
        public void MailReceiveAllTakesTheTabsMailsWithRewards()
        {
            ProxyRecorder proxy = Game();
            TorsaLio.UserData.Hero hero = Hub.user._selected_hero;
            hero._mail = new List<Mail>
            {
                new Mail { mail_id = 1, hero_id = 7, reward = new Reward { data_id = 20101, num = 1 } },
                new Mail { mail_id = 2, hero_id = -1, reward = new Reward { data_id = 20101, num = 1 } },
                new Mail { mail_id = 3, hero_id = 7, reward = new Reward { data_id = 0 } },
            };
            hero._message_mail = new List<Mail> { new Mail { mail_id = 4 } };
            Assert.Equal(2, MailFrame.GetTabMailList(0).Count);
            Assert.Equal(2, MailFrame.GetTabMailList(1)[0].mail_id);
            Assert.Equal(4, MailFrame.GetTabMailList(2)[0].mail_id);

            var go = new GameObject("mail");
            go.SetActive(false);
            go.AddComponent<MailPopup>().OnClickAllReceive();
            Assert.Equal("TakeMail", proxy.calls[0].Key);
            Assert.Equal(new List<long> { 1 }, proxy.calls[0].Value[0]);
        }

        // An achievement row offers its reward while the server names a reward id for it.
        [Fact]
        public void AchievementRewardCheck()
        {
            var list = new List<Achievement>
            {
                new Achievement { start_achievement_id = 100, reference_achievement_id = 101, rewarded_achievement_id = 0, is_clear = false },
                new Achievement { start_achievement_id = 200, reference_achievement_id = 202, rewarded_achievement_id = 201, is_clear = true },
            };
            Assert.False(AchievementList.IsCanReward(AchievementList.FindAchievement(list, 101)));
            Assert.True(AchievementList.IsCanReward(AchievementList.FindAchievement(list, 201)));
            Assert.Null(AchievementList.FindAchievement(list, 300));
        }

        // The shop's "new" marks: what was shown and saved is not new the next time the file is loaded.
        [Fact]
        public void NewCheckerKeepsWhatWasSeenPerTab()
        {
            Game();
            var checker = new NewChecker();
            checker.Load("new_checker_test.sav", 2);
            Assert.True(checker.IsNewItem(0, "5"));
            checker.RefreshItem(0, "5");
            checker.ApplyRefreshItemAll();

            var again = new NewChecker();
            again.Load("new_checker_test.sav", 2);
            Assert.False(again.IsNewItem(0, "5"));
            Assert.True(again.IsNewItem(1, "5"));
        }

        // World map: the server's clear levels give the chapter's stage states (a stage without a grade yet is open,
        // the rest locked); a node is locked (and ignores clicks) while kLock, shows its grade, and calls back once open.
        [Fact]
        public void StageNodeLockStateFromClearLevels()
        {
            Game();
            TorsaLio.UserData.Hero hero = Hub.user._selected_hero;
            hero.ClearStoryStage(new StoryStageInventory { story_stage_list = new List<StoryStage> {
                new StoryStage { data_id = 101, clear_level_list = new List<StageClearLevel> { StageClearLevel.STATE_CLEAR_LEVEL_A } },
                new StoryStage { data_id = 102, clear_level_list = new List<StageClearLevel> { StageClearLevel.STATE_CLEAR_LEVEL_NONE } } } });
            List<StageClearState> states = hero._latest_chapter._stage_state[0];
            Assert.Equal(new[] { StageClearState.kClear_A, StageClearState.kOpen, StageClearState.kLock }, states.GetRange(0, 3));

            var go = new GameObject("stage_node", typeof(RectTransform));
            StageNode node = go.AddComponent<StageNode>();
            GameObject lock_object = Child(go, "lock");
            var grades = new GameObject[5];
            for (int i = 0; i < grades.Length; i++) grades[i] = Child(go, "grade" + i);
            GameSetup.Set(node, "_name_text", Child(go, "name").AddComponent<Text>());
            GameSetup.Set(node, "_lock_object", lock_object);
            GameSetup.Set(node, "_open_object", Child(go, "open"));
            GameSetup.Set(node, "_clear_grade_object", grades);
            node._flag_transform = Child(go, "flag").transform;
            node._focus_object = Child(go, "focus");
            int clicked = -1;
            GameSetup.Set(node, "_click_delegate", (Action<int>)(no => clicked = no));
            var node_set = new GameObject("node_set", typeof(RectTransform));

            node.Setting(node_set.transform, "1-3", false, states[2]);
            Assert.True(lock_object.activeSelf);
            node.OnClick();
            Assert.Equal(-1, clicked);

            node.Setting(node_set.transform, "1-1", false, states[0]);
            Assert.False(lock_object.activeSelf);
            Assert.True(grades[3].activeSelf);   // D, C, B, A, S
            Assert.False(grades[4].activeSelf);
            node.OnClick();
            Assert.Equal(0, clicked);
        }
    }
}
