/*
 * Translates game enums and small integers into asset bundle names and asset names, through string
 * constants and static switch lookups. Getters for bundle names sit beside getters for asset
 * names, and several different lookups return the same bundle name. An input with no matching case
 * usually yields an empty string. Some lookups fall back to a default name instead, and the two
 * array-indexed lookups throw on an index outside their array. No state is kept: GetModeKeyPath
 * reads the selected hero and GetTableDataBundlePath reads the current language from global
 * objects, and every other method depends only on its arguments.
 */
using UnityEngine;

namespace TorsaLio
{
    /// <summary>
    /// Every member is const or static, so the class is used only through its type name and holds
    /// no instance state.
    /// </summary>
    public class AssetBundlePath
    {
        /// <summary>
        /// The scene constants name scenes or their bundles. GetSceneBundlePath returns some of
        /// them directly, but for several scenes it returns a different literal. Editing a constant
        /// here therefore does not necessarily change what that method yields.
        /// </summary>
        public const string kLogo = "00_company_logo";
        public const string kTitle = "01_main_title_login";
        public const string kHeroSelect = "02_select_hero";
        public const string kProlog = "03_prolog";
        /// <summary>
        /// GetSceneBundlePath returns this for the town and every town sub-screen. It has the same
        /// text as kTownPopupBundle and is what GetHeaderUIBundlePath returns.
        /// </summary>
        public const string kTown = "03_town";
        /// <summary>
        /// SceneIndex.kStory resolves to kChapterFileBundlePath in GetSceneBundlePath, not to this
        /// value.
        /// </summary>
        public const string kStory = "0_chapter_HUD";
        public const string kEquipment = "03_town_inventory";
        public const string kSkill = "03_town_skill";
        public const string kPetAcademy = "03_town_pet_academy";
        public const string kPetUpgrade = "03_town_pet_upgrade";
        public const string kPetPromote = "03_town_pet_promote";
        public const string kPetCombine = "03_town_pet_combine";
        public const string kPetAbilityCarving = "03_town_pet_ability_carving";
        public const string kSmith = "03_town_smith";
        public const string kSmithEnchant = "03_town_smith_enchant";
        public const string kSmithUpgrade = "03_town_smith_upgrade";
        public const string kSmithCompose = "03_town_smith_custmize";
        public const string kSmithPromotion = "03_town_smith_evolution";
        public const string kSmithTrans = "03_town_smith_transcendence";
        public const string kAlchemy = "03_town_alchemy";
        public const string kAlchemyEquipChange = "03_town_alchemy_equip_change";
        public const string kAlchemyPartsChange = "03_town_alchemy_parts_chnage";
        public const string kAlchemySetOptionChange = "03_town_alchemy_setoption_change";
        public const string kOrbCarving = "03_town_orb_carving";
        public const string kGuild = "03_town_guild";
        public const string kGuildInventory = "03_town_guild_inventory";
        public const string kItemCollection = "04_town_collection";
        public const string kSmithMix = "03_town_smith_mix";
        public const string kSmithItemCustomize = "03_town_smith_item_customize";
        public const string kSmithRemodel = "03_town_smith_inventory";
        public const string kSkin = "03_town_skin";
        public const string kShop = "03_town_shop";
        public const string kStageInfo = "03_town_stage_info";
        public const string kFashionStore = "04_fashion_store";
        public const string kAchievement = "03_town_achievement";
        public const string kFriend = "03_town_friend";
        public const string kEventMission = "03_town_event_mission";
        public const string kRaid = "04_raid_multiplay";
        public const string kRaidRoom = "04_raid_room";
        public const string kRaidLobby = "dungeon_lobby";
        public const string kArena = "09_arena_(new)";
        public const string kArenaMain = "09_arena_main";
        public const string kSkyAltar = "03_sky_altar";
        public const string kSpiritIsland = "04_spirit_island";
        public const string kSpiritIslandStage = "04_spirit_island_stage";
        public const string kWorldGate = "08_world_gate";
        /// <summary>
        /// Returned by GetSceneBundlePath for both the dungeon and dungeon lobby scenes.
        /// </summary>
        public const string kDungeon = "04_dungeon";
        public const string kDungeonLobby = "04_dungeon_lobby";
        /// <summary>
        /// GetSceneBundlePath sends the matching scene to kChapterFileBundlePath rather than to
        /// this value.
        /// </summary>
        public const string kAbyssBreak = "03_forbidden_tower";
        public const string kInGame = "05_ingame";
		public const string kChallengeMap = "04_challenge_mode";
        public const string kArcade = "04_arcade";
        public const string kArcadeRoom = "04_arcade_room";
        public const string kArcadeLobby = "m01_arcade_lobby";
        public const string kCheat = "cheat_scene";
        /// <summary>
        /// Unlike the other constants, this holds a slash-separated path rather than a bare name.
        /// GetHeaderUIPath returns only its final segment, as a separate literal, and
        /// GetHeaderUIBundlePath returns kTown. Changing one of the three therefore does not update
        /// the others.
        /// </summary>
        public const string kHeaderUI = "7_ui/03_town/03_town_goods_info";
        /// <summary>
        /// Shared by the story and abyss break scenes in GetSceneBundlePath.
        /// </summary>
        public const string kChapterFileBundlePath = "04_world_map";

