/*
 * Runs the in-game options popup: it displays settings, lets the player change them and saves
 * them. Open loads the popup prefab, places it under the popup canvas and calls Init, which builds
 * the resolution list and opens the game-option tab. If the current scene is the town, Open also
 * turns off the town's virtual pad and registers EscapeClose with the EscapeManager. OnClickTab
 * shows one board and calls that board's Refresh method, which copies values from
 * GameOptionManager, Hub or local save data onto paired on/off objects. The OnClick handlers write
 * a value, save it and refresh the board again. Update polls the keyboard for two key-rebinding
 * modes. Closing re-enables the pad, and OnDestroy undoes what Start and Open set up.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;
using AssetBundles;
using TorsaLio.CalraroPlugin;

using TorsaLio.GameServer;

namespace TorsaLio
{
    /// <summary>
    /// Component on the option popup prefab. Start attaches it to the game proxy as a stub, so
    /// ProcessReceivedMessage sees server responses while the popup exists.
    /// </summary>
    public class OptionPopup : MonoBehaviour, Stub
    {

        /// <summary>
        /// Keyboard binding slots, numbered from 1. SetKeyboardKey and OnClickSetKeyboard subtract
        /// 1 to get array indexes, so Left uses slot 0 and Menu (value 14) uses slot 13. None gives
        /// -2, which SetKeyboardKey rejects.
        /// </summary>
        public enum KeyboardKeyPos
        {
            None = -1,
            Left = 1,
            Right,
            Up,
            Down,
            Attack,
            Dash,
            Zoom,
            Skill_1,
            Skill_2,
            Skill_3,
            Skill_4,
            Skill_Super,
            Skill_Boss,
            Menu
        }

        #region MEMBER VARIABLES
        /// <summary>
        /// Items cloned from _server_list_item_prefab. RefreshServerList destroys and rebuilds them
        /// each time the server tab opens.
        /// </summary>
        private List<ChangeServerListItem> _change_server_list = new List<ChangeServerListItem>();

        /// <summary>
        /// Dropdown labels such as "1920 x 1080". Each label has the same index as its entry in
        /// _resolutions, so the dropdown index can be passed straight to SetResolution.
        /// </summary>
        private List<string> _str_resolutions = new List<string>();
        /// <summary>
        /// Keys that Update polls in keyboard set mode. InitKeyboardList fills the list only while
        /// it is empty, so it is built once per popup.
        /// </summary>
        private List<KeyCode> _set_keyboard_list = new List<KeyCode>();

        /// <summary>
        /// Values 0 to 11 match the order of _control_setting_text and _control_setting_fx used in
        /// RefreshGameControl and Update.
        /// </summary>
        private enum ControlKeyPos { None = -1, Up, Down, Left, Right, Attack, Skill_1, Skill_2, Skill_3, Skill_4, Back, Super, Boss }
        /// <summary>
        /// Hub key field that Update overwrites in control set mode. With None, a pressed key
        /// matches no switch case and nothing changes.
        /// </summary>
        private ControlKeyPos _control_key_focus = ControlKeyPos.None;

        /// <summary>
        /// Keyboard slot waiting for a key in keyboard set mode. It is reset to None after each
        /// assignment and on every tab change.
        /// </summary>
        private KeyboardKeyPos _keyboard_key_focus = KeyboardKeyPos.None;

        #endregion

        #region UNITY VARIABLES

        [HeaderAttribute("Tab")]
        [SerializeField]
        private GameObject[] _tab_active; // 탭 버튼 액티브 옵션. 순서대로 쓴다.
        [SerializeField]
        private GameObject[] _board; //탭에 해당하는 게시판 오브젝트(전체 껏다 킬 때 유용하라고...)
        [SerializeField]
        private GameObject[] _sub_board; 

        [HeaderAttribute("Game Info")]
        [SerializeField]
        private Text _version_text;
        [SerializeField]
        private Text _player_id_text;

        [HeaderAttribute("Account Link")]
        [SerializeField]
        private GameObject _gamecenter; //연결 아이콘
        [SerializeField]
        private GameObject _gamecenter_gray; //연결 끊김 아이콘
        [SerializeField]
        private Text _gamecenter_connect_text; //연결 상태 텍스트
        [SerializeField]
        private GameObject _google;
        [SerializeField]
        private GameObject _google_gray;
        [SerializeField]
        private Text _google_connect_text;
        [SerializeField]
        private GameObject _facebook;
        [SerializeField]
        private GameObject _facebook_gray;
        [SerializeField]
        private Text _facebook_connect_text;

        [HeaderAttribute("Game Option")]
        [SerializeField]
        private GameObject[] _game_frame_active;
        [SerializeField]
        private GameObject[] _effect_active;
        [SerializeField]
        private GameObject[] _sound_bgm_on_active;
        [SerializeField]
        private GameObject[] _sound_fx_on_active;
        [SerializeField]
        private GameObject[] _sound_voice_on_active;
        [SerializeField]
        private GameObject[] _control_type_active;
        [SerializeField]
        private GameObject[] _control_lock_active;
        [SerializeField]
        private GameObject[] _blind_color_active;
        [SerializeField]
        private GameObject[] _battle_finish_vib_active; // active[0]: on, active[1]: off
        [SerializeField]
        private GameObject[] _wide_screen_active;
        [SerializeField]
        private GameObject _wide_screen_root;

        [HeaderAttribute("Push Option")]
        [SerializeField]
        private GameObject[] _push_on_active; // 0: on, 1: off

        [HeaderAttribute("Language")]
        [SerializeField]
        private GameObject[] _language_active;

        [HeaderAttribute("Unregister")]
        [SerializeField] private GameObject _unregister_root;
        /// <summary>
        /// Shows the random code the player must type before the confirm button works.
        /// </summary>
        [SerializeField] private Text _unregister_number_text;
        [SerializeField] private InputField _unregister_input_number;
        /// <summary>
        /// Overlay on the confirm button. It stays visible until the typed text matches the code.
        /// </summary>
        [SerializeField] private GameObject _unregister_confirm_gray;


        [HeaderAttribute("Change Server")]
        [SerializeField]
        private Transform _server_list_content;
        [SerializeField]
        private GameObject _server_list_item_prefab;
        /// <summary>
        /// Last known push state: -1 unknown, 0 on, 1 off. It starts at -1 in Init and is set by
        /// the push-status callbacks.
        /// </summary>
        private int _is_push_enabled_index;

        [HeaderAttribute("Resolution")]
        [SerializeField]
        private Dropdown _resolution_dropdown;
        /// <summary>
        /// Filled from Screen.resolutions in Init. SetResolution indexes it with the dropdown
        /// value.
        /// </summary>
        private Resolution[] _resolutions;
        /// <summary>
        /// Index of the entry matching the current screen size, or 0 if none matches. SetResolution
        /// updates it.
        /// </summary>
        private int _current_resolution_index;

        [HeaderAttribute("Keypad")]
        [SerializeField] private Text[] _keypad_setting_text;
        /// <summary>
        /// Highlight per keyboard slot. OnClickSetKeyboard shows the highlight of the slot waiting
        /// for a key.
        /// </summary>
        [SerializeField] private GameObject[] _keypad_setting_active;

        [HeaderAttribute("Play Record")]
        [SerializeField] private Text _smith_upgrade_count_text;
        [SerializeField] private Text _smith_compose_count_text;
        [SerializeField] private Text _smith_setoptioncarving_count_text;
        [SerializeField] private Text _smith_mix_count_text;

        [HeaderAttribute("Controller")]
        [SerializeField] private GameObject _control_setting_notice;
        [SerializeField] private Text[] _control_setting_text;
        /// <summary>
        /// Spine effect per control key. Update plays one when its bound key is pressed on the
        /// control tab.
        /// </summary>
        [SerializeField] private GameObject[] _control_setting_fx;
        /// <summary>
        /// True after a control button is clicked until a key is captured, the button is clicked
        /// again, or the tab changes.
        /// </summary>
        private Boolean _is_control_set_mode;
        /// <summary>
        /// Same as above for keyboard slots. While it is true, RefreshKeyboard keeps the slot
        /// highlight showing.
        /// </summary>
        private Boolean _is_keyboard_set_mode;

        /// <summary>
        /// Phase method of the town's virtual pad. It is called with false when the popup opens and
        /// with true when it closes. It stays null outside the town.
        /// </summary>
        private Action<bool> _virtual_pad_event;
        /// <summary>
        /// Optional callback that RunClose calls after asking Unity to destroy the popup.
        /// </summary>
        private Action _close;

        /// <summary>
        /// Set when a language change is confirmed. From then on ChangeLanguage returns at once,
        /// until the bundle reload moves to the login scene.
        /// </summary>
        private bool _is_loading;

        #endregion

        /// <summary>
        /// Id, as a string, of the server picked in the change-server list. RefreshServerList sets
        /// it to the current server, and OnClickChangeServer compares it with the current server
        /// before switching.
        /// </summary>
        public String _select_change_server_id
        {
            get;
            set;
        }

        /// <summary>
        /// Only entry point that creates the popup. Its steps must run in order: build the popup,
        /// attach it, Init, pause the pad, register with the escape stack.
        /// </summary>
        public static void Open()
        {
            var go = (GameObject)AssetBundleManager.Load("03_town", "pop_option", false);
            // Passing false as the second argument keeps the prefab's local position and scale
            // under the popup canvas, instead of its world position.
            go.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var option_popup = go.GetComponent<OptionPopup>();
            option_popup.Init();
            // Only the town scene has a virtual pad to pause. In other scenes _virtual_pad_event
            // is null, and both Open and RunClose skip it.
            if(SceneManager.instance.current_scene is TownScene)
            {
                option_popup._virtual_pad_event = (SceneManager.instance.current_scene as TownScene)._virtualPad.Phase;
            }
            else
            {
                option_popup._virtual_pad_event = null;
            }
            if(option_popup._virtual_pad_event != null)
            {
                option_popup._virtual_pad_event(false);
            }
            // Set before Push so that OnClickClose goes through EscapeManager.Run, and OnDestroy
            // pops the entry only if EscapeClose has not run first.
            option_popup._is_escape_close_apply = true;
            option_popup._escape_manager = EscapeManager.instance;
            option_popup._escape_manager.Push(option_popup.EscapeClose);
        }

        /// <summary>
        /// Called once for each new popup from Open. It clears the HUD, resets the push state,
        /// hides the server-item template, fills the resolution dropdown and shows the game-option
        /// tab.
        /// </summary>
        private void Init()
        {
            Hub.in_game_hud.Release();
            _is_push_enabled_index = -1;
            _server_list_item_prefab.SetActive(false);

            // 해상도 세팅
            _resolutions = Screen.resolutions;
            _current_resolution_index = 0;
            // A later match replaces an earlier one, so if Screen.resolutions lists one size
            // several times, the last entry is selected. If no entry matches Screen.width x
            // Screen.height, index 0 stays selected.
            for (int i = 0; i < _resolutions.Length; i++)
            {
                string opstion = string.Format("{0} x {1}", _resolutions[i].width, _resolutions[i].height);
                _str_resolutions.Add(opstion);
                if (_resolutions[i].width == Screen.width && _resolutions[i].height == Screen.height)
                {
                    _current_resolution_index = i;
                }
            }

            // AddOptions appends to the dropdown. This adds each size once only because Init runs
            // once on a fresh instance whose list starts empty.
            _resolution_dropdown.AddOptions(_str_resolutions);
            _resolution_dropdown.value = _current_resolution_index;
            _resolution_dropdown.RefreshShownValue();


            // Tab 2 is the game-option board, so the popup always opens on that board.
            OnClickTab(2);
        }

        // 게임 정보
        private void RefreshGameInfo()
        {
            // For example, version text "1.0.3" and OS text "iOS 14" give "1.0.3, OS:iOS 14".
            _version_text.text = Hub._version_text + ", OS:" + Hub._os_version_text;

            string server_name = Hub.data_mgr.GetServerName(Hub.instance.SelectServer);

            // Gives text like "[ Server1 ] : PlayerName".
            _player_id_text.text = string.Format("[ {0} ] : {1}", server_name, Hub.user._ds_user_name);
        }

        // 계정 연동
        private void RefreshAccountLink()
        {
            _gamecenter.SetActive(false);
            _google.SetActive(false);
            _facebook.SetActive(false);

            CalraroPluginManager.instance.SetLinkingStatusListener(ActionLinkingStatusChange, null);
            CalraroPluginManager.instance.SetCallbackMoveToLoginUI(ActionMoveToLoginUI);
            CalraroPluginManager.instance.SetCallbackLoadFromServer(ActionLoadFromServer);
            CalraroPluginManager.instance.SetCallbackLinkingMessage(ActionLinkingMessage);
        }

        // 게임 옵션
        private void RefreshGameOption()
        {
            // The whole wide-screen row is shown or hidden, whatever the stored _widescreen_on
            // value.
            if (Utill.IsUseWideOption())
            {
                _wide_screen_root.SetActive(true);
            }
            else
            {
                _wide_screen_root.SetActive(false);
            }

            // 화면배율
            for (int i=0; i<_game_frame_active.Length; ++i)
            {
                if (GameOptionManager.instance._option_data._game_frame == i)
                {
                    _game_frame_active[i].SetActive(true);
                }
                else
                {
                    _game_frame_active[i].SetActive(false);
                }
            }

            // 전투 완료시 진동
            if (GameOptionManager.instance._option_data._battle_finish_vib == true)
            {
                _battle_finish_vib_active[0].SetActive(true);
                _battle_finish_vib_active[1].SetActive(false);
            }
            else
            {
                _battle_finish_vib_active[0].SetActive(false);
                _battle_finish_vib_active[1].SetActive(true);
            }

            // 배경음
            if (GameOptionManager.instance._option_data._sound_bgm_on == true)
            {
                _sound_bgm_on_active[0].SetActive(true);
                _sound_bgm_on_active[1].SetActive(false);
            }
            else
            {
                _sound_bgm_on_active[0].SetActive(false);
                _sound_bgm_on_active[1].SetActive(true);
            }

            // 이펙트음
            if (GameOptionManager.instance._option_data._sound_fx_on == true)
            {
                _sound_fx_on_active[0].SetActive(true);
                _sound_fx_on_active[1].SetActive(false);
            }
            else
            {
                _sound_fx_on_active[0].SetActive(false);
                _sound_fx_on_active[1].SetActive(true);
            }

            // 음성 재생
            if (GameOptionManager.instance._option_data._sound_voice_on == true)
            {
                _sound_voice_on_active[0].SetActive(true);
                _sound_voice_on_active[1].SetActive(false);
            }
            else
            {
                _sound_voice_on_active[0].SetActive(false);
                _sound_voice_on_active[1].SetActive(true);
            }

            // 조작 타입
            for (int i = 0; i < _control_type_active.Length; ++i)
            {
                if (GameOptionManager.instance._option_data._control_type == i)
                {
                    _control_type_active[i].SetActive(true);
                }
                else
                {
                    _control_type_active[i].SetActive(false);
                }
            }

            // 조작 잠금
            for (int i = 0; i < _control_lock_active.Length; ++i)
            {
                if (GameOptionManager.instance._option_data._control_lock == i)
                {
                    _control_lock_active[i].SetActive(true);
                }
                else
                {
                    _control_lock_active[i].SetActive(false);
                }
            }

            // 색맹 모드
            if (GameOptionManager.instance._option_data._blind_color == 0)
            {
                _blind_color_active[0].SetActive(false);
                _blind_color_active[1].SetActive(true);
            }
            else
            {
                _blind_color_active[0].SetActive(true);
                _blind_color_active[1].SetActive(false);
            }

            // 효과
            if (GameOptionManager.instance._option_data._effect_on == 0)
            {
                _effect_active[0].SetActive(true);
                _effect_active[1].SetActive(false);
            }
            else
            {
                _effect_active[0].SetActive(false);
                _effect_active[1].SetActive(true);
            }

            // 와이드 스크린
            if(GameOptionManager.instance._option_data._widescreen_on == 0)
            {
                _wide_screen_active[0].SetActive(false);
                _wide_screen_active[1].SetActive(true);
            }
            else
            {
                _wide_screen_active[0].SetActive(true);
                _wide_screen_active[1].SetActive(false);
            }
        }

        // 푸시 설정
        private void RefreshPushOption()
        {
        }

        private void ActionLinkingStatusChange(LinkingStatusChangeInfo info)
        {
        }

        /// <summary>
        /// Shows the plugin's message. Only when the player confirms does it move to the login
        /// scene.
        /// </summary>
        private void ActionMoveToLoginUI(string result)
        {
            GeneralPopup.Open(result, Hub.GetLang(ExcelSheetData.GlobalText.kConfirm), () =>
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
            });
        }

        private void ActionLoadFromServer(string result)
        {
        }

        /// <summary>
        /// Shows the plugin's linking message with a single confirm button and no follow-up action.
        /// </summary>
        private void ActionLinkingMessage(string result)
        {
            GeneralPopup.Open(result, Hub.GetLang(ExcelSheetData.GlobalText.kConfirm), (Action)null);
        }

        /// <summary>
        /// On success it records the state (0 on, 1 off) and shows the matching element of the
        /// pair. On failure both the index and the UI are left unchanged.
        /// </summary>
        private void ActionGetPushStatus(GetPushStatusInfo info)
        {
            if (info.isSuccess)
            {
                if (info.isPushEnabled)
                {
                    _is_push_enabled_index = 0;
                    _push_on_active[0].SetActive(true);
                    _push_on_active[1].SetActive(false);
                }
                else
                {
                    _is_push_enabled_index = 1;
                    _push_on_active[0].SetActive(false);
                    _push_on_active[1].SetActive(true);
                }
            }
        }

        // 언어 설정
        private void RefreshLanguage()
        {
            // Shows only the button whose index, read as a LanguageType, equals the current
            // language.
            for (int i = 0; i < _language_active.Length; ++i)
            {
                if (_language_active[i] != null)
                {
                    if (LanguageManager.instance.GetCurrentLanguage() == (LanguageType)i)
                    {
                        _language_active[i].SetActive(true);
                    }
                    else
                    {
                        _language_active[i].SetActive(false);
                    }
                }
            }
        }

        // 서버 변경 리스트 세팅
        private void RefreshServerList()
        {
            // Each time the tab opens, the selection starts on the current server, so pressing
            // change right away shows the same-server toast.
            _select_change_server_id = Hub.instance.SelectServer.id.ToString();

            // Old items are destroyed before the rebuild. Without this, reopening the tab would
            // add a second copy of each server.
            for (int i = 0; i < _change_server_list.Count; ++i)
            {
                Destroy(_change_server_list[i].gameObject);
            }
            _change_server_list.Clear();
            ServerListInfo server_list_info = ServerListManager.instance.GetServerList();
            // Each clone gets its server entry and list position, draws itself with ApplyUI, and
            // is made active only after it is fully set up.
            for (int i = 0; i < server_list_info.serverlist.Count; ++i)
            {
                var change_server_list = Instantiate(_server_list_item_prefab);
                change_server_list.transform.SetParent(_server_list_content, false);
                var server_change_list_item = change_server_list.GetComponent<ChangeServerListItem>();
                server_change_list_item.ServerList = server_list_info.serverlist[i];
                server_change_list_item.order = i;
                server_change_list_item.ApplyUI();
                _change_server_list.Add(server_change_list_item);
                change_server_list.SetActive(true);
            }
        }

        /// <summary>
        /// Hides all key effects, then writes the 12 Hub key bindings into labels 0 to 11, in the
        /// same order as ControlKeyPos.
        /// </summary>
        private void RefreshGameControl()
        {
            for (int i = 0; i < _control_setting_fx.Length; ++i)
            {
                _control_setting_fx[i].SetActive(false);
            }

            _control_setting_text[0].text = GetControlKeyText(Hub.instance._Up_Key);
            _control_setting_text[1].text = GetControlKeyText(Hub.instance._Down_Key);
            _control_setting_text[2].text = GetControlKeyText(Hub.instance._Left_Key);
            _control_setting_text[3].text = GetControlKeyText(Hub.instance._Right_Key);
            _control_setting_text[4].text = GetControlKeyText(Hub.instance._NormalAttack);
            _control_setting_text[5].text = GetControlKeyText(Hub.instance._Skill_01);
            _control_setting_text[6].text = GetControlKeyText(Hub.instance._Skill_02);
            _control_setting_text[7].text = GetControlKeyText(Hub.instance._Skill_03);
            _control_setting_text[8].text = GetControlKeyText(Hub.instance._Skill_04);
            _control_setting_text[9].text = GetControlKeyText(Hub.instance._Skill_Back);
            _control_setting_text[10].text = GetControlKeyText(Hub.instance._Skill_Super);
            _control_setting_text[11].text = GetControlKeyText(Hub.instance._Skill_Boss);
        }

        private void RefreshKeyboard()
        {
            // The labels read from the saved option data, not from the Hub fields that the control
            // tab uses.
            GameOptionManager.KeyCodeData key_code_data = GameOptionManager.instance._option_data._key_code_data;

            // The loop follows the label count, so _keyboard_keycode must have at least as many
            // entries as there are labels.
            for (int i = 0; i < _keypad_setting_text.Length; ++i)
            {
                _keypad_setting_text[i].text = GetControlKeyText(key_code_data._keyboard_keycode[i]);
            }

            // While a slot is waiting for a key its highlight stays on, so refreshing only the
            // labels does not hide it.
            if(!_is_keyboard_set_mode)
            {
                for (int i = 0; i < _keypad_setting_active.Length; ++i)
                {
                    _keypad_setting_active[i].SetActive(false);
                }
            }

        }

        /// <summary>
        /// Reads four blacksmith counters from local save data and adds the "회" suffix, so a count
        /// of 3 shows as "3회".
        /// </summary>
        private void RefreshPlayRecord()
        {
            _smith_upgrade_count_text.text = String.Format("{0}회", LocalData._user_save_data._user_info._integrated_data.Smith_Upgrade_Count);
            _smith_compose_count_text.text = String.Format("{0}회", LocalData._user_save_data._user_info._integrated_data.Smith_Compose_Count);
            _smith_setoptioncarving_count_text.text = String.Format("{0}회", LocalData._user_save_data._user_info._integrated_data.Smith_SetOptionCarving_Count);
            _smith_mix_count_text.text = String.Format("{0}회", LocalData._user_save_data._user_info._integrated_data.Smith_Mix_Count);
        }

        /// <summary>
        /// KeyCode.None shows as empty text, so a slot cleared by SetKeyboardKey shows a blank
        /// label. Any other key shows its enum name, such as "LeftShift".
        /// </summary>
        private string GetControlKeyText(KeyCode keycode)
        {
            if(keycode == KeyCode.None)
            {
                return "";
            }

            return keycode.ToString();
        }

        /// <summary>
        /// Redraws the existing server items in place, without destroying and rebuilding them as
        /// RefreshServerList does.
        /// </summary>
        public void RefreshSelectServerList()
        {
            for (int i = 0; i < _change_server_list.Count; ++i)
            {
                _change_server_list[i].ApplyUI();
            }
        }

        #region INTERFACE METHOD

        // 탭 전환
        public void OnClickTab(int index)
        {
            for(Int32 i = 0; i<_tab_active.Length; ++i)
            {
                if(i == index)
                {
                    _tab_active[i].SetActive(true);
                }
                else
                {
                    _tab_active[i].SetActive(false);
                }
            }

            for (Int32 i = 0; i < _board.Length; ++i)
            {
                _board[i].SetActive(false);
            }

            // The unregister panel is closed on every tab change, so a half-entered code never
            // carries over.
            _unregister_root.SetActive(false);
            _is_control_set_mode = false;
            _is_keyboard_set_mode = false;
            _control_key_focus = ControlKeyPos.None;
            _keyboard_key_focus = KeyboardKeyPos.None;

            // An index outside 0 to 8 leaves every board hidden. Tab 8 shows its board without
            // refreshing anything.
            switch(index)
            {
                case 0: //게임정보
                    _board[0].SetActive(true);
                    _sub_board[0].SetActive(true);
                    _sub_board[1].SetActive(false);
                    RefreshGameInfo();
                    break;

                case 1: //게임정보 - 계정연동
                    _board[0].SetActive(true);
                    _sub_board[0].SetActive(false);
                    _sub_board[1].SetActive(true);
                    RefreshAccountLink();
                    break;
                case 2: //게임 옵션
					_board[1].SetActive(true);
					RefreshGameOption();
					break;
                case 3: //푸시 설정
                    _board[2].SetActive(true);
                    RefreshPushOption();
                    break;
                case 4: //언어 변경
                    _board[3].SetActive(true);
                    RefreshLanguage();
                    break;
                case 5: //서버 이동
                    _board[4].SetActive(true);
                    RefreshServerList();
                    break;
                case 6: //조작 설정
                    _board[5].SetActive(true);
                    RefreshGameControl();
                    break;
                case 7:
                    _board[6].SetActive(true);
                    RefreshKeyboard();
                    break;
                case 8:
                    _board[7].SetActive(true);
                    break;
            }
        }

        public void OnClickCopyPlayerID()
        {
            // Copies the same user name that RefreshGameInfo shows, then confirms with a popup.
            UniClipboard.SetText(Hub.user._ds_user_name);
            GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kCopyIDtoClipboard), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm), (Action)null);
        }
        
        /// <summary>
        /// All the option handlers below follow the same order: write the option data, save it,
        /// then redraw the board from the saved values.
        /// </summary>
        public void OnClickGameFrame(int index)
        {
            GameOptionManager.instance._option_data._game_frame = index;
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }
        public void OnClickBattleFinishVib(int index)
        {
            // Button index 0 means on and any other index means off. The sound handlers below use
            // the same rule.
            GameOptionManager.instance._option_data._battle_finish_vib = (index == 0) ? true : false;
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }
        public void OnClickSoundBgm(int index)
        {
            GameOptionManager.instance._option_data._sound_bgm_on = (index == 0) ? true : false;
            GameOptionManager.instance.Save();
            RefreshGameOption();
            // The volume change is applied after saving, using the stored bool, so the sound
            // matches what was saved.
            SoundManager.instance.ControlVolumeBGM(GameOptionManager.instance._option_data._sound_bgm_on);
        }
        public void OnClickSoundFx(int index)
        {
            GameOptionManager.instance._option_data._sound_fx_on = (index == 0) ? true : false;
            GameOptionManager.instance.Save();
            RefreshGameOption();
            SoundManager.instance.ControlVolumeFX(GameOptionManager.instance._option_data._sound_fx_on);
        }
        public void OnClickSoundVoice(int index)
        {
            GameOptionManager.instance._option_data._sound_voice_on = (index == 0) ? true : false;
            GameOptionManager.instance.Save();
            RefreshGameOption();
            SoundManager.instance.ControlVolumeVoice(GameOptionManager.instance._option_data._sound_voice_on);
        }
        public void OnClickControlType(int index)
        {
            // An index below 0 or above the array length is ignored, and nothing is saved.
            if (index >= 0 && index <= _control_type_active.Length)
            {
                GameOptionManager.instance._option_data._control_type = index;
                GameOptionManager.instance.Save();
                RefreshGameOption();
            }
        }
        public void OnClickControlLock(int index)
        {
            // Only 0 and 1 are accepted. The value also goes to game_world.fixed_control_pad, so
            // the pad changes before the save.
            if (index >= 0 && index <= 1)
            {
                GameOptionManager.instance._option_data._control_lock = index;
                Hub.game_world.fixed_control_pad = index;
                GameOptionManager.instance.Save();
                RefreshGameOption();
            }
        }
        public void OnClickBlindColor(int index)
        {
            GameOptionManager.instance._option_data._blind_color = index;
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }
        public void OnClickEffect(int index)
        {
            GameOptionManager.instance._option_data._effect_on = index;
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }
        public void OnClickWideScreen(int index)
        {
            GameOptionManager.instance._option_data._widescreen_on = index;
            // The camera is rotated right after the new value is stored and before saving, so it
            // sees the new setting.
            Hub.game_world.camera_handler.RotationViewCamera();
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }

        public void OnClickPushNotice(int index)
        {
            if (_is_push_enabled_index == index)
                return;
        }

        class ErrorTogglePushStatus
        {
            public bool status;
            public string error;
        }

        /// <summary>
        /// Push-toggle callback. Here isPushEnabled is a string, so bool.Parse accepts only "true"
        /// or "false" in any letter case. It throws on other text or null. State and UI are updated
        /// as in ActionGetPushStatus.
        /// </summary>
        void ActionTogglePushStatus(TogglePushStatusInfo info)
        {
            if (info.isSuccess)
            {
                if (bool.Parse(info.isPushEnabled) == true)
                {
					_is_push_enabled_index = 0;
                    _push_on_active[0].SetActive(true);
                    _push_on_active[1].SetActive(false);
				}
                else
                {
					_is_push_enabled_index = 1;
					_push_on_active[0].SetActive(false);
                    _push_on_active[1].SetActive(true);
				}
            }
        }

        // 언어 변경
        public void OnClickEng()
        {
            ChangeLanguage(LanguageType.kEng);
		}
        public void OnClickKor()
        {
            ChangeLanguage(LanguageType.kKor);
        }
        public void OnClickJpn()
        {
            ChangeLanguage(LanguageType.kJpn);
        }

        public void OnClickTC()
        {
            ChangeLanguage(LanguageType.kTC);
        }

		public void OnClickSC()
		{
			ChangeLanguage(LanguageType.kSC);
		}

        public void OnClickThai()
        {
            ChangeLanguage(LanguageType.kThai);
        }

        /// <summary>
        /// Does nothing while a reload is running or if the language is already current. Otherwise
        /// it asks for confirmation. Only on yes does it store and save the language, then start
        /// loading the table-data bundle for it.
        /// </summary>
        void ChangeLanguage(LanguageType language_type)
        {
            if (_is_loading)
            {
                return;
            }

            if (LanguageManager.instance.GetCurrentLanguage() == language_type)
            {
                // 이미 변경된 언어할 땐 아무것도 하지 않는다.
                return;
            }

            GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmChangeLanguage), Hub.GetLang(ExcelSheetData.GlobalText.kYes), Hub.GetLang(ExcelSheetData.GlobalText.kNo), () => {
                // _is_loading is set first, so any further language button clicks are ignored
                // while the bundle loads.
                _is_loading = true;
                LanguageManager.instance.SetCurrentLanguage(language_type);
                LanguageManager.instance.Save();
                // The bundle path is the table-data path plus a suffix. For kDEV "_dev" is added.
                // For every other value nothing is added.
                string[] download_bundle_path = new string[1] { AssetBundlePath.GetTableDataBundlePath() + GetTableDataCheatName() };
                PatchManager.instance.StartLoadAssetBundles(gameObject, download_bundle_path, null, false);
            });
        }

        /// <summary>
        /// Returns "_dev" only for kDEV. Every other publishing value, listed or not, gives an
        /// empty string.
        /// </summary>
        string GetTableDataCheatName()
        {
            switch(Hub.instance._publishing_company)
            {
                case Hub.PublishingCompany.kDEV:
                    return "_dev";
                case Hub.PublishingCompany.kLORLELIX:
                    return "";
                case Hub.PublishingCompany.kQA:
                    return "";
                case Hub.PublishingCompany.kRelease:
                    return "";
            }

            return "";
        }


        /// <summary>
        /// Clears and reloads all table data, refreshes the header fonts, re-inits the system
        /// language, then goes to the login scene. download_count is not used.
        /// </summary>
        void OnLoadAssetBundleAllComplete(Int32 download_count)
        {
            Hub.data_mgr.ClearDataAll();
            Hub.data_mgr.LoadDataAll();
            SceneManager.instance.header_ui.TextFontRefresh();
            LanguageManager.instance.InitSystemLang();
            Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
        }

        // 서버 변경
        public void OnClickChangeServer()
        {
            // Compares the current server's id with the selected id. If they are equal, a toast is
            // shown and no confirmation appears.
            if (Hub.instance.SelectServer.id.Equals(_select_change_server_id) == true)
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kGuideSameServer));

                return;
            }
            // The confirmation names the target server. Only on yes is the change stored and the
            // login scene loaded.
            GeneralPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmServerChange2), ServerListManager.instance.GetServerName(_select_change_server_id)), Hub.GetLang(ExcelSheetData.GlobalText.kYes), Hub.GetLang(ExcelSheetData.GlobalText.kNo),
                () =>
                {
                    ServerListManager.instance.SetChangeServer(_select_change_server_id);
                    Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
                }
            );
        }

        

        /// <summary>
        /// While the popup is on the escape stack, closing goes through EscapeManager.Run instead
        /// of RunClose, so the close button and the escape key share one path.
        /// </summary>
        public void OnClickClose()
        {
            if(_is_escape_close_apply)
            {
                EscapeManager.instance.Run();
                return;
            }

            RunClose();
        }

        /// <summary>
        /// Re-enables the town pad first, then destroys the popup. Unity destroys the object at the
        /// end of the frame, so _close still runs on a live object.
        /// </summary>
        private void RunClose()
        {
            if (_virtual_pad_event != null)
            {
                _virtual_pad_event(true);

            }
            Destroy(gameObject);
            if (_close != null)
            {
                _close();
            }
        }

        /// <summary>
        /// Clears the flag before closing, so OnClickClose and OnDestroy no longer treat the popup
        /// as being on the escape stack, and OnDestroy does not call Pop.
        /// </summary>
        private void EscapeClose()
        {
            _is_escape_close_apply = false;

            RunClose();
        }

        public void OnClickHomePage()
        {
            // The homepage, help and linking buttons below each call the matching
            // CalraroPluginManager method; this class handles only the callbacks set in
            // RefreshAccountLink.
            CalraroPluginManager.instance.OpenHomePage();
        }

        public void OnClickUserAgreement()
        {
        }

        public void OnClickPrivateProtectPolicy()
        {
        }

        public void OnClickHelp()
        {
            CalraroPluginManager.instance.OpenHelp();
        }

        public void OnClickStaffs()
        {
            // Staff-roll and special-thanks buttons open the same StaffrollPopup, each with its
            // own text key.
            StaffrollPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kStaffRoll));
        }

        public void OnClickSpecialThanks()
        {
            StaffrollPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kSpecialThanksRoll));
        }

        public void OnClickLinkGameCenter()
        {
            CalraroPluginManager.instance.GameCenterLinking();
        }

        public void OnClickLinkGoogle()
        {
            CalraroPluginManager.instance.GooglePlusLinking();
        }

        public void OnClickLinkFacebook()
        {
            CalraroPluginManager.instance.FacebookLinking();
        }

        /// <summary>
        /// Opens the account-deletion panel with a new code on every open. Random.Range with int
        /// bounds excludes the maximum, so the code is between 100000 and 999998. The input is
        /// cleared and confirm is disabled until the code matches.
        /// </summary>
        public void OnClickUnregister()
        {
            int rand_num = UnityEngine.Random.Range(100000, 999999);

            _unregister_number_text.text = rand_num.ToString();
            _unregister_input_number.text = "";
            _unregister_confirm_gray.SetActive(true);
            _unregister_root.SetActive(true);
        }

        /// <summary>
        /// The text argument is not used. The method reads the input field directly and shows
        /// confirm only on an exact match; for example "123456" does not match " 123456".
        /// </summary>
        public void OnEndEditUnregisterNumver(String text)
        {
            if(_unregister_input_number.text.Equals(_unregister_number_text.text) == true)
            {
                _unregister_confirm_gray.SetActive(false);
            }
            else
            {
                _unregister_confirm_gray.SetActive(true);
            }
        }

        public void OnClickUnregisterConfirm()
        {
            // The match is checked again here, so confirm does nothing if the input changed after
            // editing ended.
            if (_unregister_input_number.text.Equals(_unregister_number_text.text) == true)
            {
                CalraroPluginManager.instance.Unregister(ActionUnregister);
            }
        }

        public void OnClickUnregisterCancel()
        {
            _unregister_root.SetActive(false);
        }

        // 키보드 리스트
        private void InitKeyboardList()
        {
            if (_set_keyboard_list.Count == 0)
            {
                // 특수문자
                _set_keyboard_list.Add(KeyCode.Escape);

                _set_keyboard_list.Add(KeyCode.BackQuote);
                _set_keyboard_list.Add(KeyCode.Minus);
                _set_keyboard_list.Add(KeyCode.Equals);
                _set_keyboard_list.Add(KeyCode.Backspace);

                _set_keyboard_list.Add(KeyCode.LeftBracket);
                _set_keyboard_list.Add(KeyCode.RightBracket);
                _set_keyboard_list.Add(KeyCode.Backslash);
                _set_keyboard_list.Add(KeyCode.Semicolon);
                _set_keyboard_list.Add(KeyCode.Quote);
                _set_keyboard_list.Add(KeyCode.Comma);
                _set_keyboard_list.Add(KeyCode.Period);
                _set_keyboard_list.Add(KeyCode.Slash);

                // 스페이스바
                _set_keyboard_list.Add(KeyCode.Space);

                // 쉬프트 / 커맨드
                _set_keyboard_list.Add(KeyCode.LeftShift);
                _set_keyboard_list.Add(KeyCode.RightShift);
                _set_keyboard_list.Add(KeyCode.LeftCommand);
                _set_keyboard_list.Add(KeyCode.RightCommand);

                // 컨트롤 / 알트 / 커맨드
                _set_keyboard_list.Add(KeyCode.LeftControl);
                _set_keyboard_list.Add(KeyCode.RightControl);
                _set_keyboard_list.Add(KeyCode.LeftAlt);
                _set_keyboard_list.Add(KeyCode.RightAlt);
                _set_keyboard_list.Add(KeyCode.LeftCommand);
                _set_keyboard_list.Add(KeyCode.RightCommand);

                // 방향키
                _set_keyboard_list.Add(KeyCode.UpArrow);
                _set_keyboard_list.Add(KeyCode.DownArrow);
                _set_keyboard_list.Add(KeyCode.LeftArrow);
                _set_keyboard_list.Add(KeyCode.RightArrow);

                // 숫자 (Alpha0 ~ Alpha9)
                for (int alpha_index = (int)KeyCode.Alpha0; alpha_index <= (int)KeyCode.Alpha9; ++alpha_index)
                {
                    _set_keyboard_list.Add((KeyCode)alpha_index);
                }

                // 알파벳 (A ~ Z)
                for (int alpha_index = (int)KeyCode.A; alpha_index <= (int)KeyCode.Z; ++alpha_index)
                {
                    _set_keyboard_list.Add((KeyCode)alpha_index);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Keyboard set mode checks only the keys in _set_keyboard_list. If several are pressed
            // in one frame, the first one ends the mode and SetKeyboardKey ignores the rest.
            if (_is_keyboard_set_mode)
            {
                InitKeyboardList();
                for (int i = 0; i < _set_keyboard_list.Count; ++i)
                {
                    if (Input.GetKeyDown(_set_keyboard_list[i]))
                    {
                        SetKeyboardKey(_set_keyboard_list[i]);
                    }
                }
            }

            if (_is_control_set_mode)
            {
                _control_setting_notice.SetActive(true);

                // Control set mode checks every KeyCode value each frame. It skips None, mouse
                // buttons 0 to 6 and a few keys such as Backspace, Delete, Tab and Menu, so those
                // can never be bound here.
                foreach (KeyCode key_code in Enum.GetValues(typeof(KeyCode)))
                {
                    //사용하지 않는 키정보.
                    if (key_code == KeyCode.None || key_code == KeyCode.Mouse0 || key_code == KeyCode.Mouse1 || key_code == KeyCode.Mouse2 || key_code == KeyCode.Mouse3 || key_code == KeyCode.Mouse4 || key_code == KeyCode.Mouse5 || key_code == KeyCode.Mouse6 ||
                        key_code == KeyCode.Backspace || key_code == KeyCode.Delete || key_code == KeyCode.Tab || key_code == KeyCode.Clear || key_code == KeyCode.Pause || key_code == KeyCode.Menu)
                        continue;

                    if (Input.GetKeyDown(key_code))
                    {
                        // SetControlKey sets the focus back to None. Any other key pressed in the
                        // same frame then matches no case and is dropped.
                        switch(_control_key_focus)
                        {
                            case ControlKeyPos.Up:
                                SetControlKey(out Hub.instance._Up_Key,key_code);
                                break;
                            case ControlKeyPos.Down:
                                SetControlKey(out Hub.instance._Down_Key, key_code);
                                break;
                            case ControlKeyPos.Left:
                                SetControlKey(out Hub.instance._Left_Key, key_code);
                                break;
                            case ControlKeyPos.Right:
                                SetControlKey(out Hub.instance._Right_Key, key_code);
                                break;
                            case ControlKeyPos.Attack:
                                SetControlKey(out Hub.instance._NormalAttack, key_code);
                                break;
                            case ControlKeyPos.Skill_1:
                                SetControlKey(out Hub.instance._Skill_01, key_code);
                                break;
                            case ControlKeyPos.Skill_2:
                                SetControlKey(out Hub.instance._Skill_02, key_code);
                                break;
                            case ControlKeyPos.Skill_3:
                                SetControlKey(out Hub.instance._Skill_03, key_code);
                                break;
                            case ControlKeyPos.Skill_4:
                                SetControlKey(out Hub.instance._Skill_04, key_code);
                                break;
                            case ControlKeyPos.Back:
                                SetControlKey(out Hub.instance._Skill_Back, key_code);
                                break;
                            case ControlKeyPos.Super:
                                SetControlKey(out Hub.instance._Skill_Super, key_code);
                                break;
                            case ControlKeyPos.Boss:
                                SetControlKey(out Hub.instance._Skill_Boss, key_code);
                                break;
                        }
                    }
                }
            }
            else
            {
                _control_setting_notice.SetActive(false);

                // When the control tab is showing and no key is being rebound, pressing a bound
                // key plays its effect. If several are pressed in one frame, the last check wins;
                // for example, Up and Attack together give pos 4.
                if (_tab_active[6].activeInHierarchy == true)
                {
                    int pos = -1;

                    if (Input.GetKeyDown(Hub.instance._Up_Key))
                    {
                        pos = 0;
                    }
                    if (Input.GetKeyDown(Hub.instance._Down_Key))
                    {
                        pos = 1;
                    }
                    if (Input.GetKeyDown(Hub.instance._Left_Key))
                    {
                        pos = 2;
                    }
                    if (Input.GetKeyDown(Hub.instance._Right_Key))
                    {
                        pos = 3;
                    }

                    if (Input.GetKeyDown(Hub.instance._NormalAttack))
                    {
                        pos = 4;
                    }
                    if (Input.GetKeyDown(Hub.instance._Skill_01))
                    {
                        pos = 5;
                    }
                    if (Input.GetKeyDown(Hub.instance._Skill_02))
                    {
                        pos = 6;
                    }
                    if (Input.GetKeyDown(Hub.instance._Skill_03))
                    {
                        pos = 7;
                    }
                    if (Input.GetKeyDown(Hub.instance._Skill_04))
                    {
                        pos = 8;
                    }
                    if (Input.GetKeyDown(Hub.instance._Skill_Back))
                    {
                        pos = 9;
                    }
                    if (Input.GetKeyDown(Hub.instance._Skill_Super))
                    {
                        pos = 10;
                    }
                    if (Input.GetKeyDown(Hub.instance._Skill_Boss))
                    {
                        pos = 11;
                    }

                    // pos is checked against the effect count, so a shorter array skips keys
                    // instead of throwing.
                    if (pos >= 0 && pos < _control_setting_fx.Length)
                    {
                        // The effect plays only if the object has a SkeletonAnimation. It plays
                        // "animation" once on track 0, starting from the beginning each time.
                        var spine_skeletion_anim = _control_setting_fx[pos].GetComponent<SkeletonAnimation>();

                        if (spine_skeletion_anim != null)
                        {
                            _control_setting_fx[pos].SetActive(true);
                            spine_skeletion_anim.state.SetAnimation(0, "animation", false);
                        }
                    }
                }
            }
        }

        // 조작 설정
        private void SetControlKey(out KeyCode output, KeyCode input)
        {
            output = input;
            _is_control_set_mode = false;
            _control_key_focus = ControlKeyPos.None;
            RefreshGameControl();

        }
        /// <summary>
        /// Each control button switches set mode on or off. If another control is already waiting,
        /// a click turns the mode off instead of moving the focus; for example, clicking Up then
        /// Down leaves nothing waiting. The other control buttons below work the same way.
        /// </summary>
        public void OnClickControlUp()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Up;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlDown()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Down;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlLeft()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Left;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlRight()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Right;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlAttack()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Attack;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlSkill_1()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Skill_1;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlSkill_2()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Skill_2;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlSkill_3()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Skill_3;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlSkill_4()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Skill_4;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlBack()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Back;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlSuper()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Super;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }
        public void OnClickControlBoss()
        {
            _is_control_set_mode = !_is_control_set_mode;
            if (_is_control_set_mode == true)
            {
                _control_key_focus = ControlKeyPos.Boss;
            }
            else
            {
                _control_key_focus = ControlKeyPos.None;
            }
        }

        /// <summary>
        /// Stores a captured key in the focused keyboard slot. The slot is the focus value minus 1,
        /// for example Attack (5) goes to slot 4.
        /// </summary>
        private void SetKeyboardKey(KeyCode input)
        {
            int key_index = (int)_keyboard_key_focus - 1;

            // 포커스가 잡힌 키가 없는 경우
            if (_is_keyboard_set_mode == false || key_index < 0)
                return;

            // 포커스가 잡힌 메뉴 키가 아닌 경우
            if (input == KeyCode.Escape && _keyboard_key_focus != KeyboardKeyPos.Menu)
                return;

            // 중복되는 키가 있으면 키 값을 초기화
            var key_code_data = GameOptionManager.instance._option_data._key_code_data;
            // A key can be bound to only one slot. If slot 2 holds Space and Space is now given to
            // slot 0, slot 2 becomes None and its label goes blank.
            for (int i = 0; i < key_code_data._keyboard_keycode.Length; ++i)
            {
                if (key_code_data._keyboard_keycode[i] == input)
                    key_code_data._keyboard_keycode[i] = KeyCode.None;
            }

            // 뽑아둔 인덱스를 가지고 세팅
            key_code_data._keyboard_keycode[key_index] = input;

            _is_keyboard_set_mode = false;
            _keyboard_key_focus = KeyboardKeyPos.None;

            // Saves before redrawing, so the labels show the stored bindings.
            GameOptionManager.instance.Save();
            RefreshKeyboard();
        }

        /// <summary>
        /// key_pos runs from 1 to 14, as in KeyboardKeyPos. Clicking the waiting slot again cancels
        /// it. Clicking a different slot switches to that slot: the mode turns off, the focus does
        /// not match, and the recursive call turns the mode back on for the new slot.
        /// </summary>
        public void OnClickSetKeyboard(int key_pos)
        {
            for (int i = 0; i < _keypad_setting_active.Length; ++i)
            {
                _keypad_setting_active[i].SetActive(false);
            }

            _is_keyboard_set_mode = !_is_keyboard_set_mode;

            if (_is_keyboard_set_mode == true)
            {
                // key_pos - 1 selects the highlight, so Left (1) uses element 0.
                _keypad_setting_active[key_pos - 1].SetActive(true);
                _keyboard_key_focus = (KeyboardKeyPos)key_pos;
            }
            else
            {
                if (_keyboard_key_focus == (KeyboardKeyPos)key_pos)
                    _keyboard_key_focus = KeyboardKeyPos.None;
                else
                    OnClickSetKeyboard(key_pos);
            }
        }

        /// <summary>
        /// Applies the resolution at the dropdown index and keeps the current full-screen state.
        /// The index must be a valid index into _resolutions.
        /// </summary>
        public void SetResolution(int resolution_index)
        {
            _current_resolution_index = resolution_index;
            Resolution ns = _resolutions[resolution_index];
            Screen.SetResolution(ns.width, ns.height, Screen.fullScreen);
        }

        private void SetFullScreen(bool is_fullscreen)
        {
            Screen.fullScreen = is_fullscreen;
        }

        /// <summary>
        /// On success, stops the keep-alive, clears the selected hero and sends the unregister
        /// request. ProcessReceivedMessage then moves to the login scene when the reply arrives. On
        /// failure, shows an error with the plugin's result text.
        /// </summary>
        private void ActionUnregister(UnregisterInfo unregister_info)
        {
            if (unregister_info.isSuccess == true)
            {
                Hub.client_keep_alive.StopKeepAlive();
                Hub.user._selected_hero = null;
                Hub.game_proxy.Unregister();
            }
            else
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kLeaveAccountFailed), unregister_info.result, null);
            }
        }

        /// <summary>
        /// True while EscapeClose is on the escape stack. Open sets it and EscapeClose clears it,
        /// and OnClickClose and OnDestroy check it.
        /// </summary>
        private bool _is_escape_close_apply;

        /// <summary>
        /// The escape manager that EscapeClose was pushed to.
        /// </summary>
        private EscapeManager _escape_manager
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Registers the popup with the game world and the game proxy, and sets IsEscapeLock.
        /// OnDestroy undoes each of these.
        /// </summary>
        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            Hub.game_proxy.AttachStub(this);

            EscapeManager.instance.IsEscapeLock = true;
        }

        /// <summary>
        /// Clears IsEscapeLock, detaches the stub, and pops the escape entry only if EscapeClose
        /// has not run. Otherwise the entry would be popped twice.
        /// </summary>
        private void OnDestroy()
        {
            EscapeManager.instance.IsEscapeLock = false;
            Hub.game_proxy.DetachStub(this);

            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Pop();
            }
        }

        #region STUB METHOD
        /// <summary>
        /// Handles only the kUnregister reply: it goes to the login scene and returns true to mark
        /// the message as handled. Any other message returns false.
        /// </summary>
        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            if (msg.rmi_id == RmiID.kUnregister)
            {
                Hub.scene_mgr.ChangeScene(SceneIndex.KLogin);
                return true;
            }

            return false;
        }
        #endregion
    }
}
