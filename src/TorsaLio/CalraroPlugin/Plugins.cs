/*
 * Answers plugin-style requests locally inside the game, with no native call behind them. Many
 * methods build a result object with isSuccess set to true and invoke the supplied callback
 * synchronously before returning. Some only store the callback in a public field, and several have
 * empty bodies. Chat sends, guild notices and broadcasts are serialized to JSON and handed
 * straight back through the callback registered with SetCallbackChatOnRecived, so that receiver
 * must be set first or the message goes nowhere. The server list is taken from Hub according to
 * Hub.publishing_company, and the classes after the manager are plain result containers passed to
 * these callbacks.
 */
namespace TorsaLio.CalraroPlugin
{
    /// <summary>
    /// Singleton MonoBehaviour: it must sit on a scene object so that Awake runs before anything
    /// uses instance.
    /// </summary>
    public class CalraroPluginManager : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null until some component has awoken. If several components
        /// exist, it holds the last one to wake.
        /// </summary>
        private static CalraroPluginManager _instance;
        /// <summary>
        /// Public callback slots. The Set* methods below assign some of them, and
        /// _action_chat_on_recived is the one this class invokes to deliver chat JSON.
        /// </summary>
        public System.Action<InitalizeInfo> _action_initalize;
        public System.Action<string> _action_get_cdn_address;
        public System.Action<LoginInfo> _action_login_with_ui;
        public System.Action<UnregisterInfo> _action_unregister;
        public System.Action<VersionNameInfo> _action_version_name;
        public System.Action<IsReviewInfo> _action_is_review;
        public System.Action<IsGamecenterLoginInfo> _is_gamecenter_login;
        public System.Action<TogglePushStatusInfo> _action_toggle_push_status;
        bool isPushEnabled;
        public System.Action<GetPushStatusInfo> _action_get_push_status;
        public System.Action<LinkingStatusChangeInfo> _action_linking_status_change;
        public System.Action<LinkingResultInfo> _action_linking_result;
        public System.Action<ServerListInfo> _action_server_list;
        public System.Action<string> _action_get_last_connected_server_id;
        public System.Action<HealthCheckServerInfo> _action_health_check_server;
        public System.Action<PermissionWithUIInfo> _action_permission_with_ui;
        public System.Action<ChargeResultInfo> _action_charge;
        /// <summary>
        /// Defaults to false. It is written only by SetCheckContainBannedWordAtClient and read by
        /// ContainBannedWordInCharacter.
        /// </summary>
        bool _is_check_contain_banned_word_at_client;
        public System.Action<string> _action_contain_banned_word;
        public System.Action<string> _action_ip_country;
        public System.Action<ChatJoinInfo> _action_chat_join;
        public System.Action<ChatLeaveChannelInfo> _action_chat_leave_channel;
        public System.Action<ChatSendMessageInfo> _action_chat_send_message;
        public System.Action<string> _action_chat_on_recived;
        public System.Action<string> _action_chat_on_error;
        public System.Action<string> _action_move_to_login_ui;
        public System.Action<string> _action_load_from_server;
        public System.Action<string> _action_linking_message;
        public System.Action _action_on_linking_move;
        /// <summary>
        /// Returns the component registered in Awake. Callers get null if they read it before any
        /// Awake, for example from another object's Awake that ran earlier.
        /// </summary>
        public static CalraroPluginManager instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Awake resets this to false, and Initialize never sets it, so whoever receives the
        /// Initialize callback must set it to true.
        /// </summary>
        public bool _is_initialized
        {
            get;
            set;
        }

        /// <summary>
        /// Registers this component as the singleton and clears the initialized flag. A second
        /// instance overwrites the first.
        /// </summary>
        void Awake()
        {
            _is_initialized = false;
            _instance = this;
        }

        void Start()
        {
        }

        /// <summary>
        /// Calls back at once with isSuccess true, leaving result and error null. action is invoked
        /// without a null check, so passing null throws NullReferenceException.
        /// </summary>
        public void Initialize(System.Action<InitalizeInfo> action)
        {
            InitalizeInfo inalizeResult = new InitalizeInfo();
            inalizeResult.isSuccess = true;
            action(inalizeResult);
        }

        /// <summary>
        /// Hands back a fixed host name synchronously, and no lookup is made.
        /// </summary>
        public void GetCDNAddress(System.Action<string> action)
        {
            action("cdn.content-host.example");
        }