        /// <summary>
        /// GetLoadingUIPath returns this value, so renaming it also changes the loading UI asset
        /// name.
        /// </summary>
        public const string kLoadingStoryBundlePath = "03_loading";
        /// <summary>
        /// Returned by GetSceneBundlePath for both the raid and raid room scenes.
        /// </summary>
        public const string kRaidBundlePath = "04_raid";

        public const string kRaidRoomMakePopupPrefab = "pop_raid_room_make";

        /// <summary>
        /// Returned by GetSceneBundlePath for both the arcade and arcade room scenes.
        /// </summary>
        public const string kArcadeBundlePath = "07_arcade";
        public const string kArcadeRoomMakePopupPrefab = "pop_arcade_room_make";

        public const string kChatting = "";

        public const string kErrorPopupBundle = "98_popup";
        public const string kErrorPopupPrefab = "error";

        /// <summary>
        /// Has the same text as kTown, so the town scene bundle and the name given for these popups
        /// are one and the same bundle name.
        /// </summary>
        public const string kTownPopupBundle = "03_town";
        public const string kOptionPopupPrefab = "pop_option";
        public const string kOptionConsolePopupPrefab = "pop_option_console";
        public const string kHelpPopupPrefab = "pop_help";

        public const string kAttenDanceRewardPopupPrefab = "pop_attendance_reward";
        public const string kEvenetAttenDanceRewardPopupPrefab = "pop_open_event";


        /// <summary>
        /// Maps a scene to the bundle name for its assets, and many scenes share one bundle. Each
        /// town sub-screen, such as inventory, smith, pet, alchemy and guild, resolves to kTown.
        /// Story and abyss break resolve to kChapterFileBundlePath, and the four arena scenes
        /// resolve to one arena literal. Any scene without a case, including an enum member added
        /// later, falls out of the switch and gets an empty string, so a new scene needs its own
        /// case here.
        /// </summary>
        public static string GetSceneBundlePath(SceneIndex scene)
        {
            switch (scene)
            {
                case SceneIndex.kLogo:
                    return kLogo;
                case SceneIndex.KLogin:
                    return kTitle;
                case SceneIndex.kHeroSelect:
                    return kHeroSelect;
                case SceneIndex.kProlog:
                    return kProlog;
                // The town sub-screens have no bundle of their own here. Adding a town screen to
                // SceneIndex without listing it makes it return an empty string instead of kTown.
                case SceneIndex.kTown:
                case SceneIndex.kInventory:
                case SceneIndex.kSkill:
                case SceneIndex.kShop:
                case SceneIndex.kFashionMagicShop:
                case SceneIndex.kSmith:
                case SceneIndex.kSmithUpgrade:
                case SceneIndex.kSmithPromotion:
                case SceneIndex.kSmithCompose:
                case SceneIndex.kSmithSetOptionCarving:
                case SceneIndex.kStageInfo:
                case SceneIndex.kPetAcademy:
                case SceneIndex.kPetUpgrade:
                case SceneIndex.kPetAbilityCarving:
                case SceneIndex.kPetPromote:
                case SceneIndex.kEventMission:
                case SceneIndex.kAchievement:
                case SceneIndex.kFriend:
                case SceneIndex.kPetCombine:
                case SceneIndex.kSmithMix:
                case SceneIndex.kGuild:
                case SceneIndex.kGuildInventory:
                case SceneIndex.kItemCollection:
                case SceneIndex.kAlchemy:
                case SceneIndex.kAlchemyEquipChange:
                case SceneIndex.kAlchemyPartsChange:
                case SceneIndex.kAlchemySetOptionChange:
                case SceneIndex.kOrbCarving:
                case SceneIndex.kSmithTrans:
                    return kTown;
                case SceneIndex.kStory:
                case SceneIndex.kAbyssBreak:
                    return kChapterFileBundlePath;
                // Returns a literal rather than kSkyAltar, whose text differs.
                case SceneIndex.kSkyAltar:
                    return "04_sky_tower";
                case SceneIndex.kSpiritIsland:
                case SceneIndex.kSpiritIslandStage:
                    return kSpiritIsland;
                case SceneIndex.kRaid:
                case SceneIndex.kRaidRoom:
                    return kRaidBundlePath;
                case SceneIndex.kChallengeMap:
                    return kChallengeMap;
                // Returns a HUD bundle literal, not the kInGame constant.
                case SceneIndex.kInGame:
                    return "05_ingame_hud";
                // Returns a literal rather than kWorldGate, whose text differs.
                case SceneIndex.kWorldGate:
                    return "08_battle_field";
                case SceneIndex.kArcade:
                case SceneIndex.kArcadeRoom:
                    return kArcadeBundlePath;
                // All four arena scenes share one bundle. SceneIndex.kArenaMain here is the scene,
                // not the kArenaMain constant, whose text differs from the returned name.
                case SceneIndex.kArenaMain:
                case SceneIndex.kArena1vs1:
                case SceneIndex.kArena3vs3:
                case SceneIndex.kArenaPVP:
                    return "09_arena";
                case SceneIndex.kDungeon:
                case SceneIndex.kDungeonLobby:
                    return kDungeon;
                case SceneIndex.kCheat:
                    return "91_etc";
            }
            // Reached by every scene without a case above.
            return "";
        }

