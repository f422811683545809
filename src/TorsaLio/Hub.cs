/*
 * Central scene object that owns the client's managers and exposes them through static properties
 * that read the single _instance set in Awake. Startup runs in two stages. Awake records the
 * instance and starts a chain of callbacks: permission request, option and language load, plugin
 * initialize with retry, IP country lookup, then the logo. Init is called from outside; it creates
 * the managers, loads the loading overlays from asset bundles and switches to the login scene. The
 * manager accessors return null until Init has run. The server-list getters build fixed connection
 * entries lazily and use the publishing company to decide which entry carries role 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TorsaLio.UserData;
using TorsaLio.GameServer;
using TorsaLio.Network;
using ExcelSheetData;
using TorsaLio.CalraroPlugin;
using SecurityData;
using Newtonsoft.Json;

namespace TorsaLio
{

    public class Hub : MonoBehaviour
    {
        public enum MarketType
        {
            kGoogle = 0,
            kApple,
            kSteam,
        }

        /// <summary>
        /// Selects the build target; each publisher server getter below gives role 1 to its entry
        /// only when this value matches it.
        /// </summary>
        public enum PublishingCompany
        {
            kDEV = 0,
            kLORLELIX,
            kQA,
            kRelease,
            kG2G,
            kGashaGit,
            PC_SELTAVIK_COM,
            kRalratiaVina,
        }

        /// <summary>
        /// Serialized default for a new component; the server getters compare against the value set
        /// in the inspector.
        /// </summary>
        public PublishingCompany _publishing_company = PublishingCompany.kLORLELIX;

        public MarketType _target_market;

        private NetSocketClient _net_socket_client = null;

        /// <summary>
        /// Null until Init adds the NetSocketClient component to this GameObject.
        /// </summary>
        public static NetSocketClient net_socket_client
        {
            get
            {
                return _instance._net_socket_client;
            }
        }
        
        public bool IsReview { get; set; }

        // 지금 애플 로그인인지 게임센터 로그인인지 체크하는 변수.(애플 로그인 구현하면서 추가)
        public bool IsGamecenterLogin { get; set; }



        public bool is_share_raid_room { get; set; }

        /// <summary>
        /// Each getter builds its entry on first access and then reuses it, so changes callers make
        /// to a returned entry persist for later reads.
        /// </summary>
        private ServerList _stage_server = null;
        private ServerList _qa_server = null;
        private ServerList _asia_server = null;
        private ServerList _korea_server = null;
        private ServerList _dev_server = null;
        private ServerList _lorlelix_server = null;
        private ServerList _release_server = null;
        private ServerList _g2g_server = null;

        /// <summary>
        /// The chosen server and its order; other code sets these, not the getters below.
        /// </summary>
        public ServerList SelectServer { get; set; }
        public int SelectServerOrder { get; set; }

        /// <summary>
        /// Fixed entry with id and server 999 that points at the release game URL; it shares status
        /// 2 and best 1 with the QA, Asia and Korea entries.
        /// </summary>
        public ServerList GetStageServer
        {
            get
            {
                if (_stage_server == null)
                {
                    _stage_server = new ServerList();
                    _stage_server.id = "999";
                    _stage_server.server = "999";
                    _stage_server.zoneid = "0";
                    _stage_server.name = "999.Test_AOS";
                    _stage_server.addr = NetSocketSetting.Game_url_Release;
                    _stage_server.port = "80";
                    _stage_server.role = 0;
                    _stage_server.vers = "1.0.0";
                    _stage_server.md5 = "5ac13e89ac0e1c975a5b772c42801c6a";
                    _stage_server.status = 2;
                    _stage_server.best = 1;
                    _stage_server.info = "hot,#ff0000";
                    _stage_server.userdata = "";
                }

                return _stage_server;
            }
        }
       
        public ServerList GetQAServer
        {
            get
            {
                if (_qa_server == null)
                {
                    _qa_server = new ServerList();
                    _qa_server.id = "998";
                    _qa_server.server = "998";
                    _qa_server.zoneid = "0";
                    _qa_server.name = "998.QA";
                    _qa_server.addr = NetSocketSetting.Game_url_QA;
                    _qa_server.port = "80";
                    _qa_server.role = 0;
                    _qa_server.vers = "1.0.0";
                    _qa_server.md5 = "5ac13e89ac0e1c975a5b772c42801c6a";
                    _qa_server.status = 2;
                    _qa_server.best = 1;
                    _qa_server.info = "hot,#ff0000";
                    _qa_server.userdata = "";
                }

                return _qa_server;
            }
        }

        /// <summary>
        /// The Asia and Korea entries differ only in id, server and name; both use the DEV game
        /// URL.
        /// </summary>
        public ServerList GetAsiaServer
        {
            get
            {
                if (_asia_server == null)
                {
                    _asia_server = new ServerList();
                    _asia_server.id = "1";
                    _asia_server.server = "1";
                    _asia_server.zoneid = "0";
                    _asia_server.name = "1.Asia";
                    _asia_server.addr = NetSocketSetting.Game_url_DEV;
                    _asia_server.port = "80";
                    _asia_server.role = 0;
                    _asia_server.vers = "1.0.0";
                    _asia_server.md5 = "5ac13e89ac0e1c975a5b772c42801c6a";
                    _asia_server.status = 2;
                    _asia_server.best = 1;
                    _asia_server.info = "hot,#ff0000";
                    _asia_server.userdata = "";
                }

                return _asia_server;
            }
        }
        public ServerList GetKoreaServer
        {
            get
            {
                if (_korea_server == null)
                {
                    _korea_server = new ServerList();
                    _korea_server.id = "2";
                    _korea_server.server = "2";
                    _korea_server.zoneid = "0";
                    _korea_server.name = "2.Korea";
                    _korea_server.addr = NetSocketSetting.Game_url_DEV;
                    _korea_server.port = "80";
                    _korea_server.role = 0;
                    _korea_server.vers = "1.0.0";
                    _korea_server.md5 = "5ac13e89ac0e1c975a5b772c42801c6a";
                    _korea_server.status = 2;
                    _korea_server.best = 1;
                    _korea_server.info = "hot,#ff0000";
                    _korea_server.userdata = "";
                }

                return _korea_server;
            }
        }
        /// <summary>
        /// Reads instance._publishing_company on first build, so Awake must have run. The role is
        /// fixed at that moment, and later changes to the publishing company do not update the
        /// cached entry.
        /// </summary>
        public ServerList GetDevServer
        {
            get
            {
                if (_dev_server == null)
                {
                    _dev_server = new ServerList();
                    _dev_server.id = "-1";
                    _dev_server.server = "-1";
                    _dev_server.zoneid = "-1";
                    _dev_server.name = "0.DEV";
                    _dev_server.addr = NetSocketSetting.Game_url_DEV;
                    _dev_server.port = "80";
                    if (instance._publishing_company == PublishingCompany.kDEV)
                    {
                        _dev_server.role = 1;
                    }
                    else
                    {
                        _dev_server.role = 0;
                    }
                    _dev_server.vers = "1.0.0";
                    _dev_server.md5 = "5ac13e89ac0e1c975a5b772c42801c6a";
                    // This entry and the other publisher entries use status 0; the stage, QA and
                    // regional entries use 2.
                    _dev_server.status = 0;
                    _dev_server.best = 1;
                    _dev_server.info = "hot,#ff0000";
                    _dev_server.userdata = "";
                }

                return _dev_server;
            }
        }

        /// <summary>
        /// Same pattern as the dev entry with its own URL. Server and zoneid are -2, and role is 1
        /// only when the publishing company matches this entry.
        /// </summary>
        public ServerList GetLORLELIXServer
        {
            get
            {
                if (_lorlelix_server == null)
                {
                    _lorlelix_server = new ServerList();
                    _lorlelix_server.id = "-1";
                    _lorlelix_server.server = "-2";
                    _lorlelix_server.zoneid = "-2";
                    _lorlelix_server.name = "0.LORLELIX";
                    _lorlelix_server.addr = NetSocketSetting.Game_url_LORLELIX;
                    _lorlelix_server.port = "80";

                    if (instance._publishing_company == PublishingCompany.kLORLELIX)
                    {
                        _lorlelix_server.role = 1;
                    }
                    else
                    {
                        _lorlelix_server.role = 0;
                    }

                    _lorlelix_server.vers = "1.0.0";
                    _lorlelix_server.md5 = "5ac13e89ac0e1c975a5b772c42801c6a";
                    _lorlelix_server.status = 0;
                    _lorlelix_server.best = 1;
                    _lorlelix_server.info = "hot,#ff0000";
                    _lorlelix_server.userdata = "";
                }

                return _lorlelix_server;
            }
        }

        /// <summary>
        /// Same role rule as the other publisher entries, written as a single conditional, with
        /// server and zoneid -3.
        /// </summary>
        public ServerList GetG2GServer
        {
            get
            {
                if (_g2g_server == null)
                {
                    _g2g_server = new ServerList();
                    _g2g_server.id = "-1";
                    _g2g_server.server = "-3";
                    _g2g_server.zoneid = "-3";
                    _g2g_server.name = "0.G2G";
                    _g2g_server.addr = NetSocketSetting.Game_url_G2G;
                    _g2g_server.port = "80";
                    _g2g_server.role = instance._publishing_company == PublishingCompany.kG2G ? 1 : 0;
                    _g2g_server.vers = "1.0.0";
                    _g2g_server.md5 = "5ac13e89ac0e1c975a5b772c42801c6a";
                    _g2g_server.status = 0;
                    _g2g_server.best = 1;
                    _g2g_server.info = "hot,#ff0000";
                    _g2g_server.userdata = "";
                }

                return _g2g_server;
            }
        }

        /// <summary>
        /// Same pattern, named 0.Stage but with server -1; it is the only entry here whose best
        /// flag is 0.
        /// </summary>
        public ServerList GetReleaseServer
        {
            get
            {
                if (_release_server == null)
                {
                    _release_server = new ServerList();
                    _release_server.id = "999";
                    _release_server.server = "-1";
                    _release_server.zoneid = "-1";
                    _release_server.name = "0.Stage";
                    _release_server.addr = NetSocketSetting.Game_url_Release;
                    _release_server.port = "80";
                    if (instance._publishing_company == PublishingCompany.kRelease)
                    {
                        _release_server.role = 1;
                    }
                    else
                    {
                        _release_server.role = 0;
                    }
                    
                    _release_server.vers = "1.0.0";
                    _release_server.md5 = "5ac13e89ac0e1c975a5b772c42801c6a";
                    _release_server.status = 0;
                    _release_server.best = 0;  
                    _release_server.info = "hot,#ff0000";
                    _release_server.userdata = "";
                }

                return _release_server;
            }
        }

        /// <summary>
        /// Both properties read serialized fields through _instance, so they are valid only after
        /// Awake.
        /// </summary>
        public static MarketType target_market
        {
            get
            {
                return _instance._target_market;
            }
        }

        public static PublishingCompany publishing_company
        {
            get
            {
                return _instance._publishing_company;
            }
        }

        /// <summary>
        /// The static properties read only the four direction fields; the attack and skill
        /// properties below return fixed joystick buttons instead.
        /// </summary>
        [Header("KeySetting")]
        public bool _use_edit_key_setting = true;

        public KeyCode _Left_Key;
        public KeyCode _Right_Key;
        public KeyCode _Up_Key;
        public KeyCode _Down_Key;
        public KeyCode _NormalAttack;
        public KeyCode _Skill_01;
        public KeyCode _Skill_02;
        public KeyCode _Skill_03;
        public KeyCode _Skill_04;
        public KeyCode _Skill_Back;
        public KeyCode _Skill_Super;
        public KeyCode _Skill_Boss;
        
        private DataManager _data_mgr = null;

        public static DataManager data_mgr
        {
            get
            {
                return _instance._data_mgr;
            }
        }

        /// <summary>
        /// Needs Init to have set _data_mgr; before that the call throws on null.
        /// </summary>
        public static string GetLang(GlobalText lang_text)
        {
            return _instance._data_mgr.GetGlobalTextData(lang_text);
        }

        private SceneManager _scene_mgr = null;

        public static SceneManager scene_mgr
        {
            get
            {
                return _instance._scene_mgr;
            }
        }

        private ResourceManager _res_mgr = null;

        public static ResourceManager res_mgr
        {
            get
            {
                return _instance._res_mgr;
            }
        }

        private SoundManager _sound_mgr = null;

        public static SoundManager sound_mgr
        {
            get
            {
                return _instance._sound_mgr;
            }
        }

        private AnimationEventManager _animation_event_mgr = null;

        public static AnimationEventManager animation_event_mgr
        {
            get
            {
                return _instance._animation_event_mgr;
            }
        }

        private SingleEffectManager _single_effect_mgr = null;

        public static SingleEffectManager single_effect_mgr
        {
            get
            {
                return _instance._single_effect_mgr;
            }
        }

        private InGameHud _in_game_hud;

        public static InGameHud in_game_hud
        {
            get
            {
                return _instance._in_game_hud;
            }
        }

        private ObjectPool _obj_pool = null;

        public static ObjectPool obj_pool
        {
            get
            {
                return _instance._obj_pool;
            }
        }
        private User _user = null;

        public static User user
        {
            get
            {
                return _instance._user;
            }
        }
        private GameServer.Proxy _game_proxy = null;

        public static GameServer.Proxy game_proxy
        {
            get
            {
                return _instance._game_proxy;
            }
        }

        private ClientKeepAlive _client_keep_alive = null;

        public static ClientKeepAlive client_keep_alive
        {
            get
            {
                return _instance._client_keep_alive;
            }
        }

        private ClientTracer _client_tracer = null;

        public static ClientTracer client_tracer
        {
            get
            {
                return _instance._client_tracer;
            }
        }

        private GameWorld _game_world = null;

        public static GameWorld game_world
        {
            get
            {
                return _instance._game_world;
            }
        }

        /// <summary>
        /// Init creates all loading overlays; the members below dereference them and throw if used
        /// before Init.
        /// </summary>
        private Loading _loading = null;
        private GameObject _net_loading = null;

        public GameObject GetNetLoading()
        {
            return _net_loading;
        }

        private GameObject _scene_loading = null;

        public bool IsSceneLoading()
        {
            return _scene_loading.activeSelf;
        }

        private GameObject _bundle_loading = null;

        public bool IsBundleLoading()
        {
            return _bundle_loading.activeSelf;
        }

        /// <summary>
        /// An overlay without a BundleLoading component is simply shown or hidden. When the
        /// component is present, its StartLoading and EndLoading drive the display instead of
        /// SetActive.
        /// </summary>
        public void SetBundleLoading(bool is_loading)
        {
            BundleLoading bundle_loading = _bundle_loading.GetComponent<BundleLoading>();

            if(bundle_loading == null)
            {
                _bundle_loading.SetActive(is_loading);
            }
            else
            {
                if (is_loading)
                {
                    bundle_loading.StartLoading();
                }
                else
                {
                    bundle_loading.EndLoading();
                }
            }
        }

        /// <summary>
        /// Shows the scene overlay for half a second. Invoke looks up ClearSceneLoading by name, so
        /// renaming that method stops the hide without a compile error. Each call schedules its own
        /// hide, so the first pending hide ends any overlap.
        /// </summary>
        public void ActiveSceneLoading()
        {
            _scene_loading.SetActive(true);

            Invoke("ClearSceneLoading", 0.5f);
        }

        void ClearSceneLoading()
        {
            _scene_loading.SetActive(false);
        }

        private Fade _fade = null;

        public static Loading loading
        {
            get
            {
                return _instance._loading;
            }
        }

        public static Fade fade
        {
            get
            {
                return _instance._fade;
            }
        }

        private ColorPreset _color_preset = null;

        public static ColorPreset color_preset
        {
            get
            {
                return _instance._color_preset;
            }
        }

        [Header("Camera")]
        public Camera _main_camera = null;

        public static Camera main_camera
        {
            get
            {
                return _instance._main_camera;
            }
        }
        
        /// <summary>
        /// Raw zoom index as set; the getter below adds the widescreen offset.
        /// </summary>
        private int _zoom_value = 0;
        public List<float> _fieldOfView = new List<float>();

        public static List<float> camera_fieldOfView
        {
            get
            {
                return _instance._fieldOfView;
            }
        }

        /// <summary>
        /// Adds 2 when the widescreen option is 1 and clamps the result into _fieldOfView's index
        /// range. For example, zoom 1 with widescreen on and five entries gives 3, while zoom 4
        /// with widescreen on gives 6, clamped to 4.
        /// </summary>
        public static int camera_zoom_value
        {
            get
            {
                return Mathf.Clamp(_instance._zoom_value + GameOptionManager.instance._option_data._widescreen_on * 2, 0, _instance._fieldOfView.Count - 1);
            }
            set
            {
                _instance._zoom_value = value;
            }
        }

        public static KeyCode LeftKey
        {
            get
            {
                return _instance._Left_Key;
            }
        }

        public static KeyCode RightKey
        {
            get
            {
                return _instance._Right_Key;
            }           
        }

        public static KeyCode UpKey
        {
            get
            {
                return _instance._Up_Key;
            }
        }

        public static KeyCode DownKey
        {
            get
            {
                return _instance._Down_Key;
            }
        }

        /// <summary>
        /// A fixed joystick button that does not depend on the _NormalAttack field; the skill
        /// properties below follow the same pattern.
        /// </summary>
        public static KeyCode NormalAttack
        {
            get
            {
                return KeyCode.JoystickButton2;
            }
        }

        public static KeyCode Skill_01
        {
            get
            {
                return KeyCode.JoystickButton0;
            }
        }

        public static KeyCode Skill_02
        {
            get
            {
                return KeyCode.JoystickButton1;
            }
        }

        public static KeyCode Skill_03
        {
            get
            {
                return KeyCode.JoystickButton3;
            }
        }

        public static KeyCode Skill_04
        {
            get
            {
                return KeyCode.JoystickButton7;
            }
        }

        public static KeyCode Skill_Back
        {
            get
            {
                return KeyCode.JoystickButton6;
            }
        }

        public static KeyCode Skill_Super
        {
            get
            {
                return KeyCode.JoystickButton5;
            }
        }

        public static KeyCode Skill_Boss
        {
            get
            {
                return KeyCode.JoystickButton4;
            }
        }

        /// <summary>
        /// Version numbers set in the inspector; only the first three have static accessors here.
        /// </summary>
        [Header("Client Version")]
        public int _client_build_version;
        public int _client_patch_version;
        public int _qa_version;
        public int _save_file_version;

        public static int client_build_version
        {
            get
            {
                return _instance._client_build_version;
            }
        }

        public static int client_patch_version
        {
            get
            {
                return _instance._client_patch_version;
            }
        }

        public static int qa_version
        {
            get
            {
                return _instance._qa_version;
            }
        }

        /// <summary>
        /// Set at runtime through the static setters, unlike the inspector versions above.
        /// </summary>
        private int _client_cdn_version;
        private int _client_cdn_type_version;

        public static int client_cdn_version
        {
            get
            {
                return _instance._client_cdn_version;
            }
            set
            {
                _instance._client_cdn_version = value;
            }
        }

        public static int client_cdn_type_version
        {
            get
            {
                return _instance._client_cdn_type_version;
            }
            set
            {
                _instance._client_cdn_type_version = value;
            }
        }
        public static bool is_client_cdn_test
        {
            get;
            set;
        }
        public static string market_version
        {
            get; set;
        }

        public static string _version_text
        {
            get;
            set;
        }

        public static string _os_version_text
        {
            get;
            set;
        }

        /// <summary>
        /// Default music level, applied to _sound_bgm when the field is initialized and again in
        /// Init.
        /// </summary>
        private const float kSoundBgm = 0.7f;

        /// <summary>
        /// The static accessors return these list objects themselves, so callers that add to or
        /// clear them change the shared storage directly.
        /// </summary>
        private List<long> _item_list = new List<long>();
        private List<int> _consumable_item_list = new List<int>();
        private List<int> _consumable_item_count_list = new List<int>();
        private List<long> _pet_item_list = new List<long>();

        public static List<long> item_list
        {
            get
            {
                return _instance._item_list;
            }
        }

        public static List<int> consumable_item_list
        {
            get
            {
                return _instance._consumable_item_list;
            }
        }
        public static List<int> consumable_item_count_list
        {
            get
            {
                return _instance._consumable_item_count_list;
            }
        }
        public static List<long> pet_item_list
        {
            get
            {
                return _instance._pet_item_list;
            }
        }

        private float _sound_bgm = kSoundBgm;
        public float SoundBgmLevel
        {
            get { return _sound_bgm; }
        }

        /// <summary>
        /// Empty until ActionGetIPCountry stores an upper-case code, or ZZ when the lookup returned
        /// nothing.
        /// </summary>
        private string _get_ip_country_code = "";

        public string GetCountryCode()
        {
            return _get_ip_country_code;
        }

        //-------------------------------------------------
        // instance
        //-------------------------------------------------
        private Hub() { }

        /// <summary>
        /// Set in Awake; if more than one Hub wakes, the last one replaces the earlier reference.
        /// </summary>
        private static Hub _instance = null;

        public static Hub instance
        {
            get
            {
                return _instance;
            }
        }

        private GameObject _max_size_guide_1;
        private GameObject _max_size_guide_2;

        private GameObject _max_size_guide_3;
        private GameObject _max_size_guide_4;

        void Awake()
        {
            // Assigned first so that any static accessor reached from the calls below already sees
            // this object.
            _instance = this;

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // These three come from components on the same GameObject and are null if a component
            // is absent.
            _game_proxy = GetComponent<GameServerForHttp>();
            _client_keep_alive = GetComponent<ClientKeepAlive>();
            _client_tracer = GetComponent<ClientTracer>();


            _os_version_text = SystemInfo.operatingSystem;

            Debug.Init();


            ResourcesBundleManager.instance.Init();

            // Keeps the game running when the application loses focus.
            Application.runInBackground = true;

            // Starts the startup chain: PermissionWithUI, then ActionPermissionWithUI,
            // ActionInitialize, ActionGetIPCountry and finally LoadCILogo.
            StartCoroutine(PermissionWithUI());
        }

        IEnumerator PermissionWithUI()
        {
            // Waits for the end of two frames before asking for permissions.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // Passes the storage read and write permissions in the first array and phone-state in
            // the second; the plugin calls ActionPermissionWithUI when it is done.
            CalraroPluginManager.instance.PermissionWithUI(
                new string[] {"android.permission.WRITE_EXTERNAL_STORAGE", "android.permission.READ_EXTERNAL_STORAGE"}, 
                new string[] { "android.permission.READ_PHONE_STATE" }, ActionPermissionWithUI);
        }

        void ActionPermissionWithUI(PermissionWithUIInfo info)
        {
            // Runs whatever the permission result is, because info is not read. Options and
            // languages load before the plugin starts, so ActionInitialize can show a localized
            // error.
            GameOptionManager.instance.Load();
            LanguageManager.instance.Load();
            LanguageManager.instance.InitSystemLang();

            CalraroPluginManager.instance.Initialize(ActionInitialize);
        }
        void ActionInitialize(InitalizeInfo initalize_info)
        {
            // Success moves on to the IP country lookup. Failure shows a notice whose confirm
            // action calls Initialize again, so the chain repeats until the plugin succeeds.
            if (initalize_info.isSuccess == true)
            {
                CalraroPluginManager.instance.GetIPCountry(ActionGetIPCountry);
            }
            else
            {
                string err_message = LanguageManager.instance.GetSystemLang(SystemLangKey.kInitializeFailed);

                // A non-empty error text from the plugin replaces the generic localized message.
                if (string.IsNullOrEmpty(initalize_info.error) == false)
                {
                    err_message = initalize_info.error;
                }

                SystemPopup.Open(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), err_message, ()=> 
                {
                    CalraroPluginManager.instance.Initialize(ActionInitialize);
                });
            }
        }
        void ActionGetIPCountry(string result)
        {
            // Null becomes empty and the text is upper-cased, so "kr" gives "KR"; an empty result
            // then takes the fallback below.
            _get_ip_country_code = (result ?? "").ToUpper();

            // 잘못된 문자열 입력이 들어왔을 경우 세계로 설정.
            if (string.IsNullOrEmpty(_get_ip_country_code))
            {
                _get_ip_country_code = "ZZ";
            }
            // The logo loads only after a country code is stored, whatever its value.
            LoadCILogo();
        }

        void LoadCILogo()
        {
            // Throws a null reference if the Popup object or the logo resource is missing.
            GameObject ui_parent = GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup");
            object resource = Resources.Load("company_logo/company_logo");
            GameObject go = Instantiate(resource as GameObject);
            go.transform.SetParent(ui_parent.transform, false);
        }

        public void Init()
        {
            // The security keys are set before any data or manager is loaded.
            SecurityData.SecurityManager.instance.InitSecurityKey("SECURITY_KEY_PLACEHOLDER", "SECURITY_PASSWORD_PLACEHOLDER");
            // NOTE : 화면 꺼짐 방지 설정.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            _sound_bgm = kSoundBgm;

            _data_mgr = DataManager.instance;
            // Sheet data loads here, before the login scene is opened at the end of Init.
            _data_mgr.LoadDataAll();

            _res_mgr = ResourceManager.instance;

            _sound_mgr = SoundManager.instance;

            _animation_event_mgr = AnimationEventManager.instance;
            _animation_event_mgr.Init();

            _single_effect_mgr = SingleEffectManager.instance;
            _single_effect_mgr.Init();

            // The in-game HUD is found by its scene path; if the path changes, GetComponent is
            // called on null and throws.
            _in_game_hud = GameObject.Find("UI/Canvas/max_size_guide/Canvas/Hud").GetComponent<InGameHud>();

            _obj_pool = ObjectPool.instance;
            _obj_pool.Init();

            _user = User.instance;

            // Added at runtime rather than found, so each Init call adds another NetSocketClient;
            // Init is meant to run once.
            _net_socket_client = gameObject.AddComponent<NetSocketClient>();

            _game_world = GameWorld.instance;

            GameObject loading_ui_parent = GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Loading");
            // The main loading object is parented as loaded and left as it is. The three network
            // overlays below come from one bundle, are parented with worldPositionStays false so
            // they keep their layout under the canvas, and start hidden.
            GameObject loading_go = AssetBundleManager.Load(AssetBundlePath.GetLoadingUIBundlePath(), AssetBundlePath.GetLoadingUIPath()) as GameObject;
            loading_go.transform.SetParent(loading_ui_parent.transform, false);
            _loading = loading_go.GetComponent<Loading>();

            GameObject net_loading_ui_parent = GameObject.Find("UI/Canvas2/max_size_guide/Canvas/NetLoading");

            _net_loading = AssetBundleManager.Load(AssetBundlePath.GetNetLoadingUIBundlePath(), AssetBundlePath.GetNetLoadingUIPath()) as GameObject;
            _net_loading.transform.SetParent(net_loading_ui_parent.transform, false);
            _net_loading.SetActive(false);

            _scene_loading = AssetBundleManager.Load(AssetBundlePath.GetNetLoadingUIBundlePath(), AssetBundlePath.GetSceneLoadingUIPath()) as GameObject;
            _scene_loading.transform.SetParent(net_loading_ui_parent.transform, false);
            _scene_loading.SetActive(false);

            _bundle_loading = AssetBundleManager.Load(AssetBundlePath.GetNetLoadingUIBundlePath(), AssetBundlePath.GetBundleLoadingUIPath()) as GameObject;
            _bundle_loading.transform.SetParent(net_loading_ui_parent.transform, false);
            _bundle_loading.SetActive(false);

            // Color presets are read from the color_preset object in the common bundle.
            GameObject color_preset_go = AssetBundleManager.Load("00_common", "color_preset") as GameObject;
            _color_preset = color_preset_go.GetComponent<ColorPreset>();

            // Fade is likewise found by its path under the second canvas.
            _fade = GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Fade").GetComponent<Fade>();

            _max_size_guide_1 = GameObject.Find("UI/Canvas/max_size_guide/z_left");
            _max_size_guide_2 = GameObject.Find("UI/Canvas/max_size_guide/z_right");

            _max_size_guide_3 = GameObject.Find("UI/Canvas2/max_size_guide/z_left");
            _max_size_guide_4 = GameObject.Find("UI/Canvas2/max_size_guide/z_right");

            // The four side guide objects are turned on only when this device check passes; any
            // guide that was not found is skipped.
            if(Utill.IsIPhoneX() == true)
            {
                if (_max_size_guide_1 != null)
                {
                    _max_size_guide_1.SetActive(true);
                }
                if (_max_size_guide_2 != null)
                {
                    _max_size_guide_2.SetActive(true);
                }
                if (_max_size_guide_3 != null)
                {
                    _max_size_guide_3.SetActive(true);
                }
                if (_max_size_guide_4 != null)
                {
                    _max_size_guide_4.SetActive(true);
                }
            }



            // Set up after every other manager and overlay, then it switches to the login scene,
            // so everything above is in place when that scene starts.
            _scene_mgr = SceneManager.instance;
            _scene_mgr.Init();
            _scene_mgr.ChangeScene(SceneIndex.KLogin);

            // Client tracing starts only after the login scene change has been requested.
            client_tracer.StartClientTracer();
        }

        /// <summary>
        /// Returns the first camera whose culling mask is exactly the UI layer bit and nothing
        /// else. For example, with UI on layer 5 the mask must equal 32, so a camera that draws UI
        /// plus any other layer is skipped. Returns null when no camera matches, and searches the
        /// whole scene on every call.
        /// </summary>
        public static Camera GetUICamera()
        {
            foreach (Camera c in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
            {
                if (c.cullingMask == (1 << UnityEngine.LayerMask.NameToLayer("UI")))
                    return c;
            }

            return null;
        }
        
        public void captureScreenShot()
        {
            StartCoroutine(SaveScreenShot());
        }

        /// <summary>
        /// Waits for the end of the frame so ReadPixels copies the finished frame. The file name is
        /// fixed, so each capture overwrites the previous one in persistent data.
        /// </summary>
        IEnumerator SaveScreenShot()
        {
            yield return new WaitForEndOfFrame();

            string filePath = Application.persistentDataPath + "/GLShareImage.png";

            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            texture.ReadPixels(new Rect(0.0f, 0.0f, Screen.width, Screen.height), 0, 0);
            // Yields one more frame before encoding.
            yield return 0;

            byte[] bytes = texture.EncodeToPNG();
            System.IO.File.WriteAllBytes(filePath, bytes);

            // Destroys the texture once the file is written, so a capture does not leave it in
            // memory.
            DestroyObject(texture);
        }


    }

}