        /// <summary>
        /// Only stores the callback, replacing any earlier one. Nothing in this method calls it, so
        /// the caller gets no LoginInfo from this call.
        /// </summary>
        public void LoginWithUI(System.Action<LoginInfo> action)
        {
            _action_login_with_ui = action;
        }

        /// <summary>
        /// Reports success immediately with result left null, and nothing is removed anywhere in
        /// this method.
        /// </summary>
        public void Unregister(System.Action<UnregisterInfo> action)
        {
            UnregisterInfo result = new UnregisterInfo();
            result.isSuccess = true;
            action(result);
        }

        public void OpenIntro()
        {
        }

        public void OpenHomePage()
        {
        }

        public void OpenNotice()
        {
        }

        public void OpenEvent()
        {
        }

        public void OpenHelp()
        {
        }

        /// <summary>
        /// Always reports isReview false with isSuccess true, synchronously.
        /// </summary>
        public void IsReview(System.Action<IsReviewInfo> action)
        {
            IsReviewInfo result = new IsReviewInfo();
            result.isReview = false;
            result.isSuccess = true;
            action(result);
        }

        /// <summary>
        /// Always reports isGamecenterLogin false with isSuccess true, synchronously.
        /// </summary>
        public void IsGamecenterLogin(System.Action<IsGamecenterLoginInfo> action)
        {
            IsGamecenterLoginInfo result = new IsGamecenterLoginInfo();
            result.isGamecenterLogin = false;
            result.isSuccess = true;
            action(result);
        }

        /// <summary>
        /// Stores both listeners and overwrites any previous pair. Either argument may be null,
        /// since neither is invoked here.
        /// </summary>
        public void SetLinkingStatusListener(System.Action<LinkingStatusChangeInfo> action_linking_status_change, System.Action<LinkingResultInfo> action_linking_result)
        {
            _action_linking_status_change = action_linking_status_change;
            _action_linking_result = action_linking_result;
        }

        public void ShowLinking()
        {
        }

        public void FacebookLinking()
        {
        }

        public void GameCenterLinking()
        {
        }

        public void GooglePlusLinking()
        {
        }

        public void ShowAchievenment()
        {
        }

        public void UnlockAchievement(string achievementID)
        {
        }

        /// <summary>
        /// Builds a list with at most one entry, chosen by the publishing company. A company value
        /// outside the four cases leaves the list empty, and isSuccess is still true with count 0.
        /// result is always 1000 and error is always "no error".
        /// </summary>
        public void GetServerList(System.Action<ServerListInfo> action)
        {
            ServerListInfo result = new ServerListInfo();
            result.isSuccess = true;
            result.result = 1000;
            result.error = "no error";
            result.serverlist = new System.Collections.Generic.List<ServerList>();
            // A static read on Hub, while the server objects below come through the Hub.instance
            // singleton, which must already exist or the Add line throws.
            Hub.PublishingCompany company = Hub.publishing_company;

            switch (company)
            {
                case Hub.PublishingCompany.kDEV:
                    // The later name trim writes to the object this property returns. If the
                    // property hands out the same object each time, repeated calls keep trimming:
                    // "a.b.c" becomes "b.c", then "c".
                    result.serverlist.Add(Hub.instance.GetDevServer);
                    break;
                case Hub.PublishingCompany.kQA:
                    result.serverlist.Add(Hub.instance.GetQAServer);
                    break;
                case Hub.PublishingCompany.kG2G:
                    result.serverlist.Add(Hub.instance.GetG2GServer);
                    break;
                case Hub.PublishingCompany.kRelease:
                    result.serverlist.Add(Hub.instance.GetReleaseServer);
                    break;
            }

            // Computed from the list after the switch, so it is 0 or 1 and matches
            // serverlist.Count when the callback runs.
            result.count = result.serverlist.Count;

            for (int i = 0; i < result.serverlist.Count; i++)
            {
                // A null name throws NullReferenceException here. The search finds only the first
                // dot.
                int idx = result.serverlist[i].name.IndexOf('.');

                // idx > 0 leaves names with no dot (idx -1) and names that start with a dot (idx
                // 0) unchanged. "dev.Alpha" gives idx 3, so the name becomes "Alpha".
                if (idx > 0)
                {
                    result.serverlist[i].name = result.serverlist[i].name.Substring(idx + 1);
                }
            }

            action(result);
        }

