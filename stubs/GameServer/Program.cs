// Stand-in for the game's HTTP server (the server/game/gateway.php that TorsaLio.GameServer.GameServerForHttp posts to),
// bound to 127.0.0.1 only. It reads the JSON Request the client posts ({session_key, cmd, cmd_seq, account_id, hero_id,
// cmd_data, ...}) and answers a ResponseMessage ({error_code, error_msg, cmd_seq, cmd_result}) with error codes as numbers,
// echoing cmd_seq. Accounts and heroes are kept in memory: a login makes the account (keyed by its user name) and a session
// key; RequestUserInfo lists the heroes; CreateHero makes one (the hero data id the client sends, one a class) and refuses a
// nickname that is taken; ChooseHero selects it; KeepAlive answers the server time. Billing (ReserveCashProduct,
// ReceiveCashProduct) answers unpaid. Of the other commands, a query (Request*, Search*, Enter*, *List, CheckNew; not
// *Reward) gets the user, the chosen hero and the lists the screens read, empty; one that would change what it doesn't
// keep (items, money, guilds, ...) gets ERROR_COMMAND_NOT_FOUND.
// Stages are kept per hero, with the design rows of the game's table bundle (--data DIR, default the repo's data/): a new
// hero has the first story stage open; Start{Story,AbyssBreak,SpiritIsland}Stage starts an open stage (battle_hero_list: the
// abyss-break friend hero, the spirit island team's other heroes); its End gives a clear the reward row's exp for the grade
// of its clear time (levels on hero_exp), keeps the story grade and opens the next stage or floor; UseClearTicket spends
// clear tickets on a story stage cleared S or a cleared floor for the S exp each; CheatItems adds consumables.
// StartArena1vs1PvePractice and StartArena3vs3 start an arena match that EndArena1vs1PvePractice and EndArena3vs3 (with the
// start's arena_stage_uid) end.
// The log tracer, save upload and analytics posts get "ok"; a trace is logged as "ClientTrace <log_type>".
// With --maintenance SECONDS, CheckMaintenance reports maintenance with that time left and every other command answers
// ERROR_IS_UNDER_MAINTENANCE. GET /log lists the commands received, one a line.
// Usage: dotnet run -- --port 5080 [--room HOST:PORT] [--maintenance SECONDS] [--data DIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    class Account
    {
        public long account_id;
        public string user_name;
        public string session_key;
        public long selected_hero_id;
        public List<JObject> heroes = new List<JObject>();
        public JObject user;

        public JObject SelectedHero() => heroes.FirstOrDefault(h => (long)h["hero_id"] == selected_hero_id);
    }

    // What a hero has played: story stages with their clear levels (5: open, not cleared), cleared abyss-break floors,
    // consumables by data id, and the stage or arena match (with the 3vs3 one's uid) it started and has not ended yet.
    class HeroProgress
    {
        public JArray story_stage_list = new JArray();
        public List<int> abyss_clear = new List<int>();
        public Dictionary<int, int> consumables = new Dictionary<int, int>();
        public string playing_mode;
        public int playing_stage;
        public string arena_stage_uid;
    }

    static class Program
    {
        // Error numbers of TorsaLio.ErrorCode that this server answers
        const int FATAL_INVALID_SESSION = 3;
        const int ERROR_COMMAND_ESSENTIAL_PARAM = 7;
        const int ERROR_COMMAND_NOT_FOUND = 12;
        const int ERROR_IS_UNDER_MAINTENANCE = 13;
        const int ERROR_INVALID_DESIGN_TABLE_DATA_ID = 10000;
        const int WARNING_DUPLICATE_NICKNAME = 1000100;
        const int ERROR_USER_HAS_ALREADY_HERO = 1000101;
        const int ERROR_ILLEGAL_NICKNAME = 1000103;
        const int ERROR_USER_HAVE_NO_HERO = 1000200;
        const int ERROR_NOT_CHARGED_STATE = 1004102;
        const int ERROR_CONSUMABLE_ITEM_NUMBER_IS_LESS_THAN = 1001301;
        const int ERROR_GAME_MODE_IS_CLOSED = 1003001;
        const int ERROR_STARTING_STAGE_IS_NOT_OPENED = 1003003;
        const int ERROR_ENDING_STAGE_ALREADY_ENDED = 1003004;

        const int kClearLevelNone = 5;      // StageClearLevel: S = 0 .. D = 4, NONE = 5
        const int kClearTicket = 20501;     // ItemData.CLEAR_TICKET
        // The game's tables (data/bundles/table_data_eng), encrypted for the key and password Hub.Init gives SecurityManager
        const string kTableKey = "SECURITY_KEY_PLACEHOLDER";
        const string kTablePassword = "SECURITY_PASSWORD_PLACEHOLDER";
        static string _table_folder;
        static readonly Dictionary<string, List<string[]>> _tables = new Dictionary<string, List<string[]>>();
        static readonly Dictionary<long, HeroProgress> _progress = new Dictionary<long, HeroProgress>();

        static readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        static readonly HashSet<string> _nicknames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> _log = new List<string>();
        static long _next_account_id = 1001;
        static long _next_hero_id = 100001;

        static readonly string[] _billing = { "ReserveCashProduct", "ReceiveCashProduct" };
        static long _maintenance_seconds = 0;
        static readonly string[] _empty_lists = { "product_list", "product_buy_count_list", "mail_list", "achievement_list",
            "mission_group_list", "mission_achievement_list", "friend_list", "receiving_friend_request_list",
            "sending_friend_request_list", "recommend_friend_list", "guild_list", "applying_guild_id_list", "raid_stage_list",
            "raid_group_list", "arcade_stage_list", "arcade_group_list", "released_model_id_list", "personal_buff_list",
            "hottime_buff_list", "reward_list", "take_mail_id_list", "daily_package_list", "level_package_list" };

        static int Main(string[] args)
        {
            int port = 5080;
            int maintenance = Array.IndexOf(args, "--maintenance");
            if (maintenance >= 0) _maintenance_seconds = long.Parse(args[maintenance + 1]);
            for (int i = 0; i + 1 < args.Length; ++i)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") _table_folder = Path.Combine(args[i + 1], "bundles", "table_data_eng");
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); _table_folder == null && d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "data", "bundles", "table_data_eng")))
                    _table_folder = Path.Combine(d.FullName, "data", "bundles", "table_data_eng");

            int room = Array.IndexOf(args, "--room");
            if (room >= 0)
            {
                _room_host = args[room + 1].Split(':')[0];
                _room_port = int.Parse(args[room + 1].Split(':')[1]);
            }

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
            Console.Out.Flush();

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer;
                try
                {
                    answer = Handle(context.Request);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                    context.Response.StatusCode = 400;
                    answer = "";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static string Handle(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();

            if (request.HttpMethod == "GET" && path == "/log")
                return string.Join("\n", _log);
            if (path.EndsWith("/ClientTrace.php") || path.EndsWith("/SaveClientData.php") || path.EndsWith("/collect"))
            {
                if (path.EndsWith("/ClientTrace.php"))
                    _log.Add("ClientTrace " + JObject.Parse(body)["cmd_data"]?["log_type"]);
                Console.WriteLine(path + " " + body);
                return "ok";
            }

            JObject packet = JObject.Parse(body);
            string cmd = (string)packet["cmd"] ?? "";
            _log.Add(cmd);
            Console.WriteLine("cmd " + cmd);

            JObject result = new JObject();
            int error_code = Command(cmd, packet, packet["cmd_data"] as JObject ?? new JObject(), result);

            JObject response = new JObject();
            response["error_code"] = error_code;
            response["error_msg"] = error_code == 0 ? null : ErrorName(error_code);
            response["cmd_seq"] = packet["cmd_seq"] ?? 0;
            response["cmd_result"] = error_code == 0 ? result : null;
            return response.ToString(Formatting.None);
        }

        static int Command(string cmd, JObject packet, JObject data, JObject result)
        {
            result["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            result["gmt"] = 0;
            if (_maintenance_seconds > 0 && cmd != "CheckMaintenance")
                return ERROR_IS_UNDER_MAINTENANCE;

            switch (cmd)
            {
                case "CheckMaintenance":
                    result["server_maintenance"] = new JObject { ["is_under_maintenance"] = _maintenance_seconds > 0,
                        ["expected_remaining_maintenance_time"] = _maintenance_seconds };
                    return 0;
                case "RequestEncryptKey":
                    result["memory_encrypt_key"] = Guid.NewGuid().ToString("N");
                    result["cdn_encrypt_key"] = Guid.NewGuid().ToString("N");
                    return 0;
                case "EditorLogin":
                case "CSLogin":
                case "Login":
                    return Login(data, result);
            }

            Account account = _accounts.Values.FirstOrDefault(a => a.session_key != null && a.session_key == (string)packet["session_key"]);
            if (account == null || account.account_id != ((long?)packet["account_id"] ?? 0))
                return FATAL_INVALID_SESSION;

            if (Array.IndexOf(_billing, cmd) >= 0)
                return ERROR_NOT_CHARGED_STATE;

            switch (cmd)
            {
                case "RequestUserInfo":
                    State(account, result);
                    return 0;
                case "CreateHero":
                    return CreateHero(account, data, result);
                case "ChooseHero":
                    return ChooseHero(account, data, result);
                case "ChangeHeroNickname":
                    return ChangeNickname(account, (long?)packet["hero_id"] ?? 0, data, result);
                case "StartStoryStage":
                case "StartAbyssBreakStage":
                case "StartSpiritIslandStage":
                case "EndStoryStage":
                case "EndAbyssBreakStage":
                case "EndSpiritIslandStage":
                case "EndArena1vs1PvePractice":
                case "EndArena3vs3":
                case "UseClearTicket":
                case "CheatItems":
                    return Play(account, cmd, data, result);
                case "EnterRaid":
                case "EnterArcade":
                case "EnterArena1vs1":
                case "StartArena1vs1PvePractice":
                case "StartArena3vs3":
                    return EnterRoomServer(cmd, account, result);
                case "Unregister":
                    foreach (JObject hero in account.heroes)
                        _nicknames.Remove((string)hero["nickname"]);
                    _accounts.Remove(account.user_name);
                    return 0;
                case "KeepAlive":
                    return 0;
            }

            bool query = (cmd.StartsWith("Request") || cmd.StartsWith("Search") || cmd.StartsWith("Enter") || cmd.EndsWith("List")
                || cmd == "CheckNew") && !cmd.EndsWith("Reward");
            if (!query)
                return ERROR_COMMAND_NOT_FOUND;

            result["user"] = account.user;
            result["hero"] = account.SelectedHero();
            foreach (string name in _empty_lists)
                result[name] = new JArray();
            return 0;
        }

        // The multiplayer entries carry the room server's address (--room HOST:PORT, default 127.0.0.1:24241) under the
        // name the client reads for that mode.
        static string _room_host = "127.0.0.1";
        static int _room_port = 24241;
        static readonly Dictionary<string, string> _room_entries = new Dictionary<string, string> {
            ["EnterRaid"] = "raid_entry_server", ["EnterArcade"] = "arcade_entry_server", ["EnterArena1vs1"] = "arena_rank_entry_server",
            ["StartArena1vs1PvePractice"] = "arena_practice_entry_server", ["StartArena3vs3"] = "arena_entry_server" };

        // A multiplayer entry: the room server's address, the session key its lobby checks, the week of the arena, the
        // account's hero and inventories, and the arena opponents: the other accounts' chosen heroes (practice falls back
        // to the player's own).
        static int EnterRoomServer(string cmd, Account account, JObject result)
        {
            JObject hero = account.SelectedHero();
            if (hero == null)
                return ERROR_USER_HAVE_NO_HERO;

            State(account, result);
            result[_room_entries[cmd] + "_ip"] = _room_host;
            result[_room_entries[cmd] + "_port"] = _room_port;
            result["multi_player_session_key"] = account.session_key;
            result["is_maintenance"] = false;
            DateTime now = DateTime.UtcNow;
            result["weekly_id"] = System.Globalization.ISOWeek.GetYear(now) + "-" + System.Globalization.ISOWeek.GetWeekOfYear(now);
            foreach (string name in new[] { "raid_stage_list", "raid_group_list", "arcade_stage_list", "arcade_group_list" })
                result[name] = new JArray();

            List<JObject> opponents = _accounts.Values.Where(a => a != account)
                .Select(a => a.SelectedHero()).Where(h => h != null)
                .Select(BattleHero).ToList();
            if (cmd == "EnterArena1vs1")
                result["arena_1vs1_weekly_rank_reward"] = new JObject(); // no arena record is kept: unranked, score 0
            if (cmd.StartsWith("Start"))
                Progress(hero).playing_mode = cmd.Substring(5);
            if (cmd == "StartArena1vs1PvePractice")
                result["battle_hero"] = opponents.FirstOrDefault() ?? BattleHero(hero);
            if (cmd == "StartArena3vs3")
            {
                result["battle_hero_list"] = new JArray(opponents.Take(3));
                result["arena_stage_uid"] = Progress(hero).arena_stage_uid = Guid.NewGuid().ToString("N");
            }
            return 0;
        }

        static JObject BattleHero(JObject hero)
        {
            return new JObject { ["hero_id"] = hero["hero_id"], ["hero_data_id"] = hero["data_id"], ["level"] = hero["level"], ["nickname"] = hero["nickname"] };
        }

        static int Login(JObject data, JObject result)
        {
            string user_name = (string)data["em_user_name"];
            if (string.IsNullOrEmpty(user_name))
                return ERROR_COMMAND_ESSENTIAL_PARAM;

            if (!_accounts.TryGetValue(user_name, out Account account))
            {
                account = new Account { account_id = _next_account_id++, user_name = user_name };
                account.user = new JObject { ["user_id"] = account.account_id, ["gold"] = 0, ["ruby"] = 0, ["topaz"] = 0,
                    ["mileage"] = 0, ["pstone"] = 0, ["stage_id_list"] = new JArray() };
                _accounts.Add(user_name, account);
            }
            account.session_key = Guid.NewGuid().ToString("N");

            result["session_key"] = account.session_key;
            result["account_id"] = account.account_id;
            result["ds_user_name"] = user_name;
            result["client_config"] = new JObject { ["chatting_channel_prefix"] = "torsalio", ["keep_alive_repeating_second"] = 60,
                ["is_usable_client_trace"] = false, ["client_web_timeout_second"] = 20, ["client_web_retry_count"] = 3,
                ["channel_chatting_history_max"] = 50, ["is_check_contain_banned_word_at_client"] = false, ["ping_grade"] = 0 };
            return 0;
        }

        static int CheckNickname(string nickname)
        {
            if (string.IsNullOrWhiteSpace(nickname) || nickname.Trim() != nickname || nickname.Length < 2 || nickname.Length > 15)
                return ERROR_ILLEGAL_NICKNAME;
            if (_nicknames.Contains(nickname))
                return WARNING_DUPLICATE_NICKNAME;
            return 0;
        }

        static int CreateHero(Account account, JObject data, JObject result)
        {
            int data_id = (int?)data["hero_data_id"] ?? 0;
            string nickname = (string)data["nickname"];
            if (data_id <= 0)
                return ERROR_INVALID_DESIGN_TABLE_DATA_ID;
            if (account.heroes.Any(h => (int)h["data_id"] == data_id))
                return ERROR_USER_HAS_ALREADY_HERO;
            int error = CheckNickname(nickname);
            if (error != 0)
                return error;

            JObject hero = new JObject { ["hero_id"] = _next_hero_id++, ["nickname"] = nickname, ["data_id"] = data_id,
                ["latest_change_job_time"] = result["server_time"], ["level"] = 1, ["exp"] = 0, ["trophy"] = 0, ["dimension_stone"] = 0 };
            foreach (string energy in new[] { "story", "arena_1vs1", "arena_3vs3", "raid", "challenge", "arcade", "world_gate", "sky_altar", "spirit_island", "dungeon" })
            {
                hero[energy + "_energy"] = 100;
                hero["max_" + energy + "_energy"] = 100;
                hero["latest_" + energy + "_energy_refresh_time"] = result["server_time"];
            }
            account.heroes.Add(hero);
            _nicknames.Add(nickname);

            result["hero"] = hero;
            result["hero_list"] = HeroList(account);
            result["user"] = account.user;
            return 0;
        }

        static int ChooseHero(Account account, JObject data, JObject result)
        {
            long hero_id = (long?)data["hero_id"] ?? 0;
            if (!account.heroes.Any(h => (long)h["hero_id"] == hero_id))
                return ERROR_USER_HAVE_NO_HERO;

            account.selected_hero_id = hero_id;
            State(account, result);
            result["abyss_break_inventory"] = AbyssBreakInventory(Progress(account.SelectedHero()));
            result["guild_emblem"] = null;
            result["global_switch"] = "";
            return 0;
        }

        static int ChangeNickname(Account account, long hero_id, JObject data, JObject result)
        {
            JObject hero = account.heroes.FirstOrDefault(h => (long)h["hero_id"] == hero_id);
            if (hero == null)
                return ERROR_USER_HAVE_NO_HERO;
            string nickname = (string)data["nickname"];
            int error = CheckNickname(nickname);
            if (error != 0)
                return error;

            _nicknames.Remove((string)hero["nickname"]);
            _nicknames.Add(nickname);
            hero["nickname"] = nickname;
            result["hero"] = hero;
            return 0;
        }

        // The account's user, heroes and (once chosen) the selected hero with its inventories
        static void State(Account account, JObject result)
        {
            result["user"] = account.user;
            result["hero_list"] = HeroList(account);

            JObject hero = account.SelectedHero();
            if (hero == null)
                return;
            result["hero"] = hero;
            result["item_inventory"] = new JObject {
                ["equipment_item_inventory"] = new JObject { ["item_list"] = new JArray(), ["item_slot_size"] = 100 },
                ["consumable_item_inventory"] = new JObject { ["item_list"] = new JArray(), ["item_slot_size"] = 100 },
                ["pet_item_inventory"] = new JObject { ["item_list"] = new JArray(), ["item_slot_size"] = 100 },
                ["item_preset_inventory"] = new JObject { ["item_preset_list"] = new JArray(), ["active_preset_idx"] = 0, ["preset_size"] = 1 } };
            result["skill_inventory"] = new JObject { ["skill_list"] = new JArray(), ["skill_preset_list"] = new JArray(), ["active_preset_idx"] = 0 };
            result["story_stage_inventory"] = new JObject { ["opened_difficulty_level"] = 0, ["playing_difficulty_level"] = 0,
                ["last_opened_stage_data_id_list"] = new JArray(0), ["last_play_stage_data_id_list"] = new JArray(0), ["story_stage_list"] = Progress(hero).story_stage_list };
            JArray consumables = (JArray)result["item_inventory"]["consumable_item_inventory"]["item_list"];
            foreach (KeyValuePair<int, int> item in Progress(hero).consumables)
                consumables.Add(new JObject { ["item_id"] = item.Key, ["data_id"] = item.Key, ["number"] = item.Value });
        }

        // A hero's progress; a new hero has the first story stage and abyss-break floor of chapter 0 open.
        static HeroProgress Progress(JObject hero)
        {
            long hero_id = (long)hero["hero_id"];
            if (!_progress.TryGetValue(hero_id, out HeroProgress progress))
            {
                progress = new HeroProgress();
                OpenStoryStage(progress, int.Parse(Table("stage_story_chapter")[0][4]));
                _progress.Add(hero_id, progress);
            }
            return progress;
        }

        static JObject StoryStage(HeroProgress progress, int stage_data_id) =>
            progress.story_stage_list.Children<JObject>().FirstOrDefault(s => (int)s["data_id"] == stage_data_id);

        static void OpenStoryStage(HeroProgress progress, int stage_data_id)
        {
            if (stage_data_id > 0 && StoryStage(progress, stage_data_id) == null)
                progress.story_stage_list.Add(new JObject { ["data_id"] = stage_data_id, ["clear_level_list"] = new JArray(kClearLevelNone) });
        }

        // An abyss-break floor is open when it is a chapter's first floor or the next floor (column 26) of a cleared one.
        static bool IsAbyssBreakOpen(HeroProgress progress, int stage_data_id) =>
            Table("stage_story_chapter").Any(c => int.Parse(c[13]) == stage_data_id)
            || progress.abyss_clear.Any(id => Row("stage_abyssbreak", id) is string[] row && int.Parse(row[26]) == stage_data_id);

        // The selected hero's stage commands, answered with the account's state (State) and what the command adds.
        static int Play(Account account, string cmd, JObject data, JObject result)
        {
            JObject hero = account.SelectedHero();
            if (hero == null)
                return ERROR_USER_HAVE_NO_HERO;
            HeroProgress progress = Progress(hero);
            int error;
            if (cmd.StartsWith("EndArena"))
                error = EndArena(progress, cmd, data);
            else if (cmd.StartsWith("Start"))
                error = StartStage(account, progress, cmd.Substring(5, cmd.Length - 10), data, result);
            else if (cmd.StartsWith("End"))
                error = EndStage(hero, progress, cmd.Substring(3, cmd.Length - 8), data, result);
            else if (cmd == "UseClearTicket")
                error = UseClearTicket(hero, progress, data, result);
            else
                error = CheatItems(progress, data);
            if (error == 0)
                State(account, result);
            return error;
        }

        // Start (mode Story, AbyssBreak or SpiritIsland): the stage must be open for the hero; it is the one an End ends.
        // Party heroes come back as battle_hero_list: the abyss-break friend hero, the spirit island team's other heroes.
        static int StartStage(Account account, HeroProgress progress, string mode, JObject data, JObject result)
        {
            int stage_data_id = (int?)data["stage_data_id"] ?? 0;
            List<long> party = new List<long>();
            if (mode == "Story" && StoryStage(progress, stage_data_id) == null)
                return ERROR_STARTING_STAGE_IS_NOT_OPENED;
            if (mode == "AbyssBreak")
            {
                if (!IsAbyssBreakOpen(progress, stage_data_id))
                    return ERROR_STARTING_STAGE_IS_NOT_OPENED;
                party.Add((long?)data["friend_hero_id"] ?? 0);
            }
            if (mode == "SpiritIsland")
            {
                if (Row("stage_spiritisland", stage_data_id) == null)
                    return ERROR_INVALID_DESIGN_TABLE_DATA_ID;
                party.AddRange(((JArray)data["hero_id_list"] ?? new JArray()).Select(id => (long)id).Where(id => id != account.selected_hero_id));
            }

            progress.playing_mode = mode;
            progress.playing_stage = stage_data_id;
            JArray battle_heroes = new JArray();
            foreach (JObject party_hero in _accounts.Values.SelectMany(a => a.heroes).Where(h => party.Contains((long)h["hero_id"])))
                battle_heroes.Add(BattleHero(party_hero));
            result["battle_hero_list"] = battle_heroes;
            return 0;
        }

        // End of the started stage: a clear gets the reward row's exp for the grade its clear time reaches (and levels up
        // on hero_exp); a story clear keeps the better grade and opens the next stage, an abyss-break clear opens the next floor.
        static int EndStage(JObject hero, HeroProgress progress, string mode, JObject data, JObject result)
        {
            if (progress.playing_mode != mode)
                return ERROR_ENDING_STAGE_ALREADY_ENDED;
            progress.playing_mode = null;
            int stage_data_id = progress.playing_stage;

            int exp = 0;
            if ((bool?)data["is_clear"] == true)
            {
                string reward_table = mode == "Story" ? "stage_story_reward" : mode == "AbyssBreak" ? "stage_abyssbreak_reward" : "stage_spiritisland_reward";
                int grade = ClearGrade(reward_table, stage_data_id, (long?)data["clear_time"] ?? 0);
                exp = ClearExp(reward_table, stage_data_id, grade);
                if (mode == "Story")
                {
                    JArray levels = (JArray)StoryStage(progress, stage_data_id)["clear_level_list"];
                    levels[0] = Math.Min((int)levels[0], grade);
                    OpenStoryStage(progress, int.Parse(Row("stage_story", stage_data_id)[25]));
                }
                else if (mode == "AbyssBreak" && !progress.abyss_clear.Contains(stage_data_id))
                {
                    progress.abyss_clear.Add(stage_data_id);
                }
                AddExp(hero, exp);
            }

            result["stage_reward"] = new JObject { ["clear_reward_hero_exp"] = exp };
            result["abyss_break_inventory"] = AbyssBreakInventory(progress);
            return 0;
        }

        // The cleared abyss-break floors under their chapter (the floor row's ChapterID, column 6).
        static JObject AbyssBreakInventory(HeroProgress progress) => new JObject { ["abyss_break_list"] = new JArray(
            progress.abyss_clear.GroupBy(id => int.Parse(Row("stage_abyssbreak", id)[6])).Select(chapter =>
                new JObject { ["chapter_data_id"] = chapter.Key, ["clear_stage_data_id_list"] = new JArray(chapter) })) };

        // End of the arena match the hero started (a 3vs3 one by the arena_stage_uid of its start).
        static int EndArena(HeroProgress progress, string cmd, JObject data)
        {
            if (progress.playing_mode != cmd.Substring(3) || (cmd == "EndArena3vs3" && (string)data["arena_stage_uid"] != progress.arena_stage_uid))
                return ERROR_ENDING_STAGE_ALREADY_ENDED;
            progress.playing_mode = null;
            return 0;
        }

        // Mop-up: clear tickets for a story stage cleared S or a cleared abyss-break floor; each gives the S clear's exp.
        static int UseClearTicket(JObject hero, HeroProgress progress, JObject data, JObject result)
        {
            int game_mode = (int?)data["game_mode"] ?? 0;
            int stage_data_id = (int?)data["stage_data_id"] ?? 0;
            int num = (int?)data["clear_ticket_num"] ?? 0;
            string reward_table;
            if (game_mode == 1) // WebGameMode.STORY
            {
                JObject stage = StoryStage(progress, stage_data_id);
                if (stage == null || (int)stage["clear_level_list"][0] != 0)
                    return ERROR_STARTING_STAGE_IS_NOT_OPENED;
                reward_table = "stage_story_reward";
            }
            else if (game_mode == 3) // WebGameMode.ABYSS_BREAK
            {
                if (!progress.abyss_clear.Contains(stage_data_id))
                    return ERROR_STARTING_STAGE_IS_NOT_OPENED;
                reward_table = "stage_abyssbreak_reward";
            }
            else
            {
                return ERROR_GAME_MODE_IS_CLOSED;
            }
            if (num <= 0)
                return ERROR_COMMAND_ESSENTIAL_PARAM;
            progress.consumables.TryGetValue(kClearTicket, out int tickets);
            if (tickets < num)
                return ERROR_CONSUMABLE_ITEM_NUMBER_IS_LESS_THAN;

            progress.consumables[kClearTicket] = tickets - num;
            int exp = ClearExp(reward_table, stage_data_id, 0) * num;
            AddExp(hero, exp);
            result["clear_ticket_num"] = num;
            result["clear_reward_hero_exp"] = exp;
            result["reward_list"] = new JArray();
            result["buff_data_id_list"] = new JArray();
            return 0;
        }

        // The cheat scene's items: consumables are kept; equipment (item types 1-6) and pets (7) are not (ERROR_COMMAND_NOT_FOUND).
        static int CheatItems(HeroProgress progress, JObject data)
        {
            foreach (JObject item in ((JArray)data["cheat_item_list"] ?? new JArray()).Children<JObject>())
            {
                int data_id = (int?)item["data_id"] ?? 0;
                string[] row = Row("item", data_id);
                if (row == null)
                    return ERROR_INVALID_DESIGN_TABLE_DATA_ID;
                if (int.Parse(row[5]) <= 7)
                    return ERROR_COMMAND_NOT_FOUND;
                progress.consumables[data_id] = (progress.consumables.TryGetValue(data_id, out int number) ? number : 0) + ((int?)item["item_number"] ?? 0);
            }
            return 0;
        }

        // A reward row ends with ClearTime[4], ClearExp[5] and ClearGold[5] (story and spirit island rows then Pstone).
        static int RewardColumn(string reward_table, string[] row) => reward_table == "stage_abyssbreak_reward" ? row.Length - 14 : row.Length - 15;

        static int ClearGrade(string reward_table, int stage_data_id, long clear_time)
        {
            string[] row = Row(reward_table, stage_data_id);
            for (int grade = 0; row != null && grade < 4; ++grade)
                if (clear_time <= int.Parse(row[RewardColumn(reward_table, row) + grade]))
                    return grade;
            return 4;
        }

        static int ClearExp(string reward_table, int stage_data_id, int grade)
        {
            string[] row = Row(reward_table, stage_data_id);
            return row == null ? 0 : int.Parse(row[RewardColumn(reward_table, row) + 4 + grade]);
        }

        // hero_exp: the exp each level needs to reach the next
        static void AddExp(JObject hero, int exp)
        {
            string[] next = Table("hero_exp")[0];
            int level = (int)hero["level"];
            int total = (int)hero["exp"] + exp;
            while (level - 1 < next.Length && total >= int.Parse(next[level - 1]))
            {
                total -= int.Parse(next[level - 1]);
                level++;
            }
            hero["level"] = level;
            hero["exp"] = total;
        }

        static string[] Row(string table, int id) => Table(table).FirstOrDefault(r => r[0] == id.ToString());

        // A table's rows (tab-separated columns), decrypted as SecurityData.SecurityManager does
        static List<string[]> Table(string name)
        {
            if (_tables.TryGetValue(name, out List<string[]> rows))
                return rows;
            byte[] salt = SHA256.HashData(Encoding.UTF8.GetBytes(kTableKey));
            byte[] derived = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(kTablePassword), salt, 1000, HashAlgorithmName.SHA256, 48);
            using (Aes aes = Aes.Create())
            {
                aes.Key = derived[..32];
                byte[] cipher = Convert.FromBase64String(File.ReadAllText(Path.Combine(_table_folder, name + ".txt")).Trim());
                string text = Encoding.UTF8.GetString(aes.DecryptCbc(cipher, derived[32..]));
                rows = text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).Select(l => l.Split('\t')).ToList();
            }
            _tables.Add(name, rows);
            return rows;
        }

        static JArray HeroList(Account account)
        {
            JArray list = new JArray();
            foreach (JObject hero in account.heroes)
            {
                JObject simple = new JObject();
                foreach (string name in new[] { "hero_id", "data_id", "nickname", "level" })
                    simple[name] = hero[name];
                foreach (string energy in new[] { "story", "arena_1vs1", "arena_3vs3", "raid", "challenge", "arcade" })
                    foreach (string name in new[] { energy + "_energy", "max_" + energy + "_energy", "latest_" + energy + "_energy_refresh_time" })
                        simple[name] = hero[name];
                list.Add(simple);
            }
            return list;
        }

        static string ErrorName(int error_code)
        {
            foreach (var field in typeof(Program).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
                if (field.IsLiteral && (int)field.GetRawConstantValue() == error_code)
                    return field.Name;
            return error_code.ToString();
        }
    }
}
