/*
 * Builds resource path strings from game enums, ids and names by joining fixed folder prefixes. No
 * method keeps state, so each result depends only on its arguments. No result carries a file
 * extension. Many follow "folder/name/name", where an asset sits in a folder named after itself.
 * Hero paths are built from two private lookups: one maps a class to its folder, the other maps an
 * equipment item type to its part folder. This keeps body, weapon, part, atlas and cutscene paths
 * consistent with one another. Enum values with no case generally yield an empty string rather
 * than an error.
 */
namespace TorsaLio
{
    public class ResourcePath
    {
        public static string GetStagePrefabPath(GameMode type, string name)
        {
            // Each mode picks its own map folder. For example, (kStory, "st_01") gives
            // "5_map/m10_world/st_01". Modes with no case get an empty string.
            switch(type)
            {
                default:
                    return "";
                case GameMode.kTown:
                    return "5_map/m00_town/" + name + "";
                case GameMode.kStory:
                    return "5_map/m10_world/" + name + "";
                case GameMode.kSpiritIsland:
                    return "5_map/m11_spiritwood/" + name + "";
                case GameMode.kAbyssBreak:
                    return "5_map/m12_forbiddentower/" + name + "";
                case GameMode.kSkyAltar:
                    return "5_map/m13_skytower/" + name + "";
                case GameMode.kDungeon:
                    return "";
                // The raid room maps to one fixed lobby path, while kRaid below builds a per-raid
                // path in the same m16_dungeon folder.
                case GameMode.kRaidRoom:
                    return "5_map/m16_dungeon/dungeon_lobby";
                case GameMode.kRaid:
                    return "5_map/m16_dungeon/" + name + "";
                // All three arena-style modes use the m15_arena folder, so the same name gives the
                // same path under any of them.
                case GameMode.kArenaAI:
                    return "5_map/m15_arena/" + name + "";
                case GameMode.kArena3vs3:
                    return "5_map/m15_arena/" + name + "";
                case GameMode.kRealTimePvP:
                    return "5_map/m15_arena/" + name + "";
            }
        }

        public static string GetStageScriptPath(GameMode type, string name)
        {
            // For example, name "s1" gives "data/script/s1".
            return "data/script/" + name;
        }

        public static string GetEventScriptPath(string name, int e = 0)
        {
            // Unlike the other builders, this result starts with '/' and has no numbered top
            // folder. Name "n" gives "/m00_town/n".
            return "/m00_town/" + name + "";
        }

        public static string GetPetPrefabPath(string name)
        {
             // Pet prefabs sit in a folder named after themselves: "p1" gives
             // "1_object/3_servant/p1/p1".
             return "1_object/3_servant/" + name + "/" + name + "";
        }

		public static string GetPetIconPath(int icon_id)
		{
            // This one-int overload is picked over the three-int version below by argument count.
            // Icon 12 gives "7_ui/99_icon/3_servant/12".
            return "7_ui/99_icon/3_servant/" + icon_id + "";
        }

        public static string GetPositionIconPath(int position_index)
        {
            return "7_ui/99_icon/position_type/" + position_index + "";
        }

        public static string GetMonsterPrefabPath(string path, string name)
        {
            // The base folder comes from the caller. ("mon/a", "orc") gives "mon/a/orc/orc". A
            // path ending in '/' would put '//' into the result.
            return path + "/" + name + "/" + name + ""; 
        }

        private static string GetHeroClassPath(ExcelSheetData.ClassType type)
        {
            // Maps a class to its folder under 1_object/1_hero. The body, weapon, default, part,
            // atlas and cutscene builders below all depend on it. kAssassin's folder is
            // "c3_thief". Classes without a folder here give an empty string.
            switch(type)
            {
                case ExcelSheetData.ClassType.kKnight:
                    return "c0_knight";
                case ExcelSheetData.ClassType.kSwordman:
                    return "c4_swordman";
                case ExcelSheetData.ClassType.kFighter:
                    return "c2_fighter";
                case ExcelSheetData.ClassType.kAssassin:
                    return "c3_thief";
                case ExcelSheetData.ClassType.kGunner:
                    return "";
                case ExcelSheetData.ClassType.kSorceress:
                    return "c1_sorceress";
                case ExcelSheetData.ClassType.kPriest:
                    return "";
                case ExcelSheetData.ClassType.kNecromancer:
                    return "";
                default:
                    return "";
            }
        }