        /// <summary>
        /// Always the string "-1" rather than a real server id.
        /// </summary>
        public void GetLastConnectedServerId(System.Action<string> action)
        {
            action("-1");
        }

        /// <summary>
        /// serverId is ignored. The result carries only isSuccess true, with count 0 and serverlist
        /// null.
        /// </summary>
        public void GetHealthCheckServer(string serverId, System.Action<HealthCheckServerInfo> action)
        {
            HealthCheckServerInfo result = new HealthCheckServerInfo();
            result.isSuccess = true;
            action(result);
        }

        /// <summary>
        /// Both overloads ignore the permission arrays and report success synchronously. Neither
        /// checks action for null.
        /// </summary>
        public void PermissionWithUI(string[] requiredPermissions, System.Action<PermissionWithUIInfo> action)
        {
            PermissionWithUIInfo result = new PermissionWithUIInfo();
            result.isSuccess = true;
            action(result);
        }

        public void PermissionWithUI(string[] requiredPermissions, string[] optionalPermission, System.Action<PermissionWithUIInfo> action)
        {
            PermissionWithUIInfo result = new PermissionWithUIInfo();
            result.isSuccess = true;
            action(result);
        }

        public int _max_level
        {
            get;
            set;
        }

        public void PlayerInfo()
        {
        }

        public void PlayerInfo(string playerid, string serverid, string name, string level, string exp, string vip, string gold, string userdata)
        {
        }

        public void Charge(string productId, string playerId, string orderId, System.Action<ChargeResultInfo> action)
        {
        }

        /// <summary>
        /// Only records the flag, which changes nothing observable in ContainBannedWordInCharacter.
        /// </summary>
        public void SetCheckContainBannedWordAtClient(bool is_check_contain_banned_word_at_client)
        {
            _is_check_contain_banned_word_at_client = is_check_contain_banned_word_at_client;
        }

        /// <summary>
        /// text is never examined. The callback receives an empty string whether or not the flag is
        /// set, and action must be non-null in both branches.
        /// </summary>
        public void ContainBannedWordInCharacter(string text, System.Action<string> action)
        {
            if (_is_check_contain_banned_word_at_client)
            {
                action("");
                return;
            }

            action("");
        }

        /// <summary>
        /// Fixed country code, returned synchronously.
        /// </summary>
        public void GetIPCountry(System.Action<string> action)
        {
            action("KR");
        }

        public void SendTracking(string trackingType)
        {
        }

        public void SendLog(string logName)
        {
        }

        /// <summary>
        /// channel and historyCount are unused. Unlike the leave methods, action has no null check
        /// here, so null throws.
        /// </summary>
        public void ChatJoinChannel(string channel, int historyCount, System.Action<ChatJoinInfo> action)
        {
            ChatJoinInfo chat_info = new ChatJoinInfo();
            chat_info.isSuccess = true;
            chat_info.result = "true";
            action(chat_info);
        }

        /// <summary>
        /// Reports success without tracking channels. A null action is allowed and simply skipped.
        /// </summary>
        public void ChatLeaveChannel(string channel, System.Action<ChatLeaveChannelInfo> action)
        {
            ChatLeaveChannelInfo chat_info = new ChatLeaveChannelInfo();
            chat_info.isSuccess = true;
            chat_info.result = "true";

            if (action != null)
            {
                action(chat_info);
            }
        }

        /// <summary>
        /// Same result as ChatLeaveChannel, with no channel argument and the same null-tolerant
        /// callback.
        /// </summary>
        public void ChatAllLeaveChannel(System.Action<ChatLeaveChannelInfo> action)
        {
            ChatLeaveChannelInfo chat_info = new ChatLeaveChannelInfo();
            chat_info.isSuccess = true;
            chat_info.result = "true";

            if (action != null)
            {
                action(chat_info);
            }
        }