        /// <summary>
        /// Turns a tutorial pointer type into the asset name of its graphic. Of the listed types
        /// only kArrowDown maps to an arrow name, and the rest map to finger names. The A and B
        /// variants keep their uppercase suffix, so kFingerLeftA gives tutorial_finger_left_A.
        /// Unlisted types yield an empty string.
        /// </summary>
        public static string GetDirectionIconPath(UIArrowType type)
        {
            switch (type)
            {
                case UIArrowType.kArrowDown:
                    return "tutorial_arrow_down";
                case UIArrowType.kFingerUp:
                    return "tutorial_finger_up";
                case UIArrowType.kFingerDown:
                    return "tutorial_finger_down";
                case UIArrowType.kFingerLeft:
                    return "tutorial_finger_left";
                case UIArrowType.kFingerLeftA:
                    return "tutorial_finger_left_A";
                case UIArrowType.kFingerLeftB:
                    return "tutorial_finger_left_B";
                case UIArrowType.kFingerRight:
                    return "tutorial_finger_right";
                case UIArrowType.kFingerRightA:
                    return "tutorial_finger_right_A";
                case UIArrowType.kFingerRightB:
                    return "tutorial_finger_right_B";
            }
            return "";
        }
        /// <summary>
        /// Returns the per-class hero asset name. The names follow the pattern c{n}_{class}_p, with
        /// n running 1 to 6 from kSorceress to kKnight. kPriest and kNecromancer have explicit
        /// cases returning an empty string, the same result as any unlisted class.
        /// </summary>
        public static string GetHeroClassPath(ExcelSheetData.ClassType type)
        {
            switch (type)
            {
                case ExcelSheetData.ClassType.kSorceress:
                    return "c1_sorceress_p";
                case ExcelSheetData.ClassType.kFighter:
                    return "c2_fighter_p";
                case ExcelSheetData.ClassType.kAssassin:
                    return "c3_assassin_p";
                case ExcelSheetData.ClassType.kSwordman:
                    return "c4_swordman_p";
                case ExcelSheetData.ClassType.kGunner:
                    return "c5_gunner_p";
                case ExcelSheetData.ClassType.kKnight:
                    return "c6_knight_p";
                case ExcelSheetData.ClassType.kPriest:
                    return "";
                case ExcelSheetData.ClassType.kNecromancer:
                    return "";
            }
            return "";
        }

        /// <summary>
        /// Returns exactly the same names as GetHeroClassPath for every class. The two are separate
        /// methods, so a rename in one does not carry over to the other.
        /// </summary>
        public static string GetHeroPrefabPath(ExcelSheetData.ClassType type)
        {
            switch (type)
            {
                case ExcelSheetData.ClassType.kSorceress:
                    return "c1_sorceress_p";
                case ExcelSheetData.ClassType.kFighter:
                    return "c2_fighter_p";
                case ExcelSheetData.ClassType.kAssassin:
                    return "c3_assassin_p";
                case ExcelSheetData.ClassType.kSwordman:
                    return "c4_swordman_p";
                case ExcelSheetData.ClassType.kGunner:
                    return "c5_gunner_p";
                case ExcelSheetData.ClassType.kKnight:
                    return "c6_knight_p";
                case ExcelSheetData.ClassType.kPriest:
                    return "";
                case ExcelSheetData.ClassType.kNecromancer:
                    return "";
            }
            return "";
        }

        /// <summary>
        /// Illustration names do not reuse the class words of the other lookups for the first
        /// class. kSorceress gives illust_hero_mage_p while GetHeroClassPath gives c1_sorceress_p,
        /// so these names cannot be derived from the class path.
        /// </summary>
        public static string GetHeroIllustPath(ExcelSheetData.ClassType type)
        {
            switch (type)
            {
                case ExcelSheetData.ClassType.kSorceress:
                    return "illust_hero_mage_p";
                case ExcelSheetData.ClassType.kFighter:
                    return "illust_hero_fighter_p";
                case ExcelSheetData.ClassType.kAssassin:
                    return "illust_hero_assassin_p";
                case ExcelSheetData.ClassType.kSwordman:
                    return "illust_hero_swordman_p";
                case ExcelSheetData.ClassType.kGunner:
                    return "illust_hero_gunner_p";
                case ExcelSheetData.ClassType.kKnight:
                    return "illust_hero_knight_p";
                case ExcelSheetData.ClassType.kPriest:
                    return "";
                case ExcelSheetData.ClassType.kNecromancer:
                    return "";
            }
            return "";
        }