        private static string GetHeroPartsName(ExcelSheetData.ItemType item_type)
        {
            // Maps an item type to its part folder name. Pants and belt become accessory1 and
            // accessory2. The part and atlas builders share this mapping, so a part's skeleton and
            // atlas paths stay aligned.
            switch(item_type)
            {
                case ExcelSheetData.ItemType.kHelmet:
                    return "head";
                case ExcelSheetData.ItemType.kArmor:
                    return "body";
                case ExcelSheetData.ItemType.kWeapon:
                    return "weapon";
                case ExcelSheetData.ItemType.kPants:
                    return "accessory1";
                case ExcelSheetData.ItemType.kBelt:
                    return "accessory2";
                case ExcelSheetData.ItemType.kWing:
                    return "wing";
                default:
                    return "";
            }
        }

		public static string GetHeroIconPath(string name)
		{
            // Hero icons are keyed by name alone, with no class folder.
            return "7_ui/99_icon/1_hero/" + name + "";
        }

        public static string GetHeroBodyPrefabPath(ExcelSheetData.ClassType type, string name)
        {
             // (kKnight, "b1") gives "1_object/1_hero/c0_knight/body/b1/b1".
             return "1_object/1_hero/" + GetHeroClassPath(type) + "/body/" + name + "/" + name + ""; 
        }

        public static string GetHeroWeaponPrefabPath(ExcelSheetData.ClassType type, string name)
        {
             // Weapons point at skeleton data rather than a prefab. (kFighter, "w2") gives
             // "1_object/1_hero/c2_fighter/weapon/w2/w2_SkeletonData".
             return "1_object/1_hero/" + GetHeroClassPath(type) + "/weapon/" + name + "/" + name + "_SkeletonData"; 
        }

        public static string GetHeroPrefabPath(ExcelSheetData.ClassType type)
        {
             // The class folder appears twice. kSorceress gives
             // "1_object/1_hero/c1_sorceress/(default)/c1_sorceress".
             return "1_object/1_hero/" + GetHeroClassPath(type) + "/(default)/" + GetHeroClassPath(type) + ""; 
        }

        public static string GetDefaulPartsPath(ExcelSheetData.ClassType class_type, ExcelSheetData.ItemType item_type)
        {
             // Default parts live under "(default)" and repeat the part name. (kKnight, kHelmet)
             // gives "1_object/1_hero/c0_knight/(default)/head/head_SkeletonData".
             return "1_object/1_hero/" + GetHeroClassPath(class_type) + "/(default)/" + GetHeroPartsName(item_type) + "/" + GetHeroPartsName(item_type) + "_SkeletonData";
        }

        public static string GetCustomPartsPath(ExcelSheetData.ClassType class_type, ExcelSheetData.ItemType item_type, string name)
        {
             // Custom parts skip "(default)" and use the item name instead. (kKnight, kWing, "w9")
             // gives "1_object/1_hero/c0_knight/wing/w9/w9_SkeletonData".
             return "1_object/1_hero/" + GetHeroClassPath(class_type) + "/" + GetHeroPartsName(item_type) + "/" + name + "/" + name + "_SkeletonData";
        }

        public static string GetDefaulAtlasPath(ExcelSheetData.ClassType class_type, ExcelSheetData.ItemType item_type)
        {
             // This is the same folder as GetDefaulPartsPath, with only the "_Atlas" suffix
             // changed.
             return "1_object/1_hero/" + GetHeroClassPath(class_type) + "/(default)/" + GetHeroPartsName(item_type) + "/" + GetHeroPartsName(item_type) + "_Atlas";
        }