        /// <summary>
        /// Echoes a chat message locally. It builds the user-data record, acknowledges the sender,
        /// then delivers the JSON to the registered receiver. Where the text lands depends on
        /// notice_type: ChannelChatting fills only the slot for language, GuildChannelChatting
        /// fills only ENG, and any other type fills all six language slots.
        /// </summary>
        public void ChatSendMessage(string channel, string nickname, string message, ChatNoticeType notice_type, LanguageType language, System.Action<ChatSendMessageInfo> action)
        {
            TorsaLio.PelneRelChatData.PelneRelChatUserData chart_msg = new TorsaLio.PelneRelChatData.PelneRelChatUserData();
            // Timestamp taken from Utill.SendServerTime. BroadcastSendMessage does not set this
            // field.
            chart_msg.SendServerTime = Utill.SendServerTime();
            // Stores the enum name, for example "ChannelChatting", so receivers compare against
            // strings.
            chart_msg.NoticeType = notice_type.ToString();
            // Every language slot is created with empty strings before branching. The assignments
            // below then never hit a null slot, and the serialized JSON carries all six language
            // objects.
            chart_msg.ENG = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.ENG.Nickname = "";
            chart_msg.ENG.Message = "";
            chart_msg.KOR = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.KOR.Nickname = "";
            chart_msg.KOR.Message = "";
            chart_msg.JPN = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.JPN.Nickname = "";
            chart_msg.JPN.Message = "";
            chart_msg.TC = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.TC.Nickname = "";
            chart_msg.TC.Message = "";
            chart_msg.SC = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.SC.Nickname = "";
            chart_msg.SC.Message = "";
            chart_msg.THAI = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.THAI.Nickname = "";
            chart_msg.THAI.Message = "";

            if (notice_type == ChatNoticeType.ChannelChatting)
            {
                // A language outside these six cases leaves every slot empty, yet the message is
                // still acknowledged and delivered.
                switch (language)
                {
                    case LanguageType.kEng:
                        chart_msg.ENG.Nickname = nickname;
                        chart_msg.ENG.Message = message;
                        break;
                    case LanguageType.kKor:
                        chart_msg.KOR.Nickname = nickname;
                        chart_msg.KOR.Message = message;
                        break;
                    case LanguageType.kJpn:
                        chart_msg.JPN.Nickname = nickname;
                        chart_msg.JPN.Message = message;
                        break;
                    case LanguageType.kTC:
                        chart_msg.TC.Nickname = nickname;
                        chart_msg.TC.Message = message;
                        break;
                    case LanguageType.kSC:
                        chart_msg.SC.Nickname = nickname;
                        chart_msg.SC.Message = message;
                        break;
                    case LanguageType.kThai:
                        chart_msg.THAI.Nickname = nickname;
                        chart_msg.THAI.Message = message;
                        break;
                }
            }
            else if (notice_type == ChatNoticeType.GuildChannelChatting)
            {
                // Guild chat is carried only in the ENG slot, whatever language is passed.
                chart_msg.ENG.Nickname = nickname;
                chart_msg.ENG.Message = message;
            }
            else
            {
                // Any other notice type gets the same nickname and text copied into all six slots.
                chart_msg.ENG.Nickname = nickname;
                chart_msg.ENG.Message = message;
                chart_msg.KOR.Nickname = nickname;
                chart_msg.KOR.Message = message;
                chart_msg.JPN.Nickname = nickname;
                chart_msg.JPN.Message = message;
                chart_msg.TC.Nickname = nickname;
                chart_msg.TC.Message = message;
                chart_msg.SC.Nickname = nickname;
                chart_msg.SC.Message = message;
                chart_msg.THAI.Nickname = nickname;
                chart_msg.THAI.Message = message;
            }

            // The inner record is serialized into the data string, then the envelope is serialized
            // again below, so receivers must parse twice: first the envelope, then data.
            TorsaLio.PelneRelChatData.PelneRelChatReiciveData chat_data = new TorsaLio.PelneRelChatData.PelneRelChatReiciveData();
            chat_data.channel = channel;
            chat_data.data = JsonFx.Json.JsonWriter.Serialize(chart_msg);

            // The sender's acknowledgement runs before delivery, so the ack callback always sees
            // the message as not yet received.
            if (action != null)
            {
                ChatSendMessageInfo chat_info = new ChatSendMessageInfo();
                chat_info.isSuccess = true;
                action(chat_info);
            }

            // With no receiver registered, the message is built and then dropped silently.
            if (_action_chat_on_recived != null)
            {
                string msg = JsonFx.Json.JsonWriter.Serialize(chat_data);
                _action_chat_on_recived(msg);
            }
        }

