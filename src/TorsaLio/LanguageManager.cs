/*
 * Keeps the current game language, read from and written to PlayerPrefs, and a table of system
 * strings loaded from a tab-separated file so they can be shown before the data tables are ready.
 * The singleton is created on first access to instance. GetSystemLang loads the table on first
 * use, so the language should be set by Load or SetCurrentLanguage before then; a later language
 * change does not reload the table unless InitSystemLang is called again.
 */
using System;
using System.IO;
using UnityEngine;

namespace TorsaLio
{
    // 언어: 현재 언어 (PlayerPrefs 에 저장) 와, 테이블을 읽기 전에 쓰는 시스템 문구 (system_lang_file).
    public class LanguageManager
    {
        private const string kLanguagePrefsKey = "language_type";

        private static LanguageManager _instance;
        public static LanguageManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LanguageManager();
                }
                return _instance;
            }
        }

        private static string _system_lang_file = null;

        // 탭으로 나눈 파일: 머리 줄은 "key" 와 LanguageType 이름들, 다음 줄마다 SystemLangKey 하나와 언어별 문구.
        public static string system_lang_file
        {
            // A path given through the setter wins; with none set, the default is
            // data/system_lang.tsv under Application.dataPath.
            get { return _system_lang_file ?? Path.Combine(Application.dataPath, "data", "system_lang.tsv"); }
            set { _system_lang_file = value; }
        }

        private LanguageType _current_language = LanguageType.kEng;
        private string[] _system_lang = null;

        public LanguageType GetCurrentLanguage()
        {
            return _current_language;
        }

        public void SetCurrentLanguage(LanguageType language_type)
        {
            _current_language = language_type;
        }

        // 저장된 언어가 없으면 영어 (테이블 번들도 영어가 기본).
        public void Load()
        {
            int value = PlayerPrefs.GetInt(kLanguagePrefsKey, (int)LanguageType.kEng);
            // A stored number that is not a LanguageType value falls back to English instead of
            // being cast.
            _current_language = Enum.IsDefined(typeof(LanguageType), value) ? (LanguageType)value : LanguageType.kEng;
        }

        public void Save()
        {
            PlayerPrefs.SetInt(kLanguagePrefsKey, (int)_current_language);
            PlayerPrefs.Save();
        }

        // 현재 언어의 시스템 문구를 읽는다. 칸이 비어 있으면 영어 문구, 줄이 없으면 키 이름.
        public void InitSystemLang()
        {
            // Every slot starts as its key's name, so a key with no row or no text still returns
            // something readable; a missing file leaves all slots this way.
            _system_lang = new string[(int)SystemLangKey.kCount];
            for (int i = 0; i < _system_lang.Length; ++i)
            {
                _system_lang[i] = ((SystemLangKey)i).ToString();
            }

            string path = system_lang_file;
            if (!File.Exists(path))
            {
                UnityEngine.Debug.LogError("LanguageManager: no system text file " + path);
                return;
            }

            string[] lines = File.ReadAllLines(path);
            string[] header = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
            // Columns are found by matching header cells to enum names; IndexOf gives -1 when a
            // name is absent, and the > 0 tests below also reject column 0, which holds the key.
            int column = Array.IndexOf(header, _current_language.ToString());
            int eng_column = Array.IndexOf(header, LanguageType.kEng.ToString());

            for (int i = 1; i < lines.Length; ++i)
            {
                string[] parts = lines[i].Split('\t');
                SystemLangKey key;
                // Rows whose first cell is not a SystemLangKey are skipped; Enum.TryParse also
                // accepts numeric strings, so the range check keeps out numbers outside the array.
                if (!Enum.TryParse(parts[0], out key) || key < 0 || key >= SystemLangKey.kCount)
                {
                    continue;
                }

                // A row whose current-language cell is empty or missing takes the English cell; if
                // that is empty too, the key name stays.
                string text = column > 0 && column < parts.Length ? parts[column] : "";
                if (text.Length == 0 && eng_column > 0 && eng_column < parts.Length)
                {
                    text = parts[eng_column];
                }
                if (text.Length > 0)
                {
                    // The two characters backslash and n written in the file become real line
                    // breaks.
                    _system_lang[(int)key] = text.Replace("\\n", "\n");
                }
            }
        }

        public string GetSystemLang(SystemLangKey key)
        {
            if (_system_lang == null)
            {
                InitSystemLang();
            }
            return _system_lang[(int)key];
        }
    }
}
