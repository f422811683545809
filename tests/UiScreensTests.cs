using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TorsaLio;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The screens' jobs on a hero with worn, locked and spare items, through the scenes' own entries, with the prefab's wiring set
    // as the editor would (inventory, smith, orbs, alchemy, pets, skills and fashion, town shop and mail), and the rules they
    // rest on: evolution, selling, mail, achievements, shop marks, world-map stage nodes.
    [Collection("PlayerLoop")]
    public class UiScreensTests
    {
        // Records the game-server calls a screen makes (Hub.game_proxy is the GameServer.Proxy interface).
        public class ProxyRecorder : DispatchProxy
        {
            public List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
            public KeyValuePair<string, object[]> last => calls[calls.Count - 1];

            // the last call was this request with these values
            public void Sent(string method, params object[] args)
            {
                Assert.Equal(method, last.Key);
                Assert.Equal(args, last.Value);
            }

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

        static EquipmentItem Item(long item_id, int data_id, int grade, bool is_lock = false) =>
            new EquipmentItem { item_id = item_id, data_id = data_id, grade = grade, level = 1, is_lock = is_lock, random_option_id_list = new List<int>() };

        // Hero 1000 with preset 1 of 2 active, wearing helmet 1, legend weapon 2 and pet 20; legend weapon 3 is locked,
        // legend weapon 4 and helmet 5 are spare; consumables of grade 3 (20101 x3), 1 (20201) and 2 (20301); 1000 gold.
        static TorsaLio.UserData.Hero WornLockedAndSpare(out ProxyRecorder proxy)
        {
            proxy = Game();
            EquipmentItem helmet = Item(1, 10000110, 1), weapon = Item(2, 10000530, 5);
            var pet = new PetItem { item_id = 20, data_id = 60101, grade = 3, level = 1, ability_item_data_id_list = new List<int>(), ability_item_grade_list = new List<int>() };
            var inventory = new ItemInventory
            {
                equipment_item_inventory = new EquipmentItemInventory { item_slot_size = 10, item_list = new List<EquipmentItem>
                    { helmet, weapon, Item(3, 10000530, 5, true), Item(4, 10000530, 5), Item(5, 10000110, 1) } },
                consumable_item_inventory = new ConsumableItemInventory { item_slot_size = 10, item_list = new List<ConsumableItem>
                    { new ConsumableItem { item_id = 50, data_id = 20101, number = 3 }, new ConsumableItem { item_id = 51, data_id = 20201, number = 1 },
                      new ConsumableItem { item_id = 52, data_id = 20301, number = 1 } } },
                pet_item_inventory = new PetItemInventory { item_slot_size = 10, item_list = new List<PetItem> { pet,
                    new PetItem { item_id = 21, data_id = 60201, grade = 1, level = 1, ability_item_data_id_list = new List<int>(), ability_item_grade_list = new List<int>() } } },
                item_preset_inventory = new ItemPresetInventory { preset_size = 2, active_preset_idx = 1, item_preset_list = new List<ItemPreset>
                    { new ItemPreset { preset_idx = 0, equipment_item_list = new List<EquipmentItem>() },
                      new ItemPreset { preset_idx = 1, equipment_item_list = new List<EquipmentItem> { helmet, weapon }, pet_item = pet } } },
            };
            Hub.user.ChooseHero(new TorsaLio.GameServer.Hero { hero_id = 7, data_id = 1000, level = 5 }, inventory, null, null, null, null, 1700000000, "");
            Hub.user.gold = 1000;
            return Hub.user._selected_hero;
        }

        static readonly Dictionary<string, Type> _scroll_controllers = new Dictionary<string, Type>
        {
            { "_infinite_scroll_obj", typeof(GridItemControllerLimited) }, { "_orb_scroll_obj", typeof(OrbCarvingMaterialControllerLimited) },
            { "_set_option_scroll_obj", typeof(SetItemControllerLimited) }, { "_rune_scroll_obj", typeof(RuneEquipControllerLimited) },
        };

        // A scene or popup with what its prefab wires in the editor: a text, object, transform, slider or image for each
        // serialized field (and each entry of the arrays), and for a list an InfiniteScroll in a ScrollRect whose row
        // prototype is an empty grid row, with the list's controller. Active (Awake has run) unless told otherwise.
        static T Scene<T>(bool active = true) where T : MonoBehaviour
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.SetActive(false);
            T scene = go.AddComponent<T>();
            for (Type type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetCustomAttribute<SerializeField>() == null || field.GetValue(scene) is UnityEngine.Object)
                        continue;
                    if (field.FieldType.IsArray)
                    {
                        var array = (Array)field.GetValue(scene) ?? Array.CreateInstance(field.FieldType.GetElementType(), 8);
                        for (int i = 0; i < array.Length; i++)
                            array.SetValue(Part(go, field.Name + i, field.FieldType.GetElementType()), i);
                        field.SetValue(scene, array);
                    }
                    else if (_scroll_controllers.ContainsKey(field.Name))
                    {
                        GameObject view = Child(go, field.Name + "_view");
                        view.AddComponent<ScrollRect>();
                        GameObject content = Child(view, field.Name), row = Child(content, "row");
                        GameSetup.Set(row.AddComponent<GridGroupItem>(), "_grid_items", new GridItem[0]);
                        GameSetup.Set(content.AddComponent<InfiniteScroll>(), "itemPrototype", row.transform);
                        content.AddComponent(_scroll_controllers[field.Name]);
                        field.SetValue(scene, content);
                    }
                    else
                        field.SetValue(scene, Part(go, field.Name, field.FieldType));
                }
            go.SetActive(active);
            return scene;
        }

        // A smith-type scene filled as the screen opens it, and the items its grid lists
        static T Smith<T>() where T : SmithSceneBase
        {
            T scene = Scene<T>();
            scene.SmithSetting();
            return scene;
        }

        static List<ItemBase> Listed(SmithSceneBase scene) => Field<List<ItemBase>>(scene, "_item_bases");

        static object Part(GameObject parent, string name, Type type)
        {
            if (type == typeof(GameObject)) return Child(parent, name);
            if (type == typeof(Transform)) return Child(parent, name).transform;
            if (type == typeof(Text) || type == typeof(Slider) || type == typeof(Image)) return Child(parent, name).AddComponent(type);
            return null;
        }

        static T Field<T>(object target, string field)
        {
            FieldInfo info = null;
            for (Type t = target.GetType(); info == null; t = t.BaseType) info = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
            return (T)info.GetValue(target);
        }

        static List<long> Ids(IEnumerable<ItemBase> items)
        {
            var ids = new List<long>();
            foreach (ItemBase item in items) ids.Add(item.item_id);
            return ids;
        }

        static ResponseMessage Answer(RmiID rmi_id, ResultMessage result) => new ResponseMessage { rmi_id = rmi_id, cmd_result = result };

        // Inventory: the weapon tab lists the worn weapon, the consumables come by grade, equipping from the item's detail
        // popup changes that part in the active preset (1) and keeps the rest worn, and the inventory expands.
        [Fact]
        public void InventoryListsWornItemsEquipsIntoTheActivePresetAndExpands()
        {
            TorsaLio.UserData.Hero hero = WornLockedAndSpare(out ProxyRecorder proxy);
            EquipmentScene scene = Smith<EquipmentScene>();
            Assert.Equal(new long[] { 2, 3, 4 }, Ids(Listed(scene)).OrderBy(id => id));
            scene.OnClickTab((int)ExcelSheetData.Category.kInvenUseitem);
            Assert.Equal(new long[] { 50, 52, 51 }, Ids(Listed(scene)));

            ItemIcon icon = new GameObject("icon").AddComponent<ItemIcon>();
            GameSetup.Set(icon, "_item", hero._item_inventory[4]);
            Call(scene, "OnEquipItem", icon);
            proxy.Sent("EquipItems");
            Assert.Equal(1, hero._save_preset_idx);
            Assert.Equal(new long[] { 1, 4 }, hero._save_equipment_item_id_list.OrderBy(id => id));
            Assert.Equal(20, hero._save_pet_item_id);

            // the expand popup of the equipment tab: two slots more at 10 rubies each (store_system 30210310)
            Hub.user.ruby = 20;
            ExpendInventoryPopup popup = Scene<ExpendInventoryPopup>();
            popup.Init(ExpendInventoryPopup.SlotType.kEquipmentItemInventory);
            popup.OnClickPlus();
            popup.OnValueChangedSlider();
            popup.OnClickOk();
            proxy.Sent("ExpandInventorySlots", 30210310, 2);
            scene.ProcessReceivedMessage(Answer(RmiID.kExpandInventorySlots, new ResultMessage { item_inventory = new ItemInventory {
                equipment_item_inventory = new EquipmentItemInventory { item_slot_size = 12, item_list = new List<EquipmentItem>(hero._item_inventory.Values) } } }));
            Assert.Equal(12, hero._item_inventory_size);
        }

        // Smith: the worn legend weapon is an upgrade target; with the spare helmet as material (90 exp, level 1 -> 1 with 90 of 250)
        // the run asks 90 * 100 / 10 gold. Legend weapons are trans targets at 1100 power stones (item_grade_value row 21),
        // and the spare one (not the worn or the locked one) is a customize material.
        [Fact]
        public void SmithUpgradesTheWornWeaponAndShowsLegendTransTargetsAndMaterials()
        {
            TorsaLio.UserData.Hero hero = WornLockedAndSpare(out ProxyRecorder proxy);
            EquipmentItem worn = hero._item_inventory[2];
            SmithMainUpgrade upgrade = Smith<SmithMainUpgrade>();
            Assert.Contains(worn, Listed(upgrade));
            // what picking the worn weapon and then the spare helmet sets, and the confirm popup's OK
            GameSetup.Set(upgrade, "_target_item", worn);
            GameSetup.Set(upgrade, "_material_items", new List<ItemBase> { hero._item_inventory[5] });
            Call(upgrade, "RunUpgrade");
            proxy.Sent("UpgradeEquipmentItem", 2L, new List<long> { 5 }, new List<int>(), new List<int>(), 1, 90, 900);

            SmithMainTrans trans = Smith<SmithMainTrans>();
            Assert.Equal(new long[] { 2, 3, 4 }, Ids(Listed(trans)).OrderBy(id => id));
            Assert.Equal(1100, SmithMainTrans.GetTransCost(worn));

            Assert.True(SmithMainCustomize.IsCustomizeMaterial(worn, hero._item_inventory[4]));
            Assert.False(SmithMainCustomize.IsCustomizeMaterial(hero._item_inventory[4], hero._item_inventory[3]));
            Assert.False(SmithMainCustomize.IsCustomizeMaterial(hero._item_inventory[4], worn));
        }

        // Orbs: the worn legend weapon is listed for carving, an orb goes into the picked slot, and the mount and unmount
        // costs come from item_grade_value rows 17-20 (legend column).
        [Fact]
        public void OrbCarvingMountsAnOrbOnTheWornWeapon()
        {
            TorsaLio.UserData.Hero hero = WornLockedAndSpare(out ProxyRecorder proxy);
            EquipmentItem worn = hero._item_inventory[2];
            OrbCarvingScene scene = Smith<OrbCarvingScene>();
            Assert.Contains(worn, Listed(scene));
            GameSetup.Set(scene, "_target_item", worn);
            GameSetup.Set(scene, "_select_slot", 0);
            Call(scene, "RunMount", 50101);
            proxy.Sent("MountOrb", 2L, 0, 50101);
            Assert.Equal(new[] { 900, 950, 1000, 1050 }, new[] { GradeValueType.kOrbMountGoldCost, GradeValueType.kOrbUnmountGoldCost,
                GradeValueType.kOrbUnmountRubyCost, GradeValueType.kOrbUnmountPStoneCost }.Select(type => SmithSceneBase.GetGradeValue(type, worn)));

            // stones bought through the shortage notice while an orb popup stays open (its Init found none) count at OK
            Hub.user.pstone = 1050;
            int oks = 0;
            OrbSocketOpenPopup socket = Scene<OrbSocketOpenPopup>();
            GameSetup.Set(socket, "_use_pstone_count", 1050);
            GameSetup.Set(socket, "_click_ok", (Action)(() => oks++));
            socket.OnClickOk();
            Assert.Equal(1, oks);
            OrbUnmountPopup unmount = Scene<OrbUnmountPopup>();
            GameSetup.Set(unmount, "_use_pstone_count", 1050);
            GameSetup.Set(unmount, "_click_ok", (Action)(() => oks++));
            unmount.OnClickOk();
            Assert.Equal(2, oks);
        }

        // Alchemy: of the three legend weapons only the spare one is an equip-change material (worn and locked are not), so the
        // weapon tab counts 1 and the town's alchemy mark shows; the cost (alchemy_basic) shows the gold that is short in red.
        [Fact]
        public void AlchemyCountsTheSpareLegendWeapon()
        {
            TorsaLio.UserData.Hero hero = WornLockedAndSpare(out _);
            Hub.user.pstone = 10;
            AlchemyEquipChangeScene scene = Scene<AlchemyEquipChangeScene>();
            Call(scene, "Start");
            Assert.Equal("1", Field<Text[]>(scene, "_tab_count_text")[(int)ExcelSheetData.Category.kInvenWeapon].text);
            Assert.Equal("<color=red>1,000</color>/5,000", Field<Text>(scene, "_cost_text").text);
            Assert.Equal("10/10", Field<Text>(scene, "_pstone_cost_text").text);
            hero.RefreshSmithGuideMark();
            Assert.True(hero.IsGuideAlchemyUI);
        }

        // Pets: the worn pet is listed for promotion and the confirm sends it.
        [Fact]
        public void PetPromoteSendsTheWornPet()
        {
            TorsaLio.UserData.Hero hero = WornLockedAndSpare(out ProxyRecorder proxy);
            PetPromoteScene scene = Smith<PetPromoteScene>();
            Assert.Equal(new long[] { 20, 21 }, Ids(Listed(scene)).OrderBy(id => id));
            GameSetup.Set(scene, "_target_item", hero._pet_item_inventory[20]);
            Call(scene, "RunPromote");
            proxy.Sent("PromotePetItem", 20L);
        }

        // Skills: with skill preset 1 active, equipping a skill writes preset 1; the page shows skills 1-10 of the class on two
        // pages (the passive 110 on the second). Fashion: a bought model is owned (the local save answers the store) and paid for.
        [Fact]
        public void SkillsEquipIntoTheActivePresetAndABoughtModelIsOwned()
        {
            TorsaLio.UserData.Hero hero = WornLockedAndSpare(out ProxyRecorder proxy);
            hero.AddSkillInventory(new SkillInventory { skill_list = new List<Skill> { new Skill { data_id = 101 }, new Skill { data_id = 104 } }, active_preset_idx = 1,
                skill_preset_list = new List<SkillPreset> { new SkillPreset { preset_idx = 0, skill_data_id_list = new List<int> { 101, 0 } },
                                                            new SkillPreset { preset_idx = 1, skill_data_id_list = new List<int> { 101, 0 } } } });
            SkillEquipScene scene = Scene<SkillEquipScene>();
            // Start builds the skill pages from the engine's skill_frame prefab, which is not here
            Assert.Contains("SkillFrame.Create", Record.Exception(() => Call(scene, "Start")).ToString());
            SkillIcon skill = new GameObject("skill").AddComponent<SkillIcon>();
            skill.skill_data_id = 104;
            GameSetup.Set(scene, "_select_skill_icon", skill);
            scene.OnClickEquipSlot(1);
            proxy.Sent("EquipSkills", 1, new List<int> { 101, 104 });
            Assert.Equal(2, SkillEquipScene.GetPageCount(hero));
            Assert.Equal(110, Hub.data_mgr.GetHeroSkillDataList(hero._hero_data.Class)[9].ID);

            // The store on the game's client: the helmet model picked (its icon is a prefab), Buy, and the confirm popup's OK.
            GameServerForHttp client = new GameObject("GameServer").AddComponent<GameServerForHttp>();
            GameSetup.Set(Hub.instance, "_game_proxy", client);
            GameSetup.Set(Hub.instance, "_net_loading", new GameObject("NetLoading"));
            FashionStoreScene store = Scene<FashionStoreScene>();
            PlayerLoop.RunFrame(); // Start registers the EchoServer's handlers and enters the store
            GameSetup.Set(store, "_select_model", Hub.data_mgr.GetEquipModelData(10000110));
            Assert.Contains("GeneralPopup.Open", Record.Exception(() => store.OnClickBuy()).ToString());
            client.BuyFashionProduct(10000110);
            PlayerLoop.RunFrame();
            Assert.Equal(0u, Hub.user.gold);
            client.EnterFashionStore(); // the store's refresh, after the toast (a prefab)
            PlayerLoop.RunFrame();
            Assert.Equal(new List<int> { 10000110 }, Field<List<int>>(store, "_released_model_id_list"));
        }

        // Town: the shop opened without a tab shows its first tab (ruby); the GetMailList answer is kept and opens the mail popup.
        // Both popups are prefabs of the engine, so the loads here are null: the tests stop where they would show.
        [Fact]
        public void TownShopOpensOnItsFirstTabAndMailOpensFromItsAnswer()
        {
            TorsaLio.UserData.Hero hero = WornLockedAndSpare(out ProxyRecorder proxy);
            TownScene town = Scene<TownScene>(false);
            Assert.Contains("ShopPopup.Open", Record.Exception(() => town.OnClickShop()).ToString());
            ShopPopup shop = Scene<ShopPopup>();   // as ShopPopup.Open(0, null) leaves it
            var products = new List<Product> { new Product { product_id = 1, tap_menu = 1, is_release = true, reward_item_id = 10000, reward_num = 10 } };
            Assert.Contains("ItemIcon.Create", Record.Exception(() => shop.ProcessReceivedMessage(
                Answer(RmiID.kEnterCashStore, new ResultMessage { product_list = products, product_buy_count_list = new List<ProductBuyCount>() }))).ToString());
            Assert.True(Field<GameObject[]>(shop, "_tab_active")[(int)ExcelSheetData.ShopTabType.kRuby].activeSelf);

            town.OnClickMail();
            proxy.Sent("GetMailList");
            var mails = new List<Mail> { new Mail { mail_id = 1, hero_id = 7, reward = new Reward { data_id = 20101, num = 1 } } };
            Assert.Contains("MailPopup.Open", Record.Exception(() => town.ProcessReceivedMessage(Answer(RmiID.kGetMailList, new ResultMessage { mail_list = mails }))).ToString());
            Assert.Equal(1, hero._mail[0].mail_id);
        }

        // Selling the selected items: the check popup sums Sell * grade value * level value / 10 for equipment
        // (100 * 10 * 5 / 10) and Sell times the count for consumables (10 * 3), and alerts when a high grade is among them.
        [Fact]
        public void SellPriceSumOfSelectedItems()
        {
            Game();
            var go = new GameObject("pop_check_sell");
            go.SetActive(false);
            CheckSellPopup popup = go.AddComponent<CheckSellPopup>();
            foreach (string field in new[] { "_title_obj", "_info1_obj", "_item_info_obj", "_cost_obj", "_slider_obj", "_slider_cost_obj" })
                GameSetup.Set(popup, field, Child(go, field));
            Text info = Child(go, "_info1_text").AddComponent<Text>();
            GameSetup.Set(popup, "_title", Child(go, "_title").AddComponent<Text>());
            GameSetup.Set(popup, "_info1_text", info);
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
            Assert.DoesNotContain("<color=red>", info.text);

            // a legend item among them adds the high-grade alert
            GameSetup.Set(icons[0], "_item", new EquipmentItem { item_id = 4, data_id = 10000530, grade = 5, level = 1 });
            Call(popup, "Setting", CheckSellPopup.PopupType.SellItemMultiple);
            Assert.Contains("<color=red>", info.text);
        }

        // Evolution: the cost row is the one of the item's part and grade (ItemBase.GetEvolutionTableID: part * 10 + grade);
        // gold or stones short refuse it, the top grade can't evolve.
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

        // An achievement row's reward button passes the row on only while the server names a reward id for it.
        [Fact]
        public void AchievementRewardButtonOnlyWithARewardToTake()
        {
            AchievementList row = new GameObject("achievement").AddComponent<AchievementList>();
            int clicked = 0;
            GameSetup.Set(row, "_click_delegate", (AchievementControllerLimited.OnClickEvent)(frame => clicked++));
            GameSetup.Set(row, "_achievement", new Achievement { start_achievement_id = 100, reference_achievement_id = 101, rewarded_achievement_id = 0 });
            row.OnClickReward();
            Assert.Equal(0, clicked);
            GameSetup.Set(row, "_achievement", new Achievement { start_achievement_id = 200, reference_achievement_id = 202, rewarded_achievement_id = 201, is_clear = true });
            row.OnClickReward();
            Assert.Equal(1, clicked);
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

        // Auto-repeat battle: stopping it (its confirm's OK) takes only its own escape entry off the stack, and backing out of
        // the start popup and then keeping it ("cancel" on the stop confirm) starts no countdown.
        [Fact]
        public void RepeatBattleStopKeepsTheEscapeStackAndBackOnTheStartPopupStartsNothing()
        {
            WornLockedAndSpare(out _);
            EscapeManager.instance.Push(null);   // the screen under the popup
            int entries = EscapeManager.instance.Count(), starts = 0;
            RepeatBattlePopup popup = Scene<RepeatBattlePopup>();
            GameSetup.Set(popup, "_click_start", (Action)(() => starts++));
            Call(popup, "PlayingSetting");
            Assert.Contains("GeneralPopup.Open", Record.Exception(() => popup.OnClickRepeatPlayingCancel()).ToString());
            Call(popup, "RepeatBattleCancel");
            PlayerLoop.RunFrame();
            Assert.Equal(entries, EscapeManager.instance.Count());

            popup = Scene<RepeatBattlePopup>();
            GameSetup.Set(popup, "_click_start", (Action)(() => starts++));
            Call(popup, "Setting", 5);
            Assert.Contains("GeneralPopup.Open", Record.Exception(() => EscapeManager.instance.Run()).ToString());
            Call(popup, "RepeatBattleClose");
            for (int i = 0; i < 6; i++) PlayerLoop.RunFrame(1f);
            Assert.Equal(0, starts);
        }
    }
}