        /// <summary>
        /// Sends a guild announcement as GuildAnnounceFromServer with the guild payload attached
        /// and no language slots set. There is no acknowledgement callback, only local delivery.
        /// </summary>
        public void ChatGuildCommandMessage(string channel, TorsaLio.PelneRelChatData.PelneRelGuildMessage guild_message)
        {
            TorsaLio.PelneRelChatData.PelneRelChatUserData chart_msg = new TorsaLio.PelneRelChatData.PelneRelChatUserData();
            chart_msg.SendServerTime = Utill.SendServerTime();
            chart_msg.NoticeType = ChatNoticeType.GuildAnnounceFromServer.ToString();
            chart_msg.Guild = guild_message;

            TorsaLio.PelneRelChatData.PelneRelChatReiciveData chat_data = new TorsaLio.PelneRelChatData.PelneRelChatReiciveData();
            chat_data.channel = channel;
            chat_data.data = JsonFx.Json.JsonWriter.Serialize(chart_msg);

            if (_action_chat_on_recived != null)
            {
                string msg = JsonFx.Json.JsonWriter.Serialize(chat_data);
                _action_chat_on_recived(msg);
            }
        }

        /// <summary>
        /// Same steps and output as ChatGuildCommandMessage.
        /// </summary>
        public void ChatGuildCommandLocalMessage(string channel, TorsaLio.PelneRelChatData.PelneRelGuildMessage guild_message)
        {
            TorsaLio.PelneRelChatData.PelneRelChatUserData chart_msg = new TorsaLio.PelneRelChatData.PelneRelChatUserData();
            chart_msg.SendServerTime = Utill.SendServerTime();
            chart_msg.NoticeType = ChatNoticeType.GuildAnnounceFromServer.ToString();
            chart_msg.Guild = guild_message;

            TorsaLio.PelneRelChatData.PelneRelChatReiciveData chat_data = new TorsaLio.PelneRelChatData.PelneRelChatReiciveData();
            chat_data.channel = channel;
            chat_data.data = JsonFx.Json.JsonWriter.Serialize(chart_msg);

            if (_action_chat_on_recived != null)
            {
                string msg = JsonFx.Json.JsonWriter.Serialize(chat_data);
                _action_chat_on_recived(msg);
            }
        }

        /// <summary>
        /// message must hold at least six entries, in the order ENG, KOR, JPN, TC, SC, THAI. A
        /// shorter array throws IndexOutOfRangeException and a null array throws
        /// NullReferenceException, both before anything is delivered.
        /// </summary>
        public void BroadcastSendMessage(string channel, string[] message)
        {
            TorsaLio.PelneRelChatData.PelneRelChatUserData chart_msg = new TorsaLio.PelneRelChatData.PelneRelChatUserData();
            chart_msg.NoticeType = ChatNoticeType.Notice.ToString();
            chart_msg.ENG = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.ENG.Nickname = "Broadcast";
            chart_msg.ENG.Message = message[0];
            chart_msg.KOR = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.KOR.Nickname = "Broadcast";
            chart_msg.KOR.Message = message[1];
            chart_msg.JPN = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.JPN.Nickname = "Broadcast";
            chart_msg.JPN.Message = message[2];
            chart_msg.TC = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.TC.Nickname = "Broadcast";
            chart_msg.TC.Message = message[3];
            chart_msg.SC = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.SC.Nickname = "Broadcast";
            chart_msg.SC.Message = message[4];
            chart_msg.THAI = new TorsaLio.PelneRelChatData.PelneRelChatMessage();
            chart_msg.THAI.Nickname = "Broadcast";
            chart_msg.THAI.Message = message[5];

            TorsaLio.PelneRelChatData.PelneRelChatReiciveData chat_data = new TorsaLio.PelneRelChatData.PelneRelChatReiciveData();
            chat_data.channel = channel;
            chat_data.data = JsonFx.Json.JsonWriter.Serialize(chart_msg);
            // Each broadcast clears _action_chat_send_message. This class never assigns that
            // field, so a value set from outside is lost here.
            _action_chat_send_message = null;

            if (_action_chat_on_recived != null)
            {
                string msg = JsonFx.Json.JsonWriter.Serialize(chat_data);
                _action_chat_on_recived(msg);
            }
        }

        /// <summary>
        /// Each setter replaces the previous callback. Passing null stops delivery, because every
        /// caller checks _action_chat_on_recived for null.
        /// </summary>
        public void SetCallbackChatOnRecived(System.Action<string> action)
        {
            _action_chat_on_recived = action;
        }

