/*
 * Runs the game's networking as a Unity component. It owns one NetClient connection and moves it
 * through three stages, entry, lobby and in-game, for the raid, arena and arcade modes. Setters
 * such as EntrySetting, Setting and NextProcess store an address and flag the next stage. Update
 * pumps the NetClient every frame, and Proc then tears down the old connection, builds that
 * stage's client objects and reconnects. Connection events come back through the handlers attached
 * in ReadyConnect, and a successful join runs the stored enter callback. While in game it also
 * holds the state that peers exchange: hero, player and monster info keyed by ID, the remote
 * entity map, super-peer and P2P group IDs, room timers, reward data and ping readings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExcelSheetData;
using TorsaLio.UserData;
using TorsaLio.GameServer;
using TorsaLio.CalraroPlugin;
using Nettention.Proud;
using Newtonsoft.Json;
using BMCommon;
using Hero = TorsaLio.UserData.Hero;

namespace TorsaLio.Network
{
    public class NetSocketClient : MonoBehaviour
    {
        public const float kPredictionTime = 0.3f;
        public const int kRaidMode = 7;
        public const int kArenaP2PMode = 9;
        public const int kArcadeMode = 12;

        // Network Client
        private NetClient _proudnet_client;
        /// <summary>
        /// Connection status. Set to kReady by Initialize, kConnecting by ConnectToServer,
        /// kConnected or kFailed by the join reply, and kDisConnected by Disconnect. The error and
        /// leave handlers read it so that they ignore events that arrive after a local disconnect.
        /// </summary>
        private NetState _net_state;
        /// <summary>
        /// The mode chosen in SetMode. EnterEntry, EnterLobby and EnterInGame all switch on it to
        /// pick the protocol version and the client objects, so it must be set before any stage
        /// change runs.
        /// </summary>
        private NetMode _net_mode;
        /// <summary>
        /// Which stage the connection is in. Proc reads it when the step reaches kReady to decide
        /// which stage to enter next: entry leads to lobby, lobby leads to in-game, and in-game
        /// goes nowhere.
        /// </summary>
        private ModeState _mode_state;
        /// <summary>
        /// Per-frame step for Proc. kNext becomes kReady on the next frame, and kReady runs the
        /// stage change and then becomes kRun. kNone (after Initialize or Disconnect) makes Proc
        /// idle until something sets a new step.
        /// </summary>
        private ProcessStep _process_step;
        /// <summary>
        /// Becomes true when EnterInGame builds the in-game clients, before the join reply arrives,
        /// and false in Leaved. Proc only runs the ping timer and the field client while this is
        /// true and the stage is kInGame.
        /// </summary>
        private bool _is_connected;

        // Super Peer Room (extended from RoomSession)
        private HostID _super_peer_id;
        /// <summary>
        /// Hero ID of the current super peer. IsSuperPeer sets it together with _super_peer_id from
        /// the room info.
        /// </summary>
        private long _super_hero_id;
        /// <summary>
        /// True when this client's local host ID matches the room's super-peer host ID.
        /// MakeSuperPeer and MakeNotSuperPeer read it to choose between driving the AI locally and
        /// following remote control.
        /// </summary>
        private bool _is_super_peer;

        // Arena P2P Group (extended from Arena1vs1Session)
        private HostID _p2p_chief_id;
        /// <summary>
        /// Arena counterpart of the super-peer flag. This file only stores it through the is_chief
        /// property.
        /// </summary>
        private bool _is_chief;

        // P2P Group
        private HostID _p2p_group_id;

        // Local Host Info
        private HostID _local_host_id;

        // Weekly ID : 속한 Boss기준 복수 가로, 보스 플레이 하는 동안에는 바뀌지 않을 것임.
        private string _weekly_id;

        // Arena Ticket Type
        private ArenaType _arena_type;
        /// <summary>
        /// Whether this client created the friendly match or joined one. SettingArenaInfo uses it
        /// to put the creator on the left and the joiner on the right.
        /// </summary>
        private FriendlyEnterType _friendly_enter_type;

        // Msg Info
        private string _msg_id;
        /// <summary>
        /// Set together with _msg_id and _msg_nickname in SetMsgInfo and only exposed through
        /// properties here.
        /// </summary>
        private long _msg_hero_id;
        private string _msg_nickname;

        // RemoteHost Entity (Host + Other)
        private Dictionary<long, BaseEntity> _remote_entitys = new Dictionary<long, BaseEntity>();

        // Network Client
        private EntryClient _entry_client;
        /// <summary>
        /// The stage-specific clients below are created by EnterEntry, EnterLobby or EnterInGame
        /// and set back to null by Disconnect. At most the ones for the current stage and mode are
        /// non-null.
        /// </summary>
        private LobbyClient _lobby_client;
        private RaidClient _raid_client;
        /// <summary>
        /// Arcade play reuses the RaidClient type in a separate field. GetRaidClient picks between
        /// the two by _net_mode.
        /// </summary>
        private RaidClient _arcade_client;
        private ArenaClient _arena_client;
        private FieldClient _field_client;
        /// <summary>
        /// Hero IDs whose raid chat is muted. The Add and Remove helpers keep each ID in the list
        /// at most once.
        /// </summary>
        private List<long> _raid_chat_mute_hero_id_list = new List<long>();
        private BaseEntity _boss_entity; // Only Super Peer

        // Pause
        private bool _pause;
        private bool _is_room_info_refresh;
        private DateTime _room_exceed_expired_time; // 방 나가는 시간과 경고 기능을 위해
        private DateTime _field_exceed_expired_time; // 작전 시간 초과 기능 위해

        // matching 팝업
        private NoticePopup _matching_popup;

        // Raid Battle
        private bool _is_raid_battle;
        /// <summary>
        /// Damage cap handed in through LimitedDamage and read through limit_damage.
        /// </summary>
        private int _limit_damage;
        /// <summary>
        /// Public flag that LimitedDamage resets to false whenever a new cap is set.
        /// </summary>
        public bool _is_hacking;

        // IP
        private string _entry_ip = "";
        private string _server_ip = "";

        // Room Information
        private RoomInfoDto _room_info_dto = new RoomInfoDto();
        /// <summary>
        /// Starts with placeholder values. SetArenaInfoDto overwrites three of its fields in place,
        /// so the instance returned by GetArenaInfoDto stays the same object.
        /// </summary>
        private ArenaInfoDto _arena_info_dto = new ArenaInfoDto(0, "", 0);
        private RoomDto _room_dto;

        // Entry Server Information
        private string _ds_token_id;
        private ushort _entry_port;

        // Server Information (Port, Version)
        private ushort _server_port;
        private System.Guid _server_version;

        // Enter Callback
        private System.Action _enter;

        // Hero Information
        private HeroInfoDto _hero_info_dto = new HeroInfoDto();
        /// <summary>
        /// The opponent's hero info in arena play. It stays null until one of the SettingArenaInfo
        /// overloads runs, and PingCheck treats null as having no opponent.
        /// </summary>
        private HeroInfoDto _matching_info_dto = null;

        // Player & Enemy Information
        private PlayerInfoDto _empty_player_info_dto = new PlayerInfoDto();
        /// <summary>
        /// Shared placeholder instance. GetMonsterInfoDto returns it with _entity_id reset to 0
        /// when the ID is unknown, and the data builders use it to fill unused slots. Writes to it
        /// are therefore seen by every later user.
        /// </summary>
        private MonsterInfoDto _empty_monster_info_dto = new MonsterInfoDto();
        private DamageInfoDto _empty_damage_info_dto = new DamageInfoDto();
        /// <summary>
        /// Every known hero keyed by hero ID. Entries are added in AddHeroInfoDto and removed in
        /// DelHeroInfoDto, and SetHeroInfoDto and ClearFieldInfo wipe the whole map.
        /// </summary>
        private Dictionary<long, HeroInfoDto> _hero_info_dto_list = new Dictionary<long, HeroInfoDto>(); // HeroID
        /// <summary>
        /// One entry per hero in _hero_info_dto_list, created and removed together with it,
        /// carrying live HP and MP values.
        /// </summary>
        private Dictionary<long, PlayerInfoDto> _player_info_dto_list = new Dictionary<long, PlayerInfoDto>(); // HeroID
        /// <summary>
        /// Keyed by monster entity ID. MakeSuperPeer walks this map to find the entities whose AI
        /// it must switch.
        /// </summary>
        private Dictionary<int, MonsterInfoDto> _monster_info_dto_list = new Dictionary<int, MonsterInfoDto>(); // EntityID

        // Arena Reward Data
        private PlayerRewardData _player_reward_data = new PlayerRewardData();
        private RaidRewardData _raid_reward_data = new RaidRewardData();

        // Arena Hero Position
        private long _left_hero_id;
        /// <summary>
        /// The two arena sides, filled by SettingArenaInfo. GetArenaPosition compares against
        /// _left_hero_id only.
        /// </summary>
        private long _right_hero_id;

        // Ping Actions
        public const float kSendPingDeltaTime = 0.5f;

        // ping 시간체크
        private float _send_ping_time;

        // Raid Enter Information
        private RaidEnterType _raid_enter_type;
        private RaidLobbyMenu _raid_lobby_menu;
        private long _room_number;
        private int _select_raid_stage;

        // Suggest Raid Play
        private SuggestRaidPlay _suggest_raid_play;

        // Raid Ready
        public System.Action _on_start_raid;
        public System.Action<long> _on_accept_raid;
        public System.Action<long> _on_decline_raid;
        public System.Action _on_room_toggle;
        public System.Action _on_matching;
        public System.Action _on_matching_cancel;
        public System.Action _on_ready_friendly_matching;

        // Network Info Check
        private NetPeerInfo _net_peer_info;
        private long _recent_unreliable_ping_ms;
        private int _hero_ping_ms;
        private int _enemy_ping_ms;
        /// <summary>
        /// Divisor that GetHeroPing and GetEnemyPing apply to the raw milliseconds. With the
        /// default of 30, a 95 ms ping reports as 95 / 30 = 3.
        /// </summary>
        private int _ping_grade = 30;

        /// <summary>
        /// The active in-game client's SendPing, set by EnterInGame and cleared by Disconnect. Proc
        /// calls it every kSendPingDeltaTime seconds while in game.
        /// </summary>
        private System.Action _OnSendPing;

        #region Properies
        public bool is_raid_battle { get {  return _is_raid_battle; } set { _is_raid_battle = value; } }
        public int limit_damage { get { return _limit_damage; } }
        public string ds_token_id { get { return _ds_token_id; } }
        public NetClient proudnet_client { get { return _proudnet_client; } }
        public NetState net_state { get { return _net_state; } }
        public NetMode net_mode { get { return _net_mode; } }
        public bool is_connected { get { return _is_connected; } }
        public EntryClient entry_client { get { return _entry_client; } }

        public LobbyClient lobby_client { get { return _lobby_client; } }
        public RaidClient raid_client { get { return _raid_client; } }
        public RaidClient arcade_client { get { return _arcade_client; } }
        public ArenaClient arena_client { get { return _arena_client; } }
        public FieldClient field_client { get { return _field_client; } }

        public HostID super_peer_id { get { return _super_peer_id; } set { _super_peer_id= value; } }
        public long super_hero_id { get { return _super_hero_id; } set { _super_hero_id = value; } }
        public bool is_super_peer { get { return _is_super_peer; } set { _is_super_peer = value; } }

        public HostID p2p_chief_id { get { return _p2p_chief_id; } set { _p2p_chief_id = value; } }
        public bool is_chief { get { return _is_chief; } set { _is_chief = value; } }

        public HostID p2p_group_id { get { return _p2p_group_id; } set { _p2p_group_id = value; } }

        public HostID local_host_id { get { return _local_host_id; } set { _local_host_id = value; } }

        public string weekly_id { get { return _weekly_id; } set { _weekly_id = value; } }

        public ArenaType arena_type { get { return _arena_type; } }
        public FriendlyEnterType friendly_enter_type { get { return _friendly_enter_type; } }

        public string msg_id { get { return _msg_id; } }
        public long msg_hero_id { get { return _msg_hero_id; } }
        public string msg_nickname { get { return _msg_nickname; } }

        /// <summary>
        /// Returns the live dictionary rather than a copy. Entries other code adds or removes here
        /// change what the lookups below and GetPlayerInfoDto see.
        /// </summary>
        public Dictionary<long, BaseEntity> remote_entitys { get { return _remote_entitys; } }
        public BaseEntity boss_entity { get { return _boss_entity; } set { _boss_entity = value; } }
        public bool pause { get { return _pause; } set { _pause = value; } }
        public bool is_room_info_refresh { get { return _is_room_info_refresh; } set { _is_room_info_refresh = value; } }
        public DateTime room_exceed_expired_time { get { return _room_exceed_expired_time; } }
        public DateTime field_exceed_expired_time { get { return _field_exceed_expired_time; } }
        public NoticePopup matching_popup { get { return _matching_popup; } set { _matching_popup = value; } }
        public string server_ip { get { return _server_ip; } }
        public ushort server_port { get { return _server_port; } }

        /// <summary>
        /// These three return the live maps, so external changes bypass the Add and Del helpers
        /// that keep the hero and player maps in step.
        /// </summary>
        public Dictionary<long, HeroInfoDto> hero_info_dto_list { get{ return _hero_info_dto_list; } }
        public Dictionary<long, PlayerInfoDto> player_info_dto_list { get { return _player_info_dto_list; } }
        public Dictionary<int, MonsterInfoDto> monster_info_dto_list { get { return _monster_info_dto_list; } }
        public RoomDto room_dto { get { return _room_dto; } set { _room_dto = value; } }
        public HeroInfoDto matching_info_dto { get { return _matching_info_dto; } }
        public PlayerInfoDto empty_player_info_dto { get { return _empty_player_info_dto; } }
        public MonsterInfoDto empty_monster_info_dto { get { return _empty_monster_info_dto; } }
        public DamageInfoDto empty_damage_info_dto { get { return _empty_damage_info_dto; } }
        public RaidEnterType raid_enter_type { get { return _raid_enter_type; } }
        public RaidLobbyMenu raid_lobby_menu { get { return _raid_lobby_menu; } }
        public long room_number { get { return _room_number; } }
        public int select_raid_stage { get { return _select_raid_stage; } }
        public SuggestRaidPlay suggest_raid_play { get { return _suggest_raid_play; } set { _suggest_raid_play = value; } }
        #endregion

        #region GetRemoteInfomation
        /// <summary>
        /// Looks up the entity stored under a hero ID and returns null when there is none.
        /// </summary>
        public BaseEntity GetRemoteEntityByHeroID(long remote_hero_id)
        {
            if (_remote_entitys.ContainsKey(remote_hero_id))
            {
                return _remote_entitys[remote_hero_id];
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup through a linear scan of the remote entity map, comparing each value with
        /// ==. It returns the first matching hero ID, or -1 when the entity is not in the map.
        /// </summary>
        public long GetRemoteHeroIDByEntity(BaseEntity entity)
        {
            long result = -1;

            var enumerator = _remote_entitys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value == entity)
                {
                    return enumerator.Current.Key;
                }
            }
            return result;
        }

        // 레이드 공유 몬스터 조회
        public List<BaseEntity> GetRaidRemoteEntityList()
        {
            // Collects every remote entity except the one stored under the local selected hero's
            // ID. Hub.user._selected_hero must be non-null when this is called.
            List<BaseEntity> result = new List<BaseEntity>();
            var enumerator = _remote_entitys.GetEnumerator();

            while(enumerator.MoveNext())
            {
                if(Hub.user._selected_hero._hero_id != enumerator.Current.Key)
                {
                    result.Add(enumerator.Current.Value);
                }
            }

            return result;
        }
        #endregion

        private void Start()
        {
        }

        /// <summary>
        /// Tears the connection down when the component is destroyed, so the NetClient does not
        /// outlive its owner.
        /// </summary>
        private void OnDestroy()
        {
            Leaved();
        }

        /// <summary>
        /// FrameMove lets the NetClient process its queued messages and fire the handlers set in
        /// ReadyConnect on this frame. Setting pause holds those events back, but Proc still runs
        /// every frame.
        /// </summary>
        private void Update()
        {
            if (_proudnet_client != null && _pause == false)
            {
                _proudnet_client.FrameMove();
            }

            Proc();
        }

        /// <summary>
        /// Small per-frame state machine. After a setter flags kNext, the next frame turns it into
        /// kReady and the frame after that performs the stage change. For example, entry → lobby
        /// takes two frames from NextProcess to EnterLobby.
        /// </summary>
        private void Proc()
        {
            switch (_process_step)
            {
                case ProcessStep.kReady:
                    switch (_mode_state)
                    {
                        case ModeState.kEntry: EnterLobby(); break;
                        case ModeState.kLooby: EnterInGame(); break;
                        case ModeState.kInGame: break;
                    }
                    // This must come after the switch: EnterLobby and EnterInGame call Leaved and
                    // Initialize, which reset the step to kNone, and without this line Proc would
                    // stay idle after the reconnect.
                    _process_step = ProcessStep.kRun;
                    break;

                case ProcessStep.kRun:
                    if (_is_connected == true && _mode_state == ModeState.kInGame)
                    {
                        if(_OnSendPing != null)
                        {
                            // Counts down by frame time and fires once the remaining time reaches
                            // zero. The field starts at 0, so the first ping goes out on the first
                            // in-game frame. After that, at 60 fps, it fires about every 30
                            // frames.
                            _send_ping_time -= Time.deltaTime;
                            if (_send_ping_time <= 0.0f)
                            {
                                _OnSendPing();
                                _send_ping_time = kSendPingDeltaTime;
                            }
                        }

                        if (_field_client != null)
                        {
                            _field_client.FrameMove();
                        }
                    }
                    break;

                case ProcessStep.kNext:
                    // Waiting one frame here means a setter's stage change always runs from Update
                    // and not from inside the caller's own stack.
                    _process_step = ProcessStep.kReady;
                    break;
            }
        }

        /// <summary>
        /// Stores a new damage cap and clears the hacking flag.
        /// </summary>
        public void LimitedDamage(int damage)
        {
            _limit_damage = damage;
            _is_hacking = false;
        }

        public void SetDsTokenId(string token)
        {
            _ds_token_id = token;
        }

        public void ClearRaidChatMuteHeroIdList()
        {
            _raid_chat_mute_hero_id_list.Clear();
        }

        /// <summary>
        /// Ignores an ID that is already muted, so one RemoveRaidChatMuteHeroId call is enough to
        /// unmute it.
        /// </summary>
        public void AddRaidChatMuteHeroId(long hero_id)
        {
            if(_raid_chat_mute_hero_id_list.Contains(hero_id) == false)
            {
                _raid_chat_mute_hero_id_list.Add(hero_id);
            }
        }

        public void RemoveRaidChatMuteHeroId(long hero_id)
        {
            if (_raid_chat_mute_hero_id_list.Contains(hero_id) == true)
            {
                _raid_chat_mute_hero_id_list.Remove(hero_id);
            }
        }

        /// <summary>
        /// Returns whether the hero ID is in the mute list. An empty list means nobody is muted.
        /// </summary>
        public bool IsRaidChatMuteHeroId(long hero_id)
        {
            if (_raid_chat_mute_hero_id_list.Contains(hero_id) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the entry server address for the next stage change and resets the arena type to
        /// Rank. When SetMode runs afterwards, EnterEntry copies these values into _server_ip and
        /// _server_port.
        /// </summary>
        public void EntrySetting(string ip, ushort port)
        {
            _entry_ip = ip;
            _entry_port = port;
            _process_step = ProcessStep.kNext;
            _arena_type = ArenaType.Rank;
        }

        /// <summary>
        /// Stores the address of the next server and flags a stage change, which Proc picks up
        /// after one frame.
        /// </summary>
        public void Setting(string ip, ushort port)
        {
            _server_ip = ip;
            _server_port = port;
            _process_step = ProcessStep.kNext;
        }

        public void NextProcess()
        {
            _process_step = ProcessStep.kNext;
        }

        /// <summary>
        /// Prepares a friendly match as its creator: it stores the entry address and weekly ID,
        /// then flags the next stage with the arena type set to FriendlyMatch.
        /// </summary>
        public void FriendlyMatching(string ip, ushort port, string next_weekly_id)
        {
            _entry_ip = ip;
            _entry_port = port;
            _weekly_id = next_weekly_id;
            _process_step = ProcessStep.kNext;
            _arena_type = ArenaType.FriendlyMatch;
            _friendly_enter_type = FriendlyEnterType.kCreateEnter;
        }

        /// <summary>
        /// Forces the stage to lobby, so the flagged step leads Proc to EnterInGame on the given
        /// server as a friendly match.
        /// </summary>
        public void RequestFriendlyJoin(string ip, ushort port)
        {
            _server_ip = ip;
            _server_port = port;
            _mode_state = ModeState.kLooby;
            _process_step = ProcessStep.kNext;
            _arena_type = ArenaType.FriendlyMatch;
            _friendly_enter_type = FriendlyEnterType.kCreateEnter;
        }

        public void SetMsgInfo(string msg_id, long msg_hero_id, string msg_nickname)
        {
            _msg_id = msg_id; 
            _msg_hero_id = msg_hero_id; 
            _msg_nickname = msg_nickname;
        }

        /// <summary>
        /// Joins a friendly match directly, without waiting for Proc. The group and weekly IDs are
        /// set before EnterInGame because Leaved and Initialize leave them untouched. The weekly ID
        /// is also copied onto the selected hero.
        /// </summary>
        public void RequestFriendlyJoin(string ip, ushort port, int next_p2p_group_id, string next_weekly_id)
        {
            _net_mode = NetMode.kArena;
            _server_ip = ip;
            _server_port = port;
            _p2p_group_id = (HostID)next_p2p_group_id;
            _weekly_id = next_weekly_id;
            _arena_type = ArenaType.FriendlyMatch;
            _friendly_enter_type = FriendlyEnterType.kJoinEnter;
            Hub.user._selected_hero._arena_weekly_id = _weekly_id;
            EnterInGame();
            // EnterInGame's Initialize reset the step to kNone, so it is moved to kRun here to let
            // Proc's in-game ping and field updates run.
            _process_step = ProcessStep.kRun;
        }


        /// <summary>
        /// Handles the server dropping the connection.
        /// </summary>
        private void LeaveServerHandler(ErrorInfo info)
        {
            // After a local Disconnect the state is already kDisConnected, so a leave event
            // reported afterwards does nothing and no second popup opens.
            if (_net_state != NetState.kDisConnected)
            {
                Leaved();
                GeneralPopup.Open(Hub.GetLang(GlobalText.kGuideDisconnectNetwork), Hub.GetLang(GlobalText.kConfirm), Hub.game_world.GoToTown, 0f);
            }
        }

        /// <summary>
        /// Handles NetClient errors: anything except PermissionDenied hides the loading indicator,
        /// sends a log line, disconnects, and offers a popup whose confirm returns to town.
        /// </summary>
        private void OnErrorHandler(ErrorInfo info)
        {
            if (_net_state != NetState.kDisConnected)
            {
                if (info.errorType != ErrorType.PermissionDenied)
                {
                    Hub.instance.GetNetLoading().SetActive(false);
                    CalraroPluginManager.instance.SendLog(GetSuffixSendLogMsg("[Socket::OnErrorHandler] " + info.ToString()));
                    Leaved();
                    GeneralPopup.Open(Hub.GetLang(GlobalText.kGuideDisconnectNetwork), Hub.GetLang(GlobalText.kConfirm), Hub.game_world.GoToTown, 0f);
                }
            }
        }

        private void OnWarningHandler(ErrorInfo info)
        {
        }

        private void OnInformationHandler(ErrorInfo info)
        {
        }

        /// <summary>
        /// Only reports the exception through the log plugin. The connection is left as it is.
        /// </summary>
        private void OnExceptionHandler(HostID remoteID, Exception e)
        {
            CalraroPluginManager.instance.SendLog(GetSuffixSendLogMsg("[Socket::OnExceptionHandler] " + e.ToString()));
        }

        /// <summary>
        /// Records the P2P group ID only when the member joining is this client itself. Joins by
        /// other members are ignored here.
        /// </summary>
        private void P2PMemberJoinHandler(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField)
        {
            if (_local_host_id == memberHostID)
            {
                _p2p_group_id = groupHostID;
            }
        }

        void ServerOfflineDelegate(RemoteOfflineEventArgs args)
        {
            // do nothing
        }

        void ServerOnlineDelegate(RemoteOnlineEventArgs args)
        {
            // do nothing
        }

        /// <summary>
        /// Creates a fresh NetClient and resets the stage and step to kNone. Handlers attached to
        /// an earlier NetClient are not carried over, so ReadyConnect has to run again for the new
        /// one.
        /// </summary>
        private void Initialize()
        {
            _proudnet_client = new NetClient();
            _net_state = NetState.kReady;
            _process_step = ProcessStep.kNone;
            _mode_state = ModeState.kNone;
            _pause = false;
            _is_room_info_refresh = false;

            UnityEngine.Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^NetClientConfig.GetVersion() = " + NetClientConfig.GetVersion());
        }

        /// <summary>
        /// Disconnects and clears the in-game flag. Stage changes call it before Initialize so each
        /// stage starts from a new connection.
        /// </summary>
        public void Leaved()
        {
            Disconnect();
            _is_connected = false;
        }

        /// <summary>
        /// Builds the connection parameters from _server_ip, _server_port and _server_version,
        /// which the stage methods set before calling Connect.
        /// </summary>
        private void ConnectToServer()
        {
            NetConnectionParam cp = new NetConnectionParam();

            cp.serverIP = _server_ip;
            // The library's own Guid type is created and then filled from the System.Guid in
            // _server_version.
            cp.protocolVersion = new Nettention.Proud.Guid();
            cp.serverPort = _server_port;
            cp.protocolVersion.Set(_server_version);
            // 재접속 전에 현재 가지고 있는 socket port는 server쪽에서 banlist에 등록이 된다는데 이미 banlist에 등한 socket이면 다시 접속을 못하는 경우도 생김
            // 재연결시도시 socket port가 변경되어 다시 연결시도 하도록 true로 하여 처리
            cp.enableAutoConnectionRecovery = true;
            _proudnet_client.Connect(cp);

            // The connection only counts as kConnected once JoinServerCompleteHandler reports
            // success.
            _net_state = NetState.kConnecting;
        }

        private void Connect(bool is_waiting)
        {
            // The loading indicator stays visible until ConnectSuccess, ConnectFailed or
            // OnErrorHandler hides it.
            Hub.instance.GetNetLoading().SetActive(is_waiting);
            ConnectToServer();
        }

        /// <summary>
        /// Drops every stage client and the ping callback, clears all field info, and releases the
        /// NetClient, then resets the stage and step so Proc goes idle.
        /// </summary>
        public void Disconnect()
        {
            // The arena client is told first, while it still exists, because its reference is
            // cleared right after this.
            if (_arena_client != null)
            {
                _arena_client.OnDestroyArena();
            }

            _entry_client = null;
            _lobby_client = null;
            _arena_client = null;
            _raid_client = null;
            _arcade_client = null;
            _field_client = null;
            _OnSendPing = null;
            ClearFieldInfo();
            if (_proudnet_client != null)
            {
                // Disconnect and Dispose run only while there is a live server connection. The
                // reference is set to null in either case.
                if (_proudnet_client.HasServerConnection() == true)
                {
                    _proudnet_client.Disconnect();
                    _proudnet_client.Dispose();
                }
                _proudnet_client = null;
            }

            _process_step = ProcessStep.kNone;
            _mode_state = ModeState.kNone;
            _net_state = NetState.kDisConnected;

            UnityEngine.Debug.Log("=============================================[[Network Disconnect]]");
        }

        /// <summary>
        /// Empties the hero, player and monster maps and the remote entity map together, so none of
        /// them keeps IDs from a previous session.
        /// </summary>
        public void ClearFieldInfo()
        {
            _hero_info_dto_list.Clear();
            _player_info_dto_list.Clear();
            _monster_info_dto_list.Clear();
            _remote_entitys.Clear();
        }

        /// <summary>
        /// Attaches this class's handlers to the current NetClient and stores the callback that a
        /// successful join will run. It must come after Initialize, since it dereferences
        /// _proudnet_client.
        /// </summary>
        public void ReadyConnect(System.Action enter)
        {
            // Entry Client Listener 연결
            _proudnet_client.JoinServerCompleteHandler = JoinServerCompleteHandler;
            _proudnet_client.ErrorHandler = OnErrorHandler;
            _proudnet_client.WarningHandler = OnWarningHandler;
            _proudnet_client.InformationHandler = OnInformationHandler;
            _proudnet_client.ExceptionHandler = OnExceptionHandler;
            _proudnet_client.LeaveServerHandler = LeaveServerHandler;
            _proudnet_client.P2PMemberJoinHandler = P2PMemberJoinHandler;
            _proudnet_client.ServerOfflineHandler = ServerOfflineDelegate;
            _proudnet_client.ServerOnlineHandler = ServerOnlineDelegate;
            _enter = enter;
        }

        /// <summary>
        /// Stores the raid start, accept and decline callbacks on the public fields.
        /// </summary>
        public void RaidReadyAction(System.Action on_start_raid, System.Action<long> on_accept_raid, System.Action<long> on_decline_raid)
        {
            _on_start_raid = on_start_raid;
            _on_accept_raid = on_accept_raid;
            _on_decline_raid = on_decline_raid;
        }

        /// <summary>
        /// The local host ID is read here because each new connection gets its own ID.
        /// GetHeroInfoDto and IsSuperPeer depend on it being current.
        /// </summary>
        private void ConnectSuccess()
        {
            _local_host_id = _proudnet_client.GetLocalHostID();
            Hub.instance.GetNetLoading().SetActive(false);
            _net_state = NetState.kConnected;
        }

        /// <summary>
        /// Marks the attempt as failed and tears the connection down. The message argument is not
        /// used here.
        /// </summary>
        private void ConnectFailed(string msg)
        {
            _net_state = NetState.kFailed;
            Hub.instance.GetNetLoading().SetActive(false);
            Leaved();
        }

        /// <summary>
        /// Completes a join attempt. On Ok it records the host ID and then runs the enter callback,
        /// if one is set.
        /// </summary>
        private void JoinServerCompleteHandler(ErrorInfo info, ByteArray replyFromServer)
        {
            if (info.errorType == ErrorType.Ok)
            {
                ConnectSuccess();
                if(_enter != null)
                {
                    _enter();
                }
            } else
            {
                UnityEngine.Debug.LogError("[Socket::JoinServerCompleteHandler] ErrorInfo = " + info.ToString());
                // Failure disconnects first and then shows the error type in a popup whose confirm
                // returns to town.
                ConnectFailed(info.ToString());

                NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), LanguageManager.instance.GetSystemLang(SystemLangKey.kServerTimeOut) + "\n( " + info.errorType.ToString() + " )", Hub.game_world.GoToTown);
            }
        }

        public NetMode GetMode()
        {
            return _net_mode;
        }

        /// <summary>
        /// Restarts networking in a new mode from the entry stage: it drops the old connection,
        /// creates a new client, and connects to the entry server.
        /// </summary>
        public void SetMode(NetMode mode)
        {
            Leaved();
            Initialize();
            EnterEntry(mode);
        }

        /// <summary>
        /// Connects to the entry server stored by EntrySetting or FriendlyMatching. Each of the
        /// three modes gets its own protocol version value and an EntryClient. Any other mode still
        /// connects, but with whatever version and handlers remain.
        /// </summary>
        private void EnterEntry(NetMode mode)
        {
            _net_mode = mode;
            _net_state = NetState.kReady;
            _mode_state = ModeState.kEntry;
            // Set to kRun, so Proc waits here until EntrySetting, Setting or NextProcess flags the
            // next stage.
            _process_step = ProcessStep.kRun;

            switch (_net_mode)
            {
                case NetMode.kRaid:
                    _server_ip = _entry_ip;
                    _server_port = _entry_port;
                    _server_version = new System.Guid("{0x453187b1,0x288a,0x4f5e,{0x91,0xef,0xd7,0xe0,0x80,0x5d,0x55,0xc}}");
                    _entry_client = new EntryClient(this);
                    ReadyConnect(null);

                    break;
                case NetMode.kArena:
                    _server_ip = _entry_ip;
                    _server_port = _entry_port;
                    _server_version = new System.Guid("{0xb688d8a6,0xd833,0x45c1,{0x8b,0x53,0xc,0xe0,0x43,0x53,0x59,0xf5}}");
                    _entry_client = new EntryClient(this);
                    ReadyConnect(null);
                    break;
                case NetMode.kArcade:
                    _server_ip = _entry_ip;
                    _server_port = _entry_port;
                    _server_version = new System.Guid("{0x842ddfc7,0x8ef7,0x43df,{0xa3,0xc5,0x65,0xac,0xd,0x9a,0x2b,0x5d}}");
                    _entry_client = new EntryClient(this);
                    ReadyConnect(null);
                    break;
                default:
                    break;
            }

            // Connects with the loading indicator shown. The result arrives later through
            // JoinServerCompleteHandler.
            Connect(true);
        }

        /// <summary>
        /// Reached from Proc when the stage was entry. It reconnects to the address last passed to
        /// Setting, using the lobby protocol version for the current mode, and creates a
        /// LobbyClient.
        /// </summary>
        private void EnterLobby()
        {
            Leaved();
            Initialize();

            _mode_state = ModeState.kLooby;

            switch (_net_mode)
            {
                case NetMode.kRaid:
                    _server_version = new System.Guid("{0xc7eed5ee,0x393,0x4708,{0xaa,0x8d,0xc6,0xb9,0x29,0xdf,0xc6,0xc0}}");
                    _lobby_client = new LobbyClient(this);
                    break;
                case NetMode.kArena:
                    _server_version = new System.Guid("{0xab81fba8,0xd138,0x46a6,{0xbc,0xf7,0xc5,0x74,0x56,0x96,0xc5,0x7b}}");
                    _lobby_client = new LobbyClient(this);
                    break;
                case NetMode.kArcade:
                    _server_version = new System.Guid("{0xd4a92601,0x2d13,0x4822,{0x8e,0xa9,0xb8,0x95,0xbb,0x65,0xca,0x8d}}");
                    _lobby_client = new LobbyClient(this);
                    break;
                default:
                    break;
            }
            Connect(true);
        }

        /// <summary>
        /// Reached from Proc when the stage was lobby, or directly from RequestFriendlyJoin. It
        /// reconnects with the in-game protocol version, creates the mode's game client and a
        /// FieldClient, and routes pings to that client's SendPing.
        /// </summary>
        private void EnterInGame()
        {
            Leaved();
            Initialize();

            _mode_state = ModeState.kInGame;
            switch (_net_mode)
            {
                case NetMode.kRaid:
                    _server_version = new System.Guid("{0xb2497a2c,0x576c,0x400b,{0xa3,0x96,0xce,0x10,0x4a,0x5e,0x59,0x68}}");
                    _raid_client = new RaidClient(this);
                    _field_client = new FieldClient(this);
                    // The flag is set here, when the clients are created, so Proc's ping loop
                    // starts before the join reply.
                    _is_connected = true;
                    _OnSendPing = _raid_client.SendPing;
                    break;
                case NetMode.kArena:
                    _server_version = new System.Guid("{0xdf0cdbaa,0xca92,0x4196,{0xac,0x77,0x24,0xd7,0xaf,0x1a,0x8b,0x8f}}");
                    _arena_client = new ArenaClient(this);
                    _field_client = new FieldClient(this);
                    _is_connected = true;
                    _OnSendPing = _arena_client.SendPing;
                    break;
                case NetMode.kArcade:
                    _server_version = new System.Guid("{0x415415c1,0xb188,0x4d2e,{0xb8,0x42,0x3a,0x54,0x90,0x52,0xef,0x71}}");
                    _arcade_client = new RaidClient(this);
                    _field_client = new FieldClient(this);
                    _is_connected = true;
                    _OnSendPing = _arcade_client.SendPing;
                    break;
                default:
                    break;
            }
            Connect(true);
        }

        public void ErrorPopup(string msg)
        {
            GeneralPopup.Open(msg, "OK", null, 0f);
        }

        // 레이드 방정보
        public void SetRoomInfoDto(RoomInfoDto room_info_dto)
        {
            _room_info_dto._super_peer_host_id = room_info_dto._super_peer_host_id;
            _room_info_dto._p2p_group_id = room_info_dto._p2p_group_id;
            _room_info_dto._super_peer_hero_id = room_info_dto._super_peer_hero_id;
            _room_info_dto._stage_data_id = room_info_dto._stage_data_id;
            _room_info_dto._raid_stage_uid = room_info_dto._raid_stage_uid;
            _room_info_dto._is_public = room_info_dto._is_public;
            _room_info_dto._is_ring_bell = room_info_dto._is_ring_bell;
            _room_info_dto._room_number = room_info_dto._room_number;
            _room_info_dto._remaining_expired_time = room_info_dto._remaining_expired_time;
            _room_info_dto._raid_timeout_expired_time = room_info_dto._raid_timeout_expired_time;
            // The room deadline is server time plus the remaining seconds. For example, 600
            // remaining gives a deadline ten minutes after the current server time.
            _room_exceed_expired_time = Utill.NowServerTime().AddSeconds(_room_info_dto._remaining_expired_time);
            _p2p_group_id = _room_info_dto._p2p_group_id;

            // Needs a live _proudnet_client and _field_client, because IsSuperPeer dereferences
            // both.
            IsSuperPeer(room_info_dto._super_peer_host_id, room_info_dto._super_peer_hero_id);
        }

        // 아레나 방정보
        public void SetArenaInfoDto(ArenaInfoDto arena_info_dto)
        {
            // Only three fields are copied, in place, so the instance returned by GetArenaInfoDto
            // stays the same object.
            _arena_info_dto._super_peer_host_id = arena_info_dto._super_peer_host_id;
            _arena_info_dto._arena_stage_uid = arena_info_dto._arena_stage_uid;
            _arena_info_dto._p2p_group_id = arena_info_dto._p2p_group_id;
        }

        /// <summary>
        /// Despite returning void, this stores the super peer's host and hero IDs in the room info
        /// and the public fields. It sets _is_super_peer by comparing the local host ID, then tells
        /// the field client to refresh its room info.
        /// </summary>
        public void IsSuperPeer(HostID super_peer_host_id, long super_peer_hero_id)
        {
            _is_super_peer = false;
            _room_info_dto._super_peer_host_id = super_peer_host_id;
            _room_info_dto._super_peer_hero_id = super_peer_hero_id;
            _super_peer_id = super_peer_host_id;
            _super_hero_id = super_peer_hero_id;

            // The flag is reset to false first, so losing the super-peer role is recorded as well
            // as gaining it.
            if (_proudnet_client.LocalHostID == _room_info_dto._super_peer_host_id)
            {
                _is_super_peer = true;
            }
            _field_client.SetRoomInfo();
        }

        /// <summary>
        /// Reassigns AI control after the super-peer role is known. The super peer drives the boss
        /// and the listed monsters locally, and every other client puts live monsters under remote
        /// control. Nothing changes while game_world.is_direction is true.
        /// </summary>
        public void MakeSuperPeer()
        {
            if (_is_super_peer == true)
            {
                if (Hub.game_world.is_direction == false)
                {
                    if(_boss_entity != null)
                    {
                        // The boss is switched separately because it is held in _boss_entity and
                        // is not found through the monster map loop.
                        _boss_entity.behavior_tree.SetRemoteAINode(0);
                    }
                    var enumarator = _monster_info_dto_list.GetEnumerator();
                    while (enumarator.MoveNext())
                    {
                        BaseEntity entity = Hub.game_world.FindEntity(enumarator.Current.Value._entity_id);
                        // Dead entities, entities no longer in the world, and the kTorsaLio
                        // category are skipped. The category then selects node 1 for monsters, 2
                        // for hostile traps and 3 for hostiles. Any other category is left
                        // unchanged.
                        if (entity != null && entity.is_death == false && entity.category != EntityCategory.kTorsaLio)
                        {
                            if (entity.category == EntityCategory.kMonster)
                            {
                                entity.behavior_tree.SetRemoteAINode(1);
                            }
                            else if (entity.category == EntityCategory.kHostileTrap)
                            {
                                entity.behavior_tree.SetRemoteAINode(2);
                            }
                            else if (entity.category == EntityCategory.kHostile)
                            {
                                entity.behavior_tree.SetRemoteAINode(3);
                            }
                        }
                    }
                }
            }
            else
            {
                // A client that is not the super peer switches every live entity listed in the
                // monster map to remote control, regardless of category.
                if (Hub.game_world.is_direction == false)
                {
                    var enumarator = _monster_info_dto_list.GetEnumerator();
                    while (enumarator.MoveNext())
                    {
                        BaseEntity entity = Hub.game_world.FindEntity(enumarator.Current.Value._entity_id);
                        if (entity != null && entity.is_death == false)
                        {
                            entity.behavior_tree.SetRemoteControlNode();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the boss under remote control, but only when this client has lost the super-peer
        /// role and a boss is set.
        /// </summary>
        public void MakeNotSuperPeer()
        {
            if (_is_super_peer == false)
            {
                if(_boss_entity != null)
                {
                    _boss_entity.behavior_tree.SetRemoteControlNode();
                }
            }
        }

        public RoomInfoDto GetRoomInfoDto()
        {
            return _room_info_dto;
        }

        public ArenaInfoDto GetArenaInfoDto()
        {
            return _arena_info_dto;
        }


        /// <summary>
        /// Rebuilds the local hero's snapshot from the selected hero and its equipment. It also
        /// clears the entire map of known heroes, not only the local one, and reuses the lists in
        /// _hero_info_dto rather than allocating new ones.
        /// </summary>
        public void SetHeroInfoDto()
        {
            _hero_info_dto_list.Clear();
            _hero_info_dto._equip_item_list.Clear();
            _hero_info_dto._equip_skill_list.Clear();
            _hero_info_dto._servant._data_id = 0;
            _hero_info_dto._servant._enchant_item_data_id_list.Clear();
            _hero_info_dto._servant._enchant_item_grade_list.Clear();

            Hero hero = Hub.user._selected_hero;
            _hero_info_dto._user_id = Hub.user._user_id;
            _hero_info_dto._hero_id = hero._hero_id;
            _hero_info_dto._data_id = hero._data_id;
            _hero_info_dto._level = hero._level;
            // When Steam is initialized, the Steam persona name replaces the in-game nickname,
            // except in debug builds for one publishing configuration.
            if (SteamManager.Initialized == true)
            {
                if (UnityEngine.Debug.isDebugBuild && Hub.instance._publishing_company == Hub.PublishingCompany.kRalratiaVina)
                {
                    _hero_info_dto._nickname = hero._nickname;
                }
                else
                {
                    _hero_info_dto._nickname = Steamworks.SteamFriends.GetPersonaName();
                }
            }
            else
            {
                _hero_info_dto._nickname = hero._nickname;
            }
            _hero_info_dto._account_id = Hub.user._account_id;
            // -1 stands for no guild and stays unless the hero has guild info with a positive
            // guild_id.
            _hero_info_dto._guild_id = -1;
            if (hero._my_guild_info != null && hero._my_guild_info.guild_id > 0)
            {
                _hero_info_dto._guild_id = hero._my_guild_info.icon;
            }
            _hero_info_dto._host_id = _local_host_id;
            _hero_info_dto._unique_id = hero._unique_id;
            _hero_info_dto._exp = hero._exp;
            _hero_info_dto._max_hp = hero._base_stat.GetMaxHp(); // 실제 데이터 수치
            _hero_info_dto._hp = _hero_info_dto._max_hp; // 실제 데이터 수치
            // When the hero entity exists, its final stats replace the base-stat HP and also
            // supply MP. Without an entity, MP keeps whatever value the snapshot held before.
            if (Hub.game_world.hero_entity != null)
            {
                _hero_info_dto._max_hp = Hub.game_world.hero_entity.final_stat.GetMaxHp();
                _hero_info_dto._hp = _hero_info_dto._max_hp;
                _hero_info_dto._max_mp = Hub.game_world.hero_entity.final_stat.GetMaxMp();
                _hero_info_dto._mp = _hero_info_dto._max_mp;
            }

            var enumerator = hero._equip_items.GetEnumerator();
            while (enumerator.MoveNext())
            {
                EquipmentItem equip = enumerator.Current.Value as EquipmentItem;
                if (equip != null)
                {
                    ItemInfoDto item_info_dto = new ItemInfoDto();
                    item_info_dto._data_id = equip.data_id;
                    item_info_dto._level = equip.level;
                    item_info_dto._grade = equip.grade;
                    // Negative option IDs are dropped. For example, [5, -1, 7] is sent as [5, 7].
                    for (int i = 0; equip.random_option_id_list != null && i < equip.random_option_id_list.Count; ++i)
                    {
                        if (0 <= equip.random_option_id_list[i])
                        {
                            item_info_dto._random_option_id_list.Add(equip.random_option_id_list[i]);
                        }
                    }
                    item_info_dto._orb_slot_num = equip.orb_slot_num;
                    if (equip.orb_list != null)
                    {
                        for (int i = 0; i < equip.orb_list.Count; ++i)
                        {
                            item_info_dto._orb_list.Add(equip.orb_list[i]);
                        }
                    }

                    item_info_dto._wrapped_model_id = equip.model_id;
                    item_info_dto._set_option_id = equip.set_option_id;

                    item_info_dto._is_transcendence = equip.is_transcendence;

                    _hero_info_dto._equip_item_list.Add(item_info_dto);
                }

                // A pet fills the single servant slot in place. The grade list is read with the
                // same indices as the ability ID list, so it must be at least as long.
                PetItem pet = enumerator.Current.Value as PetItem;
                if(pet != null)
                {
                    ServantInfoDto servant_info_dto = _hero_info_dto._servant;
                    servant_info_dto._data_id = pet.data_id;
                    servant_info_dto._level = pet.level;
                    servant_info_dto._grade = pet.grade;
                    List<int> equip_ids = pet.ability_item_data_id_list;
                    List<int> grade_list = pet.ability_item_grade_list;
                    for (int i = 0; i < equip_ids.Count; ++i)
                    {
                        servant_info_dto._enchant_item_data_id_list.Add(equip_ids[i]);
                        servant_info_dto._enchant_item_grade_list.Add(grade_list[i]);
                    }
                    servant_info_dto._set_option_id = pet.set_option_id;
                }
            }

            var skills = hero._equip_skill_list;
            // Null skill slots are skipped and runes of -1 are dropped, so the list only holds
            // equipped skills and their set runes.
            for (int j = 0; j < skills.Length; ++j)
            {
                if (skills[j] != null)
                {
                    SkillInfoDto skill_list = new SkillInfoDto();
                    skill_list._data_id = skills[j].data_id;
                    var rune_list = skills[j].rune_data_id_list;
                    for (int k = 0; k < rune_list.Count; k++)
                    {
                        if (rune_list[k] != -1)
                        {
                            skill_list._rune_data_id_list.Add(rune_list[k]);
                        }
                    }
                    _hero_info_dto._equip_skill_list.Add(skill_list);
                }
            }

            // The boss skill is appended after the regular skills, without runes.
            if (hero._boss_skill != null)
            {
                SkillInfoDto skill_list = new SkillInfoDto();
                skill_list._data_id = hero._boss_skill.data_id;
                _hero_info_dto._equip_skill_list.Add(skill_list);
            }
        }

        /// <summary>
        /// Refreshes the host ID before returning, because the local host ID changes with every
        /// reconnect. The same shared instance is returned on each call.
        /// </summary>
        public HeroInfoDto GetHeroInfoDto()
        {
            _hero_info_dto._host_id = _local_host_id;

            return _hero_info_dto;
        }

        /// <summary>
        /// Returns the local hero's player info, or null if the hero is not registered. When the
        /// local hero also has an entry in the remote entity map, max values come from
        /// game_world.hero_entity and current HP and MP come from that entry, so hero_entity must
        /// then be non-null.
        /// </summary>
        public PlayerInfoDto GetPlayerInfoDto()
        {
            long hero_id = _hero_info_dto._hero_id;
            if (_player_info_dto_list.ContainsKey(hero_id) == true)
            {
                if (_remote_entitys.ContainsKey(hero_id))
                {
                    _player_info_dto_list[hero_id]._max_hp = Hub.game_world.hero_entity.final_stat.GetMaxHp();
                    _player_info_dto_list[hero_id]._hp = _remote_entitys[hero_id].hp;
                    _player_info_dto_list[hero_id]._max_mp = Hub.game_world.hero_entity.final_stat.GetMaxMp();
                    _player_info_dto_list[hero_id]._mp = _remote_entitys[hero_id].mp;
                }
                return _player_info_dto_list[hero_id];
            }
            return null;
        }

        /// <summary>
        /// Plain lookup by hero ID, returning null when the ID is unknown.
        /// </summary>
        public PlayerInfoDto GetPlayerInfoDto(long hero_id)
        {
            if (_player_info_dto_list.ContainsKey(hero_id) == true)
            {
                return _player_info_dto_list[hero_id];
            }
            return null;
        }

        /// <summary>
        /// Finds the hero ID through the reverse entity lookup. An entity that is not in the map
        /// gives -1, which normally finds no player info, so the result is null.
        /// </summary>
        public PlayerInfoDto GetPlayerInfoDto(BaseEntity entity)
        {
            if (entity == null) return null;
            
            long key = GetRemoteHeroIDByEntity(entity);
            if (_player_info_dto_list.ContainsKey(key) == true)
            {
                return _player_info_dto_list[key];
            }
            return null;
        }

        /// <summary>
        /// An unknown ID returns the shared empty instance with _entity_id set to 0, so callers can
        /// test for 0 instead of null.
        /// </summary>
        public MonsterInfoDto GetMonsterInfoDto(int entity_id)
        {
            if (_monster_info_dto_list.ContainsKey(entity_id) == true)
            {
                return _monster_info_dto_list[entity_id];
            }
            _empty_monster_info_dto._entity_id = 0;
            return _empty_monster_info_dto;
        }

        /// <summary>
        /// Also writes the given HP into the stored entry. An unknown ID writes nothing and returns
        /// the empty instance with _entity_id 0.
        /// </summary>
        public MonsterInfoDto GetMonsterInfoDto(int entity_id, float hp)
        {
            if (_monster_info_dto_list.ContainsKey(entity_id) == true)
            {
                _monster_info_dto_list[entity_id]._hp = hp;
                return _monster_info_dto_list[entity_id];
            }
            _empty_monster_info_dto._entity_id = 0;
            return _empty_monster_info_dto;
        }

        /// <summary>
        /// Builds a new damage record from the arguments. The skill ID stays -1 unless a skill with
        /// skill data is given.
        /// </summary>
        public DamageInfoDto GetDamageInfoDto(SkillState skill, Vector2 position, float direction, float attack_power, float spell_power, int be_hit_state, float force, float height, bool critical, float attack_view, float spell_view)
        {
            DamageInfoDto damage_info_dto = new DamageInfoDto();
            damage_info_dto._skill_id = -1;
            damage_info_dto._position = position;
            damage_info_dto._direction = direction;
            damage_info_dto._attack_power = attack_power;
            damage_info_dto._spell_power = spell_power;
            damage_info_dto._be_hit_state = be_hit_state;
            damage_info_dto._force = force;
            damage_info_dto._height = height;
            damage_info_dto._critical = critical;
            damage_info_dto._attack_view_power = attack_view;
            damage_info_dto._spell_view_power = spell_view;

            if(skill != null && skill._skill_data != null)
            {
                damage_info_dto._skill_id = skill._skill_data.ID;
            }

            return damage_info_dto;
        }

        /// <summary>
        /// Returns true when the hero is new and adds its player info too. For a hero already
        /// present, only the host ID is updated (as after a reconnect), the existing player info is
        /// kept, and false is returned.
        /// </summary>
        public bool AddHeroInfoDto(HeroInfoDto hero_info_dto)
        {
            if (_hero_info_dto_list.ContainsKey(hero_info_dto._hero_id) == false)
            {
                _hero_info_dto_list.Add(hero_info_dto._hero_id, hero_info_dto);
                AddPlayerInfoDto(hero_info_dto);
                return true;
            }
            else
            {
                _hero_info_dto_list[hero_info_dto._hero_id]._host_id = hero_info_dto._host_id;
                return false;
            }
        }

        /// <summary>
        /// Removes the hero and its player info together. An unknown ID is ignored.
        /// </summary>
        public void DelHeroInfoDto(long hero_id)
        {
            if (_hero_info_dto_list.ContainsKey(hero_id) == true)
            {
                _hero_info_dto_list.Remove(hero_id);
                DelPlayerInfoDto(hero_id);
            }
        }

        /// <summary>
        /// The player entry starts with the hero's HP and MP and a contribution of 0. An existing
        /// entry is left untouched.
        /// </summary>
        private void AddPlayerInfoDto(HeroInfoDto hero_info_dto)
        {
            if (_player_info_dto_list.ContainsKey(hero_info_dto._hero_id) == false)
            {
                PlayerInfoDto player_info_dto = new PlayerInfoDto();
                player_info_dto._hero_id = hero_info_dto._hero_id;
                player_info_dto._unique_id = hero_info_dto._unique_id;
                player_info_dto._max_hp = hero_info_dto._max_hp;
                player_info_dto._hp = hero_info_dto._hp;
                player_info_dto._max_mp = hero_info_dto._max_mp;
                player_info_dto._mp = hero_info_dto._mp;
                player_info_dto._contribution = 0f;
                _player_info_dto_list.Add(player_info_dto._hero_id, player_info_dto);
            }
        }

        private void DelPlayerInfoDto(long hero_id)
        {
            if (_player_info_dto_list.ContainsKey(hero_id) == true)
            {
                _player_info_dto_list.Remove(hero_id);
            }
        }

        /// <summary>
        /// Stores the incoming max HP and HP for a known hero and pushes HP and MP to its remote
        /// entity, if there is one. Unknown heroes are ignored.
        /// </summary>
        public void SetPlayerInfoDto(PlayerInfoDto player_info_dto)
        {
            if (_player_info_dto_list.ContainsKey(player_info_dto._hero_id) == true)
            {
                BaseEntity entity = GetRemoteEntityByHeroID(player_info_dto._hero_id);
                // A dead entity forces HP and MP to 0 on the incoming object itself, so the
                // caller's DTO is changed too.
                if(entity != null && entity.is_death == true)
                {
                    player_info_dto._hp = 0;
                    player_info_dto._mp = 0;
                }
                _player_info_dto_list[player_info_dto._hero_id]._max_hp = player_info_dto._max_hp;
                _player_info_dto_list[player_info_dto._hero_id]._hp = player_info_dto._hp;
                if (entity != null)
                {
                    entity.final_stat.Set(StatType.kHpMax, player_info_dto._max_hp);
                    entity.SetHp(player_info_dto._hp);

                    // MP is applied to the entity only. The stored player entry keeps its previous
                    // MP values.
                    entity.final_stat.Set(StatType.kMpMax, player_info_dto._max_mp);
                    entity.SetMp(player_info_dto._mp);
                }
            }
        }

        /// <summary>
        /// Same as the single-argument version, except that the given HP replaces the DTO's HP and
        /// only HP values reach the entity.
        /// </summary>
        public void SetPlayerInfoDto(PlayerInfoDto player_info_dto, float hp)
        {
            if (_player_info_dto_list.ContainsKey(player_info_dto._hero_id) == true)
            {
                BaseEntity entity = GetRemoteEntityByHeroID(player_info_dto._hero_id);
                player_info_dto._hp = hp;
                if (entity != null && entity.is_death == true)
                {
                    player_info_dto._hp = 0;
                    player_info_dto._mp = 0;
                }
                _player_info_dto_list[player_info_dto._hero_id]._max_hp = player_info_dto._max_hp;
                _player_info_dto_list[player_info_dto._hero_id]._hp = player_info_dto._hp;
                if (entity != null)
                {
                    entity.final_stat.Set(StatType.kHpMax, _player_info_dto_list[player_info_dto._hero_id]._max_hp);
                    entity.SetHp(_player_info_dto_list[player_info_dto._hero_id]._hp);
                }
            }
        }

        /// <summary>
        /// Registers a monster at full HP and returns true. A duplicate entity ID returns false and
        /// leaves the existing entry unchanged.
        /// </summary>
        public bool AddMonsterInfoDto(CreateMonsterDto create_monster_dto, float max_hp)
        {
            if (_monster_info_dto_list.ContainsKey(create_monster_dto._entity_id) == false)
            {
                MonsterInfoDto monster_info_dto = new MonsterInfoDto();
                monster_info_dto._entity_id = (create_monster_dto._entity_id);
                monster_info_dto._max_hp = max_hp;
                monster_info_dto._hp = monster_info_dto._max_hp;
                _monster_info_dto_list.Add(monster_info_dto._entity_id, monster_info_dto);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates a known monster's max HP and HP, then applies them to the entity found in the
        /// remote entity map under the monster's entity ID, when one exists there.
        /// </summary>
        public void SetMonsterInfoDto(MonsterInfoDto monster_info_dto, float hp)
        {
            if (_monster_info_dto_list.ContainsKey(monster_info_dto._entity_id) == true)
            {
                _monster_info_dto_list[monster_info_dto._entity_id]._max_hp = monster_info_dto._max_hp;
                _monster_info_dto_list[monster_info_dto._entity_id]._hp = hp;

                BaseEntity entity = GetRemoteEntityByHeroID(monster_info_dto._entity_id);
                if (entity != null)
                {
                    entity.final_stat.Set(StatType.kHpMax, _monster_info_dto_list[monster_info_dto._entity_id]._max_hp);
                    entity.SetHp(_monster_info_dto_list[monster_info_dto._entity_id]._hp);
                }
            }
        }

        public void DelMonsterInfoDto(int entity_id)
        {
            if (_monster_info_dto_list.ContainsKey(entity_id) == true)
            {
                _monster_info_dto_list.Remove(entity_id);
            }
        }

        /// <summary>
        /// Returns a new reliable-data wrapper whose slots all point at the shared empty instances.
        /// Callers replace the slots they need.
        /// </summary>
        public ReliableDataDto GetReliableData()
        {
            ReliableDataDto reliable_data_dto = new ReliableDataDto();
            reliable_data_dto._attacker_player_info_dto = _empty_player_info_dto;
            reliable_data_dto._defender_player_info_dto = _empty_player_info_dto;
            reliable_data_dto._monster_info_dto = _empty_monster_info_dto;
            reliable_data_dto._damage_info_dto = _empty_damage_info_dto;
            return reliable_data_dto;
        }

        public UnreliableDataDto GetUnreliableData()
        {
            UnreliableDataDto unreliable_data_dto = new UnreliableDataDto();
            unreliable_data_dto._player_info_dto = _empty_player_info_dto;
            unreliable_data_dto._monster_info_dto = _empty_monster_info_dto;
            return unreliable_data_dto;
        }

        /// <summary>
        /// Player movement packet, marked with protocol kind 1. The monster slot holds the shared
        /// empty instance.
        /// </summary>
        public UnreliableDataDto GetUnreliableData(PlayerInfoDto player_info_dto, Vector2 target_position, Vector2 dir, bool look_dir, string animation_name)
        {
            UnreliableDataDto unreliable_data_dto = new UnreliableDataDto();
            unreliable_data_dto._protocol_kind = 1;
            unreliable_data_dto._player_info_dto = player_info_dto;
            unreliable_data_dto._target_position = target_position;
            unreliable_data_dto._dir = dir;
            unreliable_data_dto._look_dir = look_dir;
            unreliable_data_dto._animation_name = animation_name;
            unreliable_data_dto._monster_info_dto = _empty_monster_info_dto;
            return unreliable_data_dto;
        }

        /// <summary>
        /// Monster movement packet, marked with protocol kind 0. The player slot holds the shared
        /// empty instance.
        /// </summary>
        public UnreliableDataDto GetUnreliableData(MonsterInfoDto monster_info_dto, Vector2 target_position, Vector2 dir, bool look_dir)
        {
            UnreliableDataDto unreliable_data_dto = new UnreliableDataDto();
            unreliable_data_dto._protocol_kind = 0;
            unreliable_data_dto._monster_info_dto = monster_info_dto;
            unreliable_data_dto._target_position = target_position;
            unreliable_data_dto._dir = dir;
            unreliable_data_dto._look_dir = look_dir;
            unreliable_data_dto._player_info_dto = _empty_player_info_dto;
            return unreliable_data_dto;
        }

        /// <summary>
        /// Stores the arena server address and both sides. The opponent is whichever side is not
        /// the local hero: if the local ID equals the left ID, the right hero becomes
        /// _matching_info_dto.
        /// </summary>
        public void SettingArenaInfo(string ip, ushort port, HeroInfoDto left_hero_info_dto, HeroInfoDto right_hero_info_dto)
        {
            _server_ip = ip;
            _server_port = port;
            _left_hero_id = left_hero_info_dto._hero_id;
            _right_hero_id = right_hero_info_dto._hero_id;
            if (Hub.user._selected_hero._hero_id != _left_hero_id)
            {
                _matching_info_dto = left_hero_info_dto;
            }
            else
            {
                _matching_info_dto = right_hero_info_dto;
            }
        }

        public void SettingArenaInfo(HeroInfoDto hero_info_dto, HeroInfoDto matching_info_dto)
        {
            // The creator of a friendly match takes the left side and the joiner takes the right,
            // so both clients agree on the layout.
            if(_friendly_enter_type == FriendlyEnterType.kCreateEnter)
            {
                _left_hero_id = hero_info_dto._hero_id;
                _right_hero_id = matching_info_dto._hero_id;
            }
            else
            {
                _left_hero_id = matching_info_dto._hero_id;
                _right_hero_id = hero_info_dto._hero_id;
            }
            _matching_info_dto = matching_info_dto;
        }

        /// <summary>
        /// Replaces only the opponent info. The left and right IDs stay as they were.
        /// </summary>
        public void SettingArenaInfo(HeroInfoDto matching_info_dto)
        {
            _matching_info_dto = matching_info_dto;
        }

        /// <summary>
        /// The left hero gets point 0 with is_right true. Any other ID, including an unknown one,
        /// gets point 3 with is_right false.
        /// </summary>
        public void GetArenaPosition(long hero_id, ref int point, ref bool is_right)
        {
            if (_left_hero_id == hero_id)
            {
                point = 0;
                is_right = true;
                return;
            }
            point = 3;
            is_right = false;
        }

        /// <summary>
        /// Overwrites the single shared reward record. The reward object is stored by reference.
        /// </summary>
        public void SetPlayerRewardData(bool is_win, int victory_point, int win_streak_bonus, Reward reward)
        {
            _player_reward_data._is_win = is_win;
            _player_reward_data._victory_point = victory_point;
            _player_reward_data._win_streak_bonus = win_streak_bonus;
            _player_reward_data._reward = reward;
        }

        public PlayerRewardData GetPlayerRewardData()
        {
            return _player_reward_data;
        }

        /// <summary>
        /// The dictionaries in this method and the next are stored by reference, so later changes
        /// by the caller show up in GetRaidRewardData.
        /// </summary>
        public void SetRaidEntityData(Dictionary<string, RewardEntityData> entity_data)
        {
            _raid_reward_data._entity_data = entity_data;
        }

        public void SetRaidRewardData(Dictionary<string, Reward[]> reward_map)
        {
            _raid_reward_data._reward_map = reward_map;
        }

        public RaidRewardData GetRaidRewardData()
        {
            return _raid_reward_data;
        }

        /// <summary>
        /// Refreshes the latency reading and resets it to 0 first, so any case without data reads
        /// as 0. With a known opponent it uses the P2P peer's recent ping, and otherwise the
        /// server's recent unreliable ping.
        /// </summary>
        public void PingCheck()
        {
            _recent_unreliable_ping_ms = 0;

            if (_proudnet_client != null && _matching_info_dto != null && _hero_info_dto_list.ContainsKey(_matching_info_dto._hero_id) == true)
            {
                _net_peer_info = _proudnet_client.GetPeerInfo(_matching_info_dto._host_id);
                // A null peer info or host ID 0 means there is no peer information, and the
                // reading stays 0.
                if (_net_peer_info != null && _net_peer_info.hostID != 0)
                {
                    _recent_unreliable_ping_ms = _net_peer_info.recentPingMs;
                }
            } 
            else
            {
                if (_proudnet_client != null)
                {
                    _recent_unreliable_ping_ms = _proudnet_client.GetRecentUnreliablePingMs(HostID.HostID_Server);
                }

                _net_peer_info = null;
            }
        }

        /// <summary>
        /// The local hero's ID stores the hero ping. Any other ID is treated as the enemy's ping.
        /// </summary>
        public void PingCheck(long hero_id, int ping)
        {
            if (_hero_info_dto._hero_id == hero_id)
            {
                _hero_ping_ms = ping;
            }
            else
            {
                _enemy_ping_ms = ping;
            }
        }

        public void SetPingGrade(int grade)
        {
            _ping_grade = grade;
        }

        /// <summary>
        /// Integer division by _ping_grade truncates, for example 59 / 30 = 1. A grade of 0 makes
        /// both getters throw DivideByZeroException.
        /// </summary>
        public int GetHeroPing()
        {
            return _hero_ping_ms / _ping_grade;
        }

        public int GetEnemyPing()
        {
            return _enemy_ping_ms / _ping_grade;
        }

        /// <summary>
        /// Arcade mode uses its own RaidClient instance, so callers get the right client without
        /// checking the mode.
        /// </summary>
        public RaidClient GetRaidClient()
        {
            if (_net_mode == NetMode.kArcade)
            {
                return _arcade_client;
            }

            return _raid_client;
        }

        /// <summary>
        /// Records how a raid room is entered. The arcade version writes the same fields, and -1
        /// means no stage was chosen.
        /// </summary>
        public void CreateRaidRoom(RaidEnterType raid_enter_type, RaidLobbyMenu raid_lobby_menu, long room_number, int select_raid_stage = -1)
        {
            _raid_enter_type = raid_enter_type; 
            _raid_lobby_menu = raid_lobby_menu; 
            _room_number = room_number;
            _select_raid_stage = select_raid_stage;
        }

        /// <summary>
        /// Marks the raid battle as running and sets the field deadline to server time plus the
        /// given seconds. GetRaidClearTime measures against it.
        /// </summary>
        public void SetRaidTimeoutExpiredTime(int expired_time)
        {
            _is_raid_battle = true;
            _room_info_dto._raid_timeout_expired_time = expired_time;
            _field_exceed_expired_time = Utill.NowServerTime().AddSeconds(expired_time);
        }

        /// <summary>
        /// Elapsed time is the total limit minus the seconds left, clamped to the 0..limit range
        /// and also stored in game_world.raid_clear_time. For example, a 900 s limit with 300 s
        /// left gives 600, and past the deadline the result is clamped to 900.
        /// </summary>
        public long GetRaidClearTime()
        {
            TimeSpan time_span = _field_exceed_expired_time - Utill.NowServerTime();
            Hub.game_world.raid_clear_time = _room_info_dto._raid_timeout_expired_time - (int)time_span.TotalSeconds;
            Hub.game_world.raid_clear_time = Mathf.Clamp(Hub.game_world.raid_clear_time, 0, _room_info_dto._raid_timeout_expired_time);
            return Hub.game_world.raid_clear_time;
        }

        public void CreateArcadeRoom(RaidEnterType arcade_enter_type, RaidLobbyMenu arcade_lobby_menu, long room_number, int select_arcade_stage = -1)
        {
            _raid_enter_type = arcade_enter_type;
            _raid_lobby_menu = arcade_lobby_menu;
            _room_number = room_number;
            _select_raid_stage = select_arcade_stage;
        }

        /// <summary>
        /// Tells the current server the client is ready, based on the last scene. In game, it
        /// either reports data loading done or opens the arena UI for the game mode. From a raid or
        /// arcade room scene, it requests to join instead. Other scenes do nothing.
        /// </summary>
        public void ReadyForNetGame()
        {
            if (Hub.scene_mgr._last_scene == SceneIndex.kInGame)
            {
                if (Hub.game_world.game_mode == GameMode.kRaid)
                {
                    _raid_client.CompleteDataLoading();
                }
                else if (Hub.game_world.game_mode == GameMode.kArcade)
                {
                    _arcade_client.CompleteDataLoading();
                }
                else if (Hub.game_world.game_mode == GameMode.kArenaAI)
                {
                    Hub.game_world.OpenArena1vs1();
                    BattleCountDown.OpenArena();
                }
                else if (Hub.game_world.game_mode == GameMode.kArena3vs3)
                {
                    Hub.game_world.OpenArena3vs3();
                    ScriptController.OnEndNet();
                }
                else if (Hub.game_world.game_mode == GameMode.kRealTimePvP)
                {
                    Hub.game_world.OpenArenaPvP();
                    // Real-time PvP in ranked arena asks to join the P2P group. Other arena types
                    // report data loading done instead.
                    if (Hub.net_socket_client.arena_type == ArenaType.Rank)
                    {
                        _arena_client.RequestJoinP2P();
                    }
                    else
                    {
                        _arena_client.CompleteDataLoading();
                    }
                }
            }
            else
            {
                if (Hub.scene_mgr._last_scene == SceneIndex.kRaidRoom)
                {
                    _raid_client.RequestJoin_Steam();
                }
                else if (Hub.scene_mgr._last_scene == SceneIndex.kArcadeRoom)
                {
                    _arcade_client.RequestJoin();
                }
            }
        }

        /// <summary>
        /// Sends the ready message through GetRaidClient, so it reaches the arcade or raid client
        /// that matches the mode. It does nothing when that client is null.
        /// </summary>
        public void SendReadyArcadeGame()
        {
            RaidClient client = GetRaidClient();
            if (client != null)
            {
                client.SendReadyGame();
            }
        }

        /// <summary>
        /// Only the raid client is used here, so in arcade mode this does nothing.
        /// </summary>
        public void SendNextArea()
        {
            if (_raid_client != null)
            {
                _raid_client.SendNextArea();
            }
        }

        /// <summary>
        /// Appends account and hero IDs to a log message, using 0 for either when the user or the
        /// selected hero is missing. For example, it produces "(Error:msg/Account:12/Hero:34)".
        /// </summary>
        private string GetSuffixSendLogMsg(string error_log)
        {
            long account_id = 0;
            long hero_id = 0;
            if (Hub.user != null)
            {
                account_id = Hub.user._account_id;
                if (Hub.user._selected_hero != null)
                {
                    hero_id = Hub.user._selected_hero._hero_id;
                }
            }
            return string.Format("(Error:{0}/Account:{1}/Hero:{2})", error_log, account_id, hero_id);
        }
    }
}
