/*
 * Sends game commands to the server as JSON over HTTP and passes each reply to the attached stubs.
 * Each public command method puts a command name and a payload object on the shared _request and
 * calls Send. Send drops the call if a reply is still awaited, tries an EchoServer local reply
 * first, and otherwise gives the command the next sequence number and posts a shallow copy through
 * WebSend and the WebSendEx coroutine. WebSendEx retries on timeout or HTTP error and accepts a
 * reply only if its cmd_seq matches the packet and is above _receive_cmd_seq, so the first answer
 * for each sequence number wins. ProcessReceivedMessage handles maintenance and failed stage
 * endings itself and offers other replies to the stubs, newest first. The last methods build
 * Google Analytics hit URLs and fire them as GET requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using System.Text;
using System.Security.Cryptography;
using TorsaLio.CalraroPlugin;
using System;
using TorsaLio.UserData;
using TorsaLio.GameServer;

namespace TorsaLio.GameServer
{
/// <summary>
/// Holds one shared Request plus the waiting and sequence state that every command method uses. All
/// network work runs through StartCoroutine, so the component must sit on an active GameObject for
/// any send to go out.
/// </summary>
public class GameServerForHttp : MonoBehaviour, Proxy 
{
    /// <summary>
    /// Envelope posted for every command. JsonWriter.Serialize writes its public fields under their
    /// own names, so renaming a field changes what the server receives. session_key and account_id
    /// come from a successful login reply. WebSend refreshes server_id, user_id and hero_id, Send
    /// sets cmd_seq and global_switch, and WebSendEx sets send_time on each attempt.
    /// </summary>
    public class Request
    {
        public string session_key;
        public string cmd;
        public int cmd_seq;
        public string server_id;
        public long account_id;
        public long user_id;
        public long hero_id;
        public long send_time;
        /// <summary>
        /// Payload for the current command: one of the nested command classes, or null. Many
        /// command methods set only cmd, so this keeps the previous command's payload until a later
        /// method replaces it or sets it to null.
        /// </summary>
        public object cmd_data;
        /// <summary>
        /// Filled in Send by decoding the selected hero's _global_variable bytes with
        /// Encoding.Default. When no hero is selected it is not touched and keeps its last value.
        /// </summary>
        public string global_switch;

        /// <summary>
        /// MemberwiseClone is shallow. The scalar fields are copied, but cmd_data still points at
        /// the same payload object, so a retry that serializes the packet again sends whatever that
        /// object and its lists hold at that moment.
        /// </summary>
        public Request Copy() { return (Request)MemberwiseClone(); }
    }

    class VersionInfoCommand
    {
        public int client_version;
        public int market;
    }

    /// <summary>
    /// Payload for RequestEncryptKey, filled from Hub.client_build_version and
    /// Hub.client_cdn_version.
    /// </summary>
    class RequestEncryptKeyCommand
    {
        public int client_version;
        public int cdn_version;
    }

    /// <summary>
    /// Payload shared by the three login methods. CSLogin leaves market at 0 and em_token null,
    /// EditorLogin leaves em_token null, and Login fills both. All three send os_type "NON" and put
    /// the fixed strings from GetAPKSignature and GetInstaller in keystore and from_market.
    /// </summary>
    public class AccountCommand
    {
        public string em_user_name;
        public string em_token;

        public int market;
        public int resource_version;
        public string market_app_version;
        public int client_version;

        public int language_type;
        public string country;

        public string os_type;
        public string os_version;

        public string server_id;

        public string device;
        public string keystore;

        public string from_market;
    }

    public class ClientTraceCommand
    {
        public int client_version;
        public int resource_version;

        public string os_type;
        public string device;

        public string log_type;
        public string stack_trace;
    }

    /// <summary>
    /// pay_money is 1 when CreateHero is asked to pay with gold and 2 otherwise. No other value is
    /// produced on this side.
    /// </summary>
    public class CreateHeroCommand
    {
        public int hero_data_id;
        public string nickname;
        public int pay_money;
    }

    class ChangeHeroNicknameCommand
    {
        public string nickname;
    }

    class CraftItemCommand
    {
        public int item_data_id;
    }

    /// <summary>
    /// General payload reused by many unrelated commands: hero choice, job change, equip, sell,
    /// gacha, material making, energy store, inventory expansion and battle power. Each caller sets
    /// only the fields it needs. The rest are serialized at their defaults: 0, false, or null for
    /// the lists.
    /// </summary>
    public class GetCommand
    {
        public long hero_id;
        public int data_id;
        public int to_hero_data_id;
        public bool clear_stage;
        public bool is_hope_change_job;

        public int preset_idx;

        public int expand_slot_type;

        public int product_id;
        public int expand_slot_num;

        public List<long> equipment_item_id_list;
        public Int64 pet_item_id;
        public List<int> consumable_item_data_id_list;
        public List<int> consumable_item_number_list;
        public List<long> pet_item_id_list;

        public int item_data_id;
        public int item_number;
        public float battle_power;
    }

    public class ToggleItemLockCommand
    {
        public int toggle_item_type;
        public long item_id;
        public bool is_lock;
    }

    public class FashionCommand
    {
        public int model_id;
        public long item_id;
    }

    /// <summary>
    /// Payload for every guild command. Each guild method fills one to four fields and the rest go
    /// out at defaults. ChangeGuildInfo sends guild_info_type as the int value of GuildInfoType.
    /// </summary>
    class GuildCommand
    {
        public long hero_id;

        public string guild_name;

        public List<long> ignore_guild_id_list;

        public List<int> guild_quest_data_id_list;

        public long join_guild_id;

        public long guild_id;

        public long guild_member_id;

        public long to_hero_id;

        public bool is_promotion;

        public int icon;
        public string description;
        public string notice;

        public GuildClass guild_class;

        public int guild_info_type;
    }

    /// <summary>
    /// game_mode holds the int value of a WebGameMode, set in UseClearTicket.
    /// </summary>
    class UseClearTicketCommand
    {
        public int game_mode;
        public int stage_data_id;
        public int clear_ticket_num;
    }

    class FriendCommand
    {
        public long to_hero_id;
        public long from_hero_id;
        public string nickname;
        public List<long> hero_id_list;
    }

    public class RuneCommand
    {
        public int skill_data_id;
        public int rune_slot_idx;
        public int rune_item_data_id;
    }

    public class SkillCommand
    {
        public int preset_idx;
        public List<int> equip_skill_data_id_list;
        public int active_preset_idx;

        public int expand_slot_num;
    }

    /// <summary>
    /// One-character clear-level codes, one per level plus reward, opened, not-opened and none.
    /// StageCommand.char_clear_level has the matching char type, while EndStoryStage fills the int
    /// clear_level from the game world.
    /// </summary>
    class DarkWorldClearLevel
    {
        public const char CLEAR_LEVEL_S = 'S';
        public const char CLEAR_LEVEL_A = 'A';
        public const char CLEAR_LEVEL_B = 'B';
        public const char CLEAR_LEVEL_C = 'C';
        public const char CLEAR_LEVEL_D = 'D';
        public const char CLEAR_LEVEL_REWARD = 'R';
        public const char CLEAR_LEVEL_OPENED = 'O';
        public const char CLEAR_LEVEL_NOT_OPENED = 'N';
        public const char CLEAR_LEVEL_NONE = 'F';
    }

    /// <summary>
    /// Payload for story, abyss-break and stage-reward commands. The servant and booster lists
    /// start empty, so they serialize as empty arrays when a caller leaves them alone. box_idx_list
    /// has no initializer and goes out as null.
    /// </summary>
    public class StageCommand
    {
        public int stage_data_id;
        public long friend_hero_id;
        public bool is_recommended;
        public int clear_level;
        public char char_clear_level;
        public List<int> servant_typical_data_id_list = new List<int>();
        public List<int> store_booster_idx_list = new List<int>();
        public List<int> box_idx_list;
        public int paid_ruby;
        public bool is_clear;
        public long clear_time;
        public int difficulty_level;

        public InGameAchievementCount in_game_achievement_count;
        public InGameBattleCount in_game_battle_count;
    }

    /// <summary>
    /// Payload for the sky-altar start, end and ranker calls. Each call fills only its own fields:
    /// stage id, result fields, or hero_id.
    /// </summary>
    public class SkyTowerCommand
    {
        public long hero_id;
        public int stage_data_id;
        public bool is_clear;
        public long clear_time;

        public InGameAchievementCount in_game_achievement_count;
        public InGameBattleCount in_game_battle_count;
    }

    /// <summary>
    /// Start and end payload for spirit-island stages. StartSpiritIslandStage replaces the empty
    /// hero_id_list with the caller's list reference, and EndSpiritIslandStage leaves it empty.
    /// </summary>
    class SpiritWoodCommand
    {
        public int stage_data_id;
        public List<long> hero_id_list = new List<long>();
        public bool is_clear;
        public long clear_time;

        public InGameAchievementCount in_game_achievement_count;
        public InGameBattleCount in_game_battle_count;
    }

    /// <summary>
    /// Same shape as the spirit-island payload, used by StartDungeonStage and EndDungeonStage in
    /// the same way.
    /// </summary>
    class DungeonCommand
    {
        public int stage_data_id;
        public List<long> hero_id_list = new List<long>();
        public bool is_clear;
        public long clear_time;

        public InGameAchievementCount in_game_achievement_count;
        public InGameBattleCount in_game_battle_count;
    }

    /// <summary>
    /// Shared by every world-gate call. Ranking requests fill weekly_id with class_type or
    /// ranker_id, the start call fills stage_data_id and weekly_id, and the end call fills the
    /// round counts, clear time and battle data.
    /// </summary>
    class WorldGateCommand
    {
        public string weekly_id;
        public long hero_id;
        public int stage_data_id;
        public int clear_round;
        public int fail_round;
        public long clear_time;

        public int ranking_type;
        public int class_type;
        public long ranker_id;

        public InGameAchievementCount in_game_achievement_count;
        public InGameBattleCount in_game_battle_count;
    }

    /// <summary>
    /// Sent by RequestMissionAchievementReward, which replaces this empty dictionary with the
    /// caller's own instance.
    /// </summary>
    class EventMissionCommand
    {
        public Dictionary<int, int> rewarded_achievement_id_list = new Dictionary<int, int>();
    }

    /// <summary>
    /// Same shape as EventMissionCommand, sent by RequestAchievementReward, which also replaces the
    /// dictionary with the caller's instance.
    /// </summary>
    class AchievementCommand
    {
        public Dictionary<int, int> rewarded_achievement_id_list = new Dictionary<int, int>();
    }

    /// <summary>
    /// Shared by every arena and battle-archive call. game_mode carries the int value of a
    /// WebGameMode, and ranker_id and sub_ranker_id identify the one or two rankers a lookup asks
    /// for.
    /// </summary>
    class ArenaCommand
    {
        public string weekly_id;
        public List<long> hero_id_list = new List<long>();

        public string arena_stage_uid;
        public bool is_win;
        public long ranker_id;
        public long sub_ranker_id;

        public int game_mode;
        public int room_id;

        public InGameBattleCount in_game_battle_count;
    }

    class RaidCommand
    {
        public string raid_stage_uid;
        public int raid_data_id;
    }

    class ArcadeCommand
    {
        public string arcade_stage_uid;
        public int arcade_data_id;
    }

    class ExtractItemModelCommand
    {
        public long material_equipment_item_id;
    }

    /// <summary>
    /// Payload for WrapItemModel: the destination equipment item and the model id to apply to it.
    /// </summary>
    class kWrapItemModelCommand
    {
        public long dest_equipment_item_id;
        public int wrapped_model_id;
    }

    public class CarveSetOptionItemCommand
    {
        public long target_equipment_item_id;
        public int item_set_option_data_id;
    }

    /// <summary>
    /// Payload for UpgradeEquipmentItem. level, exp and cost_gold are sent as the caller computed
    /// them, next to the material lists.
    /// </summary>
    public class ItemUpgradeCommand
    {
        public long target_equipment_item_id;
        public List<long> material_equipment_item_id_list;
        public List<int> material_consumable_item_data_id_list;
        public List<int> material_consumable_item_number_list;
        public int level;
        public int exp;
        public int cost_gold;
    }

    class PetItemUpgradeCommand
    {
        public long pet_item_id;
        public List<long> material_pet_item_id_list;
        public List<int> material_consumable_item_data_id_list;
        public List<int> material_consumable_item_number_list;
    }

    class PetItemPromoteCommand
    {
        public long pet_item_id;
    }

    class PetItemCombineCommand
    {
        public List<long> pet_item_id_list;
    }

    class PetItemCarveAbilityCommand
    {
        public long pet_item_id;
        public long material_equipment_item_id;
        public int pet_ability_slot_idx;
    }

    class ExtractCarvingItemCommand
    {
        public long pet_item_id;
        public int pet_ability_slot_idx;
    }

    /// <summary>
    /// Payload for ComposeEquipmentItem, carrying the caller's opened_slot_list reference and gold
    /// cost.
    /// </summary>
    public class CustomizeItemCommand
    {
        public long target_equipment_item_id;
        public long material_equipment_item_id;
        public List<bool> opened_slot_list;
        public int cost_gold;
    }
    /// <summary>
    /// Payload for TranscendenceEquipmentItem: one target item and the caller's material list
    /// reference.
    /// </summary>
    class TranscendenceEquipmentItemCommand
    {
        public long target_equipment_item_id;
        public List<long> material_equipment_item_id_list;
    }

    class EvolveItemCommand
    {
        public long target_equipment_item_id;
    }

    public class DisassembleItemCommand
    {
        public List<long> target_equipment_item_id_list;
    }

    class TransformEquipmentItemCommand
    {
        public long item_id;
    }

    class TransformEquipmentPartsCommand
    {
        public long item_id;
    }

    class TransformSetOptionCommand
    {
        public long item_id;
        public bool is_equipment_item;
    }

    class AssignSetOptionPetItemCommand
    {
        public long item_id;
    }

    class OpenOrbSlotCommand
    {
        public long item_id;
    }

    class MountOrbCommand
    {
        public long item_id;
        public int slot_idx;
        public int orb_item_data_id;
    }

    class UnmountOrbCommand
    {
        public long item_id;
        public int slot_idx;
    }

    class EvolutionServantCommand
    {
        public int typical_data_id;
    }

    class ServantsCommand
    {
        public int servant_data_id;
        public bool clear_stage;
    }

    class UpgradeServantCommand
    {
        public int typical_data_id;
        public List<long> material_item_id_list;
    }

    class EquipServantsCommand
    {
        public List<int> typical_data_id_list = new List<int>();
    }

    class MailCommand
    {
        public List<long> mail_id_list = new List<long>();
    }

    public class CheatMoneyInfo
    {
        public int money;
        public int num;
    }

    class CheatCashOrderInfo
    {
        public string order_id;
        public int state;
    }

    public class CheatItemInfo
    {
        public int data_id;
        public int item_number;
        public int level;
        public int grade;

        public bool is_transcendence;
    }

    /// <summary>
    /// Payload shared by most cheat commands. The three lists and mail_list start empty, so unused
    /// ones serialize as empty arrays. CheatItems and CheatMoney each append one entry, and
    /// CheatItemList replaces the item list with the caller's list.
    /// </summary>
    public class CheatCommand
    {
        public int level;
        public int store_type;
        public int score;
        public int group_id;
        public string event_start;
        public string event_end;
        public string weekly_refresh_day;
        public string day_refresh_time;
        public List<CheatMoneyInfo> cheat_money_list = new List<CheatMoneyInfo>();
        public List<CheatItemInfo> cheat_item_list = new List<CheatItemInfo>();
        public List<int> cheat_servant_data_id_list = new List<int>();
        public int stage_data_id;
        public List<SendMail> mail_list = new List<SendMail>();
    }

    class CheatSkyTower
    {
        public int stage_data_id;
    }

    class CheatOpenStage
    {
        public int stage_data_id;
        public int clear_level;
        public int difficulty_level;
    }

    class ProductCommand
    {
        public long reservation_ticket_id;
        public string receipt;

        public int product_id;
        public int currency_type;
        public float price;
        public int reward_item_id;
        public int reward_num;
        public int bonus_mileage;
    }

    class ProductListCommand
    {
        public int store_type;
    }

    /// <summary>
    /// Shared store payload. EnterPackageProgress and EnterCashStore send it with every field at
    /// its default, and the buy methods fill only product and price fields.
    /// </summary>
    public class StoreCashCommand
    {
        public int language_type;

        public int product_id;
        public int currency_type;
        public int game_money;
        public float price_kor;
        public float price_global;
        public int reward_item_id;
        public int reward_num;
        public int bonus_mileage;
        public int bonus_topaz;
        public int price_type;
        public float price;

        public string order_id;
        public bool is_reminded;
    }

    class EventCommand
    {
        public int event_script_data_id;
        public bool is_complete;
    }

    /// <summary>
    /// Message handlers kept in attach order. ProcessReceivedMessage walks the list from the end,
    /// so the most recently attached stub is asked first.
    /// </summary>
    private List<Stub> _stubs = new List<Stub>();
    
    /// <summary>
    /// The single mutable request reused by every command. Command methods overwrite cmd and
    /// usually cmd_data. WebSend posts a copy, so coroutines already in flight keep their own
    /// cmd_seq and ids.
    /// </summary>
    private Request _request = new Request();

    /// <summary>
    /// RMI whose reply is awaited, or kNone. While it is set, Send drops every new command. It is
    /// cleared when that reply arrives, when a local reply is delivered, or when a failure path
    /// gives up on that RMI.
    /// </summary>
    private RmiID _waiting_rmi;

    /// <summary>
    /// Static counter shared by all instances. Send raises it only for HTTP sends, so commands
    /// answered locally by EchoServer use no number.
    /// </summary>
    public static int _cmd_seq = 0;

    /// <summary>
    /// Seconds one attempt may run before WebSendEx starts another. Start sets it to 20 through
    /// SetHttpRetryOption.
    /// </summary>
    private float _retry_time = 20.0f;
    /// <summary>
    /// Extra attempts allowed per command after the first. With 3, one command can be posted up to
    /// four times before the timeout popup.
    /// </summary>
    private int _retry_count = 3;
    
    /// <summary>
    /// Retries already started for the current command. WebSend resets it to 0, and the original
    /// coroutine and all its retries share it. A new command sent meanwhile therefore also resets
    /// the count that older in-flight coroutines see.
    /// </summary>
    private int _send_count;

    /// <summary>
    /// Highest sequence number already handled or given up on. A reply is processed only if its
    /// cmd_seq is larger, which drops duplicate answers from retries and late answers that arrive
    /// after a give-up popup.
    /// </summary>
    private int _receive_cmd_seq = 0;

    /// <summary>
    /// True while a send made with response_waiting is outstanding. Send checks this first and
    /// returns without sending.
    /// </summary>
    public bool IsWaiting()
    {
        return _waiting_rmi != RmiID.kNone;
    }

    /// <summary>
    /// Adds a stub once. A stub already in the list (compared with ==) is left where it is, which
    /// keeps its place in the newest-first dispatch order.
    /// </summary>
    public void AttachStub(Stub stub)
    {
        for (int i = 0; i < _stubs.Count; ++i)
        {
            if (_stubs[i] == stub)
                return;
        }

        _stubs.Add(stub);
    }

    /// <summary>
    /// List.Remove takes out the first matching entry and does nothing if the stub is not present.
    /// </summary>
    public void DetachStub(Stub stub)
    {
        _stubs.Remove(stub);
    }

    /// <summary>
    /// retry_time is whole seconds, stored in the float field. WebSendEx reads both fields on every
    /// frame, so a change also affects attempts already in flight.
    /// </summary>
    public void SetHttpRetryOption(int retry_time, int retry_count)
    {
        _retry_time = retry_time;
        _retry_count = retry_count;
    }

    /// <summary>
    /// Header dictionary passed to every post from WebSendEx. It is filled once in Start, so a send
    /// made before Start runs goes out without the Content-Type entry.
    /// </summary>
    Dictionary<string, string> _header = new Dictionary<string, string>();
    /// <summary>
    /// Unity calls this once before the first frame update. It sets the retry defaults to 20
    /// seconds and 3 retries, and registers seven EchoServer message handlers in a fixed order;
    /// LocalSendEx later queries them through EchoServer.ReaderDeserialize.
    /// </summary>
    private void Start()
    {
        SetHttpRetryOption(20, 3);

        _header.Add("Content-Type", "text/html");

        EchoServer.InitMessage();
        EchoServer.AddMessage(new EchoServer.EchoMessage(EchoServer.FakeServer));
        EchoServer.AddMessage(new EchoServer.EchoMessage(EchoServer.CheatServer));
        EchoServer.AddMessage(new EchoServer.EchoMessage(EchoServer.SmithServer));
        EchoServer.AddMessage(new EchoServer.EchoMessage(EchoServer.FashionServer));
        EchoServer.AddMessage(new EchoServer.EchoMessage(EchoServer.SkillServer));
        EchoServer.AddMessage(new EchoServer.EchoMessage(EchoServer.StoreServer));
        EchoServer.AddMessage(new EchoServer.EchoMessage(EchoServer.MultiServer));
    }

    /// <summary>
    /// Lists the stage-end and arena-end RMIs whose failures are handled here and not passed to the
    /// stubs. For these, ProcessReceivedMessage shows the server error popup, and OnClosed then
    /// leaves the stage.
    /// </summary>
    private bool IsOnErrorToTownRMI(RmiID rmi)
    {
        switch (rmi)
        {
            case RmiID.kEndStoryStage:
            case RmiID.kEndAbyssBreakStage:
            case RmiID.kEndSpiritIslandStage:
            case RmiID.kEndSkyAltarStage:
            case RmiID.kEndWorldGateStage:
            case RmiID.kEndDungeonStage:
            case RmiID.kEndArena3vs3:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Checks run in a fixed order, and each early return ends handling. First a maintenance error
    /// for any RMI, then the silent drop of failed trace and keep-alive replies, then the stage-end
    /// error popup, then the stubs. Only a kCheckMaintenance reply that no stub took reaches the
    /// final block.
    /// </summary>
    private void ProcessReceivedMessage(ResponseMessage msg)
    {
        if (msg.error_code == Error.kWorkingMaintenance)
        {
            // Hands off to Hub.game_proxy.CheckMaintenance and drops this reply, so no stub sees a
            // message that carries the maintenance error.
            Hub.game_proxy.CheckMaintenance();
            return;
        }

        // Failed trace and keep-alive replies are dropped without a popup. Successful ones still
        // go on to the stubs.
        if (msg.rmi_id == RmiID.kClientTrace || msg.rmi_id == RmiID.kKeepAlive)
        {
            if (msg.error_code != Error.kSuccess)
                return;
        }

        // Shows the server's error code and message. OnClosed runs when the popup closes: it quits
        // when no hero is selected and otherwise returns to town.
        if (IsOnErrorToTownRMI(msg.rmi_id) && msg.error_code != Error.kSuccess)
        {
            NoticePopup.OpenError((int)msg.error_code, msg.error_msg, OnClosed);
            return;
        }

        // Newest stub first. The first one that returns true consumes the message, and no later
        // stub is asked.
        for (int i = _stubs.Count - 1; i >= 0; i--)
        {
            if (_stubs[i].ProcessReceivedMessage(msg))
                return;
        }

        // Fallback for a maintenance check that no stub consumed. If the server is not under
        // maintenance, nothing more happens.
        if (msg.rmi_id == RmiID.kCheckMaintenance)
        {
            if (msg.cmd_result.server_maintenance.is_under_maintenance)
            {
                // Syncs the client's server clock and time zone from the reply before the popup
                // opens.
                Utill.SetServerTime(msg.cmd_result.server_time, msg.cmd_result.gmt);

                string txt = LanguageManager.instance.GetSystemLang(SystemLangKey.kServerCheck);
                // Below 60 the plain maintenance text is shown. At 60 or more the timed text is
                // formatted with the string from Utill.ConvertServerMaintenanceTimeString.
                if (msg.cmd_result.server_maintenance.expected_remaining_maintenance_time >= 60)
                {
                    //서버 점검중입니다.\n점검 종료까지 약 ? 남았습니다. (0~1분단위 올림 )\n5분 -> 5분
                    //서버 점검중입니다.\n점검 종료까지 약 %s 남았습니다.
                    txt = string.Format(LanguageManager.instance.GetSystemLang(SystemLangKey.kServerCheckTime),
                                            Utill.ConvertServerMaintenanceTimeString(msg.cmd_result.server_maintenance.expected_remaining_maintenance_time));
                }

                // The popup's only close action is Application.Quit, so the player cannot continue
                // while maintenance is reported.
                SystemPopup.Open(
                   LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                   txt,
                   () =>
                   {
                       Application.Quit();
                   });
                return;
            }
        }
    }  
    /// <summary>
    /// Close handler for the error and timeout popups. With no user or no selected hero there is no
    /// town to return to, so the app quits. Otherwise it leaves the current mode for town, and does
    /// nothing if the player is already in town.
    /// </summary>
    private void OnClosed()
    {
        if (Hub.user == null || Hub.user._selected_hero == null)
        {
            Application.Quit();
            return;
        }

        if (Hub.game_world.game_mode != GameMode.kTown)
        {
            GoToTown();
        }
    }

    private void GoToTown()
    {
        Hub.game_world.GoToTown();
    }

    /// <summary>
    /// Decides whether SendEx suppresses its failure popups. Keep-alive and trace always do. Any
    /// other RMI does when its enum name, such as "kLogin", equals a Command entry in the http
    /// error skip sheet; string.Equals compares case-sensitively.
    /// </summary>
    private bool IsErrorSkipRMI(RmiID rmi_id)
    {
        if (rmi_id == RmiID.kKeepAlive || rmi_id == RmiID.kClientTrace)
            return true;

        List<ExcelSheetData.http_error_skip_listData> skip_rmi_list =
            Hub.data_mgr.GetHttpErrorSkipListData();

        string id = rmi_id.ToString();

        for (int i = 0; i < skip_rmi_list.Count; ++i)
        {
            if (skip_rmi_list[i].Command.Equals(id))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Only kUnregister returns true. Its failures switch to the login scene and show no timeout
    /// popup.
    /// </summary>
    private bool IsErrorSkipGotoLogin(RmiID rmi_id)
    {
        if (rmi_id == RmiID.kUnregister )
            return true;
        return false;
    }

    /// <summary>
    /// Issues a GET to the analytics URL and waits until it finishes. The response is not
    /// inspected, so analytics failures never reach the player.
    /// </summary>
    private IEnumerator GoogleAnalyticsEx(string url)
    {
        WWW www = new WWW(url);

        String strErr = www.error;

        yield return www;
    }

    /// <summary>
    /// Refreshes the routing ids on the shared request just before posting. server_id comes from
    /// the selected server, and user_id and hero_id from Hub.user, with 0 when there is no user or
    /// no selected hero. It then resets the retry counter and starts WebSendEx with a shallow copy.
    /// </summary>
    private void WebSend(RmiID rmi_id)
    {
        _request.server_id = Hub.instance.SelectServer.id;

        if (Hub.user != null)
            _request.user_id  = Hub.user._user_id;
        else
            _request.user_id = 0;

        if (Hub.user != null && Hub.user._selected_hero != null)
            _request.hero_id = Hub.user._selected_hero._hero_id;
        else
            _request.hero_id = 0;

        _send_count = 0;
        // StartCoroutine runs WebSendEx up to its first yield at once, so the body is serialized
        // and the post starts before Send returns to the command method.
        StartCoroutine(WebSendEx(rmi_id, _request.Copy()));
    }

    /// <summary>
    /// Runs one attempt for a packet and handles its outcome. A per-frame loop watches for timeout
    /// and may start a retry coroutine with the same packet. After the request finishes, the
    /// outcome is one of: HTTP error, empty body, null parse result, parse exception, or a valid
    /// reply. Each failure path gives up only if packet.cmd_seq is still above _receive_cmd_seq and
    /// then raises _receive_cmd_seq to it, so each sequence number is answered or given up at most
    /// once across all its retries.
    /// </summary>
    private IEnumerator WebSendEx(RmiID rmi_id, Request packet)
    {
        if (Utill.IsSetServerTime)
        {
            DateTime t = Utill.NowServerTime();
            DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeSpan time = t - startDate;
            // Seconds since the Unix epoch on the server clock, minus _gmt hours. With _gmt 9 the
            // subtraction is 9 * 60 * 60 = 32400 seconds. Without a synced server time, 0 is sent.
            // The value is recomputed on each attempt, so every retry carries its own send time.
            packet.send_time = (long)time.TotalSeconds - (((long)Utill._gmt * 60) * 60);
        }
        else
        {
            packet.send_time = 0;
        }

        // Set once this attempt has started a retry. After that, this coroutine neither retries
        // again nor reports errors and leaves both to the newer attempt, but it can still deliver
        // a successful reply if it finishes first.
        bool over_time = false;
        // Makes sure the give-up handling in this coroutine runs at most once.
        bool process_rcv_message = false;

        // The timeout is measured with DateTime.Now, real wall-clock time, so it is not affected
        // by Unity's time scale or by paused frames.
        DateTime request_datetime = DateTime.Now;

        string body = JsonWriter.Serialize(packet);

        // A WWW built with a body sends a POST to NetSocketSetting.game_url. The JSON goes as
        // UTF-8 bytes together with the header set up in Start.
        WWW webRequest = new WWW(NetSocketSetting.game_url, Encoding.UTF8.GetBytes(body), _header);

        while (!webRequest.isDone)
        {
            if (!over_time)
            {
                TimeSpan time = DateTime.Now - request_datetime;
                // Example with the defaults 20 and 3. The original times out at 20 s and starts
                // retry 1. Each retry times out 20 s after its own start, so retry 3 starts near
                // 60 s and gives up near 80 s, because _send_count has reached 3 by then.
                if (time.TotalSeconds > _retry_time)
                {
                    if (_send_count < _retry_count)
                    {
                        // The retry is a new coroutine with the same packet and cmd_seq. Whichever
                        // attempt answers first is accepted, and the sequence check discards the
                        // rest.
                        StartCoroutine(WebSendEx(rmi_id, packet));
                        over_time = true;
                        _send_count++;
                    }
                    else
                    {
                        // This give-up branch runs on every frame while the last attempt is still
                        // pending, because over_time is not set here. The _receive_cmd_seq check
                        // lets it act only on the first pass.
                        if (packet.cmd_seq > _receive_cmd_seq)
                        {
                            _receive_cmd_seq = packet.cmd_seq;

                            // Clears the busy state only if this RMI is the one awaited, and hides
                            // the loading indicator so the player can send again.
                            if (_waiting_rmi == rmi_id)
                            {
                                _waiting_rmi = RmiID.kNone;
                                if (Hub.instance != null && Hub.instance.GetNetLoading() != null)
                                    Hub.instance.GetNetLoading().SetActive(false);
                            }
                            CalraroPluginManager.instance.SendLog("[Error] Retry TimeOut" + GetSuffixSendLogMsg(rmi_id));
                            if (!process_rcv_message)
                            {
                                // kUnregister falls back to the login scene. Every other RMI shows
                                // the timeout popup, numbered "( " plus the RMI value, for example
                                // "( 57 )". The other failure paths prefix 0, 00 or 000, so the
                                // number on screen tells which failure happened.
                                if (IsErrorSkipGotoLogin(rmi_id))
                                {
                                    Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
                                }
                                else
                                {
                                    SystemPopup.Open(
                                        LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                        LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + ((int)rmi_id).ToString() + " )",
                                        OnClosed);
                                }
                                process_rcv_message = true;
                            }
                        }
                    }
                }
            }

            // Wait one frame between checks. The loop ends when the WWW reports done, whether it
            // succeeded or failed.
            yield return null;
        }

        // HTTP error after completion. If this attempt has not already retried and retries remain,
        // another attempt starts at once, without waiting for the timeout.
        if (!string.IsNullOrEmpty(webRequest.error))
        {
            if (!over_time)
            {
                if (_send_count < _retry_count)
                {
                    StartCoroutine(WebSendEx(rmi_id, packet));
                    over_time = true;
                    _send_count++;
                }
                else
                {
                    if (!process_rcv_message)
                    {
                        if (packet.cmd_seq > _receive_cmd_seq)
                        {
                            _receive_cmd_seq = packet.cmd_seq;

                            if (_waiting_rmi == rmi_id)
                            {
                                _waiting_rmi = RmiID.kNone;
                                if (Hub.instance != null && Hub.instance.GetNetLoading() != null)
                                    Hub.instance.GetNetLoading().SetActive(false);
                            }

                            CalraroPluginManager.instance.SendLog("[Error] Http Error : " + webRequest.error + GetSuffixSendLogMsg(rmi_id));
                            if (!process_rcv_message)
                            {
                                if (IsErrorSkipGotoLogin(rmi_id))
                                {
                                    Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
                                }
                                else
                                {
                                    // HTTP-error popup, numbered with one leading 0: RMI 57 shows
                                    // "( 057 )". Closing it calls OnClosed.
                                    SystemPopup.Open(
                                        LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                        LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( 0" + ((int)rmi_id).ToString() + " )",
                                        OnClosed);
                                }
                                process_rcv_message = true;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // An empty body counts as a failure and is not retried. It gives up at once with the
            // "( 00" numbering.
            if (webRequest.text.Length == 0)
            {
                if(!process_rcv_message)
                {
                    if (packet.cmd_seq > _receive_cmd_seq)
                    {
                        _receive_cmd_seq = packet.cmd_seq;

                        if (_waiting_rmi == rmi_id)
                        {
                            _waiting_rmi = RmiID.kNone;
                            if (Hub.instance != null && Hub.instance.GetNetLoading() != null)
                                Hub.instance.GetNetLoading().SetActive(false);
                        }

                        CalraroPluginManager.instance.SendLog("[Error] Empty http~~" + GetSuffixSendLogMsg(rmi_id));
                        if (!process_rcv_message)
                        {
                            if (IsErrorSkipGotoLogin(rmi_id))
                            {
                                Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
                            }
                            else
                            {
                                SystemPopup.Open(
                                    LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                                    LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( 00" + ((int)rmi_id).ToString() + " )",
                                    OnClosed);
                            }
                            process_rcv_message = true;
                        }
                    }
                }
            }
            else
            {
                try
                {
                    // JsonFx maps the body onto ResponseMessage. rmi_id is then overwritten with
                    // the RMI this coroutine sent, whatever the body contained.
                    ResponseMessage msg = JsonReader.Deserialize<ResponseMessage>(webRequest.text);

                    if (msg != null)
                    {
                        msg.rmi_id = rmi_id;

                        // Login replies update the session before the sequence check. The session
                        // key and account id in _request and Hub.user are therefore taken from any
                        // successful login reply this coroutine receives, even one later dropped
                        // as a duplicate, and every later command carries them.
                        if (rmi_id == RmiID.kEditorLogin || rmi_id == RmiID.kCSLogin || rmi_id == RmiID.kLogin)
                        {
                            if (msg.error_code == Error.kSuccess)
                            {
                                _request.session_key =
                                    msg.cmd_result.session_key;

                                _request.account_id =
                                    msg.cmd_result.account_id;

                                Hub.user._session_key =
                                    msg.cmd_result.session_key;

                                Hub.user._account_id =
                                    msg.cmd_result.account_id;
                            }
                        }

                        // Accepted only when the reply echoes this packet's cmd_seq and that
                        // number has not been handled yet. Example: if the original and retry 1
                        // both answer cmd_seq 12, the first raises _receive_cmd_seq to 12, and the
                        // second fails 12 > 12 and is ignored.
                        if (packet.cmd_seq == msg.cmd_seq && msg.cmd_seq > _receive_cmd_seq)
                        {
                            _receive_cmd_seq = msg.cmd_seq;

                            if (_waiting_rmi == rmi_id)
                            {
                                _waiting_rmi = RmiID.kNone;
                                Hub.instance.GetNetLoading().SetActive(false);
                            }
                            ProcessReceivedMessage(msg);
                        }
                    }
                    else
                    {
                        // The body parsed to null. If this sequence number is still open, it gives
                        // up with the error title and the "( 00" numbering.
                        if (packet.cmd_seq > _receive_cmd_seq)
                        {
                            _receive_cmd_seq = packet.cmd_seq;

                            if (_waiting_rmi == rmi_id)
                            {
                                _waiting_rmi = RmiID.kNone;
                            }
                            if (Hub.instance != null && Hub.instance.GetNetLoading() != null)
                                Hub.instance.GetNetLoading().SetActive(false);
                            CalraroPluginManager.instance.SendLog("[Error] ResponseMessage is null : " + GetSuffixSendLogMsg(rmi_id));
                            if (IsErrorSkipGotoLogin(rmi_id))
                            {
                                Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
                            }
                            else
                            {
                                SystemPopup.Open(
                                    LanguageManager.instance.GetSystemLang(SystemLangKey.kError),
                                    LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( 00" + ((int)rmi_id).ToString() + " )" ,
                                    OnClosed);
                            }
                        }
                    }

                }
                catch (JsonDeserializationException e)
                {
                    // Parse failure. The raw body is logged with the exception when there is one,
                    // and the popup uses the "( 000" numbering.
                    if (packet.cmd_seq > _receive_cmd_seq)
                    {
                        _receive_cmd_seq = packet.cmd_seq;

                        if (_waiting_rmi == rmi_id)
                        {
                            _waiting_rmi = RmiID.kNone;
                        }
                        if (Hub.instance != null && Hub.instance.GetNetLoading() != null)
                            Hub.instance.GetNetLoading().SetActive(false);
                        if (string.IsNullOrEmpty(webRequest.text))
                        {
                            CalraroPluginManager.instance.SendLog("[Error] Empty JsonDeserializationException : " + e.ToString() + GetSuffixSendLogMsg(rmi_id));
                        }
                        else
                        {
                            CalraroPluginManager.instance.SendLog("[Error] JsonDeserializationException : www.text - " + webRequest.text + " E : " + e.ToString() + GetSuffixSendLogMsg(rmi_id));
                        }

                        if (IsErrorSkipGotoLogin(rmi_id))
                        {
                            Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
                        }
                        else
                        {
                            SystemPopup.Open(
                                LanguageManager.instance.GetSystemLang(SystemLangKey.kError),
                                LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( 000" + ((int)rmi_id).ToString() + " )",
                                OnClosed);
                        }
                    }
                }
            }
        }

        // Releases the WWW on every path once the attempt ends, including attempts that handed off
        // to a retry.
        webRequest.Dispose();
    }

    /// <summary>
    /// Resets _enter_steam_try_count and sends kEnterRaid with the busy wait. EnterRaid sets cmd
    /// before calling this, and cmd_data is left as it was.
    /// </summary>
    private void SendEnterRaid()
    {
        _enter_steam_try_count = 0;
        Send(RmiID.kEnterRaid, true);
    }

    int _enter_steam_try_count = 0;

    /// <summary>
    /// Log suffix naming the RMI, account and hero. Without a user both ids are 0, which gives
    /// "(RMI:kLogin/Account:0/Hero:0)".
    /// </summary>
    string GetSuffixSendLogMsg( RmiID rmi_id)
    {
        long account_id = 0;
        long hero_id = 0;

        if(Hub.user != null )
        {
            account_id = Hub.user._account_id;
            if (Hub.user._selected_hero != null)
                hero_id = Hub.user._selected_hero._hero_id;
        }

        return string.Format("(RMI:{0}/Account:{1}/Hero:{2})", rmi_id.ToString(), account_id, hero_id);
    }

    /// <summary>
    /// Close action for the missing-server popup in SendEx. It ends the application.
    /// </summary>
    void QuitApplicaion()
    {
        Application.Quit();
    }

    /// <summary>
    /// Lets EchoServer answer a command without the network. A non-null result is delivered by
    /// CoroutineProcessReceivedMessage, and returning true tells Send to skip the HTTP path. Null
    /// means the command goes to the server.
    /// </summary>
    private bool LocalSendEx(RmiID rmi_id, Request packet)
    {
        // Receives _request itself, not a copy, and runs before WebSend refreshes the ids.
        // EchoServer therefore sees the ids and cmd_seq left over from the previous HTTP send.
        ResponseMessage message = EchoServer.ReaderDeserialize(rmi_id, packet);
        if (message != null)
        {
            StartCoroutine(CoroutineProcessReceivedMessage(rmi_id, message));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Waits until the end of the frame so a local reply arrives after Send and its caller have
    /// returned, as a network reply would. It then clears the busy state and applies login session
    /// data on success. _receive_cmd_seq is set to the message's cmd_seq directly, with no
    /// greater-than check, before the message is dispatched.
    /// </summary>
    private IEnumerator CoroutineProcessReceivedMessage(RmiID rmi_id, ResponseMessage msg)
    {
        yield return new WaitForEndOfFrame();

        if (_waiting_rmi == rmi_id)
            _waiting_rmi = RmiID.kNone;

        if (Hub.instance.GetNetLoading() != null)
            Hub.instance.GetNetLoading().SetActive(false);
        
        msg.rmi_id = rmi_id;

        if (rmi_id == RmiID.kEditorLogin || rmi_id == RmiID.kCSLogin || rmi_id == RmiID.kLogin)
        {
            if (msg.error_code == Error.kSuccess)
            {
                _request.session_key = msg.cmd_result.session_key;

                _request.account_id = msg.cmd_result.account_id;

                Hub.user._session_key = msg.cmd_result.session_key;

                Hub.user._account_id = msg.cmd_result.account_id;
            }
        }
        
        _receive_cmd_seq = msg.cmd_seq;
        ProcessReceivedMessage(msg);
    }

    /// <summary>
    /// Every command passes through here. A send made while another reply is awaited is dropped,
    /// with no error and no queueing. With response_waiting, the RMI becomes the awaited one and
    /// the loading indicator is shown before anything is sent, so a local reply clears it too.
    /// Local replies skip the sequence counter; HTTP sends get the next _cmd_seq.
    /// </summary>
    private void Send(RmiID rmi_id, bool response_waiting)
    {
        // Applies to every send, including those with response_waiting false. Those never set
        // _waiting_rmi themselves, but they are still blocked behind an outstanding reply.
        if (IsWaiting()) return;

        if (response_waiting)
        {
            _waiting_rmi = rmi_id;
            Hub.instance.GetNetLoading().SetActive(true);
        }

        if (LocalSendEx(rmi_id, _request))
        {
            return;
        }

        _cmd_seq++;
        _request.cmd_seq = _cmd_seq;
        
        // global_switch is refreshed only when a hero is selected. Otherwise the value from an
        // earlier send stays on the request.
        if (Hub.user != null && Hub.user._selected_hero != null)
            _request.global_switch = System.Text.Encoding.Default.GetString(Hub.user._selected_hero._global_variable);

        WebSend(rmi_id);
    }

    /// <summary>
    /// Alternative sender that posts _request itself in a loop of up to _retry_count attempts. Each
    /// attempt waits in end-of-frame steps and subtracts Time.deltaTime from wait_time, so its
    /// timeout follows Unity's scaled frame time. A timeout, error or empty body decrements
    /// counting, and the loop posts again. A parsed reply or an empty game_url ends the loop.
    /// Failure popups are suppressed for RMIs that IsErrorSkipRMI accepts.
    /// </summary>
    private IEnumerator SendEx(RmiID rmi_id)
    {
        _request.server_id = Hub.instance.SelectServer.id;
        
        if (Hub.user != null)
            _request.user_id  = Hub.user._user_id;
        else
            _request.user_id = 0;

        if (Hub.user != null && Hub.user._selected_hero != null)
            _request.hero_id = Hub.user._selected_hero._hero_id;
        else
            _request.hero_id = 0;

        // With the defaults, counting starts at 3 and wait_time at 20. Three attempts of about 20
        // frame-seconds each are made before the final timeout popup.
        int counting = _retry_count;
        float wait_time = _retry_time;
        
        while (counting > 0)
        {
            if (Utill.IsSetServerTime)
            {
                DateTime t = Utill.NowServerTime();
                DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                TimeSpan time = t - startDate;
                _request.send_time = (long)time.TotalSeconds - (((long)Utill._gmt * 60) * 60);
            }
            else
            {
                _request.send_time = 0;
            }

            var post_header = new Dictionary<string, string>();
            post_header.Add("Content-Type", "text/html");
            string body = JsonWriter.Serialize(_request);

            WWW www = new WWW(NetSocketSetting.game_url, Encoding.UTF8.GetBytes(body), post_header);
            
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();

                wait_time -= Time.deltaTime;
                if (wait_time <= 0)
                    break;
            }

            // Still running after its time budget. The budget is reset and the attempt is counted.
            // Only the last attempt shows the timeout popup; otherwise the next pass of the loop
            // posts again.
            if (!www.isDone && wait_time <= 0)
            {
                wait_time = _retry_time;

                if (--counting == 0)
                {
                    if (!IsErrorSkipRMI(rmi_id))
                    {
                        if (_waiting_rmi == rmi_id)
                        {
                            _waiting_rmi = RmiID.kNone;
                            Hub.instance.GetNetLoading().SetActive(false);
                        }

                        SystemPopup.Open(
                            LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                            LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + ((int)rmi_id).ToString() + " )",
                            OnClosed);
                    }
                }
            }
            else
            {
                // The WWW is already done here, so this yield resumes at once.
                yield return www;

                if (_waiting_rmi == rmi_id)
                {
                    _waiting_rmi = RmiID.kNone;
                    Hub.instance.GetNetLoading().SetActive(false);
                }

                if (!string.IsNullOrEmpty(www.error))
                {
                    // With an empty game_url there is no server to retry. The popup quits the app
                    // on close, and counting is set to 0 so the loop ends.
                    if( string.IsNullOrEmpty(NetSocketSetting.game_url))
                    {
                        if (!IsErrorSkipRMI(rmi_id))
                        {
                            Hub.instance.GetNetLoading().SetActive(false);
                            CalraroPluginManager.instance.SendLog("[Error] Web Url is Empty" + GetSuffixSendLogMsg(rmi_id));

                            SystemPopup.Open(
                                LanguageManager.instance.GetSystemLang(SystemLangKey.kError),
                                LanguageManager.instance.GetSystemLang(SystemLangKey.kCantFindServer) + "\n( " + ((int)rmi_id).ToString() + " )",
                                QuitApplicaion);
                        }

                        counting = 0;
                    }
                    else if (--counting <= 0)
                    {
                        if (!IsErrorSkipRMI(rmi_id))
                        {
                            CalraroPluginManager.instance.SendLog("[Error] " + www.error + GetSuffixSendLogMsg(rmi_id));

                            SystemPopup.Open(
                            LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice),
                            LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + ((int)rmi_id).ToString() + " )",
                            OnClosed);
                        }
                    }
                }
                else if (www.text.Length == 0)
                {
                    // An empty body uses up one attempt. Only when the count runs out is the
                    // empty-message popup shown.
                    if (--counting <= 0)
                    {
                        if (!IsErrorSkipRMI(rmi_id))
                        {
                            Hub.instance.GetNetLoading().SetActive(false);
                            CalraroPluginManager.instance.SendLog("[Error] ReceiveEmptyMsg" + GetSuffixSendLogMsg(rmi_id));

                            SystemPopup.Open(
                                LanguageManager.instance.GetSystemLang(SystemLangKey.kError),
                                LanguageManager.instance.GetSystemLang(SystemLangKey.kReceiveEmptyMsg) + "\n( " + ((int)rmi_id).ToString() + " )",
                                OnClosed);
                        }
                    }
                }
                else
                {
                        try
                        {
                            ResponseMessage msg = JsonReader.Deserialize<ResponseMessage>(www.text);
                            msg.rmi_id = rmi_id;

                            if (rmi_id == RmiID.kEditorLogin || rmi_id == RmiID.kCSLogin || rmi_id == RmiID.kLogin)
                            {
                                if (msg.error_code == Error.kSuccess)
                                {
                                    _request.session_key =
                                        msg.cmd_result.session_key;

                                    _request.account_id =
                                        msg.cmd_result.account_id;

                                    Hub.user._session_key =
                                        msg.cmd_result.session_key;

                                    Hub.user._account_id =
                                        msg.cmd_result.account_id;
                                }
                            }

                            // Compares against _request.cmd_seq as it is now, which Send may
                            // already have advanced for a later command. The reply is then not
                            // dispatched.
                            if (_request.cmd_seq == msg.cmd_seq && msg.cmd_seq > _receive_cmd_seq)
                            {
                                _receive_cmd_seq = msg.cmd_seq;
                                ProcessReceivedMessage(msg);
                            }
                            
                        }
                        catch (JsonDeserializationException e)
                        {
                        if (!IsErrorSkipRMI(rmi_id))
                        {
                            Hub.instance.GetNetLoading().SetActive(false);
                            if (string.IsNullOrEmpty(www.text))
                            {
                                CalraroPluginManager.instance.SendLog("[Error] Empty JsonDeserializationException : " + e.ToString() + GetSuffixSendLogMsg(rmi_id));
                            }
                            else
                            {
                                CalraroPluginManager.instance.SendLog("[Error] JsonDeserializationException : www.text - " + www.text + " E : " + e.ToString() + GetSuffixSendLogMsg(rmi_id));
                            }

                            SystemPopup.Open(
                                LanguageManager.instance.GetSystemLang(SystemLangKey.kError),
                                LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\nJsonDeserializationException\n( " + ((int)rmi_id).ToString() + " )",
                                OnClosed);
                        }
                    }

                    // Any body that reached the parser ends the loop, whether it parsed or threw.
                    counting = 0;
                }

                www.Dispose();
            }
        }
    }

    /// <summary>
    /// Sends stage, clear level and difficulty. clear_level goes as the int value of
    /// StageClearLevel. The parameterless CheatToOpenStage below uses the same RMI with a null
    /// payload.
    /// </summary>
    public void CheatToOpenStage(int stage_data_id, StageClearLevel clear_level, int difficulty_level)
    {
        CheatOpenStage cmd_data = new CheatOpenStage();
        cmd_data.stage_data_id = stage_data_id;
        cmd_data.clear_level = (int)clear_level;
        cmd_data.difficulty_level = difficulty_level;

        _request.cmd = "CheatToOpenStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatToOpenStage, true);
    }

    /// <summary>
    /// Only store_type is set. The other CheatCommand fields go at their defaults, and the lists go
    /// as empty arrays.
    /// </summary>
    public void CheatProductBuyCount(int store_type)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.store_type = store_type;

        _request.cmd = "CheatProductBuyCount";
        _request.cmd_data = cmd_data;
        
        Send(RmiID.kCheatProductBuyCount, true);
    }

    /// <summary>
    /// Sent without response_waiting, so the busy flag and loading indicator stay as they are. It
    /// is still dropped if another reply is awaited.
    /// </summary>
    public void RequestEncryptKey()
    {
        RequestEncryptKeyCommand cmd_data = new RequestEncryptKeyCommand();
        cmd_data.client_version = Hub.client_build_version;
        cmd_data.cdn_version = Hub.client_cdn_version;

        _request.cmd = "RequestEncryptKey";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestEncryptKey, false);
    }

    /// <summary>
    /// Also sent without waiting. cmd_data is set to null so no earlier payload goes with it. When
    /// no stub takes the reply, it reaches the maintenance block in ProcessReceivedMessage.
    /// </summary>
    public void CheckMaintenance()
    {
        _request.cmd = "CheckMaintenance";
        _request.cmd_data = null;

        Send(RmiID.kCheckMaintenance, false);
    }
    /// <summary>
    /// Same fields as EditorLogin, except that the user name is sent unchanged and market stays 0.
    /// A successful reply sets the session through the login branch in WebSendEx.
    /// </summary>
    public void CSLogin(string em_user_name)
    {
        AccountCommand cmd_data = new AccountCommand();
        cmd_data.em_user_name = em_user_name;

        cmd_data.resource_version = Hub.client_cdn_version;
        cmd_data.market_app_version = Hub.market_version;
        cmd_data.client_version = Hub.client_build_version;

        cmd_data.language_type = (int)LanguageManager.instance.GetCurrentLanguage();
        cmd_data.country = Hub.instance.GetCountryCode();

        cmd_data.os_type = "NON";
        cmd_data.os_version = Hub._os_version_text;

        cmd_data.server_id = Hub.instance.SelectServer.id;

        cmd_data.device = SystemInfo.deviceModel;
        cmd_data.keystore = GetAPKSignature();
        cmd_data.from_market = GetInstaller();

        _request.cmd = "CSLogin";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCSLogin, true);
    }

    public void EditorLogin( string em_user_name )
    {
        AccountCommand cmd_data = new AccountCommand();
        // The user name is sent with a "G2G" prefix, so "dev" goes as "G2Gdev".
        cmd_data.em_user_name = "G2G" + em_user_name;
        cmd_data.market = (int)Hub.target_market;
        cmd_data.resource_version = Hub.client_cdn_version;
        cmd_data.market_app_version = Hub.market_version;
        cmd_data.client_version = Hub.client_build_version;

        cmd_data.language_type = (int)LanguageManager.instance.GetCurrentLanguage();
        cmd_data.country = Hub.instance.GetCountryCode();

        cmd_data.os_type = "NON";
        cmd_data.os_version = Hub._os_version_text;

        cmd_data.server_id = Hub.instance.SelectServer.id;

        cmd_data.device = SystemInfo.deviceModel;
        cmd_data.keystore = GetAPKSignature();
        cmd_data.from_market = GetInstaller();

        _request.cmd = "EditorLogin";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEditorLogin, true);
    }

    /// <summary>
    /// The only login variant that sends em_token. A successful reply stores the session key and
    /// account id on _request and Hub.user, and every later request carries them.
    /// </summary>
    public void Login(string em_user_name, string em_token)
    {
        AccountCommand cmd_data = new AccountCommand();

        cmd_data.market = (int)Hub.target_market;
        cmd_data.resource_version = Hub.client_cdn_version;
        cmd_data.market_app_version = Hub.market_version;
        cmd_data.client_version = Hub.client_build_version;

        cmd_data.language_type = (int)LanguageManager.instance.GetCurrentLanguage();
        cmd_data.country = Hub.instance.GetCountryCode();

        cmd_data.os_type = "NON";
        cmd_data.os_version = Hub._os_version_text;

        cmd_data.em_user_name = em_user_name;
        cmd_data.em_token = em_token;
        cmd_data.server_id = Hub.instance.SelectServer.id;

        cmd_data.device = SystemInfo.deviceModel;
        cmd_data.keystore = GetAPKSignature();
        cmd_data.from_market = GetInstaller();

        _request.cmd = "Login";
        _request.cmd_data = cmd_data;
        Send(RmiID.kLogin, true);
    }

    /// <summary>
    /// Returns the fixed string "Steam", so every login reports the same from_market value.
    /// </summary>
    private string GetInstaller()
    {
        return "Steam";
    }

    /// <summary>
    /// Returns the fixed string "Steam" for keystore as well, independent of the build.
    /// </summary>
    private string GetAPKSignature()
    {
        return "Steam";
    }

    /// <summary>
    /// The command and RMI names differ here: the body carries "RequestUserInfo", while the reply
    /// is dispatched as kGetAccountInfo. The payload is cleared to null.
    /// </summary>
    public void GetAccountInfo()
    {
        _request.cmd = "RequestUserInfo";
        _request.cmd_data = null;
        Send(RmiID.kGetAccountInfo, true);
    }

    /// <summary>
    /// buy_gold true sends pay_money 1, and false sends 2.
    /// </summary>
    public void CreateHero( int data_id, string nickname, bool buy_gold )
    {
        CreateHeroCommand cmd_data = new CreateHeroCommand();
        cmd_data.hero_data_id = data_id;
        cmd_data.nickname = nickname;
        cmd_data.pay_money = ( buy_gold == true ? 1 : 2 );

        _request.cmd = "CreateHero";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCreateHero, true);
    }

    /// <summary>
    /// Only hero_id and data_id are set. The other GetCommand fields go at defaults, and its lists
    /// go as null.
    /// </summary>
    public void ChooseHero(long hero_id, int data_id)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.hero_id = hero_id;
        cmd_data.data_id = data_id;

        _request.cmd = "ChooseHero";
        _request.cmd_data = cmd_data;
        Send(RmiID.kChooseHero, true);
    }

    /// <summary>
    /// Sends the target hero data id. The matching EndChangeJobStage reports whether the stage was
    /// cleared.
    /// </summary>
    public void StartChangeJobStage(int to_hero_data_id)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.to_hero_data_id = to_hero_data_id;

        _request.cmd = "StartChangeJobStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kStartChangeJobStage, true);
    }

    public void EndChangeJobStage(bool clear_stage)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.clear_stage = clear_stage;

        _request.cmd = "EndChangeJobStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEndChangeJobStage, true);
    }

    public void ChangeJob(bool is_hope_change_job)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.is_hope_change_job = is_hope_change_job;

        _request.cmd = "ChangeJob";
        _request.cmd_data = cmd_data;
        Send(RmiID.kChangeJob, true);
    }

    /// <summary>
    /// Sends the selected hero's saved preset index, equipment id list and pet id.
    /// Hub.user._selected_hero must be set. The list is the hero's own instance, so a retry
    /// serializes it as it stands at that time.
    /// </summary>
    public void EquipItems()
    {
        UserData.Hero hero = Hub.user._selected_hero;
        List<Int64> unlocked_equipments = new List<Int64>();

        GetCommand cmd_data = new GetCommand();
        cmd_data.preset_idx = hero._save_preset_idx;
        cmd_data.equipment_item_id_list = hero._save_equipment_item_id_list;
        cmd_data.pet_item_id = hero._save_pet_item_id;

        _request.cmd = "EquipItems";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEquipItems, true);
    }

    /// <summary>
    /// Sends all four item kinds in one request. servant_item_id_list is sent in the
    /// pet_item_id_list field.
    /// </summary>
    public void SellItems(List<Int64> equipment_item_id_list, List<int> consumable_item_data_id_list, List<int> consumable_item_number_list, List<Int64> servant_item_id_list)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.equipment_item_id_list = equipment_item_id_list;
        cmd_data.consumable_item_data_id_list = consumable_item_data_id_list;
        cmd_data.consumable_item_number_list = consumable_item_number_list;
        cmd_data.pet_item_id_list = servant_item_id_list;

        _request.cmd = "SellItems";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSellItems, true);
    }

    /// <summary>
    /// This wrapper and the two below fill the other three kinds with new empty lists, so the
    /// server gets empty arrays, not null, for them.
    /// </summary>
    public void SellEquipItems(List<Int64> sell_items)
    {
        List<int> consumable_items = new List<int>();
        List<int> consumable_items_number = new List<int>();
        List<Int64> servant_items = new List<Int64>();

        SellItems(sell_items, consumable_items, consumable_items_number, servant_items);
    }

    public void SellConsumableItems(List<int> consumable_items, List<int> consumable_items_number)
    {
        List<Int64> sell_items = new List<Int64>();
        List<Int64> servant_items = new List<Int64>();

        SellItems(sell_items, consumable_items, consumable_items_number, servant_items);
    }

    public void SellPetItems(List<Int64> servant_items)
    {
        List<Int64> sell_items = new List<Int64>();
        List<int> consumable_items = new List<int>();
        List<int> consumable_items_number = new List<int>();
        
        SellItems(sell_items, consumable_items, consumable_items_number, servant_items);
    }

    /// <summary>
    /// Sends the gacha item id and how many to use, through GetCommand's item_data_id and
    /// item_number.
    /// </summary>
    public void UseGachaItem(int item_data_id, int item_number)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.item_data_id = item_data_id;
        cmd_data.item_number = item_number;

        _request.cmd = "UseGachaItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kUseGachaItem, true);
    }

    /// <summary>
    /// The parameter named item_id is sent in the item_data_id field.
    /// </summary>
    public void CraftItem(int item_id)
    {
        CraftItemCommand cmd_data = new CraftItemCommand();
        cmd_data.item_data_id = item_id;

        _request.cmd = "CraftItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCraftItem, true);
    }

    /// <summary>
    /// toggle_item_type is passed through as an int, next to the item id and the desired lock
    /// state.
    /// </summary>
    public void ToggleItemLock(int toggle_item_type, Int64 item_id, bool is_lock)
    {
        ToggleItemLockCommand cmd_data = new ToggleItemLockCommand();
        cmd_data.toggle_item_type = toggle_item_type;
        cmd_data.item_id = item_id;
        cmd_data.is_lock = is_lock;

        _request.cmd = "ToggleItemLock";
        _request.cmd_data = cmd_data;
        Send(RmiID.kToggleItemLock, true);
    }

    /// <summary>
    /// Only active_preset_idx is set. This item preset call reuses SkillCommand.
    /// </summary>
    public void SetItemActivePresetIdx(int active_preset_idx)
    {
        SkillCommand cmd_data = new SkillCommand();
        cmd_data.active_preset_idx = active_preset_idx;

        _request.cmd = "SetItemActivePresetIdx";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSetItemActivePresetIdx, true);
    }

    /// <summary>
    /// level, exp and cost_gold are sent as the caller computed them. The material lists are the
    /// caller's own references.
    /// </summary>
    public void UpgradeEquipmentItem(Int64 item_id, List<Int64> material_equipment_item_id_list, List<int> material_consumable_item_data_id_list, List<int> material_consumable_item_number_list,
        int level, int exp, int cost_gold)
    {
        ItemUpgradeCommand cmd_data = new ItemUpgradeCommand();
        cmd_data.target_equipment_item_id = item_id;
        cmd_data.material_equipment_item_id_list = material_equipment_item_id_list;
        cmd_data.material_consumable_item_data_id_list = material_consumable_item_data_id_list;
        cmd_data.material_consumable_item_number_list = material_consumable_item_number_list;
        cmd_data.level = level;
        cmd_data.exp = exp;
        cmd_data.cost_gold = cost_gold;

        _request.cmd = "UpgradeEquipmentItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kUpgradeEquipmentItem, true);
    }

    /// <summary>
    /// Uses the CustomizeItemCommand payload under the ComposeEquipmentItem command name.
    /// </summary>
    public void ComposeEquipmentItem(Int64 target_equipment_item_id, Int64 material_equipment_item_id, List<bool> opened_slot_list, int cost_gold)
    {
        CustomizeItemCommand cmd_data = new CustomizeItemCommand();
        cmd_data.target_equipment_item_id = target_equipment_item_id;
        cmd_data.material_equipment_item_id = material_equipment_item_id;
        cmd_data.opened_slot_list = opened_slot_list;
        cmd_data.cost_gold = cost_gold;

        _request.cmd = "ComposeEquipmentItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kComposeEquipmentItem, true);
    }

    public void TranscendenceEquipmentItem(Int64 target_equipment_item_id, List<Int64> material_equipment_item_id_list)
    {
        TranscendenceEquipmentItemCommand cmd_data = new TranscendenceEquipmentItemCommand();
        cmd_data.target_equipment_item_id = target_equipment_item_id;
        cmd_data.material_equipment_item_id_list = material_equipment_item_id_list;

        _request.cmd = "TranscendenceEquipmentItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kTranscendenceEquipmentItem, true);
    }

    /// <summary>
    /// Uses the EvolveItemCommand payload, which carries only the target item id.
    /// </summary>
    public void PromoteEquipmentItem(Int64 target_equipment_item_id)
    {
        EvolveItemCommand cmd_data = new EvolveItemCommand();
        cmd_data.target_equipment_item_id = target_equipment_item_id;

        _request.cmd = "PromoteEquipmentItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kPromoteEquipmentItem, true);
    }

    public void DisassembleEquipmentItem( List<Int64> target_equipment_item_id_list)
    {
        DisassembleItemCommand cmd_data = new DisassembleItemCommand();
        cmd_data.target_equipment_item_id_list = target_equipment_item_id_list;

        _request.cmd = "DisassembleEquipmentItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kDisassembleEquipmentItem, true);
    }

    public void TransformEquipmentItem(Int64 item_id)
    {
        TransformEquipmentItemCommand cmd_data = new TransformEquipmentItemCommand();
        cmd_data.item_id = item_id;

        _request.cmd = "TransformEquipmentItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kTransformEquipmentItem, true);
    }

    public void TransformEquipmentParts(long item_id)
    {
        TransformEquipmentPartsCommand cmd_data = new TransformEquipmentPartsCommand();
        cmd_data.item_id = item_id;

        _request.cmd = "TransformEquipmentParts";
        _request.cmd_data = cmd_data;
        Send(RmiID.kTransformEquipmentParts, true);
    }

    /// <summary>
    /// is_equipment_item tells the server which kind of item item_id refers to.
    /// </summary>
    public void TransformSetOption(Int64 item_id, bool is_equipment_item)
    {
        TransformSetOptionCommand cmd_data = new TransformSetOptionCommand();
        cmd_data.item_id = item_id;
        cmd_data.is_equipment_item = is_equipment_item;

        _request.cmd = "TransformSetOption";
        _request.cmd_data = cmd_data;
        Send(RmiID.kTransformSetOption, true);
    }

    public void AssignSetOptionPetItem(Int64 item_id)
    {
        AssignSetOptionPetItemCommand cmd_data = new AssignSetOptionPetItemCommand();
        cmd_data.item_id = item_id;

        _request.cmd = "AssignSetOptionPetItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kAssignSetOptionPetItem, true);
    }

    public void OpenOrbSlot(Int64 item_id)
    {
        OpenOrbSlotCommand cmd_data = new OpenOrbSlotCommand();
        cmd_data.item_id = item_id;

        _request.cmd = "OpenOrbSlot";
        _request.cmd_data = cmd_data;
        Send(RmiID.kOpenOrbSlot, true);
    }

    /// <summary>
    /// Sends the item, the slot index and the orb item data id. UnmountOrb sends only the item and
    /// the slot.
    /// </summary>
    public void MountOrb(Int64 item_id, int slot_idx, int orb_item_data_id)
    {
        MountOrbCommand cmd_data = new MountOrbCommand();
        cmd_data.item_id = item_id;
        cmd_data.slot_idx = slot_idx;
        cmd_data.orb_item_data_id = orb_item_data_id;

        _request.cmd = "MountOrb";
        _request.cmd_data = cmd_data;
        Send(RmiID.kMountOrb, true);
    }

    public void UnmountOrb(Int64 item_id, int slot_idx)
    {
        UnmountOrbCommand cmd_data = new UnmountOrbCommand();
        cmd_data.item_id = item_id;
        cmd_data.slot_idx = slot_idx;

        _request.cmd = "UnmountOrb";
        _request.cmd_data = cmd_data;
        Send(RmiID.kUnmountOrb, true);
    }

    public void CarveSetOptionEquipmentItem(long target_equipment_item_id, int item_set_option_data_id)
    {
        CarveSetOptionItemCommand cmd_data = new CarveSetOptionItemCommand();
        cmd_data.target_equipment_item_id = target_equipment_item_id;
        cmd_data.item_set_option_data_id = item_set_option_data_id;

        _request.cmd = "CarveSetOptionEquipmentItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCarveSetOptionEquipmentItem, true);
    }

    /// <summary>
    /// Uses GetCommand's item_data_id and item_number fields, like UseGachaItem.
    /// </summary>
    public void MakeMaterial(int item_data_id, int item_number)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.item_data_id = item_data_id;
        cmd_data.item_number = item_number;

        _request.cmd = "MakeMaterial";
        _request.cmd_data = cmd_data;
        Send(RmiID.kMakeMaterial, true);
    }

    /// <summary>
    /// The item id is sent as material_equipment_item_id.
    /// </summary>
    public void ExtractItemModel(Int64 item_id)
    {
        ExtractItemModelCommand cmd_data = new ExtractItemModelCommand();
        cmd_data.material_equipment_item_id = item_id;

        _request.cmd = "ExtractItemModel";
        _request.cmd_data = cmd_data;
        Send(RmiID.kExtractItemModel, true);
    }

    /// <summary>
    /// The item id becomes dest_equipment_item_id, and model_id becomes wrapped_model_id.
    /// </summary>
    public void WrapItemModel(Int64 item_id, int model_id)
    {
        kWrapItemModelCommand cmd_data = new kWrapItemModelCommand();
        cmd_data.dest_equipment_item_id = item_id;
        cmd_data.wrapped_model_id = model_id;

        _request.cmd = "WrapItemModel";
        _request.cmd_data = cmd_data;
        Send(RmiID.kWrapItemModel, true);
    }

    /// <summary>
    /// Only cmd is set, so cmd_data still holds the previous command's payload and is sent with it.
    /// </summary>
    public void RequestItemModelInfo()
    {
        _request.cmd = "RequestItemModelInfo";
        Send(RmiID.kRequestItemModelInfo, true);
    }

    /// <summary>
    /// material_servant_item_id_list is sent in the material_pet_item_id_list field.
    /// </summary>
    public void UpgradePetItem(Int64 pet_item_id, List<Int64> material_servant_item_id_list, List<int> material_consumable_item_data_id_list, List<int> material_consumable_item_number_list)
    {
        PetItemUpgradeCommand cmd_data = new PetItemUpgradeCommand();
        cmd_data.pet_item_id = pet_item_id;
        cmd_data.material_pet_item_id_list = material_servant_item_id_list;
        cmd_data.material_consumable_item_data_id_list = material_consumable_item_data_id_list;
        cmd_data.material_consumable_item_number_list = material_consumable_item_number_list;

        _request.cmd = "UpgradePetItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kUpgradePetItem, true);
    }

    public void PromotePetItem(Int64 pet_item_id)
    {
        PetItemPromoteCommand cmd_data = new PetItemPromoteCommand();
        cmd_data.pet_item_id = pet_item_id;

        _request.cmd = "PromotePetItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kPromotePetItem, true);
    }

    public void CombinePetItem(List<Int64> pet_item_id_list)
    {
        PetItemCombineCommand cmd_data = new PetItemCombineCommand();
        cmd_data.pet_item_id_list = pet_item_id_list;

        _request.cmd = "CombinePetItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCombinePetItem, true);
    }

    /// <summary>
    /// Sends the pet, the equipment item used as material, and which ability slot to carve.
    /// </summary>
    public void CarveAbilityPetItem(Int64 pet_item_id, Int64 material_equipment_item_id, int pet_ability_slot_idx)
    {
        PetItemCarveAbilityCommand cmd_data = new PetItemCarveAbilityCommand();
        cmd_data.pet_item_id = pet_item_id;
        cmd_data.material_equipment_item_id = material_equipment_item_id;
        cmd_data.pet_ability_slot_idx = pet_ability_slot_idx;

        _request.cmd = "CarveAbilityPetItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCarveAbilityPetItem, true);
    }

    public void ExtractCarvingItem(Int64 pet_item_id, int pet_ability_slot_idx)
    {
        ExtractCarvingItemCommand cmd_data = new ExtractCarvingItemCommand();
        cmd_data.pet_item_id = pet_item_id;
        cmd_data.pet_ability_slot_idx = pet_ability_slot_idx;

        _request.cmd = "ExtractCarvingItem";
        _request.cmd_data = cmd_data;
        Send(RmiID.kExtractCarvingItem, true);
    }

    public void StartServantStage(int servant_data_id)
    {
        ServantsCommand cmd_data = new ServantsCommand();
        cmd_data.servant_data_id = servant_data_id;

        _request.cmd = "StartServantStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kStartServantStage, true);
    }

    /// <summary>
    /// Only clear_stage is set, so servant_data_id goes as 0.
    /// </summary>
    public void EndServantStage(bool clear_stage)
    {
        ServantsCommand cmd_data = new ServantsCommand();
        cmd_data.clear_stage = clear_stage;

        _request.cmd = "EndServantStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEndServantStage, true);
    }
    /// <summary>
    /// Same payload type as StartServantStage, with only servant_data_id set.
    /// </summary>
    public void BuyServant(int servant_data_id)
    {
        ServantsCommand cmd_data = new ServantsCommand();
        cmd_data.servant_data_id = servant_data_id;

        _request.cmd = "BuyServant";
        _request.cmd_data = cmd_data;
        Send(RmiID.kBuyServant, true);
    }

    /// <summary>
    /// The servant id is sent in the typical_data_id field.
    /// </summary>
    public void EvolveServant(int servant_data_id)
    {
        EvolutionServantCommand cmd_data = new EvolutionServantCommand();
        cmd_data.typical_data_id = servant_data_id;

        _request.cmd = "EvolveServant";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEvolveServant, true);
    }

    public void UpgradeServant(int typical_data_id, List<long> material_item_id_list)
    {
        UpgradeServantCommand cmd_data = new UpgradeServantCommand();
        cmd_data.typical_data_id = typical_data_id;
        cmd_data.material_item_id_list = material_item_id_list;

        _request.cmd = "UpgradeServant";
        _request.cmd_data = cmd_data;
        Send(RmiID.kUpgradeServant, true);
    }

    /// <summary>
    /// Sends the preset index and the caller's list of skill data ids for that preset.
    /// </summary>
    public void EquipSkills(int preset_idx, List<int> equip_skill_list)
    {
        SkillCommand cmd_data = new SkillCommand();
        cmd_data.preset_idx = preset_idx;
        cmd_data.equip_skill_data_id_list = equip_skill_list;

        _request.cmd = "EquipSkills";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEquipSkills, true);
    }

    public void SetSkillActivePresetIdx(int preset_idx)
    {
        SkillCommand cmd_data = new SkillCommand();
        cmd_data.active_preset_idx = preset_idx;

        _request.cmd = "SetSkillActivePresetIdx";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSetSkillActivePresetIdx, true);
    }

    /// <summary>
    /// Takes no argument, so the expand slot number is always 1.
    /// </summary>
    public void ExpandSkillPreset()
    {
        SkillCommand cmd_data = new SkillCommand();
        cmd_data.expand_slot_num = 1; // 원하는 배열 index

        _request.cmd = "ExpandSkillPreset";
        _request.cmd_data = cmd_data;
        Send(RmiID.kExpandSkillPreset, true);
    }

    public void MountRune(int skill_data_id, int rune_slot_idx, int rune_item_data_id)
    {
        RuneCommand cmd_data = new RuneCommand();
        cmd_data.skill_data_id = skill_data_id;
        cmd_data.rune_slot_idx = rune_slot_idx;
        cmd_data.rune_item_data_id = rune_item_data_id;

        _request.cmd = "MountRune";
        _request.cmd_data = cmd_data;
        Send(RmiID.kMountRune, true);
    }

    /// <summary>
    /// Sends the same three fields as MountRune. The command string is "UnmountRune" while the RMI
    /// is kUnMountRune.
    /// </summary>
    public void UnMountRune(int skill_data_id, int rune_slot_idx, int rune_item_data_id)
    {
        RuneCommand cmd_data = new RuneCommand();
        cmd_data.skill_data_id = skill_data_id;
        cmd_data.rune_slot_idx = rune_slot_idx;
        cmd_data.rune_item_data_id = rune_item_data_id;

        _request.cmd = "UnmountRune";
        _request.cmd_data = cmd_data;
        Send(RmiID.kUnMountRune, true);
    }

    public void MakeRune(int rune_item_data_id)
    {
        RuneCommand cmd_data = new RuneCommand();
        cmd_data.rune_item_data_id = rune_item_data_id;

        _request.cmd = "MakeRune";
        _request.cmd_data = cmd_data;
        Send(RmiID.kMakeRune, true);
    }

    //////////////////////////////////////////////////////////////////////////Sky altar
    public void EnterSkyAltarMode()
    {
        // Only cmd is set, so cmd_data still holds the previous command's payload and is sent with
        // it. The sky-altar request methods below without a payload behave the same way.
        _request.cmd = "EnterSkyAltarMode";

        Send(RmiID.kEnterSkyAltarMode, true);
    }

    /// <summary>
    /// Only stage_data_id is set in the sky-altar payload.
    /// </summary>
    public void StartSkyAltarStage(int stage_data_id)
    {
        SkyTowerCommand cmd_data = new SkyTowerCommand();
        var hero = Hub.user._selected_hero;

        cmd_data.stage_data_id = stage_data_id;
        _request.cmd = "StartSkyAltarStage";
        _request.cmd_data = cmd_data;

        Send(RmiID.kStartSkyAltarStage, true);
    }

    /// <summary>
    /// A failed reply to this RMI shows the error popup in ProcessReceivedMessage and does not
    /// reach the stubs.
    /// </summary>
    public void EndSkyAltarStage(bool is_clear, long clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data)
    {
        SkyTowerCommand cmd_data = new SkyTowerCommand();
        cmd_data.is_clear = is_clear;
        cmd_data.clear_time = clear_time;

        cmd_data.in_game_achievement_count = achievement_data;
        cmd_data.in_game_battle_count = battle_data;

        _request.cmd = "EndSkyAltarStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEndSkyAltarStage, true);
    }

    public void RequestSkyAltarRanking()
    {
        _request.cmd = "RequestSkyAltarRanking";

        Send(RmiID.kRequestSkyAltarRanking, true);
    }

    /// <summary>
    /// Only hero_id is set, identifying the ranker to fetch.
    /// </summary>
    public void RequestSkyAltarRanker(long hero_id)
    {
        SkyTowerCommand cmd_data = new SkyTowerCommand();
        cmd_data.hero_id = hero_id;

        _request.cmd = "RequestSkyAltarRanker";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestSkyAltarRanker, true);
    }

    //////////////////////////////////////////////////////////////////////////Spirit island
    public void EnterSpiritIslandMode()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterSpiritIslandMode";

        Send(RmiID.kEnterSpiritIslandMode, true);
    }

    /// <summary>
    /// The caller's hero list replaces the empty default, so a null argument serializes as null.
    /// </summary>
    public void StartSpiritIslandStage(int stage_data_id, List<long> hero_id_list)
    {
        SpiritWoodCommand cmd_data = new SpiritWoodCommand();
        
        cmd_data.hero_id_list = hero_id_list;
        cmd_data.stage_data_id = stage_data_id;

        _request.cmd = "StartSpiritIslandStage";
        _request.cmd_data = cmd_data;

        Send(RmiID.kStartSpiritIslandStage, true);
    }

    /// <summary>
    /// A failure is handled by the stage-end error popup, as for the other stage-end RMIs.
    /// </summary>
    public void EndSpiritIslandStage(bool is_clear, long clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data)
    {
        SpiritWoodCommand cmd_data = new SpiritWoodCommand();
        cmd_data.is_clear = is_clear;
        cmd_data.clear_time = clear_time;

        cmd_data.in_game_achievement_count = achievement_data;
        cmd_data.in_game_battle_count = battle_data;

        _request.cmd = "EndSpiritIslandStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEndSpiritIslandStage, true);
    }

    private void PrintGameBattleCount(InGameBattleCount battle_data)
    {
    }

    //////////////////////////////////////////////////////////////////////////Dungeon
    public void EnterDungeonMode()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterDungeonMode";

        Send(RmiID.kEnterDungeonMode, true);
    }

    /// <summary>
    /// The caller's hero list reference replaces the empty default.
    /// </summary>
    public void StartDungeonStage(int stage_data_id, List<long> hero_id_list)
    {
        DungeonCommand cmd_data = new DungeonCommand();

        cmd_data.hero_id_list = hero_id_list;
        cmd_data.stage_data_id = stage_data_id;

        _request.cmd = "StartDungeonStage";
        _request.cmd_data = cmd_data;

        Send(RmiID.kStartDungeonStage, true);
    }

    /// <summary>
    /// kEndDungeonStage failures show the error popup and leave the stage through OnClosed.
    /// </summary>
    public void EndDungeonStage(bool is_clear, long clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data)
    {
        DungeonCommand cmd_data = new DungeonCommand();
        cmd_data.is_clear = is_clear;
        cmd_data.clear_time = clear_time;

        cmd_data.in_game_achievement_count = achievement_data;
        cmd_data.in_game_battle_count = battle_data;

        _request.cmd = "EndDungeonStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEndDungeonStage, true);
    }

    /// <summary>
    /// Sets cmd, then goes through SendEnterRaid, which also resets the raid retry counter.
    /// </summary>
    public void EnterRaid()
    {
        _request.cmd = "EnterRaid";

        SendEnterRaid();
    }

    /// <summary>
    /// Only raid_data_id is set in the raid payload.
    /// </summary>
    public void RequestRaidGroup(int raid_data_id)
    {
        RaidCommand cmd_data = new RaidCommand();
        cmd_data.raid_data_id = raid_data_id;

        _request.cmd = "RequestRaidGroup";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestRaidGroup, true);
    }

    public void EnterArcade()
    {
        _request.cmd = "EnterArcade";

        Send(RmiID.kEnterArcade, true);
    }

    /// <summary>
    /// Only arcade_data_id is set in the arcade payload.
    /// </summary>
    public void RequestArcadeGroup(int arcade_data_id)
    {
        ArcadeCommand cmd_data = new ArcadeCommand();
        cmd_data.arcade_data_id = arcade_data_id;

        _request.cmd = "RequestArcadeGroup";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestArcadeGroup, true);
    }

    //////////////
    //WorldGate
    //////////////
    public void EnterWorldGateMode()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterWorldGateMode";

        Send(RmiID.kEnterWorldGateMode, true);
    }

    /// <summary>
    /// Sends the week and class type. The body's cmd is "RequestWorldGateWeeklyRanking".
    /// </summary>
    public void ReqeustWorldGateWeeklyRanking(string weekly_id, int class_type)
    {
        WorldGateCommand cmd_data = new WorldGateCommand();
        cmd_data.weekly_id = weekly_id;
        cmd_data.class_type = class_type;

        _request.cmd = "RequestWorldGateWeeklyRanking";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestWorldGateWeeklyRanking, true);
    }

    /// <summary>
    /// Sends the week and the ranker id.
    /// </summary>
    public void RequestWorldGateWeeklyRanker(string weekly_id, long ranker_id)
    {
        WorldGateCommand cmd_data = new WorldGateCommand();
        cmd_data.weekly_id = weekly_id;
        cmd_data.ranker_id = ranker_id;

        _request.cmd = "RequestWorldGateWeeklyRanker";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestWorldGateWeeklyRanker, true);
    }

    public void RequestWorldGateWeeklyRecord(string weekly_id)
    {
        WorldGateCommand cmd_data = new WorldGateCommand();
        cmd_data.weekly_id = weekly_id;

        _request.cmd = "RequestWorldGateWeeklyRecord";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestWorldGateWeeklyRecord, true);
    }

    public void ReqeustWorldGateHonorRanking(int class_type)
    {
        WorldGateCommand cmd_data = new WorldGateCommand();
        cmd_data.class_type = class_type;

        _request.cmd = "RequestWorldGateHonorRanking";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestWorldGateHonorRanking, true);
    }

    public void RequestWorldGateHonorRanker(long ranker_id)
    {
        WorldGateCommand cmd_data = new WorldGateCommand();
        cmd_data.ranker_id = ranker_id;

        _request.cmd = "RequestWorldGateHonorRanker";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestWorldGateHonorRanker, true);
    }


    /// <summary>
    /// Only cmd is set, so the previous payload goes along with it.
    /// </summary>
    public void TakeWorldGateReward()
    {
        _request.cmd = "TakeWorldGateReward";

        Send(RmiID.kTakeWorldGateReward, true);
    }

    /// <summary>
    /// Sends the stage and the week it belongs to.
    /// </summary>
    public void StartWorldGateStage(int stage_data_id, string weekly_id)
    {
        WorldGateCommand cmd_data = new WorldGateCommand();
        cmd_data.stage_data_id = stage_data_id;
        cmd_data.weekly_id = weekly_id;

        _request.cmd = "StartWorldGateStage";
        _request.cmd_data = cmd_data;

        Send(RmiID.kStartWorldGateStage, true);
    }

    /// <summary>
    /// Sends the cleared and failed round counts with the clear time and week. kEndWorldGateStage
    /// failures take the stage-end error popup path.
    /// </summary>
    public void EndWorldGateStage(int clear_round, int fail_round, long clear_time, string weekly_id, 
        InGameAchievementCount achievement_data, InGameBattleCount battle_data)
    {
        WorldGateCommand cmd_data = new WorldGateCommand();
        cmd_data.clear_round = clear_round;
        cmd_data.fail_round = fail_round;
        cmd_data.clear_time = clear_time;
        cmd_data.weekly_id = weekly_id;

        cmd_data.in_game_achievement_count = achievement_data;
        cmd_data.in_game_battle_count = battle_data;

        _request.cmd = "EndWorldGateStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEndWorldGateStage, true);
    }

    //
    //story
    //
    public void EnterChallengeMode()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterChallengeMode";

        Send(RmiID.kEnterChallengeMode, true);
    }
    /// <summary>
    /// Only cmd is set, so the previous payload goes along with it.
    /// </summary>
    public void EnterStoryMode()
    {
        _request.cmd = "EnterStoryMode";

        Send(RmiID.kEnterStoryMode, true);
    }

    /// <summary>
    /// Only difficulty_level is set. StageCommand's lists go as empty arrays.
    /// </summary>
    public void ChangeStoryModeDifficultyLevel( int difficulty_level )
    {
        StageCommand cmd_data = new StageCommand();
        cmd_data.difficulty_level = difficulty_level;

        _request.cmd = "ChangeStoryModeDifficultyLevel";
        _request.cmd_data = cmd_data;
        Send(RmiID.kChangeStoryModeDifficultyLevel, true);
    }

    /// <summary>
    /// Only stage_data_id is set in the story payload.
    /// </summary>
    public void StartStoryStage(int stage_data_id)
    {
        StageCommand cmd_data = new StageCommand();
        var hero = Hub.user._selected_hero;
        
        cmd_data.stage_data_id = stage_data_id;

        _request.cmd = "StartStoryStage";
        _request.cmd_data = cmd_data;

        Send(RmiID.kStartStoryStage, true);
    }

    /// <summary>
    /// clear_level is read from Hub.game_world.GetStageClearLevel when the method is called.
    /// </summary>
    public void EndStoryStage(bool is_clear, long clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data)
    {
        StageCommand cmd_data = new StageCommand();
        cmd_data.is_clear = is_clear;
        cmd_data.clear_time = clear_time;
        cmd_data.clear_level = Hub.game_world.GetStageClearLevel();

        cmd_data.in_game_achievement_count = achievement_data;
        cmd_data.in_game_battle_count = battle_data;

        _request.cmd = "EndStoryStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEndStoryStage, true);
    }

    /// <summary>
    /// The ruby amount is sent in paid_ruby.
    /// </summary>
    public void ReviveStage(int ruby)
    {
        StageCommand cmd_data = new StageCommand();
        cmd_data.paid_ruby = ruby;

        _request.cmd = "ReviveStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kReviveStage, true);
    }

    //
    //Friend
    //
    public void EnterFriend()
    {
        // Only cmd is set. The friend list requests below without a payload behave the same way.
        _request.cmd = "EnterFriend";
        Send(RmiID.kEnterFriend, true);
    }

    public void ReceivingFriendRequestList()
    {
        _request.cmd = "ReceivingFriendRequestList";
        Send(RmiID.kReceivingFriendRequestList, true);
    }

    public void SendingFriendRequestList()
    {
        _request.cmd = "SendingFriendRequestList";
        Send(RmiID.kSendingFriendRequestList, true);
    }

    public void SearchRecommendFriendList()
    {
        _request.cmd = "SearchRecommendFriendList";
        Send(RmiID.kSearchRecommendFriendList, true);
    }

    /// <summary>
    /// Uses to_hero_id. The accept and reject methods below use from_hero_id, and the bulk variants
    /// use hero_id_list.
    /// </summary>
    public void SendFriendRequest(Int64 friend_id)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.to_hero_id = friend_id;

        _request.cmd = "SendFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSendFriendRequest, true);
    }

    /// <summary>
    /// The caller's list is sent by reference in hero_id_list.
    /// </summary>
    public void SendAllFriendRequest(List<Int64> friend_list)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.hero_id_list = friend_list;

        _request.cmd = "SendAllFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSendAllFriendRequest, true);
    }

    public void CancelFriendRequest(Int64 friend_id)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.to_hero_id = friend_id;

        _request.cmd = "CancelFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCancelFriendRequest, true);
    }

    public void CancelAllFriendRequest(List<Int64> friend_list)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.hero_id_list = friend_list;

        _request.cmd = "CancelAllFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCancelAllFriendRequest, true);
    }

    /// <summary>
    /// The requester's id goes in from_hero_id.
    /// </summary>
    public void AcceptFriendRequest(Int64 friend_id)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.from_hero_id = friend_id;

        _request.cmd = "AcceptFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kAcceptFriendRequest, true);
    }

    public void AcceptAllFriendRequest(List<Int64> friend_list)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.hero_id_list = friend_list;

        _request.cmd = "AcceptAllFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kAcceptAllFriendRequest, true);
    }

    public void RejectFriendRequest(Int64 friend_id)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.from_hero_id = friend_id;

        _request.cmd = "RejectFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRejectFriendRequest, true);
    }

    public void RejectAllFriendRequest(List<Int64> friend_list)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.hero_id_list = friend_list;

        _request.cmd = "RejectAllFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRejectAllFriendRequest, true);
    }

    /// <summary>
    /// Sends the caller's list of friend hero ids in hero_id_list.
    /// </summary>
    public void GivePresentToFriend(List<Int64> friend_list)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.hero_id_list = friend_list;
        
        _request.cmd = "GivePresentToFriend";
        _request.cmd_data = cmd_data;
        Send(RmiID.kGivePresentToFriend, true);
    }

    public void DeleteFriendRequest(Int64 friend_id)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.to_hero_id = friend_id;

        _request.cmd = "DeleteFriendRequest";
        _request.cmd_data = cmd_data;
        Send(RmiID.kDeleteFriendRequest, true);
    }

    /// <summary>
    /// Searches by nickname. No id fields are set.
    /// </summary>
    public void SearchReserveFriend(string nickname)
    {
        FriendCommand cmd_data = new FriendCommand();
        cmd_data.nickname = nickname;

        _request.cmd = "SearchReserveFriend";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSearchReserveFriend, true);
    }

    //
    //Guild
    //
    public void SearchRecommendGuildList(List<Int64> ignore_guild_id_list)
    {
        // The caller's list of guild ids to exclude is sent by reference.
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.ignore_guild_id_list = ignore_guild_id_list;

        _request.cmd = "SearchRecommendGuildList";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSearchRecommendGuildList, true);
    }

    public void SearchGuildList(string guild_name)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.guild_name = guild_name;

        _request.cmd = "SearchGuildList";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSearchGuildList, true);
    }

    /// <summary>
    /// Only guild_id is set in the guild payload.
    /// </summary>
    public void RequestGuildInfo(long guild_id)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.guild_id = guild_id;

        _request.cmd = "RequestGuildInfo";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestGuildInfo, true);
    }

    /// <summary>
    /// Fetches a hero through the guild payload, with only hero_id set.
    /// </summary>
    public void RequestHero(long hero_id)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.hero_id = hero_id;

        _request.cmd = "RequestHero";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestHero, true);
    }

    /// <summary>
    /// Sends the icon number, the name and the description.
    /// </summary>
    public void CreateGuild(int icon, string guild_name, string description)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.icon = icon;
        cmd_data.guild_name = guild_name;
        cmd_data.description = description;

        _request.cmd = "CreateGuild";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCreateGuild, true);
    }

    public void SendJoinGuild(long guild_id)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.guild_id = guild_id;

        _request.cmd = "SendJoinGuild";
        _request.cmd_data = cmd_data;
        Send(RmiID.kSendJoinGuild, true);
    }

    /// <summary>
    /// Only cmd is set, so the previous payload goes along with it.
    /// </summary>
    public void LeaveGuild()
    {
        _request.cmd = "LeaveGuild";
        Send(RmiID.kLeaveGuild, true);
    }

    public void EnterGuild()
    {
        _request.cmd = "EnterGuild";

        Send(RmiID.kEnterGuild, true);
    }

    public void TakeGuildQuestReward( List<int> guild_quest_data_id_list)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.guild_quest_data_id_list = guild_quest_data_id_list;

        _request.cmd = "TakeGuildQuestReward";
        _request.cmd_data = cmd_data;
        Send(RmiID.kTakeGuildQuestReward, true);
    }

    /// <summary>
    /// All three values go out together. guild_info_type is the int value of GuildInfoType.
    /// </summary>
    public void ChangeGuildInfo(GuildInfoType guild_info_type, int icon, string description, string notice)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.guild_info_type = (int)guild_info_type;
        cmd_data.icon = icon;
        cmd_data.description = description;
        cmd_data.notice = notice;

        _request.cmd = "ChangeGuildInfo";
        _request.cmd_data = cmd_data;
        Send(RmiID.kChangeGuildInfo, true);
    }

    public void RequestJoinGuildList()
    {
        _request.cmd = "RequestJoinGuildList";

        Send(RmiID.kRequestJoinGuildList, true);
    }

    /// <summary>
    /// Accepts a join request by its join_guild_id. RejectJoinGuild sends the same field.
    /// </summary>
    public void AcceptJoinGuild(long join_guild_id)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.join_guild_id = join_guild_id;

        _request.cmd = "AcceptJoinGuild";
        _request.cmd_data = cmd_data;
        Send(RmiID.kAcceptJoinGuild, true);
    }

    public void RejectJoinGuild(long join_guild_id)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.join_guild_id = join_guild_id;

        _request.cmd = "RejectJoinGuild";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRejectJoinGuild, true);
    }

    /// <summary>
    /// is_promotion selects promotion when true and demotion when false.
    /// </summary>
    public void ChangeGuildMemberClass(long to_hero_id, bool is_promotion)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.to_hero_id = to_hero_id;
        cmd_data.is_promotion = is_promotion;

        _request.cmd = "ChangeGuildMemberClass";
        _request.cmd_data = cmd_data;
        Send(RmiID.kChangeGuildMemberClass, true);
    }

    public void KickOutGuild(long to_hero_id)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.to_hero_id = to_hero_id;

        _request.cmd = "KickOutGuild";
        _request.cmd_data = cmd_data;
        Send(RmiID.kKickOutGuild, true);
    }

    public void BuyGuildIcon(int icon)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.icon = icon;

        _request.cmd = "BuyGuildIcon";
        _request.cmd_data = cmd_data;
        Send(RmiID.kBuyGuildIcon, true);
    }

    public void RequestGuildIconList()
    {
        _request.cmd = "RequestGuildIconList";

        Send(RmiID.kRequestGuildIconList, true);
    }

    public void RequestGuildRankingList(long guild_id)
    {
        GuildCommand cmd_data = new GuildCommand();
        cmd_data.guild_id = guild_id;

        _request.cmd = "RequestGuildRankingList";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRequestGuildRankingList, true);
    }

    //
    //Clear Ticket
    //
    public void UseClearTicket(WebGameMode game_mode, int stage_data_id, int clear_ticket_num)
    {
        // game_mode is the int value of WebGameMode, sent with the stage and the number of tickets
        // to use.
        UseClearTicketCommand cmd_data = new UseClearTicketCommand();
        cmd_data.game_mode = (int)game_mode;
        cmd_data.stage_data_id = stage_data_id;
        cmd_data.clear_ticket_num = clear_ticket_num;

        _request.cmd = "UseClearTicket";
        _request.cmd_data = cmd_data;
        Send(RmiID.kUseClearTicket, true);
    }

    //Fashion
    public void EnterFashionStore()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterFashionStore";
        Send(RmiID.kEnterFashionStore, true);
    }

    /// <summary>
    /// Only model_id is set in the fashion payload.
    /// </summary>
    public void BuyFashionProduct(int model_id)
    {
        FashionCommand cmd_data = new FashionCommand();
        cmd_data.model_id = model_id;

        _request.cmd = "BuyFashionProduct";
        _request.cmd_data = cmd_data;
        Send(RmiID.kBuyFashionProduct, true);
    }

    /// <summary>
    /// Only item_id is set in the fashion payload.
    /// </summary>
    public void RollbackFashion(long item_id)
    {
        FashionCommand cmd_data = new FashionCommand();
        cmd_data.item_id = item_id;

        _request.cmd = "RollbackFashion";
        _request.cmd_data = cmd_data;
        Send(RmiID.kRollbackFashion, true);
    }

    /// <summary>
    /// Sends both the model id and the item id.
    /// </summary>
    public void EquipFashionModel(int model_id, long item_id)
    {
        FashionCommand cmd_data = new FashionCommand();
        cmd_data.model_id = model_id;
        cmd_data.item_id = item_id;

        _request.cmd = "EquipFashionModel";
        _request.cmd_data = cmd_data;
        Send(RmiID.kEquipFashionModel, true);
    }

    //
    //Abyss Break Mode
    //
    public void EnterAbyssBreakMode()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterAbyssBreakMode";
        Send(RmiID.kEnterAbyssBreakMode, true);
    }

    /// <summary>
    /// Sends the stage, the friend hero id and the recommended flag.
    /// </summary>
    public void StartAbyssBreakStage(int stage_data_id, long friend_hero_id, bool is_recommended)
    {
        StageCommand cmd_data = new StageCommand();
        var hero = Hub.user._selected_hero;

        cmd_data.stage_data_id = stage_data_id;
        cmd_data.friend_hero_id = friend_hero_id;
        cmd_data.is_recommended = is_recommended;

        _request.cmd = "StartAbyssBreakStage";
        _request.cmd_data = cmd_data;

        Send(RmiID.kStartAbyssBreakStage, true);
    }

    /// <summary>
    /// kEndAbyssBreakStage failures show the error popup and leave the stage through OnClosed.
    /// </summary>
    public void EndAbyssBreakStage(bool is_clear, long clear_time, InGameAchievementCount achievement_data, InGameBattleCount battle_data)
    {
        StageCommand cmd_data = new StageCommand();
        cmd_data.is_clear = is_clear;
        cmd_data.clear_time = clear_time;

        cmd_data.in_game_achievement_count = achievement_data;
        cmd_data.in_game_battle_count = battle_data;

        _request.cmd = "EndAbyssBreakStage";
        _request.cmd_data = cmd_data;

        Send(RmiID.kEndAbyssBreakStage, true);
    }

    /// <summary>
    /// Only stage_data_id is set.
    /// </summary>
    public void TakeDarkWorldStageReward(int stage_data_id)
    {
        StageCommand cmd_data = new StageCommand();
        cmd_data.stage_data_id = stage_data_id;

        _request.cmd = "TakeDarkWorldStageReward";
        _request.cmd_data = cmd_data;

        Send(RmiID.kTakeDarkWorldStageReward, true);
    }

    /// <summary>
    /// cmd_data is cleared, so this request carries no payload.
    /// </summary>
    public void TakeRaidStageReward()
    {
        _request.cmd = "TakeRaidStageReward";
        _request.cmd_data = null;

        Send(RmiID.kTakeRaidStageReward, true);
    }

    //상점

    public void EnterTrophyShop()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterTrophyShop";

        Send(RmiID.kEnterTrophyShop, true);
    }

    /// <summary>
    /// A StoreCashCommand with only product_id set. language_type and the price fields go as 0.
    /// </summary>
    public void BuyTrophyProduct(int product_id)
    {
        StoreCashCommand cmd_data = new StoreCashCommand();
        cmd_data.product_id = product_id;

        _request.cmd = "BuyTrophyProduct";
        _request.cmd_data = cmd_data;

        Send(RmiID.kBuyTrophyProduct, true);
    }

    public void EnterDimensionStoneShop()
    {
        _request.cmd = "EnterDimensionStoneShop";

        Send(RmiID.kEnterDimensionStoneShop, true);
    }

    public void BuyDimensionStoneProduct(int product_id)
    {
        StoreCashCommand cmd_data = new StoreCashCommand();
        cmd_data.product_id = product_id;

        _request.cmd = "BuyDimensionStoneProduct";
        _request.cmd_data = cmd_data;

        Send(RmiID.kBuyDimensionStoneProduct, true);
    }

    /// <summary>
    /// Sends a product id through GetCommand, as BuyEnergyProduct does.
    /// </summary>
    public void EnterEnergyStore( int product_id )
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.product_id = product_id;

        _request.cmd = "EnterEnergyStore";
        _request.cmd_data = cmd_data;

        Send(RmiID.kEnterEnergyStore, true);
    }

    public void BuyEnergyProduct(int product_id)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.product_id = product_id;

        _request.cmd = "BuyEnergyProduct";
        _request.cmd_data = cmd_data;

        Send(RmiID.kBuyEnergyProduct, true);
    }

    /// <summary>
    /// Sends the product id and the number of slots to add.
    /// </summary>
    public void ExpandInventorySlots(int product_id, int expand_slot_num)
    {
        GetCommand cmd_data = new GetCommand();
        cmd_data.product_id = product_id;
        cmd_data.expand_slot_num = expand_slot_num;

        _request.cmd = "ExpandInventorySlots";
        _request.cmd_data = cmd_data;

        Send(RmiID.kExpandInventorySlots, true);
    }

    /// <summary>
    /// Sends a StoreCashCommand with every field at its default.
    /// </summary>
    public void EnterPackageProgress()
    {
        StoreCashCommand cmd_data = new StoreCashCommand();

        _request.cmd = "EnterPackageProgress";
        _request.cmd_data = cmd_data;

        Send(RmiID.kEnterPackageProgress, true);
    }

    /// <summary>
    /// Also sends an all-default StoreCashCommand.
    /// </summary>
    public void EnterCashStore()
    {
        StoreCashCommand cmd_data = new StoreCashCommand();

        _request.cmd = "EnterCashStore";
        _request.cmd_data = cmd_data;

        Send(RmiID.kEnterCashStore, true);
    }

    /// <summary>
    /// All pricing and reward values come from the caller unchanged. order_id stays null until
    /// ReceiveCashProduct.
    /// </summary>
    public void ReserveCashProduct(int product_id, int currency_type, float price_kor, float price_global, int reward_item_id, int reward_num, int bonus_mileage, int bonus_topaz, int price_type, float price)
    {
        StoreCashCommand cmd_data = new StoreCashCommand();
        cmd_data.product_id = product_id;
        cmd_data.currency_type = currency_type;
        cmd_data.price_kor = price_kor;
        cmd_data.price_global = price_global;
        cmd_data.reward_item_id = reward_item_id;
        cmd_data.reward_num = reward_num;
        cmd_data.bonus_mileage = bonus_mileage;
        cmd_data.bonus_topaz = bonus_topaz;
        cmd_data.price_type = price_type;
        cmd_data.price = price;

        _request.cmd = "ReserveCashProduct";
        _request.cmd_data = cmd_data;

        Send(RmiID.kReserveCashProduct, true);
    }

    /// <summary>
    /// Sends the order id with the is_reminded flag.
    /// </summary>
    public void ReceiveCashProduct(string order_id, bool is_reminded)
    {
        StoreCashCommand cmd_data = new StoreCashCommand();
        cmd_data.order_id = order_id;
        cmd_data.is_reminded = is_reminded;

        _request.cmd = "ReceiveCashProduct";
        _request.cmd_data = cmd_data;

        Send(RmiID.kReceiveCashProduct, true);
    }

    //
    //보급소 (일반 아이템 레벨 패키지)
    //
    public void BuyNormalProduct(int product_id, int currency_type, int game_money, int reward_item_id, int reward_num)
    {
        // Sends the product, currency type, game money amount and reward.
        StoreCashCommand cmd_data = new StoreCashCommand();
        cmd_data.product_id = product_id;
        cmd_data.currency_type = currency_type;
        cmd_data.game_money = game_money;
        cmd_data.reward_item_id = reward_item_id;
        cmd_data.reward_num = reward_num;

        _request.cmd = "BuyNormalProduct";
        _request.cmd_data = cmd_data;

        Send(RmiID.kBuyNormalProduct, true);
    }

    //
    //Attendance
    //
    public void CheckAttendance()
    {
        // Only cmd is set, so the previous payload goes along with it. The attendance calls below
        // behave the same way.
        _request.cmd = "CheckAttendance";

        Send(RmiID.kCheckAttendance, true);
    }

    public void GetAttendanceReward()
    {
        _request.cmd = "GetAttendanceReward";

        Send(RmiID.kGetAttendanceReward, true);
    }

    public void CheckEventAttendance()
    {
        _request.cmd = "CheckEventAttendance";

        Send(RmiID.kCheckEventAttendance, true);
    }

    public void GetEventAttendanceReward()
    {
        _request.cmd = "GetEventAttendanceReward";

        Send(RmiID.kGetEventAttendanceReward, true);
    }

    ////
    // mail
    ////
    public void GetMailList()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "GetMailList";

        Send(RmiID.kGetMailList, true);
    }


    /// <summary>
    /// Copies the ids into the payload's own list, so later changes to the caller's list do not
    /// reach a retry.
    /// </summary>
    public void TakeMail(List<long> mail_id)
    {
        MailCommand cmd_data = new MailCommand();
        for (int i = 0; i < mail_id.Count; ++i)
        {
            cmd_data.mail_id_list.Add(mail_id[i]);
        }

        _request.cmd = "TakeMail";
        _request.cmd_data = cmd_data;

        Send(RmiID.kTakeMail, true);
    }

    /// <summary>
    /// Only cmd is set, so the previous payload goes along with it.
    /// </summary>
    public void CheckNew()
    {
        _request.cmd = "CheckNew";

        Send(RmiID.kCheckNew, true);
    }
    
    //////// Achievement

    public void EnterMissionAchievement()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterMissionAchievement";

        Send(RmiID.kEnterMissionAchievement, true);
    }

    /// <summary>
    /// The caller's dictionary is sent by reference in the EventMissionCommand payload.
    /// </summary>
    public void RequestMissionAchievementReward(Dictionary<int, int> rewarded_achievement_id_list)
    {
        EventMissionCommand cmd_data = new EventMissionCommand();
        cmd_data.rewarded_achievement_id_list = rewarded_achievement_id_list;

        _request.cmd = "RequestMissionAchievementReward";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestMissionAchievementReward, true);
    }

    public void RequestAchievementRecord()
    {
        _request.cmd = "RequestAchievementRecord";

        Send(RmiID.kRequestAchievementRecord, true);
    }

    /// <summary>
    /// Same as the mission reward call, but with the AchievementCommand payload and its own RMI.
    /// </summary>
    public void RequestAchievementReward(Dictionary<int, int> rewarded_achievement_id_list)
    {
        AchievementCommand cmd_data = new AchievementCommand();
        cmd_data.rewarded_achievement_id_list = rewarded_achievement_id_list;

        _request.cmd = "RequestAchievementReward";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestAchievementReward, true);
    }

    //////// Arena 1 vs 1

    public void StartArena1vs1PvePractice()
    {
        // Only cmd is set. The arena 1 vs 1 calls below without a payload behave the same way.
        _request.cmd = "StartArena1vs1PvePractice";

        Send(RmiID.kStartArena1vs1PvePractice, true);
    }

    public void EndArena1vs1PvePractice()
    {
        _request.cmd = "EndArena1vs1PvePractice";

        Send(RmiID.kEndArena1vs1PvePractice, true);
    }

    public void EnterArena1vs1()
    {
        _request.cmd = "EnterArena1vs1";

        Send(RmiID.kEnterArena1vs1, true);
    }

    public void RequestArena1vs1OpenTime()
    {
        _request.cmd = "RequestArena1vs1OpenTime";

        Send(RmiID.kRequestArena1vs1OpenTime, true);
    }

    /// <summary>
    /// Only weekly_id is set in the arena payload.
    /// </summary>
    public void RequestArena1vs1WeeklyRecord(string weekly_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.weekly_id = weekly_id;

        _request.cmd = "RequestArena1vs1WeeklyRecord";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestArena1vs1WeeklyRecord, true);
    }

    public void RequestArena1vs1WeeklyRanking(string weekly_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.weekly_id = weekly_id;

        _request.cmd = "RequestArena1vs1WeeklyRanking";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestArena1vs1WeeklyRanking, true);
    }

    /// <summary>
    /// Sends the ranker id and the week.
    /// </summary>
    public void RequestArena1vs1WeeklyRanker(long ranker_id, string weekly_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.ranker_id = ranker_id;
        cmd_data.weekly_id = weekly_id;

        _request.cmd = "RequestArena1vs1WeeklyRanker";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestArena1vs1WeeklyRanker, true);
    }

    public void RequestArena1vs1HonorRanking()
    {
        _request.cmd = "RequestArena1vs1HonorRanking";

        Send(RmiID.kRequestArena1vs1HonorRanking, true);
    }

    public void RequestArena1vs1HonorRanker(long ranker_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.ranker_id = ranker_id;

        _request.cmd = "RequestArena1vs1HonorRanker";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestArena1vs1HonorRanker, true);
    }

    ////////////////1vs1 friendly match
    public void EnterArena1vs1FriendlyMatch()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterArena1vs1FriendlyMatch";

        Send(RmiID.kEnterArena1vs1FriendlyMatch, true);
    }

    ////////////////// Arena 3 vs 3
    public void EnterArena3vs3()
    {
        // Only cmd is set, so the previous payload goes along with it.
        _request.cmd = "EnterArena3vs3";

        Send(RmiID.kEnterArena3vs3, true);
    }

    /// <summary>
    /// The caller's hero list replaces the arena payload's empty default.
    /// </summary>
    public void SetArena3vs3Team(List<Int64> hero_id_list)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.hero_id_list = hero_id_list;

        _request.cmd = "SetArena3vs3Team";
        _request.cmd_data = cmd_data;

        Send(RmiID.kSetArena3vs3Team, true);
    }

    /// <summary>
    /// Only weekly_id is set.
    /// </summary>
    public void StartArena3vs3(string weekly_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.weekly_id = weekly_id;

        _request.cmd = "StartArena3vs3";
        _request.cmd_data = cmd_data;

        Send(RmiID.kStartArena3vs3, true);
    }

    /// <summary>
    /// kEndArena3vs3 failures show the error popup in ProcessReceivedMessage and are not passed to
    /// the stubs.
    /// </summary>
    public void EndArena3vs3(string arena_stage_uid, bool is_win, InGameBattleCount battle_data)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.arena_stage_uid = arena_stage_uid;
        cmd_data.is_win = is_win;
        cmd_data.in_game_battle_count = battle_data;

        _request.cmd = "EndArena3vs3";
        _request.cmd_data = cmd_data;

        Send(RmiID.kEndArena3vs3, true);
    }

    /// <summary>
    /// game_mode is the int value of WebGameMode.
    /// </summary>
    public void RequestBattleArchive( WebGameMode game_mode)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.game_mode = (int)game_mode;

        _request.cmd = "RequestBattleArchive";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestBattleArchive, true);
    }

    /// <summary>
    /// Sends the mode, room and the two ranker ids.
    /// </summary>
    public void RequestBattleArchiveSnapshot(WebGameMode game_mode, int room_id, long ranker_id, long sub_ranker_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.game_mode = (int)game_mode;
        cmd_data.room_id = room_id;
        cmd_data.ranker_id = ranker_id;
        cmd_data.sub_ranker_id = sub_ranker_id;

        _request.cmd = "RequestBattleArchiveSnapshot";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestBattleArchiveSnapshot, true);
    }

    public void RequestArena3vs3WeeklyRecord(string weekly_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.weekly_id = weekly_id;

        _request.cmd = "RequestArena3vs3WeeklyRecord";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestArena3vs3WeeklyRecord, true);
    }

    public void RequestArena3vs3WeeklyRanking(string weekly_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.weekly_id = weekly_id;

        _request.cmd = "RequestArena3vs3WeeklyRanking";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestArena3vs3WeeklyRanking, true);
    }

    /// <summary>
    /// Sends the week with both the ranker and sub-ranker ids.
    /// </summary>
    public void RequestArena3vs3WeeklyRanker(long ranker_id, long sub_ranker_id, string weekly_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.weekly_id = weekly_id;
        cmd_data.ranker_id = ranker_id;
        cmd_data.sub_ranker_id = sub_ranker_id;

        _request.cmd = "RequestArena3vs3WeeklyRanker";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestArena3vs3WeeklyRanker, true);
    }

    public void RequestArena3vs3HonorRanking()
    {
        _request.cmd = "RequestArena3vs3HonorRanking";

        Send(RmiID.kRequestArena3vs3HonorRanking, true);
    }

    /// <summary>
    /// Sends both ids without a week.
    /// </summary>
    public void RequestArena3vs3HonorRanker(long ranker_id, long sub_ranker_id)
    {
        ArenaCommand cmd_data = new ArenaCommand();
        cmd_data.ranker_id = ranker_id;
        cmd_data.sub_ranker_id = sub_ranker_id;

        _request.cmd = "RequestArena3vs3HonorRanker";
        _request.cmd_data = cmd_data;

        Send(RmiID.kRequestArena3vs3HonorRanker, true);
    }

    /// <summary>
    /// Sends only when a hero is selected; otherwise the call does nothing. battle_power is the
    /// float from GetBattlePower at call time.
    /// </summary>
    public void ChangeBattlePower()
    {
        if (Hub.user != null && Hub.user._selected_hero != null)
        {
            GetCommand cmd_data = new GetCommand();
            cmd_data.battle_power = Hub.user._selected_hero.GetBattlePower();

            _request.cmd = "ChangeBattlePower";
            _request.cmd_data = cmd_data;
            Send(RmiID.kChangeBattlePower, true);
        }
    }

    /// <summary>
    /// Sends the new nickname in its own payload type.
    /// </summary>
    public void ChangeHeroNickname(string nickname)
    {
        ChangeHeroNicknameCommand cmd_data = new ChangeHeroNicknameCommand();
        cmd_data.nickname = nickname;

        _request.cmd = "ChangeHeroNickname";
        _request.cmd_data = cmd_data;
        Send(RmiID.kChangeHeroNickname, true);
    }

    /// <summary>
    /// cmd_data is cleared. Failures of this RMI switch to the login scene and show no popup.
    /// </summary>
    public void Unregister()
    {
        _request.cmd = "Unregister";
        _request.cmd_data = null;

        Send(RmiID.kUnregister, true);
    }

    /// <summary>
    /// Uses EndP2PGameModeData, whose game_mode is taken as a plain int here.
    /// </summary>
    public void EndP2PGameMode(int game_mode, string stage_uid, InGameBattleCount in_game_battle_count)
    {
        EndP2PGameModeData cmd_data = new EndP2PGameModeData();
        cmd_data.game_mode = game_mode;
        cmd_data.stage_uid = stage_uid;

        cmd_data.in_game_battle_count = in_game_battle_count;

        _request.cmd = "EndP2PGameMode";
        _request.cmd_data = cmd_data;

        Send(RmiID.kEndP2PGameMode, true);
    }

    //
    // Cheat Command
    //
    public void CheatItemList(List<CheatItemInfo> list)
    {
        // The caller's list replaces the payload's empty item list.
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.cheat_item_list = list;

        _request.cmd = "CheatItems";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatItems, true);
    }

    /// <summary>
    /// Adds a single item entry. is_transcendence goes as false.
    /// </summary>
    public void CheatItems(int data_id, int num, int level, int grade)
    {
        CheatCommand cmd_data = new CheatCommand();
        CheatItemInfo item_info = new CheatItemInfo();
        item_info.data_id = data_id;
        item_info.item_number = num;
        item_info.level = level;
        item_info.grade = grade;

        cmd_data.cheat_item_list.Add(item_info);

        _request.cmd = "CheatItems";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatItems, true);
    }

    /// <summary>
    /// Sends the order id and state in CheatCashOrderInfo.
    /// </summary>
    public void CheatCashOrder(string order_id, int state)
    {
        CheatCashOrderInfo cmd_data = new CheatCashOrderInfo();
        cmd_data.order_id = order_id;
        cmd_data.state = state;

        _request.cmd = "CheatCashOrder";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatCashOrder, true);
    }

    /// <summary>
    /// The MoneyType is sent as its int value, with the amount.
    /// </summary>
    public void CheatMoney(MoneyType type, int num)
    {
        CheatCommand cmd_data = new CheatCommand();
        CheatMoneyInfo money_info = new CheatMoneyInfo();
        money_info.money = (int)type;
        money_info.num = num;

        cmd_data.cheat_money_list.Add(money_info);

        _request.cmd = "CheatMoney";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatMoney, true);
    }

    /// <summary>
    /// Always sends the two fixed servant data ids 1050 and 1090.
    /// </summary>
    public void CheatServant()
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.cheat_servant_data_id_list.Add(1050);
        cmd_data.cheat_servant_data_id_list.Add(1090);

        _request.cmd = "CheatServant";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatServant, true);
    }

    /// <summary>
    /// Only level is set in the cheat payload.
    /// </summary>
    public void CheatHero(int level)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.level = level;

        _request.cmd = "CheatHero";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatHero, true);
    }

    /// <summary>
    /// cmd_data is cleared, so this request carries no payload.
    /// </summary>
    public void CheatToInitHero()
    {
        _request.cmd = "CheatToInitHero";
        _request.cmd_data = null;

        Send(RmiID.kCheatToInitHero, true);
    }

    /// <summary>
    /// No-argument overload. It sends a null payload under the same RMI as the overload that takes
    /// stage details.
    /// </summary>
    public void CheatToOpenStage()
    {
        _request.cmd = "CheatToOpenStage";
        _request.cmd_data = null;

        Send(RmiID.kCheatToOpenStage, true);
    }

    /// <summary>
    /// stage_data_id is never set here, so it goes as 0.
    /// </summary>
    public void CheatSkyTowerStage()
    {
        CheatSkyTower cmd_data = new CheatSkyTower();

        _request.cmd = "CheatSkyTowerStage";
        _request.cmd_data = cmd_data;

        Send(RmiID.kCheatSkyTowerStage, true);
    }

    /// <summary>
    /// Copies each mail into the payload's own list before sending.
    /// </summary>
    public void CheatSendMail(List<SendMail> send_mail)
    {
        CheatCommand cmd_data = new CheatCommand();
        for (int i = 0; i < send_mail.Count; ++i)
        {
            cmd_data.mail_list.Add(send_mail[i]);
        }
        _request.cmd = "CheatSendMail";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatSendMail, true);
    }
    /// <summary>
    /// Only cmd is set, so the previous payload goes along with it. The two methods below behave
    /// the same way.
    /// </summary>
    public void CheatAttendance()
    {
        _request.cmd = "CheatAttendance";
        Send(RmiID.kCheatAttendance, true);
    }

    public void CheatEventAttendance()
    {
        _request.cmd = "CheatEventAttendance";
        Send(RmiID.kCheatEventAttendance, true);
    }

    public void CheatFriendTime()
    {
        _request.cmd = "CheatFriendTime";
        Send(RmiID.kCheatFriendTime, true);
    }

    /// <summary>
    /// Sends the weekly refresh day and the daily refresh time strings.
    /// </summary>
    public void CheatWeeklyResetTime(string weekly, string day_time)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.weekly_refresh_day = weekly;
        cmd_data.day_refresh_time = day_time;

        _request.cmd = "CheatWeeklyResetTime";
        _request.cmd_data = cmd_data;

        Send(RmiID.kCheatWeeklyResetTime, true);
    }

    /// <summary>
    /// Same fields as CheatWeeklyResetTime, under the guild command and RMI.
    /// </summary>
    public void CheatGuildWeeklyResetTime(string weekly, string day_time)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.weekly_refresh_day = weekly;
        cmd_data.day_refresh_time = day_time;

        _request.cmd = "CheatGuildWeeklyResetTime";
        _request.cmd_data = cmd_data;

        Send(RmiID.kCheatGuildWeeklyResetTime, true);
    }

    /// <summary>
    /// Only score is set. The other score cheats below differ only in command and RMI.
    /// </summary>
    public void CheatSetArena1vs1Score(int score)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.score = score;

        _request.cmd = "CheatSetArena1vs1Score";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatSetArena1vs1Score, true);
    }

    public void CheatSetArena3vs3Score(int score)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.score = score;

        _request.cmd = "CheatSetArena3vs3Score";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatSetArena3vs3Score, true);
    }
    
    public void CheatSetWorldGateScore(int score)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.score = score;

        _request.cmd = "CheatSetWorldGateScore";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatSetWorldGateScore, true);
    }

    public void CheatGuildScore(int score)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.score = score;

        _request.cmd = "CheatGuildScore";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatGuildScore, true);
    }

    /// <summary>
    /// Only stage_data_id is set in the cheat payload.
    /// </summary>
    public void CheatClearSkyAltarStage(int stage_data_id)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.stage_data_id = stage_data_id;
        
        _request.cmd = "CheatClearSkyAltarStage";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatClearSkyAltarStage, true);
    }

    /// <summary>
    /// Sends the group id with start and end strings as given.
    /// </summary>
    public void CheatMissionEventTime(int group_id, string event_start, string event_end)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.group_id = group_id;
        cmd_data.event_start = event_start;
        cmd_data.event_end = event_end;

        _request.cmd = "CheatMissionEventTime";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatMissionEventTime, true);
    }

    public void CheatMissionWeeklyResetTime(string weekly_refresh_day, string day_refresh_time)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.weekly_refresh_day = weekly_refresh_day;
        cmd_data.day_refresh_time = day_refresh_time;

        _request.cmd = "CheatMissionWeeklyResetTime";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatMissionWeeklyResetTime, true);
    }

    /// <summary>
    /// Only group_id is set.
    /// </summary>
    public void CheatMissionReset(int group_id)
    {
        CheatCommand cmd_data = new CheatCommand();
        cmd_data.group_id = group_id;

        _request.cmd = "CheatMissionReset";
        _request.cmd_data = cmd_data;
        Send(RmiID.kCheatMissionReset, true);
    }

    //
    //Google analytics
    //

    //시작
    public void Analytics_Event_GameStart()
    {
        // Uses the same label for category and action.
        string segment = "[게임_시작]";
        string name = "[게임_시작]";

        string url = Analytics_Url(segment, name);
        StartCoroutine(GoogleAnalyticsEx(url));
    }

    //캐릭터 생성
    public void Analytics_Event_GameNewUser(Event_GameNewUser event_game_new_user)
    {
        // The action stays an empty string if the value matches none of the six branches.
        string segment = "[캐릭터_생성]";
        string name = "";

        if (event_game_new_user == Event_GameNewUser.AssassinUser)
        {
            name = "[캐릭터_생성]암살자";
        }
        else if (event_game_new_user == Event_GameNewUser.FighterUser)
        {
            name = "[캐릭터_생성]격투가";
        }
        else if (event_game_new_user == Event_GameNewUser.GunnerUser)
        {
            name = "[캐릭터_생성]거너";
        }
        else if (event_game_new_user == Event_GameNewUser.KnightUser)
        {
            name = "[캐릭터_생성]기사";
        }
        else if (event_game_new_user == Event_GameNewUser.WizardUser)
        {
            name = "[캐릭터_생성]마법사";
        }
        else if (event_game_new_user == Event_GameNewUser.SwordsmanUser)
        {
            name = "[캐릭터_생성]검사";
        }
        string url = Analytics_Url(segment, name);
        StartCoroutine(GoogleAnalyticsEx(url));
    }

    //챕터 클리어
    public void Analytics_Event_ChapterClear(Event_ChapterClear event_chapterclear)
    {
        // The action is the enum member's name from ToString.
        string segment = "[챕터_클리어]";

        string url = Analytics_Url(segment,event_chapterclear.ToString());
        StartCoroutine(GoogleAnalyticsEx(url));
    }

    //직업 선택
    public void Analytics_Event_TotalJob(Event_TotalJob event_totaljob)
    {
        // The action stays an empty string if the value matches none of the six branches.
        string segment = "[캐릭터_선택]";
        string name = "";

        if (event_totaljob == Event_TotalJob.TotalAssassin)
        {
            name = "[캐릭터_선택]암살자";
        }
        else if (event_totaljob == Event_TotalJob.TotalFighter)
        {
            name = "[캐릭터_선택]격투가";
        }
        else if (event_totaljob == Event_TotalJob.TotalGunner)
        {
            name = "[캐릭터_선택]거너";
        }
        else if (event_totaljob == Event_TotalJob.TotalKinght)
        {
            name = "[캐릭터_선택]기사";
        }
        else if (event_totaljob == Event_TotalJob.TotalWizard)
        {
            name = "[캐릭터_선택]마법사";
        }
        else if (event_totaljob == Event_TotalJob.TotalSwordsman)
        {
            name = "[캐릭터_선택]검사";
        }

        string url = Analytics_Url(segment, name);
        StartCoroutine(GoogleAnalyticsEx(url));
    }

    //게임끄기
    //인게임 로그인 종료할때
    public void Analytics_Event_GameEnd()
    {
        // Uses the same label for category and action.
        string segment = "[게임_종료]";
        string name = "[게임_종료]";
        string url = Analytics_Url(segment, name);

        StartCoroutine(GoogleAnalyticsEx(url));
    }
    //전체 도전
    public void Analytics_Event_AllChallenge(string event_name, int user_count)
    {
        // user_count is sent as the label text, so 4 becomes "el=4".
        string segment = "[레이드_시작]";

        string url = Analytics_Url(segment, event_name, user_count.ToString());
        StartCoroutine(GoogleAnalyticsEx(url));
    }
    //전체 클리어
    public void Analytics_Event_AllAbyssClear(string event_name, int user_count)
    {
        // Same category label as Analytics_Event_AbyssClear, so only event_name tells the two
        // apart.
        string segment = "[레이드_클리어]";

        string url = Analytics_Url(segment, event_name, user_count.ToString());
        StartCoroutine(GoogleAnalyticsEx(url));
    }
    //전체 실패
    public void Analytics_Event_AllAbyssFail(string event_name, int user_count)
    {
        // Same category label as Analytics_Event_AbyssFail.
        string segment = "[레이드_실패]";

        string url = Analytics_Url(segment, event_name, user_count.ToString());
        StartCoroutine(GoogleAnalyticsEx(url));
    }
    //심연 도전
    public void Analytics_Event_AbyssChallenge(string event_name, int user_count)
    {
        // Same category label as Analytics_Event_AllChallenge.
        string segment = "[레이드_시작]";

        string url = Analytics_Url(segment, event_name, user_count.ToString());
        StartCoroutine(GoogleAnalyticsEx(url));
    }
    //심연 클리어
    public void Analytics_Event_AbyssClear(string event_name, int user_count)
    {
        string segment = "[레이드_클리어]";

        string url = Analytics_Url(segment, event_name, user_count.ToString());
        StartCoroutine(GoogleAnalyticsEx(url));
    }
    //심연 실패
    public void Analytics_Event_AbyssFail(string event_name, int user_count)
    {
        string segment = "[레이드_실패]";

        string url = Analytics_Url(segment, event_name, user_count.ToString());
        StartCoroutine(GoogleAnalyticsEx(url));
    }

    /// <summary>
    /// Builds a screen-view hit for the given screen name and fires it.
    /// </summary>
    public void Analytics_ScreenTracking(string screen_name)
    {
        string url = Analytics_ScreenTracking_Url(screen_name);
        StartCoroutine(GoogleAnalyticsEx(url));
    }

    /// <summary>
    /// Builds a Google Analytics Measurement Protocol v1 event hit as a GET query on
    /// NetSocketSetting.Log_url plus "/collect". Each value is appended as given. label defaults to
    /// empty and value to 1.
    /// </summary>
    private string Analytics_Url(string event_segment, string event_name, string event_label = "", int value = 1)
    {
        string url = NetSocketSetting.Log_url + "/collect?";
        //프로토콜 버전
        url += "v=1";
        url += "&";
        //웹 속성 ID (UA-으로 시작)
        url += "tid=UA-000000000-0";
        url += "&";
        //클라이언트 시스템 ID (스팀 계정으로 설정)
        url += "cid=" + Steamworks.SteamFriends.GetPersonaName();
        url += "&";
        //시스템 해상도
        url += "sr=" + Screen.width.ToString() + "x" + Screen.height.ToString();
        url += "&";
        //사용자 언어 설정
        if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kEng)
        {
            url += "ul=English";    //영어
        }
        else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kJpn)
        {
            url += "ul=Japanese";   //일어
        }
        else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kKor)
        {
            url += "ul=Korean"; //한국어
        }
        else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kSC)
        {
            url += "ul=Simplified_Chinese"; //간체중국어
        }
        else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kTC)
        {
            url += "ul=Traditional_Chinese";    //번체중국어
        }
        url += "&";
        //앱 이름
        url += "an=Dragon_Spear_WIN";
        url += "&";
        //앱 버전
        url += "av=" + string.Format("{0}.{1}", Hub.client_build_version, Hub.client_patch_version.ToString("D3"));
        url += "&";
        //Hit 유형
        url += "t=event"; //이벤트 쿼리
        url += "&";
        //이벤트 String 설정 합니다. 콘솔에 유형으로 표시
        url += "ec=" + event_segment.ToString();
        url += "&";
        //콘솔에 이벤트 트랙명으로 표시됩니다.
        url += "ea=" + event_name;
        url += "&";
        //콘솔에 이벤트의 세부사항으로 표시됩니다.
        url += "el=" + event_label;
        url += "&";
        //이벤트가 진행된 횟수 ex) Cv=100 이면 이벤트가 100번 진행
        url += "ev=" + value.ToString();
        
        return url;
    }

    /// <summary>
    /// Same common fields as Analytics_Url, but with hit type screenview and the screen name in cd,
    /// and no category, action, label or value.
    /// </summary>
    private string Analytics_ScreenTracking_Url(string screen_name)
    {
        string url = NetSocketSetting.Log_url + "/collect?";
        //프로토콜 버전
        url += "v=1";
        url += "&";
        //웹 속성 ID (UA-으로 시작)
        url += "tid=UA-000000000-0";
        url += "&";
        //클라이언트 시스템 ID (스팀 계정으로 설정)
        url += "cid=" + Steamworks.SteamFriends.GetPersonaName();
        url += "&";
        //시스템 해상도
        url += "sr=" + Screen.width.ToString() + "x" + Screen.height.ToString();
        url += "&";
        //사용자 언어 설정
        if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kEng)
        {
            url += "ul=English";    //영어
        }
        else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kJpn)
        {
            url += "ul=Japanese";   //일어
        }
        else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kKor)
        {
            url += "ul=Korean"; //한국어
        }
        else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kSC)
        {
            url += "ul=Simplified_Chinese"; //간체중국어
        }
        else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kTC)
        {
            url += "ul=Traditional_Chinese";    //번체중국어
        }
        url += "&";
        //Hit 유형
        url += "t=screenview";
        url += "&";
        //앱 이름
        url += "an=Dragon_Spear_WIN";
        url += "&";
        //앱 버전
        url += "av=" + string.Format("{0}.{1}", Hub.client_build_version, Hub.client_patch_version.ToString("D3"));
        url += "&";
        //스크린 이름
        url += "cd=" + screen_name;

        return url;
    }
};
}