        public void SetCallbackChatOnError(System.Action<string> action)
        {
            _action_chat_on_error = action;
        }

        public void SetCallbackMoveToLoginUI(System.Action<string> action)
        {
            _action_move_to_login_ui = action;
        }

        public void SetCallbackLoadFromServer(System.Action<string> action)
        {
            _action_load_from_server = action;
        }

        public void SetCallbackLinkingMessage(System.Action<string> action)
        {
            _action_linking_message = action;
        }

        public void SetCallbackOnLinkingMove(System.Action action)
        {
            _action_on_linking_move = action;
        }
    }

    /// <summary>
    /// Result containers hold only auto-properties, so any field the manager does not set keeps its
    /// default: false, 0 or null.
    /// </summary>
    public class InitalizeInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public string result
        {
            get;
            set;
        }

        public string error
        {
            get;
            set;
        }
    }

    public class LoginInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public string userName
        {
            get;
            set;
        }

        public string privateKey
        {
            get;
            set;
        }
    }

    public class UnregisterInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public string result
        {
            get;
            set;
        }
    }

    public class VersionNameInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public string result
        {
            get;
            set;
        }
    }

    /// <summary>
    /// GetHealthCheckServer sets only isSuccess, so count and statusCode stay 0 and serverlist
    /// stays null.
    /// </summary>
    public class HealthCheckServerInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public int count
        {
            get;
            set;
        }

        public int resultCode
        {
            get;
            set;
        }

        public string error
        {
            get;
            set;
        }

        public int statusCode
        {
            get;
            set;
        }

        public System.Collections.Generic.List<ServerList> serverlist
        {
            get;
            set;
        }
    }

    public class ChargeResultInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public string result
        {
            get;
            set;
        }

        public string error
        {
            get;
            set;
        }

        public string code
        {
            get;
            set;
        }

        public string message
        {
            get;
            set;
        }
    }

    public class ChatJoinInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public string result
        {
            get;
            set;
        }
    }

    public class ChatLeaveChannelInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public string result
        {
            get;
            set;
        }
    }

    public class ChatSendMessageInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public string result
        {
            get;
            set;
        }
    }

    public class TogglePushStatusInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public int result
        {
            get;
            set;
        }

        public string error
        {
            get;
            set;
        }

        /// <summary>
        /// A string here, while GetPushStatusInfo.isPushEnabled is a bool, so the two values are
        /// not directly assignable.
        /// </summary>
        public string isPushEnabled
        {
            get;
            set;
        }
    }

    public class GetPushStatusInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public bool isPushEnabled
        {
            get;
            set;
        }
    }

    public class LinkingStatusChangeInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public int loginType
        {
            get;
            set;
        }
    }

    public class LinkingResultInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public int loginType
        {
            get;
            set;
        }

        public string nickName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// GetServerList rewrites name to the text after its first dot when the dot is not the first
    /// character.
    /// </summary>
    public class ServerList
    {
        public string id
        {
            get;
            set;
        }

        public string server
        {
            get;
            set;
        }

        public string zoneid
        {
            get;
            set;
        }

        public string name
        {
            get;
            set;
        }

        public string addr
        {
            get;
            set;
        }

        public string game_server_addr
        {
            get;
            set;
        }

        public string port
        {
            get;
            set;
        }

        public int role
        {
            get;
            set;
        }

        public string vers
        {
            get;
            set;
        }

        public string md5
        {
            get;
            set;
        }

        public int status
        {
            get;
            set;
        }

        public int best
        {
            get;
            set;
        }

        public string info
        {
            get;
            set;
        }

        public string userdata
        {
            get;
            set;
        }
    }

    public class ServerListInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        /// <summary>
        /// Set separately from serverlist and not kept in step automatically. GetServerList assigns
        /// it right after filling the list.
        /// </summary>
        public int count
        {
            get;
            set;
        }

        public System.Collections.Generic.List<ServerList> serverlist
        {
            get;
            set;
        }

        public int result
        {
            get;
            set;
        }

        public string error
        {
            get;
            set;
        }
    }

    public class PermissionWithUIInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }
    }

    public class IsReviewInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public bool isReview
        {
            get;
            set;
        }
    }

    public class IsGamecenterLoginInfo
    {
        public bool isSuccess
        {
            get;
            set;
        }

        public bool isGamecenterLogin
        {
            get;
            set;
        }
    }
}