        public static string GetCustomAtlasPath(ExcelSheetData.ClassType class_type, ExcelSheetData.ItemType item_type, string name)
        {
             // This is the same folder as GetCustomPartsPath, with only the "_Atlas" suffix
             // changed.
             return "1_object/1_hero/" + GetHeroClassPath(class_type) + "/" + GetHeroPartsName(item_type) + "/" + name + "/" + name + "_Atlas";
        }

        public static string GetCutScenePath(ExcelSheetData.ClassType class_type, string name)
        {
             // The class folder is given a "_cutscene" suffix. (kSwordman, "cs1") gives
             // "3_effect/cutscene/c4_swordman_cutscene/cs1/cs1".
             return "3_effect/cutscene/" + GetHeroClassPath(class_type) + "_cutscene/" + name + "/" + name + "";
        }

        public static string GetChapterPath(string name)
        {
             return "7_ui/04_world_map/01_ch_list/" + name + "";
        }

        public static string GetItemIconPath(int item_class, int icon_id)
        {
             // Icons are grouped into subfolders by integer division by 1000. (3, 12345) gives
             // "7_ui/99_icon/9_item/3/12/12345", and ids 0 to 999 land in folder 0. Integer
             // division truncates toward zero, so -1500 lands in folder -1.
             return "7_ui/99_icon/9_item/" + item_class + "/" + (icon_id / 1000) + "/" + icon_id + "";
        }

        public static string GetItemBackIconPath(int item_type)
        {
             return "7_ui/99_icon/9_item_slot/slot_back_" + item_type + "";
        }

        public static string GetBlankSkillIconPath()
        {
             return "7_ui/99_icon/8_skill/skill_none";
        }        

        public static string GetSkillIconPath(int job, int icon_id)
        {
             // (2, 501) gives "7_ui/99_icon/8_skill/2/501".
             return "7_ui/99_icon/8_skill/" + job + "/" + icon_id + "";
        }

        public static string GetPetIconPath(int job, int baseid, int icon_id)
        {
             // This overload shares the skill icon folder and adds a baseid level. (2, 7, 501)
             // gives "7_ui/99_icon/8_skill/2/7/501".
             return "7_ui/99_icon/8_skill/" + job + "/" + baseid + "/"+icon_id + "";
        }

        public static string GetEffectPath(string path, string name)
        {
            return path;
        }

        public static string GetEmblemPath(int slot)
        {
            // Takes a plain int rather than ClassType. Slots 0 to 5 map to an emblem, and any
            // other value, including a negative one, gives an empty string.
            switch(slot)
            {
                default:
                    return "";
                case 0: //knight
                    return "7_ui/99_icon/emblem/Emblem_Knight";
                case 1: // swordman
                    return "7_ui/99_icon/emblem/Emblem_Swordman";
                case 2: // fighter
                    return "7_ui/99_icon/emblem/Emblem_Fighter";
                case 3: // thief
                    return "7_ui/99_icon/emblem/Emblem_Assassin";
                case 4: // gunner
                    return "7_ui/99_icon/emblem/Emblem_Gunner";
                case 5: // wizard
                    return "7_ui/99_icon/emblem/Emblem_Wizard";
            }
        }

        public static string GetIllustPath(string name)
        {
             return "7_ui/90_illust/" + name + "";
        }

        public static string GetProductPath(string name)
        {
             return "7_ui/99_icon/goods/" + name + "";
        }

        public static string GetMoneyIconPath(ExcelSheetData.CurrencyType type)
        {
            // Only gold uses "reward/2". KRW, USD, ruby and mileage all share "reward/1", and an
            // unlisted currency gives an empty string.
            switch(type)
            {
                default:
                    return "";
                case ExcelSheetData.CurrencyType.kKRW:
                    return "7_ui/99_icon/reward/1";
                case ExcelSheetData.CurrencyType.kUSD:
                    return "7_ui/99_icon/reward/1";
                case ExcelSheetData.CurrencyType.kRuby:
                    return "7_ui/99_icon/reward/1";
                case ExcelSheetData.CurrencyType.kGold:
                    return "7_ui/99_icon/reward/2";
                case ExcelSheetData.CurrencyType.kMileage:
                    return "7_ui/99_icon/reward/1";
            }
        }

