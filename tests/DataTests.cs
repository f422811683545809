/*
 * Checks that the shipped tables, word lists, formula rows, system texts, string encryption and
 * file compression give the values the game relies on. Each test begins with GameSetup.StartHub,
 * which resets the player loop, points Application.dataPath at the repo, installs the test
 * security key and loads all tables. Tests that change shared state (the language, the thread
 * culture or the security key) restore it, in finally blocks or by starting the hub again, so
 * later tests in the PlayerLoop collection read the English tables. A reload is ClearDataAll
 * followed by LoadDataAll.
 */
using System.Globalization;
using System.IO;
using AssetBundles;
using ExcelSheetData;
using SecurityData;
using TorsaLio;
using TorsaLio.UserData;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Game data: DataManager.LoadDataAll reads the shipped, encrypted tables (data/bundles/table_data_eng; the other
    // languages' bundles share its files), the word lists, the formula rows, the system texts; UtilityFile.
    [Collection("PlayerLoop")]
    public class DataTests
    {
        // The getters hand back the shipped rows, also after a reload: hero 1000, item 10000, story stage 101 in difficulty 1 (HD: level 1 + 10).
        [Fact]
        public void LoadDataAllReadsTheShippedTables()
        {
            // StartHub has already run LoadDataAll, so the getters answer without a load of their
            // own.
            GameSetup.StartHub();
            DataManager data = DataManager.instance;
            Assert.Equal(ClassType.kSorceress, data.GetHeroData(1000).Class);
            Assert.Equal("Ruby", data.GetItemData(10000).Name);
            // Item id 1 has no row, and the getter returns null for it.
            Assert.Null(data.GetItemData(1));
            stage_story_stage_difficulty_level_data stage = data.GetStoryStageData(101, 1);
            Assert.Equal(11f, stage.StageLV);
            // Each stage has five monster slots, and the slots it does not use hold 0.
            Assert.Equal(new[] { 900101, 900102, 900103, 0, 0 }, stage.MonsterID);
            Assert.Equal(new[] { 1011, 1011, 2011, 0, 0 }, stage.MonsterLV);
            // Stage 101 has no difficulty 4 row, so the lookup gives null.
            Assert.Null(data.GetStoryStageData(101, 4));
            stage_story_stage_reward_difficulty_level_data reward = data.GetStoryStageRewardData(101, 1);
            // The reward row is keyed by the same stage and difficulty pair as the stage row.
            Assert.Equal(11, reward.DropLevel);
            Assert.Equal(1100, reward.ClearRewardValue);
            // global_text has one row per GlobalText member: the last one added reads its own row
            Assert.Equal("Chatting Quick 1", data.GetGlobalTextData(GlobalText.kChattingQuick1));
            // a language change empties and reloads them (OptionPopup)
            data.ClearDataAll();
            // After ClearDataAll the getters return null rather than old rows, so a load has to
            // follow before the data is used.
            Assert.Null(data.GetItemData(10000));
            data.LoadDataAll();
            Assert.Equal("Ruby", data.GetItemData(10000).Name);
        }

        // The saved language picks the table bundle that the start (Hub.Init) loads.
        [Fact]
        public void TheSavedLanguagesTableBundleLoads()
        {
            GameSetup.StartHub();
            PlayerPrefs.SetInt("language_type", (int)LanguageType.kKor);
            // Load reads the language saved under "language_type", and the bundle name comes from
            // that language.
            LanguageManager.instance.Load();
            try
            {
                Assert.Equal("table_data_kor", AssetBundlePath.GetTableDataBundlePath());
                DataManager.instance.ClearDataAll();
                DataManager.instance.LoadDataAll();
                Assert.Equal("Ruby", DataManager.instance.GetItemData(10000).Name);
            }
            finally
            {
                // English is set back and the tables are reloaded, or later tests would read the
                // Korean bundle.
                LanguageManager.instance.SetCurrentLanguage(LanguageType.kEng);
                DataManager.instance.ClearDataAll();
                DataManager.instance.LoadDataAll();
            }
        }

        // The tables write decimals with a point; a device whose culture writes a comma (de-DE) reads the same values.
        [Fact]
        public void TablesReadTheSameUnderACommaDecimalCulture()
        {
            GameSetup.StartHub();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The culture is swapped only on this thread, where LoadDataAll runs.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Confirms that the culture really writes a comma, so a pass cannot come from a
                // point-decimal culture.
                Assert.Equal(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                DataManager.instance.ClearDataAll();
                DataManager.instance.LoadDataAll();
                // Under de-DE, a culture-bound float parse of "2.5" treats the point as a group
                // separator and gives 25, so this value shows the tables are parsed independently
                // of the culture.
                Assert.Equal(2.5f, DataManager.instance.GetMonsterData(900101).MoveSpeed);
                Assert.Equal(0.25f, DataManager.instance.GetFormulaData(0).Static[2]);
            }
            finally
            {
                // The culture is restored before the reload, so the tables in memory match what
                // the other tests expect.
                CultureInfo.CurrentCulture = culture;
                DataManager.instance.ClearDataAll();
                DataManager.instance.LoadDataAll();
            }
        }

        // word_except: admin, gamemaster, operator, fuck, shit; word_chat_except: fuck, shit, bitch.
        [Fact]
        public void ForbiddenWordsIgnoreCaseAndSpacesAndChatHasItsOwnList()
        {
            GameSetup.StartHub();
            DataManager data = DataManager.instance;
            // "Game Master" matches "gamemaster" once case is ignored and the space is dropped.
            Assert.True(data.IsForbiddenWord("Game Master"));
            Assert.False(data.IsForbiddenWord("Sorceress"));
            // The chat check returns the matched list word rather than a bool, here after "B itch"
            // is folded to "bitch".
            Assert.Equal("bitch", data.IsForbiddenChatWord("you B itch"));
            // "admin" is only on the name list, so the chat check gives null.
            Assert.Null(data.IsForbiddenChatWord("admin here"));
        }

        // Damage through defence (10, 40, 0.25 of formula_data row 0) and the level gap (stage 3 - hero 1 = 2, base 3).
        // Hero 1000 Lv1: defence 20 + growth 2; monster 900101 code 1001: monster_LV 1000 defence 10 * (1 + MonsterLvAdd 0.1).
        [Fact]
        public void DamageFollowsDefenceAndLevelGapFromTheTables()
        {
            Hub hub = GameSetup.StartHub();
            // The attack factors in Calculater hold the values of formula row 0 once the tables
            // have loaded.
            Assert.Equal(DataManager.instance.GetFormulaData(0).Static, Calculater._single_attack);
            // _stage_level is private, so it is written by reflection, as a stage start would set
            // it.
            GameSetup.Set(GameWorld.instance, "_stage_level", 3f);
            Hub.user._selected_hero = new Hero { _data_id = 1000, _level = 1 };
            BaseEntity hero = GameWorld.instance.CreateEntity(EntityCategory.kHero, 1000, 1, Vector2.zero, true, BehaviorNodeType.kHero);
            BaseEntity monster = GameWorld.instance.CreateEntity(EntityCategory.kMonster, 900101, 1001, Vector2.one, false, BehaviorNodeType.kDefaultMonster);
            // A zero critical rate keeps the monster's hit on the hero non-critical, so the value
            // checked below is fixed.
            monster.final_stat.Set(StatType.kCriticalRate, 0f);

            float attack = 100f, spell = 50f;
            bool critical = false;
            Calculater.CalculateDamage(hero, monster, SkillType.kNone, 0, ref attack, ref spell, ref critical);
            // Monster defence is 10 × 1.1 = 11, so the factor is 1.25 − (11+10)/(11+40) ≈ 0.838.
            // The level gap of 2 on base 3 gives 3/5, so the attack comes to about 50.29 and the
            // spell to about 25.15.
            Assert.Equal(100f * (1.25f - 21f / 51f) * 3f / 5f, attack, 3);
            Assert.Equal(50f * (1.25f - 21f / 51f) * 3f / 5f, spell, 3);

            // Only the attack is reset, because the spell from this second call is not checked.
            attack = 100f;
            Calculater.CalculateDamage(monster, hero, SkillType.kNone, 0, ref attack, ref spell, ref critical);
            Assert.False(critical);
            // Hero defence is 20 + 2 = 22, so the factor is 1.25 − 32/62 ≈ 0.734. Taken the other
            // way, the gap gives 5/3, so the attack comes to about 122.31.
            Assert.Equal(100f * (1.25f - 32f / 62f) * 5f / 3f, attack, 3);
        }

        [Fact]
        public void EncryptedTextComesBackOnlyWithTheSameKey()
        {
            SecurityManager security = SecurityManager.instance;
            security.InitSecurityKey("key A", "password");
            // The text mixes Hangul, a tab and a newline, so non-ASCII characters and control
            // characters must survive the round trip.
            string cipher = security.EncryptString("세이브\tsave 1\n");
            Assert.NotEqual("세이브\tsave 1\n", cipher);
            Assert.Equal("세이브\tsave 1\n", security.DecryptString(cipher));
            security.InitSecurityKey("key B", "password");
            // Decrypting under another key gives null rather than garbled text or an exception.
            Assert.Null(security.DecryptString(cipher));
            security.InitSecurityKey("key951", "password"); // wrong too, but its output happens to end in valid padding
            Assert.Null(security.DecryptString(cipher));
            // Input that is not base64 also gives null.
            Assert.Null(security.DecryptString("not base64!"));
            // Installs the test key again, so later tests can still decrypt the shipped tables.
            GameSetup.StartHub();
        }

        // data/system_lang.tsv: one column per LanguageType.
        [Fact]
        public void SystemTextsFollowTheCurrentLanguage()
        {
            GameSetup.StartHub();
            LanguageManager lang = LanguageManager.instance;
            try
            {
                lang.SetCurrentLanguage(LanguageType.kKor);
                // InitSystemLang is called after each language change, so the lookups read the
                // newly chosen column.
                lang.InitSystemLang();
                Assert.Equal("오류", lang.GetSystemLang(SystemLangKey.kError));
                lang.SetCurrentLanguage(LanguageType.kJpn);
                lang.InitSystemLang();
                Assert.Equal("お知らせ", lang.GetSystemLang(SystemLangKey.kNotice));
            }
            finally
            {
                lang.SetCurrentLanguage(LanguageType.kEng);
                lang.InitSystemLang();
            }
            // Reading English after the finally block also confirms that the restore worked.
            Assert.Equal("Error", lang.GetSystemLang(SystemLangKey.kError));
        }

        // Files under persistentDataPath go through SharpZipLib (zip with several entries, gzip of one file).
        [Fact]
        public void ZipAndGzipGiveBackTheSameBytes()
        {
            GameSetup.StartHub();
            // StartHub gives each test a new temp persistentDataPath, which is created here
            // because the file helpers take names relative to it.
            Directory.CreateDirectory(Application.persistentDataPath);
            byte[] a = new byte[10000], b = System.Text.Encoding.UTF8.GetBytes("table\t1\n");
            // The bytes come from a seed, so they repeat on every run and compress poorly, next to
            // a small text file.
            new System.Random(3).NextBytes(a);
            UtilityFile.WriteByteArrayToFile("a.bin", a);
            UtilityFile.WriteByteArrayToFile("b.txt", b);

            UtilityFile.CompressZip(new[] { "a.bin", "b.txt" }, "ab.zip");
            string unzipped = Path.Combine(Application.persistentDataPath, "out");
            // DecompressZip takes the archive's bytes and a target folder, and writes each entry
            // back under its own name.
            UtilityFile.DecompressZip(unzipped, UtilityFile.ReadByteArrayFromFile("ab.zip"));
            Assert.Equal(a, File.ReadAllBytes(Path.Combine(unzipped, "a.bin")));
            Assert.Equal(b, File.ReadAllBytes(Path.Combine(unzipped, "b.txt")));

            UtilityFile.Compress("a.bin", "a.gz");
            // Checks only that the size changed, not that it shrank, since gzip can make random
            // bytes larger.
            Assert.NotEqual(a.Length, UtilityFile.ReadByteArrayFromFile("a.gz").Length);
            UtilityFile.Decompress("a2.bin", "a.gz");
            Assert.Equal(a, UtilityFile.ReadByteArrayFromFile("a2.bin"));
        }
    }
}