        /// <summary>
        /// Combines hero class and equipment slot into an atlas bundle name of the form
        /// c{n}_01000_{letter}. Here n is the class number 1 to 6, and the letter runs a to f for
        /// helmet, armor, weapon, pants, belt and wing. For example, a gunner belt gives
        /// c5_01000_e. Any other item type leaves the inner switch and ends at the final
        /// empty-string return, as do kPriest, kNecromancer and unlisted classes.
        /// </summary>
        public static string GetAtlasBundlePath(ExcelSheetData.ClassType class_type, ExcelSheetData.ItemType item_type)
        {
            switch (class_type)
            {
                case ExcelSheetData.ClassType.kSorceress:
                    switch (item_type)
                    {
                        case ExcelSheetData.ItemType.kHelmet:
                            return "c1_01000_a";
                        case ExcelSheetData.ItemType.kArmor:
                            return "c1_01000_b";
                        case ExcelSheetData.ItemType.kWeapon:
                            return "c1_01000_c";
                        case ExcelSheetData.ItemType.kPants:
                            return "c1_01000_d";
                        case ExcelSheetData.ItemType.kBelt:
                            return "c1_01000_e";
                        case ExcelSheetData.ItemType.kWing:
                            return "c1_01000_f";
                    }
                    // This break leaves the outer switch for item types with no case, so control
                    // reaches the final empty-string return instead of falling into the next
                    // class.
                    break;
             case ExcelSheetData.ClassType.kFighter:
                    switch (item_type)
                    {
                        case ExcelSheetData.ItemType.kHelmet:
                            return "c2_01000_a";
                        case ExcelSheetData.ItemType.kArmor:
                            return "c2_01000_b";
                        case ExcelSheetData.ItemType.kWeapon:
                            return "c2_01000_c";
                        case ExcelSheetData.ItemType.kPants:
                            return "c2_01000_d";
                        case ExcelSheetData.ItemType.kBelt:
                            return "c2_01000_e";
                        case ExcelSheetData.ItemType.kWing:
                            return "c2_01000_f";
                    }
                    break;
              case ExcelSheetData.ClassType.kAssassin:
                    switch (item_type)
                    {
                        case ExcelSheetData.ItemType.kHelmet:
                            return "c3_01000_a";
                        case ExcelSheetData.ItemType.kArmor:
                            return "c3_01000_b";
                        case ExcelSheetData.ItemType.kWeapon:
                            return "c3_01000_c";
                        case ExcelSheetData.ItemType.kPants:
                            return "c3_01000_d";
                        case ExcelSheetData.ItemType.kBelt:
                            return "c3_01000_e";
                        case ExcelSheetData.ItemType.kWing:
                            return "c3_01000_f";

                    }
                    break;
              case ExcelSheetData.ClassType.kSwordman:
                    switch (item_type)
                    {
                        case ExcelSheetData.ItemType.kHelmet:
                            return "c4_01000_a";
                        case ExcelSheetData.ItemType.kArmor:
                            return "c4_01000_b";
                        case ExcelSheetData.ItemType.kWeapon:
                            return "c4_01000_c";
                        case ExcelSheetData.ItemType.kPants:
                            return "c4_01000_d";
                        case ExcelSheetData.ItemType.kBelt:
                            return "c4_01000_e";
                        case ExcelSheetData.ItemType.kWing:
                            return "c4_01000_f";

                    }
                    break;
              case ExcelSheetData.ClassType.kGunner:
                    switch (item_type)
                    {
                        case ExcelSheetData.ItemType.kHelmet:
                            return "c5_01000_a";
                        case ExcelSheetData.ItemType.kArmor:
                            return "c5_01000_b";
                        case ExcelSheetData.ItemType.kWeapon:
                            return "c5_01000_c";
                        case ExcelSheetData.ItemType.kPants:
                            return "c5_01000_d";
                        case ExcelSheetData.ItemType.kBelt:
                            return "c5_01000_e";
                        case ExcelSheetData.ItemType.kWing:
                            return "c5_01000_f";

                    }
                    break;

              case ExcelSheetData.ClassType.kKnight:
                    switch (item_type)
                    {
                        case ExcelSheetData.ItemType.kHelmet:
                            return "c6_01000_a";
                        case ExcelSheetData.ItemType.kArmor:
                            return "c6_01000_b";
                        case ExcelSheetData.ItemType.kWeapon:
                            return "c6_01000_c";
                        case ExcelSheetData.ItemType.kPants:
                            return "c6_01000_d";
                        case ExcelSheetData.ItemType.kBelt:
                            return "c6_01000_e";
                        case ExcelSheetData.ItemType.kWing:
                            return "c6_01000_f";

                    }
                    break;

            }
            return "";
        }

        /// <summary>
        /// Maps a pickup object on the map to its prefab name. The four listed pickups share the
        /// mob2_ prefix and _p suffix, and any other value returns an empty string.
        /// </summary>
        public static string GetMapObjectItemPath(MapObjectItem item)
        {
            switch (item)
            {
                case MapObjectItem.kGold:
                    return "mob2_gold_p"; 
                case MapObjectItem.kHammer:
                    return "mob2_hammer_p";
                case MapObjectItem.kPotion:
                    return "mob2_potion_p";
                case MapObjectItem.kBossPiece:
                    return "mob2_boss_piece_p";
            }
            return "";
        }

        /// <summary>
        /// GetCutSceneBundlePath returns this same literal, so a rename must be made in both
        /// places.
        /// </summary>
        public static string GetHeroEffectPrefabBundlePath()
        {
            return "1_ef_hero_p";
        }