        // Sound
        public const string kLoginSound = "10001_bgm_main_title";
        public const string kHeroSelectSound = "10002_bgm_hero_selection";
        public const string kTownSound = "10010_bgm_town";
        public const string kWorldMapSound = "10020_bgm_stage_selection";
        public const string kChallengeMapSound = "10030_bgm_challenge_selection";

        public static string SoundPath(int category, string name)
        {
            // Indices 0 to 3 select the folder. (0, "x") gives "sound/sound_bgm/x". Any other
            // index throws IndexOutOfRangeException.
            string[] sound_category = { "sound_bgm", "effect", "voice", "ui" };

            return "sound/" + sound_category[category] + "/" + name + "";
        }

        // Curve

        public static string GetCurvePath(int type)
        {
            // Valid types are 0 to 2, so 1 gives "curve/curve_airborne". Any other value throws
            // IndexOutOfRangeException.
            string[] sound_category = { "curve_projectile", "curve_airborne", "curve_time_guide" };

            return "curve/" + sound_category[type];
        }

        // In Game All Objects

        public static string GetGameHudPath(HudType type)
        {
            // Most HUD prefabs sit in 7_ui/97_hud. The boss gauge and notice message use
            // 05_ingame_HUD, and level up uses 05_Level_up. The cutscene and radiation entries use
            // 06_cinematic with a folder/name/name layout. Unlisted types give an empty string.
            switch(type)
            {
                default:
                    return "";
                case HudType.kHealNum:
                    return "7_ui/97_hud/hud_num_heal";
                case HudType.kAttackDamage:
                    return "7_ui/97_hud/hud_num_attack";
                case HudType.kAttackCritical:
                    return "7_ui/97_hud/hud_critical_attack";
                case HudType.kSpellDamage:
                    return "7_ui/97_hud/hud_num_spell";
                case HudType.kSpellCritical:
                    return "7_ui/97_hud/hud_critical_spell";
                case HudType.kGage:
                    return "7_ui/97_hud/hud_gage";
                case HudType.kSpeechBalloon:
                    return "7_ui/97_hud/hud_chat";
                case HudType.kExclamationMark:
                    return "7_ui/97_hud/emo_surprise";
                case HudType.kWaveInfo:
                    return "7_ui/97_hud/hud_info_wave";
                case HudType.kGoRight:
                    return "7_ui/97_hud/hud_go_next";
                case HudType.kGoLeft:
                    return "7_ui/97_hud/hud_go_left";
                case HudType.kBossGage:
                    return "7_ui/05_ingame_HUD/hud_hp_boss";
                case HudType.kCutScene:
                    return "7_ui/06_cinematic/cine_boss_appearance/cine_boss_appearance";
                case HudType.kCombo:
                    return "7_ui/97_hud/hud_combo";
                case HudType.kLevelUp:
                    return "7_ui/05_Level_up/pop_level_up";
                case HudType.kRadiation:
                    return "7_ui/06_cinematic/cine_radiation/cine_radiation";
                case HudType.kNoticeMessage:
                    return "7_ui/05_ingame_HUD/hud_message";
                case HudType.kID:
                    return "7_ui/97_hud/hud_id";
                case HudType.kAggroMark:
                    return "7_ui/97_hud/hud_aggro_mark";
                case HudType.kBubbleNormal:
                    return "7_ui/97_hud/bubble_normal";
                case HudType.kBubbleShout:
                    return "7_ui/97_hud/bubble_shout";
                case HudType.kBubbleWhisper:
                    return "7_ui/97_hud/bubble_whisper";
                case HudType.kBubbleDouchbag:
                    return "7_ui/97_hud/bubble_douchbag";
                case HudType.kBubbleBigShout:
                    return "7_ui/97_hud/bubble_big_shout";
                case HudType.kEmoExclamation:
                    return "7_ui/97_hud/emo_exclamation";
                case HudType.kEmoBigExclaim:
                    return "7_ui/97_hud/emo_big_exclaim";
                case HudType.kEmoQuestion:
                    return "7_ui/97_hud/emo_question";
                case HudType.kEmoChaos:
                    return "7_ui/97_hud/emo_chaos";
                case HudType.kEmoSilence:
                    return "7_ui/97_hud/emo_silence";
                case HudType.kEmoTears:
                    return "7_ui/97_hud/emo_tears";
                case HudType.kEmoAngry:
                    return "7_ui/97_hud/emo_angry";
                case HudType.kEmoColdsweat:
                    return "7_ui/97_hud/emo_coldsweat";
                case HudType.kEmoAnnoying:
                    return "7_ui/97_hud/emo_annoying";
                case HudType.kEmoHeart:
                    return "7_ui/97_hud/emo_heart";
                case HudType.kEmoEnjoy:
                    return "7_ui/97_hud/emo_enjoy";
            }
        }

