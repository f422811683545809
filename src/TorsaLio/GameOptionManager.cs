/*
 * Holds the game's option values in one shared instance that is created on first use, and answers
 * input queries against them. Defaults come from the static Init methods. Load builds a default
 * set, lays the JSON stored in PlayerPrefs over it and only then swaps it in, while Save writes
 * the whole current set back. Keyboard bindings are an array indexed by KeyCodeIndex. Joypad
 * bindings are an array indexed by JoypadIndex whose values name the skill on each button, so
 * skill queries first search that array for the button. LT and RT are read as axes and turned into
 * press and release edges by per-frame sampling in GetAxisPressed.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace TorsaLio
{
    // 게임 옵션: 소리, 화면, 조작, 키보드/조이패드 키 설정. PlayerPrefs 에 저장한다.
    public class GameOptionManager
    {
        private const string kOptionPrefsKey = "game_option";
        /// <summary>
        /// Axis values strictly above this count as pressed; a value of exactly 0.5 reads as
        /// released.
        /// </summary>
        private const float kAxisDown = 0.5f;

        // 키보드 키 설정 순서 (옵션 팝업의 KeyboardKeyPos - 1, 그 뒤에 단축키).
        public enum KeyCodeIndex
        {
            Left,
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
            HeroChange,
            Achievement,
            ItemCollection,
            Raid,
            Story,
            Shop,
            Fashion,
            Smith,
            Skill,
            HeroManager,
            /// <summary>
            /// Count sizes the keyboard array at 24 entries, and the default list in
            /// InitKeyboardKeycode follows this same order, so Attack is X and Menu is Escape.
            /// </summary>
            Count,
        }

        // 조이패드 버튼.
        public enum JoypadIndex
        {
            A,
            B,
            X,
            Y,
            LB,
            LT,
            RB,
            RT,
            /// <summary>
            /// Count gives eight buttons, and both kJoypadKeyCode and the default list in
            /// InitJoypad are indexed by this order.
            /// </summary>
            Count,
        }

        // 조이패드 버튼에 맡기는 기술 (옵션 팝업의 드롭다운 순서).
        public enum JoypadSkill
        {
            Attack,
            Dash,
            Skill_1,
            Skill_2,
            Skill_3,
            Skill_4,
            Skill_Super,
            Skill_Boss,
        }

        public class KeyCodeData
        {
            public KeyCode[] _keyboard_keycode = new KeyCode[(int)KeyCodeIndex.Count];
        }

        public class JoypadData
        {
            /// <summary>
            /// Indexed by JoypadIndex, each entry is the skill on that button; if one skill sits on
            /// two buttons, GetJoypadIndex finds only the first.
            /// </summary>
            public JoypadSkill[] _joypad_skill_index = new JoypadSkill[(int)JoypadIndex.Count];
        }

        public class OptionData
        {
            public bool _sound_bgm_on;
            public bool _sound_fx_on;
            public bool _sound_voice_on;
            public float _sound_bgm;
            public float _sound_fx;
            public int _game_frame;
            public bool _battle_finish_vib;
            public int _control_type;
            public int _control_lock;
            public int _blind_color;
            public int _effect_on;
            public int _widescreen_on;
            public int _button_guide;
            /// <summary>
            /// The nested objects are created along with the option set, so the Init methods can
            /// assign their arrays without null checks.
            /// </summary>
            public KeyCodeData _key_code_data = new KeyCodeData();
            public JoypadData _joypad_data = new JoypadData();
        }

        // 버튼은 조이스틱 버튼 키, LT/RT 는 축 (입력 관리자의 "LT", "RT").
        private static readonly KeyCode[] kJoypadKeyCode =
        {
            KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3,
            KeyCode.JoystickButton4, KeyCode.None, KeyCode.JoystickButton5, KeyCode.None,
        };
        /// <summary>
        /// Buttons listed here are read through GetAxisPressed instead of kJoypadKeyCode, whose
        /// slots for them hold KeyCode.None.
        /// </summary>
        private static readonly Dictionary<JoypadIndex, string> kJoypadAxis = new Dictionary<JoypadIndex, string>
        {
            { JoypadIndex.LT, "LT" },
            { JoypadIndex.RT, "RT" },
        };

        /// <summary>
        /// Created on the first read of instance, which runs the constructor and so fills in
        /// defaults; saved options are not read until Load is called.
        /// </summary>
        private static GameOptionManager _instance = null;

        public static GameOptionManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameOptionManager();
                }
                return _instance;
            }
        }

        public OptionData _option_data = new OptionData();

        // 축 버튼의 지난 프레임 / 이번 프레임 눌림.
        private Dictionary<string, bool[]> _axis_pressed = new Dictionary<string, bool[]>();
        /// <summary>
        /// Frame number of the last sample for each axis; -1 marks an axis that has never been
        /// sampled, so its first read always samples.
        /// </summary>
        private Dictionary<string, int> _axis_frame = new Dictionary<string, int>();

        private GameOptionManager()
        {
            // Defaults are filled into the field-initialised OptionData; stored options are only
            // applied by a later Load.
            InitGameSetting();
            InitKeyboardKeycode();
            InitJoypad();
        }

        public void Load()
        {
            // Starting from a full default set means any field missing from the stored JSON keeps
            // its default value.
            OptionData option_data = new OptionData();
            InitGameSetting(option_data);
            InitKeyboardKeycode(option_data);
            InitJoypad(option_data);

            // An empty string means nothing has been saved, and the defaults are used as they are.
            string json = PlayerPrefs.GetString(kOptionPrefsKey, "");
            if (!string.IsNullOrEmpty(json))
            {
                JsonConvert.PopulateObject(json, option_data);
            }
            // Because the swap happens last, the current options stay untouched if PopulateObject
            // throws on bad JSON.
            _option_data = option_data;
        }

        public void Save()
        {
            // Serializes every public field, including both binding arrays, under the single key
            // kOptionPrefsKey; PlayerPrefs.Save writes it to storage right away.
            PlayerPrefs.SetString(kOptionPrefsKey, JsonConvert.SerializeObject(_option_data));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// These public resets change the live options and do not save; call Save to keep the
        /// result.
        /// </summary>
        public void InitGameSetting()
        {
            InitGameSetting(_option_data);
        }

        public void InitKeyboardKeycode()
        {
            InitKeyboardKeycode(_option_data);
        }

        public void InitJoypad()
        {
            InitJoypad(_option_data);
        }

        private static void InitGameSetting(OptionData option_data)
        {
            option_data._sound_bgm_on = true;
            option_data._sound_fx_on = true;
            option_data._sound_voice_on = true;
            option_data._sound_bgm = 1.0f;
            option_data._sound_fx = 1.0f;
            option_data._game_frame = 0;
            option_data._battle_finish_vib = true;
            option_data._control_type = 0;
            option_data._control_lock = 0;
            option_data._blind_color = 0;
            option_data._effect_on = 0;
            option_data._widescreen_on = 0;
            option_data._button_guide = 0;
        }

        private static void InitKeyboardKeycode(OptionData option_data)
        {
            // Replaces the array outright; the 24 keys follow KeyCodeIndex order, so Left is
            // LeftArrow, Skill_1 is A and HeroManager is I.
            option_data._key_code_data._keyboard_keycode = new KeyCode[]
            {
                KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow,
                KeyCode.X, KeyCode.C, KeyCode.V,
                KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.F, KeyCode.Q, KeyCode.W,
                KeyCode.Escape,
                KeyCode.H, KeyCode.J, KeyCode.K, KeyCode.R, KeyCode.T,
                KeyCode.P, KeyCode.O, KeyCode.B, KeyCode.N, KeyCode.I,
            };
        }

        private static void InitJoypad(OptionData option_data)
        {
            // Default layout by JoypadIndex: A is Skill_1, B is Skill_2, X is Attack, Y is
            // Skill_3, LB is Skill_Boss, LT is Dash, RB is Skill_Super and RT is Skill_4.
            option_data._joypad_data._joypad_skill_index = new JoypadSkill[]
            {
                JoypadSkill.Skill_1, JoypadSkill.Skill_2, JoypadSkill.Attack, JoypadSkill.Skill_3,
                JoypadSkill.Skill_Boss, JoypadSkill.Dash, JoypadSkill.Skill_Super, JoypadSkill.Skill_4,
            };
        }

        public float GetBgm()
        {
            return _option_data._sound_bgm;
        }

        public void SetBgm(float volume)
        {
            // Clamped to 0..1, so SetBgm(1.3f) stores 1 and SetBgm(-0.2f) stores 0.
            _option_data._sound_bgm = Mathf.Clamp01(volume);
        }

        public float GetSfx()
        {
            return _option_data._sound_fx;
        }

        public void SetSfx(float volume)
        {
            // Uses the same 0..1 clamp as SetBgm.
            _option_data._sound_fx = Mathf.Clamp01(volume);
        }

        public KeyCode GetKeyboardKeycode(KeyCodeIndex index)
        {
            // There is no check beyond the array's own bounds, and KeyCodeIndex.Count is not a
            // valid index.
            return _option_data._key_code_data._keyboard_keycode[(int)index];
        }

        // 키 설정 화면에 보이는 키 이름.
        public string GetKeyboardKeycodeText(KeyCode keycode)
        {
            switch (keycode)
            {
                // KeyCode.None is shown as an empty label.
                case KeyCode.None: return "";
                case KeyCode.LeftArrow: return "←";
                case KeyCode.RightArrow: return "→";
                case KeyCode.UpArrow: return "↑";
                case KeyCode.DownArrow: return "↓";
                case KeyCode.Escape: return "Esc";
            }
            // Number-row keys show as their digit: Alpha7 minus Alpha0 is 7, which gives "7".
            // Every other key falls back to its enum name, such as "Q".
            if (keycode >= KeyCode.Alpha0 && keycode <= KeyCode.Alpha9)
            {
                return (keycode - KeyCode.Alpha0).ToString();
            }
            return keycode.ToString();
        }

        // 기술이 맡겨진 조이패드 버튼 이름.
        public string GetSkillSettingText(JoypadSkill skill)
        {
            int index = GetJoypadIndex(skill);
            // A skill on no button gives an empty string; otherwise the result is the button name,
            // so Dash gives "LT" with the default layout.
            return index < 0 ? "" : ((JoypadIndex)index).ToString();
        }

        public bool GetJoypadDown(JoypadSkill skill)
        {
            int index = GetJoypadIndex(skill);
            // An index of -1, meaning the skill is not bound, short-circuits to false before any
            // button is read.
            return index >= 0 && GetJoypadDown((JoypadIndex)index);
        }

        public bool GetJoypadUp(JoypadSkill skill)
        {
            int index = GetJoypadIndex(skill);
            return index >= 0 && GetJoypadUp((JoypadIndex)index);
        }

        public bool GetJoypadDown(JoypadIndex index)
        {
            string axis;
            // LT and RT go through axis sampling, where down means pressed in this sample and not
            // in the previous one. Samples of 0.2 and then 0.8 give [false, true] and report true
            // once.
            if (kJoypadAxis.TryGetValue(index, out axis))
            {
                bool[] pressed = GetAxisPressed(axis);
                return pressed[1] && !pressed[0];
            }
            return Input.GetKeyDown(kJoypadKeyCode[(int)index]);
        }

        public bool GetJoypadUp(JoypadIndex index)
        {
            string axis;
            if (kJoypadAxis.TryGetValue(index, out axis))
            {
                bool[] pressed = GetAxisPressed(axis);
                // Up is the reverse edge: pressed in the previous sample and not in this one.
                return pressed[0] && !pressed[1];
            }
            return Input.GetKeyUp(kJoypadKeyCode[(int)index]);
        }

        // 스타트 버튼.
        public bool GetJoypadDownStart()
        {
            return Input.GetKeyDown(KeyCode.JoystickButton7);
        }

        // UI 의 확인: 엔터, 스페이스 또는 조이패드 A.
        public bool GetUIButtonDownConfirm()
        {
            return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || GetJoypadDown(JoypadIndex.A);
        }

        private int GetJoypadIndex(JoypadSkill skill)
        {
            // IndexOf returns the first button holding the skill, or -1 when none holds it.
            return System.Array.IndexOf(_option_data._joypad_data._joypad_skill_index, skill);
        }

        // [0]: 지난 프레임, [1]: 이번 프레임에 축이 눌렸는지. 프레임마다 한 번 읽는다.
        private bool[] GetAxisPressed(string axis)
        {
            bool[] pressed;
            if (!_axis_pressed.TryGetValue(axis, out pressed))
            {
                pressed = new bool[2];
                _axis_pressed[axis] = pressed;
                _axis_frame[axis] = -1;
            }
            // Only the first call in a frame shifts the samples, so GetJoypadDown and GetJoypadUp
            // in the same frame see the same pair. If an axis goes unread for some frames, [0]
            // holds the value from the last frame it was read.
            if (_axis_frame[axis] != Time.frameCount)
            {
                _axis_frame[axis] = Time.frameCount;
                pressed[0] = pressed[1];
                pressed[1] = Input.GetAxisRaw(axis) > kAxisDown;
            }
            return pressed;
        }
    }
}