        /// <summary>
        /// Per-class effect bundle names follow ef_c{n}_{class} with n from 1 to 6, so kAssassin
        /// gives ef_c3_assassin. Priest and necromancer get an empty string.
        /// </summary>
        public static string GetHeroEffectBundlePath(ExcelSheetData.ClassType type)
        {
            switch (type)
            {
                case ExcelSheetData.ClassType.kSorceress:
                    return "ef_c1_sorceress";
                case ExcelSheetData.ClassType.kFighter:
                    return "ef_c2_fighter";
                case ExcelSheetData.ClassType.kAssassin:
                    return "ef_c3_assassin";
                case ExcelSheetData.ClassType.kSwordman:
                    return "ef_c4_swordman";
                case ExcelSheetData.ClassType.kGunner:
                    return "ef_c5_gunner";
                case ExcelSheetData.ClassType.kKnight:
                    return "ef_c6_knight";
                case ExcelSheetData.ClassType.kPriest:
                    return "";
                case ExcelSheetData.ClassType.kNecromancer:
                    return "";
            }
            return "";
        }

        /// <summary>
        /// This prefab bundle name carries a numeric prefix and a _p suffix that the name from
        /// GetBossSkillBundlePath lacks.
        /// </summary>
        public static string GetBossSkillPrefabBundlePath()
        {
            return "2_ef_set_skill_p";
        }

        public static string GetBossSkillBundlePath()
        {
            return "ef_set_skill";
        }

        public static string GetEnemyEffectPrefabBundlePath()
        {
            return "5_ef_enemy_p";
        }

        /// <summary>
        /// Builds the enemy effect bundle name by prefixing the given name with ef_, so slime gives
        /// ef_slime. string.Format writes a null argument as an empty string, so null yields ef_
        /// instead of throwing.
        /// </summary>
        public static string GetEnemyEffectBundlePath(string name)
        {
            return string.Format("ef_{0}", name);
        }

        public static string GetCommonEffectPrefabBundlePath()
        {
            return "7_ef_common_p";
        }

        /// <summary>
        /// Unlike the boss skill pair, this plain bundle name keeps the 7_ prefix of its prefab
        /// counterpart and drops only the _p suffix.
        /// </summary>
        public static string GetCommonEffectBundlePath()
        {
            return "7_ef_common";
        }

        /// <summary>
        /// Same name as GetLockIconBundlePath returns.
        /// </summary>
        public static string GetCommonIconBundlePath()
        {
            return "00_common";
        }

        /// <summary>
        /// The icon_com name is also returned by GetEmblemBundlePath and GetProductIconBundlePath,
        /// and it is the fallback of GetItemIconBundlePath.
        /// </summary>
        public static string GetSlotBoxBundlePath()
        {
            return "icon_com";
        }

        /// <summary>
        /// Appends the number as given, so 2 gives slot_bg_2 and -1 gives slot_bg_-1. The value is
        /// not checked against any range.
        /// </summary>
        public static string GetSlotBoxBGName(int i)
        {
            return string.Format("slot_bg_{0}", i);
        }

        /// <summary>
        /// Looks the grade up by position in a fixed seven-entry array, so i must be 0 to 6. For
        /// example, 1 gives slot_box_grade_c and 6 gives slot_box_grade_sr, while any other value
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static string GetSlotBoxGradeName(int i)
        {
            string[] name_arr = {"", "slot_box_grade_c", "slot_box_grade_b", "slot_box_grade_a", "slot_box_grade_s", "slot_box_grade_r", "slot_box_grade_sr"};
            
            return name_arr[i];
        }

        public static string GetEmblemBundlePath()
        {
            return "icon_com";
        }

        /// <summary>
        /// Uses zero-based slots 0 to 5, unlike the one-based numbering of GetHeroFaceIconPath and
        /// GetItemIconBundlePath. So 3 gives Emblem_Swordman here but c3_hero_icon there. Any other
        /// value, including negatives, falls back to Emblem_Wizard rather than an empty name.
        /// </summary>
        public static string GetEmblemPath(int slot)
        {
            switch (slot)
            {
                case 0:
                    return "Emblem_Wizard";
                case 1:
                    return "Emblem_Fighter";
                case 2:
                    return "Emblem_Assassin";
                case 3:
                    return "Emblem_Swordman";
                case 4:
                    return "Emblem_Gunner";
                case 5:
                    return "Emblem_Knight";
                default:
                    return "Emblem_Wizard";
            }
        }

        /// <summary>
        /// Takes a one-based class number and returns icon_c{n} for 1 to 8, so 5 gives icon_c5.
        /// Zero, negatives and anything above 8 return the shared icon_com bundle, so 9 gives
        /// icon_com.
        /// </summary>
        public static string GetItemIconBundlePath(int item_class)
        {
            switch(item_class)
            {
                case 1: // wizard
                    return "icon_c1";
                case 2: // fighter
                    return "icon_c2";
                case 3: // assassin
                    return "icon_c3";
                case 4: // swordman
                    return "icon_c4";
                case 5: // gunner
                    return "icon_c5";
                case 6: // knight
                    return "icon_c6";
                case 7: // priest
                    return "icon_c7";
                case 8: // Necro
                    return "icon_c8";
                default:
                    return "icon_com";

            }
        }