        public static string GetMapObjectItemPath(MapObjectItem item)
        {
            // Each map item follows the folder/name/name pattern under 1_object/6_map_object.
            // Unlisted items give an empty string.
            switch(item)
            {
                default:
                    return "";
                case MapObjectItem.kGold:
                    return "1_object/6_map_object/mob2_gold/mob2_gold";
                case MapObjectItem.kHammer:
                    return "1_object/6_map_object/mob2_hammer/mob2_hammer";
                case MapObjectItem.kPotion:
                    return "1_object/6_map_object/mob2_potion/mob2_potion";
                case MapObjectItem.kBossPiece:
                    return "1_object/6_map_object/mob2_boss_piece/mob2_boss_piece";
            }
        }

        //Direction Effect

        public static string GetDirectionIconPath(UIArrowType type)
        {
            // Every arrow and finger icon sits in 7_ui/96_tutorial_arrow, and unlisted types give
            // an empty string.
            switch(type)
            {
                default:
                    return "";
                case UIArrowType.kArrowDown:
                    return "7_ui/96_tutorial_arrow/tutorial_arrow_down";
                case UIArrowType.kFingerUp:
                    return "7_ui/96_tutorial_arrow/tutorial_finger_up";
                case UIArrowType.kFingerDown:
                    return "7_ui/96_tutorial_arrow/tutorial_finger_down";
                case UIArrowType.kFingerLeft:
                    return "7_ui/96_tutorial_arrow/tutorial_finger_left";
                case UIArrowType.kFingerLeftA:
                    return "7_ui/96_tutorial_arrow/tutorial_finger_left_A";
                case UIArrowType.kFingerLeftB:
                    return "7_ui/96_tutorial_arrow/tutorial_finger_left_B";
                case UIArrowType.kFingerRight:
                    return "7_ui/96_tutorial_arrow/tutorial_finger_right";
                case UIArrowType.kFingerRightA:
                    return "7_ui/96_tutorial_arrow/tutorial_finger_right_A";
                case UIArrowType.kFingerRightB:
                    return "7_ui/96_tutorial_arrow/tutorial_finger_right_B";
            }
        }

        // Etc

        public static string GetShadowPath(int size)
        {
             // A literal "0" is placed before the number, so size 2 gives "etc/shadow_02" but size
             // 12 gives "etc/shadow_012".
             return "etc/shadow_0" + size;
        }

        public static string GetDissolvePatternPath()
        {
             return "etc/img/dissolvePattern";
        }

        public static string GetHeroPointPath()
        {
             // The three step markers differ only in suffix: hero is "mine", friendly is "party",
             // hostile is "player".
             return "etc/step_point_mine";
        }

        public static string GetFriendlyPointPath()
        {
             return "etc/step_point_party";
        }

        public static string GetHostilePointPath()
        {
             return "etc/step_point_player";
        }        
    }
}
