/*
 * Builds and runs the options popup. Open loads the popup asset from a bundle, parents it under
 * the UI popup canvas and runs Init, which fills the dropdowns and sliders from
 * GameOptionManager's saved option data, then registers EscapeClose with EscapeManager. Tab
 * buttons go through OnClickTab, which shows one board and redraws it from the saved data. Every
 * edit handler writes straight into GameOptionManager.instance._option_data, calls Save and
 * redraws, so the saved data is the only state and the widgets only show it. Resolution and window
 * changes keep a backup and open a confirmation popup whose No answer restores it. Key rebinding
 * is a small state machine shared by OnClickSetKeyboard, Update and SetKeyboardKey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class OptionConsolePopup : MonoBehaviour
    {
        [Header("Tab")]
        [SerializeField] GameObject[] _tab_active = null;
        [SerializeField] GameObject[] _board = null;
        [SerializeField] GameObject _language_tab = null;
        [SerializeField] GameObject _joypad_lock = null;
        /// <summary>
        /// SetResolution, SetWindowMode and SetJoypad ignore calls unless this matches their tab.
        /// This stays GameSetting while Init sets dropdown values from code, so those changes are
        /// never written back.
        /// </summary>
        TabPos _tab_pos;

        [Header("Game Option")]
        [SerializeField] GameObject[] _game_frame_active = null;
        [SerializeField] GameObject[] _effect_active = null;
        /// <summary>
        /// Two-element on/off indicators: element 0 is shown when the sound is on, element 1 when
        /// it is off.
        /// </summary>
        [SerializeField] GameObject[] _sound_bgm_on_active = null;
        [SerializeField] GameObject _sound_bgm_toggle_active = null;
        [SerializeField] Slider _sound_bgm_slider = null;
        [SerializeField] GameObject[] _sound_fx_on_active = null;
        [SerializeField] GameObject _sound_fx_toggle_active = null;
        [SerializeField] Slider _sound_fx_slider = null;
        [SerializeField] GameObject[] _blind_color_active = null;
        [SerializeField] GameObject[] _button_guide_active = null;

        [Header("Resolution")]
        [SerializeField] Dropdown _resolution_dropdown = null;
        [SerializeField] Dropdown _window_mode_dropdown = null;
        /// <summary>
        /// Index into _resolutions of the size currently applied; BackupRestoreResolution copies it
        /// before each change.
        /// </summary>
        int _current_resolution_index = 0;
        /// <summary>
        /// False while InitResolutions fills the dropdowns and while RestoreResolution sets them
        /// back, so those value changes never open a confirmation popup.
        /// </summary>
        bool _is_use_restore_resolution = false;
        int _restore_resolution_index = 0;
        bool _restore_fullscreen = false;

        /// <summary>
        /// Filtered copy of Screen.resolutions in the same order as the strings added to
        /// _resolution_dropdown, so a dropdown index is also an index into this list.
        /// </summary>
        List<Resolution> _resolutions = new List<Resolution>();
        List<string> _str_resolutions = new List<string>();
        List<string> _str_windows = new List<string>();
        /// <summary>
        /// Passed as the last argument of each resolution confirmation popup.
        /// </summary>
        float _restore_wait_time = 15f;

        [Header("Language")]
        [SerializeField] GameObject[] _language_active = null;

        [Header("Keypad")]
        [SerializeField] Text[] _keypad_setting_text = null;
        [SerializeField] GameObject[] _keypad_setting_active = null;
        [SerializeField] Text[] _shortcut_setting_text = null;
        [SerializeField] GameObject[] _shortcut_setting_active = null;

        /// <summary>
        /// Values start at 1, so a UI button can pass its KeyboardKeyPos directly. The slot in
        /// _keyboard_keycode is the value minus one: Attack (5) uses slot 4, and None (-1) maps to
        /// no slot.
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
            Menu,
        }

        public enum ShortCutKeyPos
        {
            None = -1,
            HeroChange = 1,
            Achievement,
            ItemCollection,
            Raid,
            Story,
            Shop,
            Fashion,
            Smith,
            Skill,
            HeroManager,
        }

        /// <summary>
        /// Update polls only the keys in this list, so only these keys can be bound.
        /// </summary>
        List<KeyCode> _set_keyboard_list = new List<KeyCode>();
        /// <summary>
        /// The action waiting for a new key; None when no rebind is in progress.
        /// </summary>
        KeyboardKeyPos _keyboard_key_focus = KeyboardKeyPos.None;
        bool _is_keyboard_set_mode = false;

        [Header("Joypad")]
        [SerializeField] Dropdown _joypad_A = null;
        [SerializeField] Dropdown _joypad_B = null;
        [SerializeField] Dropdown _joypad_X = null;
        [SerializeField] Dropdown _joypad_Y = null;
        [SerializeField] Dropdown _joypad_LB = null;
        [SerializeField] Dropdown _joypad_LT = null;
        [SerializeField] Dropdown _joypad_RB = null;
        [SerializeField] Dropdown _joypad_RT = null;

        /// <summary>
        /// Option labels shared by every joypad dropdown. A dropdown index is cast straight to
        /// GameOptionManager.JoypadSkill, so the label order must follow that enum's order.
        /// </summary>
        List<string> _str_skills = new List<string>();
        /// <summary>
        /// Turns the town virtual pad off while the popup is open (false) and back on when it
        /// closes (true).
        /// </summary>
        System.Action<bool> _virtual_pad_event = null;
        System.Action _close = null;

        [Header("Help")]
        [SerializeField] GameObject[] _help_tab_active = null;
        [SerializeField] GameObject[] _help_desc_object = null;

        public enum TabPos
        {
            GameSetting = 0,
            Graphic,
            Language,
            Keypad,
            Joypad,
            Help,
        }

        /// <summary>
        /// Set in Open. _is_escape_close_apply stays true until EscapeClose runs; OnClickClose and
        /// OnDestroy read it to tell whether the entry pushed in Open is still outstanding.
        /// </summary>
        EscapeManager _escape_manager { get; set; }
        bool _is_escape_close_apply { get; set; }
        /// <summary>
        /// Set once a language change starts loading bundles and blocks further changes. It is not
        /// cleared here because the popup closes when loading finishes.
        /// </summary>
        bool _is_loading = false;

        /// <summary>
        /// Static entry point. The object returned by AssetBundleManager.Load is parented and used
        /// as the popup, and Init runs before the escape handler is registered.
        /// </summary>
        public static void Open(bool is_title)
        {
            GameObject source = AssetBundleManager.Load("03_town", "pop_option_console") as GameObject;
            GameObject game_object = GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup");
            source.transform.SetParent(game_object.transform, false);
            OptionConsolePopup option_console_popup = source.GetComponent<OptionConsolePopup>();
            option_console_popup.Init(is_title);
            // Only TownScene supplies a virtual pad to suspend; in any other scene the callback
            // stays null, and RunClose skips it.
            if (SceneManager.instance.current_scene is TownScene)
            {
                option_console_popup._virtual_pad_event = (SceneManager.instance.current_scene as TownScene)._virtualPad.Phase;
            }
            else
            {
                option_console_popup._virtual_pad_event = null;
            }

            if (option_console_popup._virtual_pad_event != null)
            {
                option_console_popup._virtual_pad_event(false);
            }

            // Pushing EscapeClose lets the Escape stack close this popup; the flag records that
            // the pushed entry is still outstanding.
            option_console_popup._is_escape_close_apply = true;
            option_console_popup._escape_manager = EscapeManager.instance;
            option_console_popup._escape_manager.Push(option_console_popup.EscapeClose);
        }

        /// <summary>
        /// Releases the in-game HUD, hides the language tab outside the title screen, fills every
        /// control from saved data and opens the first tab last. _tab_pos is still GameSetting
        /// while dropdown values are set, so the Graphic and Joypad handlers reject those changes.
        /// </summary>
        void Init(bool is_title)
        {
            Hub.in_game_hud.Release();
            if (is_title == false)
                _language_tab.SetActive(false);
            if (_joypad_lock != null)
                _joypad_lock.SetActive(false);
            InitResolutions();
            InitKeyboardList();
            InitJoypad();
            InitSound();
            OnClickTab(0);
        }

        /// <summary>
        /// Keeps only sizes at least as wide as 4:3. For example, 1920x1080 (1.78) and 1024x768
        /// (1.33) pass, while 1280x1024 (1.25) is dropped. If nothing passes, every reported
        /// resolution is used instead.
        /// </summary>
        void InitResolutions()
        {
            _resolutions.Clear();
            float ratio = 4.0f / 3.0f;
            for (int i = 0; i < Screen.resolutions.Length; ++i)
            {
                // Both sides are cast to float so integer division does not truncate the ratio.
                if ((float)Screen.resolutions[i].width / (float)Screen.resolutions[i].height >= ratio)
                {
                    _resolutions.Add(Screen.resolutions[i]);
                }
            }
            if (_resolutions.Count == 0)
            {
                for (int i = 0; i < Screen.resolutions.Length; ++i)
                {
                    _resolutions.Add(Screen.resolutions[i]);
                }
            }
            _current_resolution_index = 0;
            // Selects the entry that matches the current screen size. When several entries share
            // that size the last one wins, and with no match the index stays 0.
            for (int i = 0; i < _resolutions.Count; ++i)
            {
                string lang = string.Format("{0} x {1}", _resolutions[i].width, _resolutions[i].height);
                _str_resolutions.Add(lang);
                if (_resolutions[i].width == Screen.width)
                {
                    if (_resolutions[i].height == Screen.height)
                    {
                        _current_resolution_index = i;
                    }
                }
            }
            _resolution_dropdown.AddOptions(_str_resolutions);
            _resolution_dropdown.value = _current_resolution_index;
            _resolution_dropdown.RefreshShownValue();
            _str_windows.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamFullscreen));
            _str_windows.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamWindow));
            _window_mode_dropdown.AddOptions(_str_windows);

            // Window option 0 is fullscreen and option 1 is windowed, matching the order in which
            // the two strings were added.
            if (Screen.fullScreen == true)
            {
                _window_mode_dropdown.value = (int)0;
            }
            else
            {
                _window_mode_dropdown.value = (int)1;
            }
            _window_mode_dropdown.RefreshShownValue();
            // From here on, dropdown changes may open the confirmation popup.
            _is_use_restore_resolution = true;
        }

        /// <summary>
        /// UI buttons call this with the tab index. Any rebind in progress is cancelled so a key
        /// press on another tab is not captured. Graphic (1) has no redraw step because its
        /// dropdowns were filled in InitResolutions and its own handlers keep them current.
        /// </summary>
        public void OnClickTab(int index)
        {
            _tab_pos = (TabPos)index;
            for (int i = 0; i < _tab_active.Length; ++i)
            {
                if (i == index)
                    _tab_active[i].SetActive(true);
                else
                    _tab_active[i].SetActive(false);
            }

            for (int i = 0; i < _board.Length; ++i)
            {
                if (i == index)
                    _board[i].SetActive(true);
                else
                    _board[i].SetActive(false);
            }
            _is_keyboard_set_mode = false;
            _keyboard_key_focus = KeyboardKeyPos.None;
            switch (index)
            {
                case 0:
                    RefreshGameOption();
                    break;
                case 2:
                    RefreshLanguage();
                    break;
                case 3:
                    RefreshKeyboard();
                    break;
                case 4:
                    RefreshJoypad();
                    break;
                case 5:
                    OnClickHelpTab(0);
                    break;
            }
        }

        /// <summary>
        /// Redraws the Game Option board from saved data. Each indicator is set both on and off, so
        /// the board is correct whatever was shown before.
        /// </summary>
        void RefreshGameOption()
        {
            for (int i = 0; i < _game_frame_active.Length; ++i)
            {
                // Frame and button-guide choices are stored as the index of the selected object;
                // for example, _game_frame 2 shows only _game_frame_active[2].
                if (GameOptionManager.instance._option_data._game_frame == i)
                {
                    _game_frame_active[i].SetActive(true);
                }
                else
                {
                    _game_frame_active[i].SetActive(false);
                }
            }

            // When a sound is off, its slider is made non-interactive but keeps its stored value.
            if (GameOptionManager.instance._option_data._sound_bgm_on == true)
            {
                _sound_bgm_toggle_active.SetActive(true);
                _sound_bgm_slider.interactable = true;
                _sound_bgm_on_active[0].SetActive(true);
                _sound_bgm_on_active[1].SetActive(false);
            }
            else
            {
                _sound_bgm_toggle_active.SetActive(false);
                _sound_bgm_slider.interactable = false;
                _sound_bgm_on_active[0].SetActive(false);
                _sound_bgm_on_active[1].SetActive(true);
            }

            if (GameOptionManager.instance._option_data._sound_fx_on == true)
            {
                _sound_fx_toggle_active.SetActive(true);
                _sound_fx_slider.interactable = true;
                _sound_fx_on_active[0].SetActive(true);
                _sound_fx_on_active[1].SetActive(false);
            }
            else
            {
                _sound_fx_toggle_active.SetActive(false);
                _sound_fx_slider.interactable = false;
                _sound_fx_on_active[0].SetActive(false);
                _sound_fx_on_active[1].SetActive(true);
            }

            // Blind color 0 shows element 1; any other value shows element 0.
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

            // Effect works the other way round: 0 shows element 0 and any other value shows
            // element 1.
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

            for (int i = 0; i < _button_guide_active.Length; ++i)
            {
                if (GameOptionManager.instance._option_data._button_guide == i)
                {
                    _button_guide_active[i].SetActive(true);
                }
                else
                {
                    _button_guide_active[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Highlights the entry whose index equals the current LanguageType as an int. Null entries
        /// are skipped, so the array may leave gaps.
        /// </summary>
        void RefreshLanguage()
        {
            for (int i = 0; i < _language_active.Length; ++i)
            {
                if (_language_active[i] != null)
                {
                    if ((int)LanguageManager.instance.GetCurrentLanguage() == i)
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

        string GetKeyboardKeycodeText(KeyCode keycode)
        {
            return GameOptionManager.instance.GetKeyboardKeycodeText(keycode);
        }

        /// <summary>
        /// Slot i of _keyboard_keycode is drawn into text i, so _keypad_setting_text must follow
        /// KeyboardKeyPos order starting at Left.
        /// </summary>
        void RefreshKeyboard()
        {
            GameOptionManager.KeyCodeData key_data = GameOptionManager.instance._option_data._key_code_data;
            for (int i = 0; i < _keypad_setting_text.Length; ++i)
            {
                _keypad_setting_text[i].text = GetKeyboardKeycodeText(key_data._keyboard_keycode[i]);
            }

            // During a rebind, the highlight set by OnClickSetKeyboard stays on.
            if (_is_keyboard_set_mode == false)
            {
                for (int i = 0; i < _keypad_setting_active.Length; ++i)
                {
                    _keypad_setting_active[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Each handler in this group stores the chosen index, saves at once and redraws the board.
        /// </summary>
        public void OnClickGameFrame(int index)
        {
            GameOptionManager.instance._option_data._game_frame = index;
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }

        public void OnClickEffect(int index)
        {
            GameOptionManager.instance._option_data._effect_on = index;
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }

        /// <summary>
        /// The button index is inverted before use, so button 0 turns music on and button 1 turns
        /// it off. The new state is then applied through SoundManager.
        /// </summary>
        public void OnClickSoundBgm(int index)
        {
            GameOptionManager.OptionData option_data = GameOptionManager.instance._option_data;
            index = index == 0 ? 1 : 0;
            option_data._sound_bgm_on = index == 0 ? false : true;
            GameOptionManager.instance.Save();
            RefreshGameOption();
            SoundManager.instance.ControlVolumeBGM(GameOptionManager.instance._option_data._sound_bgm_on);
        }

        /// <summary>
        /// Each slider move stores and saves the volume at once, then reapplies it through the
        /// current on flag.
        /// </summary>
        public void OnValueChangedSoundBgmSlider()
        {
            GameOptionManager.instance.SetBgm(_sound_bgm_slider.value);
            GameOptionManager.instance.Save();
            SoundManager.instance.ControlVolumeBGM(GameOptionManager.instance._option_data._sound_bgm_on);
        }

        /// <summary>
        /// Same inversion as OnClickSoundBgm: button 0 turns effects on and button 1 turns them
        /// off.
        /// </summary>
        public void OnClickSoundFx(int index)
        {
            GameOptionManager.OptionData option_data = GameOptionManager.instance._option_data;
            index = index == 0 ? 1 : 0;
            option_data._sound_fx_on = index == 0 ? false : true;
            GameOptionManager.instance.Save();
            RefreshGameOption();
            SoundManager.instance.ControlVolumeFX(GameOptionManager.instance._option_data._sound_fx_on);
        }

        public void OnValueChangedSoundFxSlider()
        {
            GameOptionManager.instance.SetSfx(_sound_fx_slider.value);
            GameOptionManager.instance.Save();
            SoundManager.instance.ControlVolumeFX(GameOptionManager.instance._option_data._sound_fx_on);
        }

        public void OnClickBlindColor(int index)
        {
            GameOptionManager.instance._option_data._blind_color = index;
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }

        public void OnClickButtonGuide(int index)
        {
            GameOptionManager.instance._option_data._button_guide = index;
            GameOptionManager.instance.Save();
            RefreshGameOption();
        }

        /// <summary>
        /// Must run before the new value is applied, so the backup holds the previous index and
        /// fullscreen state.
        /// </summary>
        void BackupRestoreResolution()
        {
            _restore_resolution_index = _current_resolution_index;
            _restore_fullscreen = Screen.fullScreen;
        }

        /// <summary>
        /// The flag is cleared while the dropdowns are set back, so any handler reached by those
        /// value changes skips the confirmation. It is set again at the end.
        /// </summary>
        void RestoreResolution()
        {
            _is_use_restore_resolution = false;

            _current_resolution_index = _restore_resolution_index;
            Resolution resolution = _resolutions[_current_resolution_index];
            // Restores the saved fullscreen state together with the size.
            Screen.SetResolution(resolution.width, resolution.height, _restore_fullscreen);
            _resolution_dropdown.value = _current_resolution_index;
            _resolution_dropdown.RefreshShownValue();

            if (_restore_fullscreen == true)
            {
                _window_mode_dropdown.value = (int)0;
            }
            else
            {
                _window_mode_dropdown.value = (int)1;
            }
            _window_mode_dropdown.RefreshShownValue();
            _is_use_restore_resolution = true;
        }

        /// <summary>
        /// Dropdown handler. Example: the current index is 2 and the user picks 5. The backup keeps
        /// 2, size 5 is applied at once with the current fullscreen state, and answering No in the
        /// popup returns to size 2.
        /// </summary>
        public void SetResolution(int resolution_index)
        {
            if (_tab_pos != TabPos.Graphic)
                return;

            BackupRestoreResolution();

            _current_resolution_index = resolution_index;
            Resolution resolution = _resolutions[resolution_index];
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);

            if (_is_use_restore_resolution == true)
            {
                // The Yes callback is empty because the new size is already applied; only No has
                // work to do.
                GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kSteamConfirmResolution)
                    , Hub.GetLang(ExcelSheetData.GlobalText.kYes)
                    , Hub.GetLang(ExcelSheetData.GlobalText.kNo)
                    , () =>
                    {
                    }
                    , () =>
                    {
                        RestoreResolution();
                    }
                    , _restore_wait_time);
            }
        }

        /// <summary>
        /// Option 0 asks for fullscreen and 1 for windowed. Screen.fullScreen is written only when
        /// it differs, and the same confirm-and-restore flow as SetResolution follows.
        /// </summary>
        public void SetWindowMode(int mode_index)
        {
            if (_tab_pos != TabPos.Graphic)
                return;

            BackupRestoreResolution();

            if (mode_index == (int)0)
            {
                if (Screen.fullScreen == false)
                {
                    Screen.fullScreen = true;
                }
            }
            else
            {
                if (Screen.fullScreen == true)
                {
                    Screen.fullScreen = false;
                }
            }

            if (_is_use_restore_resolution == true)
            {
                GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kSteamConfirmResolution)
                    , Hub.GetLang(ExcelSheetData.GlobalText.kYes)
                    , Hub.GetLang(ExcelSheetData.GlobalText.kNo)
                    , () =>
                    {
                    }
                    , () =>
                    {
                        RestoreResolution();
                    }
                    , _restore_wait_time);
            }
        }

        /// <summary>
        /// Each language button goes through ChangeLanguage.
        /// </summary>
        public void OnClickEng()
        {
            ChangeLanguage(LanguageType.kEng);
        }

        public void OnClickKor()
        {
            ChangeLanguage(LanguageType.kKor);
        }

        public void OnClickTC()
        {
            ChangeLanguage(LanguageType.kTC);
        }

        public void OnClickSC()
        {
            ChangeLanguage(LanguageType.kSC);
        }

        public void OnClickJpn()
        {
            ChangeLanguage(LanguageType.kJpn);
        }

        /// <summary>
        /// Ignores the request while an earlier change is loading or when the language is already
        /// current. After confirmation, it saves the new language and starts loading the table-data
        /// bundle whose path gets the suffix from GetTableDataCheatName, passing this popup's
        /// gameObject to the loader.
        /// </summary>
        void ChangeLanguage(LanguageType language_type)
        {
            if (_is_loading == true)
            {
                return;
            }

            if (LanguageManager.instance.GetCurrentLanguage() == language_type)
            {
                return;
            }

            GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmChangeLanguage)
                , Hub.GetLang(ExcelSheetData.GlobalText.kYes)
                , Hub.GetLang(ExcelSheetData.GlobalText.kNo)
                , () =>
                {
                    _is_loading = true;
                    LanguageManager.instance.SetCurrentLanguage(language_type);
                    LanguageManager.instance.Save();
                    string[] patch_list = { AssetBundlePath.GetTableDataBundlePath() + GetTableDataCheatName() };
                    AssetBundles.PatchManager.instance.StartLoadAssetBundles(this.gameObject, patch_list, null);
                }, null);
        }

        /// <summary>
        /// Picks the bundle-name suffix from Hub's publishing setting; QA, Release and any unlisted
        /// value get no suffix.
        /// </summary>
        string GetTableDataCheatName()
        {
            switch (Hub.instance._publishing_company)
            {
                case Hub.PublishingCompany.kDEV:
                    return "_dev";
                case Hub.PublishingCompany.kG2G:
                    return "_g2g";
                case Hub.PublishingCompany.kQA:
                case Hub.PublishingCompany.kRelease:
                    return "";
            }
            return "";
        }

        /// <summary>
        /// After the bundles finish loading, all table data is cleared and reloaded so text follows
        /// the new language. Fonts and the system language are then refreshed, this popup's objects
        /// are refreshed, and the login screen redraws its text. The popup then closes.
        /// </summary>
        void OnLoadAssetBundleAllComplete(int download_count)
        {
            Hub.data_mgr.ClearDataAll();
            Hub.data_mgr.LoadDataAll();
            SceneManager.instance.header_ui.TextFontRefresh();
            LanguageManager.instance.InitSystemLang();
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
            if (SceneManager.instance.current_scene is LoginScene)
            {
                (SceneManager.instance.current_scene as LoginScene).RefreshLanguage();
            }
            OnClickClose();
        }

        /// <summary>
        /// Fills the list only on first use. Alpha0 to Alpha9 and A to Z are added by looping over
        /// their KeyCode values, which are consecutive in Unity's KeyCode enum.
        /// </summary>
        void InitKeyboardList()
        {
            if (_set_keyboard_list.Count == 0)
            {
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
                _set_keyboard_list.Add(KeyCode.Space);
                _set_keyboard_list.Add(KeyCode.LeftShift);
                _set_keyboard_list.Add(KeyCode.RightShift);
                _set_keyboard_list.Add(KeyCode.LeftCommand);
                _set_keyboard_list.Add(KeyCode.RightCommand);
                _set_keyboard_list.Add(KeyCode.LeftControl);
                _set_keyboard_list.Add(KeyCode.RightControl);
                _set_keyboard_list.Add(KeyCode.LeftAlt);
                _set_keyboard_list.Add(KeyCode.RightAlt);
                _set_keyboard_list.Add(KeyCode.UpArrow);
                _set_keyboard_list.Add(KeyCode.DownArrow);
                _set_keyboard_list.Add(KeyCode.LeftArrow);
                _set_keyboard_list.Add(KeyCode.RightArrow);
                for (int i = (int)KeyCode.Alpha0; i <= (int)KeyCode.Alpha9; ++i)
                {
                    _set_keyboard_list.Add((KeyCode)i);
                }
                for (int i = (int)KeyCode.A; i <= (int)KeyCode.Z; ++i)
                {
                    _set_keyboard_list.Add((KeyCode)i);
                }
            }
        }

        /// <summary>
        /// Applies a captured key to the focused slot, and Escape is accepted only for Menu. If
        /// another slot already holds the key, that slot takes the focused slot's old key, so
        /// bindings are swapped rather than duplicated. Example: Attack (slot 4) is J and Dash
        /// (slot 5) is K; pressing K while Attack is focused gives Dash J and Attack K.
        /// </summary>
        void SetKeyboardKey(KeyCode input)
        {
            // None gives -2 here, which the check below rejects.
            int key_pos = ((int)_keyboard_key_focus) - 1;
            if (_is_keyboard_set_mode == false || key_pos < 0)
            {
                return;
            }
            if (input == KeyCode.Escape && _keyboard_key_focus != KeyboardKeyPos.Menu)
            {
                return;
            }

            GameOptionManager.KeyCodeData key_code_data = GameOptionManager.instance._option_data._key_code_data;
            // If the key is already on the focused slot, the swap writes it onto itself and the
            // binding is unchanged.
            for (int i = 0; i < key_code_data._keyboard_keycode.Length; ++i)
            {
                if (key_code_data._keyboard_keycode[i] == input)
                {
                    key_code_data._keyboard_keycode[i] = key_code_data._keyboard_keycode[key_pos];
                    break;
                }
            }
            key_code_data._keyboard_keycode[key_pos] = input;
            // Ending set mode here also makes Update skip any further keys pressed in the same
            // frame.
            _is_keyboard_set_mode = false;
            _keyboard_key_focus = KeyboardKeyPos.None;
            GameOptionManager.instance.Save();
            RefreshKeyboard();
        }
        /// <summary>
        /// Toggles rebind mode for the clicked key. Clicking the focused key again cancels the
        /// rebind. Clicking a different key first turns the mode off, and the recursive call turns
        /// it on for the new key. Example: Up (3) is focused and Dash (6) is clicked; the mode goes
        /// off, 3 differs from 6, and the second call shows highlight 5 and focuses Dash.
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
                // key_pos counts from 1, so the highlight index is one less.
                _keypad_setting_active[key_pos - 1].SetActive(true);
                _keyboard_key_focus = (KeyboardKeyPos)key_pos;
            }
            else
            {
                if ((int)_keyboard_key_focus == key_pos)
                {
                    _keyboard_key_focus = KeyboardKeyPos.None;
                    return;
                }
                OnClickSetKeyboard(key_pos);
            }
        }

        /// <summary>
        /// Labels are built once and shared by all eight dropdowns; each dropdown then shows the
        /// skill saved for its button.
        /// </summary>
        void InitJoypad()
        {
            _str_skills.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamAttack));
            _str_skills.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamQuickstep));
            _str_skills.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamSkill1));
            _str_skills.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamSkill2));
            _str_skills.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamSkill3));
            _str_skills.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamSkill4));
            _str_skills.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamUltimate));
            _str_skills.Add(Hub.GetLang(ExcelSheetData.GlobalText.kSteamSetSpecial));

            InitJoypad(_joypad_A, (int)GameOptionManager.JoypadIndex.A);
            InitJoypad(_joypad_B, (int)GameOptionManager.JoypadIndex.B);
            InitJoypad(_joypad_X, (int)GameOptionManager.JoypadIndex.X);
            InitJoypad(_joypad_Y, (int)GameOptionManager.JoypadIndex.Y);
            InitJoypad(_joypad_LB, (int)GameOptionManager.JoypadIndex.LB);
            InitJoypad(_joypad_LT, (int)GameOptionManager.JoypadIndex.LT);
            InitJoypad(_joypad_RB, (int)GameOptionManager.JoypadIndex.RB);
            InitJoypad(_joypad_RT, (int)GameOptionManager.JoypadIndex.RT);
        }

        void InitSound()
        {
            _sound_bgm_slider.value = GameOptionManager.instance.GetBgm();
            _sound_fx_slider.value = GameOptionManager.instance.GetSfx();
        }

        void RefreshJoypad()
        {
            RefreshJoypad(_joypad_A, (int)GameOptionManager.JoypadIndex.A);
            RefreshJoypad(_joypad_B, (int)GameOptionManager.JoypadIndex.B);
            RefreshJoypad(_joypad_X, (int)GameOptionManager.JoypadIndex.X);
            RefreshJoypad(_joypad_Y, (int)GameOptionManager.JoypadIndex.Y);
            RefreshJoypad(_joypad_LB, (int)GameOptionManager.JoypadIndex.LB);
            RefreshJoypad(_joypad_LT, (int)GameOptionManager.JoypadIndex.LT);
            RefreshJoypad(_joypad_RB, (int)GameOptionManager.JoypadIndex.RB);
            RefreshJoypad(_joypad_RT, (int)GameOptionManager.JoypadIndex.RT);
        }

        /// <summary>
        /// The stored JoypadSkill is used directly as the option index.
        /// </summary>
        void RefreshJoypad(Dropdown dropdown, int joypad_index)
        {
            dropdown.value = (int)GameOptionManager.instance._option_data._joypad_data._joypad_skill_index[joypad_index];
            dropdown.RefreshShownValue();
        }

        void InitJoypad(Dropdown dropdown, int joypad_index)
        {
            dropdown.AddOptions(_str_skills);
            RefreshJoypad(dropdown, joypad_index);
        }

        public void SetJoypadA(int skill_index)
        {
            SetJoypad(_joypad_A, (int)GameOptionManager.JoypadIndex.A, skill_index);
        }

        public void SetJoypadB(int skill_index)
        {
            SetJoypad(_joypad_B, (int)GameOptionManager.JoypadIndex.B, skill_index);
        }

        public void SetJoypadX(int skill_index)
        {
            SetJoypad(_joypad_X, (int)GameOptionManager.JoypadIndex.X, skill_index);
        }

        public void SetJoypadY(int skill_index)
        {
            SetJoypad(_joypad_Y, (int)GameOptionManager.JoypadIndex.Y, skill_index);
        }

        public void SetJoypadLB(int skill_index)
        {
            SetJoypad(_joypad_LB, (int)GameOptionManager.JoypadIndex.LB, skill_index);
        }

        public void SetJoypadLT(int skill_index)
        {
            SetJoypad(_joypad_LT, (int)GameOptionManager.JoypadIndex.LT, skill_index);
        }

        public void SetJoypadRB(int skill_index)
        {
            SetJoypad(_joypad_RB, (int)GameOptionManager.JoypadIndex.RB, skill_index);
        }

        public void SetJoypadRT(int skill_index)
        {
            SetJoypad(_joypad_RT, (int)GameOptionManager.JoypadIndex.RT, skill_index);
        }

        /// <summary>
        /// Assigns a skill to one button. If another button already has that skill, it gets this
        /// button's previous skill, so each skill stays on one button. Example: A has skill 0 and B
        /// has skill 1; choosing 1 for A gives B skill 0 and A skill 1. All dropdowns are redrawn
        /// afterwards because the swap may change one the user did not touch.
        /// </summary>
        void SetJoypad(Dropdown dropdown, int joypad_index, int skill_index)
        {
            if (_tab_pos != TabPos.Joypad)
                return;
            GameOptionManager.JoypadData joypad_data = GameOptionManager.instance._option_data._joypad_data;
            for (int i = 0; i < joypad_data._joypad_skill_index.Length; ++i)
            {
                if (i != joypad_index && (int)joypad_data._joypad_skill_index[i] == skill_index)
                {
                    joypad_data._joypad_skill_index[i] = joypad_data._joypad_skill_index[joypad_index];
                    break;
                }
            }
            joypad_data._joypad_skill_index[joypad_index] = (GameOptionManager.JoypadSkill)skill_index;
            GameOptionManager.instance.Save();
            RefreshJoypad();
        }

        /// <summary>
        /// While rebinding, polls every bindable key each frame and passes any key pressed to
        /// SetKeyboardKey.
        /// </summary>
        void Update()
        {
            if (_is_keyboard_set_mode == true)
            {
                for (int i = 0; i < _set_keyboard_list.Count; ++i)
                {
                    if (Input.GetKeyDown(_set_keyboard_list[i]) == true)
                    {
                        SetKeyboardKey(_set_keyboard_list[i]);
                    }
                }
            }

            // Escape handling is locked while the Keypad or Joypad tab is shown and unlocked on
            // the others. Because this is rewritten every frame, it overrides the lock set in
            // Start.
            if (_tab_pos == TabPos.Keypad)
            {
                EscapeManager.instance.IsEscapeLock = true;
            }
            else if (_tab_pos == TabPos.Joypad)
            {
                EscapeManager.instance.IsEscapeLock = true;
            }
            else
            {
                EscapeManager.instance.IsEscapeLock = false;
            }
        }

        /// <summary>
        /// Restores defaults for the shown tab only; Graphic and Language have nothing to reset.
        /// </summary>
        public void OnClickReset()
        {
            switch (_tab_pos)
            {
                case TabPos.GameSetting:
                    GameOptionManager.instance.InitGameSetting();
                    GameOptionManager.instance.Save();
                    RefreshGameOption();
                    // The sliders are read again here because RefreshGameOption does not set their
                    // values.
                    InitSound();
                    SoundManager.instance.ControlVolumeBGM(GameOptionManager.instance._option_data._sound_bgm_on);
                    break;
                case TabPos.Graphic:
                    break;
                case TabPos.Language:
                    break;
                case TabPos.Keypad:
                    GameOptionManager.instance.InitKeyboardKeycode();
                    GameOptionManager.instance.Save();
                    RefreshKeyboard();
                    break;
                case TabPos.Joypad:
                    GameOptionManager.instance.InitJoypad();
                    GameOptionManager.instance.Save();
                    RefreshJoypad();
                    break;
            }
        }

        /// <summary>
        /// Shows one help tab and its matching description; _help_desc_object must have at least as
        /// many entries as _help_tab_active.
        /// </summary>
        public void OnClickHelpTab(int tab)
        {
            for (int i = 0; i < _help_tab_active.Length; ++i)
            {
                _help_tab_active[i].SetActive(i == tab);
                _help_desc_object[i].SetActive(i == tab);
            }
        }

        /// <summary>
        /// While the entry pushed in Open is outstanding, closing goes through EscapeManager.Run
        /// instead of destroying here; otherwise RunClose runs directly.
        /// </summary>
        public void OnClickClose()
        {
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Run();
            }
            else
            {
                RunClose();
            }
        }

        /// <summary>
        /// Unity's Destroy takes effect at the end of the frame, so _close still runs after the
        /// destroy is requested.
        /// </summary>
        void RunClose()
        {
            if (_virtual_pad_event != null)
            {
                _virtual_pad_event(true);
            }

            Destroy(this.gameObject);

            if (_close != null)
            {
                _close();
            }
        }

        /// <summary>
        /// The handler pushed in Open. Clearing the flag first tells OnDestroy that the entry no
        /// longer needs popping.
        /// </summary>
        void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        /// <summary>
        /// Locks Escape handling as soon as the popup starts; Update then sets the lock from the
        /// current tab.
        /// </summary>
        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
            Hub.game_world.OnRuntimeLoadedInSceneHelp(this.gameObject);
            EscapeManager.instance.IsEscapeLock = true;
        }

        /// <summary>
        /// Always releases the Escape lock, and pops the entry pushed in Open only if EscapeClose
        /// never ran.
        /// </summary>
        void OnDestroy()
        {
            EscapeManager.instance.IsEscapeLock = false;
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Pop();
            }
        }
    }
}