        /// <summary>
        /// Maps item type numbers 1 to 6 to icon names whose numeric suffixes do not follow the
        /// input order. For example, 4 gives inven_icon_blank_8 and 5 gives inven_icon_blank_7, so
        /// the table cannot be replaced by arithmetic. Other numbers return an empty string.
        /// </summary>
        public static string GetItemTypeIconBundlePath(int item_type)
        {
            switch (item_type)
            {
                case 1:
                    return "inven_icon_blank_3";
                case 2:
                    return "inven_icon_blank_4";
                case 3:
                    return "inven_icon_blank_6";
                case 4:
                    return "inven_icon_blank_8";
                case 5:
                    return "inven_icon_blank_7";
                case 6:
                    return "inven_icon_skin_2";
                default:
                    return "";
            }
        }

        public static string GetServantIconBundlePath()
        {
            return "3_servant";
        }

        public static string GetEnemyIconBundlePath()
        {
            return "5_enemy_icon";
        }

        /// <summary>
        /// The guild mark has a full-size and a small bundle name that differ only in the _s suffix
        /// of GetGuildSmallIconBundlePath.
        /// </summary>
        public static string GetGuildIconBundlePath()
        {
            return "icon_guild_mark";
        }

        public static string GetGuildSmallIconBundlePath()
        {
            return "icon_guild_mark_s";
        }

        /// <summary>
        /// Same name as GetHeroIconBundlePath returns.
        /// </summary>
        public static string GetHeroFaceIconBundlePath()
        {
            return "1_hero";
        }

        /// <summary>
        /// Face icons use one-based slots 1 to 6, giving c1_hero_icon through c6_hero_icon. The
        /// default argument 0 and any other value fall back to hero_icon_base, so a call with no
        /// argument yields the base icon.
        /// </summary>
        public static string GetHeroFaceIconPath(int slot = 0)
        {
            switch(slot)
            {
                case 1:
                    return "c1_hero_icon";
                case 2:
                    return "c2_hero_icon";
                case 3:
                    return "c3_hero_icon";
                case 4:
                    return "c4_hero_icon";
                case 5:
                    return "c5_hero_icon";
                case 6:
                    return "c6_hero_icon";
                default:
                    return "hero_icon_base";
            }
        }

        /// <summary>
        /// Uses the same slot numbering as GetHeroFaceIconPath and falls back to the same
        /// hero_icon_base name, which has no gray suffix.
        /// </summary>
        public static string GetHeroFaceIconGrayPath(int slot = 0)
        {
            switch (slot)
            {
                case 1:
                    return "c1_hero_icon_gray";
                case 2:
                    return "c2_hero_icon_gray";
                case 3:
                    return "c3_hero_icon_gray";
                case 4:
                    return "c4_hero_icon_gray";
                case 5:
                    return "c5_hero_icon_gray";
                case 6:
                    return "c6_hero_icon_gray";
                default:
                    return "hero_icon_base";
            }
        }

        public static string GetStagePrefabBundlePath()
        {
            return "5_map_p";
        }

        public static string GetTownBundlePath()
        {
            return "m0_town_01";
        }

        /// <summary>
        /// This and the arcade lobby name below differ in text from the kRaidLobby and kArcadeLobby
        /// constants, so the constants and these methods are not interchangeable.
        /// </summary>
        public static string GetRaidLobbyBundlePath()
        {
            return "m0_dungeon_lobby_01";
        }

        public static string GetArcadeLobbyBundlePath()
        {
            return "m0_arcade_lobby_01";
        }

        public static string GetHeroSkillIconBundlePath()
        {
            return "8_skill";
        }

        public static string GetBlankSkillIconPath()
        {
            return "skill_slot_blank";
        }

        /// <summary>
        /// Same icon_com name as the slot box and emblem bundles. Store icons use the separate
        /// icon_store name below.
        /// </summary>
        public static string GetProductIconBundlePath()
        {
            return "icon_com";
        }

        public static string GetStoreIconBundlePath()
        {
            return "icon_store";
        }

        /// <summary>
        /// Picks the icon name tied to a mode's entry. Story mode computes the name from the
        /// selected hero: the class value minus one is placed after icon_1021 without padding, so a
        /// class value of 3 gives icon_10212_food. That case dereferences
        /// Hub.user._selected_hero._hero_data, so it throws NullReferenceException when any link in
        /// that chain is null. The other modes return fixed names, and unlisted modes return an
        /// empty string.
        /// </summary>
        public static string GetModeKeyPath(SceneIndex index)
        {
            switch (index)
            {
                case SceneIndex.kStory:
                    return string.Format("icon_1021{0}_food", (int)Hub.user._selected_hero._hero_data.Class - 1);
                case SceneIndex.kRaid:
                    // string.Format with no placeholders returns its format text unchanged, so
                    // these calls behave like plain literals.
                    return string.Format("icon_10220_raid_key");
                // kArena1vs1 and kArenaPVP share one ticket icon, and kArena3vs3 uses a separate
                // one. kArenaMain has no case and returns an empty string.
                case SceneIndex.kArena1vs1:
                case SceneIndex.kArenaPVP:
                    return string.Format("icon_10230_arena_ticket");
                case SceneIndex.kArena3vs3:
                    return string.Format("icon_10231_arena_ticket_2");
                // Six modes share one key icon name.
                case SceneIndex.kChallengeMap:
                case SceneIndex.kSpiritIsland:
                case SceneIndex.kSpiritIslandStage:
                case SceneIndex.kWorldGate:
                case SceneIndex.kSkyAltar:
                case SceneIndex.kDungeon:
                    return string.Format("icon_10280_all_key");
                case SceneIndex.kArcade:
                case SceneIndex.kArcadeRoom:
                    return string.Format("icon_10290_arcade_key");

            }
            return "";
        }

        /// <summary>
        /// Maps a currency to its icon name. kKRW and kUSD have explicit cases returning an empty
        /// string. kPstone has an icon here that the ItemType overload does not list.
        /// </summary>
        public static string GetMoneyIconPath(ExcelSheetData.CurrencyType type)
        {
            switch (type)
            {
                case ExcelSheetData.CurrencyType.kKRW: 
                    return "";
                case ExcelSheetData.CurrencyType.kUSD: 
                    return "";
                case ExcelSheetData.CurrencyType.kRuby:
                    return "icon_10000_ruby";
                case ExcelSheetData.CurrencyType.kMileage:
                    return "icon_10010_mileage";
                case ExcelSheetData.CurrencyType.kTopaz: 
                    return "icon_10020_topaz";
                case ExcelSheetData.CurrencyType.kGold:
                    return "icon_10100_gold";
                case ExcelSheetData.CurrencyType.kTrophy: 
                    return "icon_10110_trophy";
                case ExcelSheetData.CurrencyType.kDimensionStone: 
                    return "icon_10120_dimension_stone";
                case ExcelSheetData.CurrencyType.kPstone:
                    return "icon_20402_pstone";
            }
            return "";
        }

        /// <summary>
        /// Overload taking an item type. It repeats the CurrencyType overload's icon names for
        /// ruby, mileage, topaz, gold, trophy and dimension stone, so a renamed icon must be
        /// changed in both.
        /// </summary>
        public static string GetMoneyIconPath(ExcelSheetData.ItemType type)
        {
            switch (type)
            {
                case ExcelSheetData.ItemType.kRuby:
                    return "icon_10000_ruby";
                case ExcelSheetData.ItemType.kMileage:
                    return "icon_10010_mileage";
                case ExcelSheetData.ItemType.kTopaz: 
                    return "icon_10020_topaz";
                case ExcelSheetData.ItemType.kGold: 
                    return "icon_10100_gold";
                case ExcelSheetData.ItemType.kTrophy: 
                    return "icon_10110_trophy";
                case ExcelSheetData.ItemType.kDimensionStone:
                    return "icon_10120_dimension_stone";
            }
            return "";
        }

        /// <summary>
        /// Concatenates the type number, so 3 gives slot_back_3. The number is not range-checked.
        /// </summary>
        public static string GetItemBackIconPath(int item_type)
        {
            return "slot_back_" + item_type;
        }

        public static string GetGameHudBundle()
        {
            return "97_hud";
        }

        /// <summary>
        /// Maps a HUD element type to its asset name. The numeric, gauge, cutscene and notice
        /// entries end in _p, while speech bubbles, emotes and gimmick markers use bare names.
        /// kSpeechBalloon has an explicit empty-string case, and unlisted types also return an
        /// empty string.
        /// </summary>
        public static string GetGameHudPath(HudType type)
        {
            switch (type)
            {
                case HudType.kHealNum:
                    return "hud_num_heal_p";
                case HudType.kAttackDamage:
                    return "hud_num_attack_p";
                case HudType.kAttackCritical:
                    return "hud_critical_attack_p";
                case HudType.kSpellDamage:
                    return "hud_num_spell_p";
                case HudType.kSpellCritical:
                    return "hud_critical_spell_p";
                case HudType.kGage:
                    return "hud_gage_p";
                case HudType.kSpeechBalloon:
                    return "";
                // kExclamationMark maps to emo_surprise, not to emo_exclamation, which belongs to
                // kEmoExclamation.
                case HudType.kExclamationMark:
                    return "emo_surprise";
                case HudType.kWaveInfo:
                    return "hud_info_wave_p";
                case HudType.kGoRight:
                    return "hud_go_next_p";
                case HudType.kGoLeft:
                    return "hud_go_left_p";
                case HudType.kBossGage:
                    return "hud_hp_boss_p";
                case HudType.kCutScene:
                    return "cine_boss_appearance_p";
                case HudType.kCombo:
                    return "hud_combo_p";
                case HudType.kLevelUp:
                    return "pop_level_up_p";
                case HudType.kRadiation:
                    return "cine_radiation_p";
                case HudType.kNoticeMessage:
                    return "hud_message_p";
                case HudType.kID:
                    return "hud_id_p";
                case HudType.kAggroMark:
                    return "hud_aggro_mark_p";
                case HudType.kBubbleNormal:
                    return "bubble_normal";
                case HudType.kBubbleShout:
                    return "bubble_shout";
                case HudType.kBubbleWhisper:
                    return "bubble_whisper";
                case HudType.kBubbleDouchbag:
                    return "bubble_douchbag";
                case HudType.kBubbleBigShout:
                    return "bubble_big_shout";
                case HudType.kEmoExclamation:
                    return "emo_exclamation";
                case HudType.kEmoBigExclaim:
                    return "emo_big_exclaim";
                case HudType.kEmoQuestion:
                    return "emo_question";
                case HudType.kEmoChaos:
                    return "emo_chaos";
                case HudType.kEmoSilence:
                    return "emo_silence";
                case HudType.kEmoTears:
                    return "emo_tears";
                case HudType.kEmoAngry:
                    return "emo_angry";
                case HudType.kEmoColdsweat:
                    return "emo_coldsweat";
                case HudType.kEmoAnnoying:
                    return "emo_annoying";
                case HudType.kEmoHeart:
                    return "emo_heart";
                case HudType.kEmoEnjoy:
                    return "emo_enjoy";
                case HudType.kScritpNotice:
                    return "hud_notice_p";
                case HudType.kGimmickBomb:
                    return "gimmick_bomb";
                case HudType.kGimmickExtermination:
                    return "gimmick_extermination";
                case HudType.kGimmickEyes:
                    return "gimmick_eyes";
                case HudType.kGimmickLightningRod:
                    return "gimmick_lightning_rod";
                case HudType.kGimmickRecovery:
                    return "gimmick_recovery";
                case HudType.kGimmickShield:
                    return "gimmick_shield";
                case HudType.kHeroMark:
                    return "hud_hero_mark_p";
            }
            return "";
        }

        /// <summary>
        /// Returns the same literal as GetHeroEffectPrefabBundlePath, so a rename must be made in
        /// both places.
        /// </summary>
        public static string GetCutSceneBundlePath(ExcelSheetData.ClassType type)
        {
            return "1_ef_hero_p";
        }

        public static string GetHeroIconBundlePath()
        {
            return "1_hero";
        }

        public static string GetIllustBundlePath()
        {
            return "90_illust";
        }

        /// <summary>
        /// Game data uses a single bundle name, while the table data name below differs per
        /// language.
        /// </summary>
        public static string GetGameDataBundlePath()
        {
            return "game_data";
        }

        /// <summary>
        /// Picks the table data bundle for the current language. Each of the six listed languages
        /// has its own bundle, and any other language falls back to the English bundle that kEng
        /// also returns. The method is called directly on LanguageManager.instance, so that
        /// instance must exist before this runs.
        /// </summary>
        public static string GetTableDataBundlePath()
        {
            switch (LanguageManager.instance.GetCurrentLanguage())
            {
                case LanguageType.kEng:
                    return "table_data_eng";
                case LanguageType.kKor:
                    return "table_data_kor";
                case LanguageType.kJpn:
                    return "table_data_jpn";
                case LanguageType.kTC:
                    return "table_data_tc";
                case LanguageType.kSC:
                    return "table_data_sc";
                case LanguageType.kThai:
                    return "table_data_thai";
            }
            return "table_data_eng";
        }

        /// <summary>
        /// Returns kTown, so the header UI bundle name is the town scene bundle name. The asset
        /// name from GetHeaderUIPath is the last segment of kHeaderUI, held as its own literal.
        /// </summary>
        public static string GetHeaderUIBundlePath()
        {
            return kTown;
        }

        public static string GetHeaderUIPath()
        {
            return "03_town_goods_info";
        }

        public static string GetLoadingUIBundlePath()
        {
            return "03_loading_empty";
        }

        /// <summary>
        /// Returns the kLoadingStoryBundlePath constant as an asset name, so changing that constant
        /// changes this result too.
        /// </summary>
        public static string GetLoadingUIPath()
        {
            return kLoadingStoryBundlePath;
        }

        /// <summary>
        /// Returns the same 91_etc name that GetSceneBundlePath gives the cheat scene.
        /// </summary>
        public static string GetNetLoadingUIBundlePath()
        {
            return "91_etc";
        }

        public static string GetNetLoadingUIPath()
        {
            return "network_loading";
        }

        public static string GetSceneLoadingUIPath()
        {
            return "scene_loading";
        }

        public static string GetBundleLoadingUIPath()
        {
            return "bundle_loading";
        }

        /// <summary>
        /// Indexes a fixed four-entry array, so category must be 0 to 3. For example, 0 gives
        /// sound_bgm and 3 gives sound_ui, while any other value throws IndexOutOfRangeException.
        /// </summary>
        public static string GetSoundPath(int category)
        {
            string[] sound_bundle_ary = { "sound_bgm", "sound_effect", "sound_voice", "sound_ui" };
            return sound_bundle_ary[category];
        }

        /// <summary>
        /// Same 00_common name as GetCommonIconBundlePath returns.
        /// </summary>
        public static string GetLockIconBundlePath()
        {
            return "00_common";
        }

        public static string GetLockIconName()
        {
            return "bt_icon_lock";
        }

        /// <summary>
        /// Differs from GetLockIconName only by the _open suffix.
        /// </summary>
        public static string GetUnLockIconName()
        {
            return "bt_icon_lock_open";
        }
    }
}
