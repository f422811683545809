using System;
using System.IO;
using TorsaLio;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The start: options kept through PlayerPrefs (the scene stack and Hub's start chain are in
    // tests/pending/BootTests.cs.txt until Hub and the UI stand-in are in the build).
    [Collection("PlayerLoop")]
    public class BootTests
    {
        [Fact]
        public void GameOptionManagerSavesAndLoadsAChangedKeyBinding()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "boot_tests_" + Guid.NewGuid().ToString("N"));
            GameOptionManager options = GameOptionManager.instance;
            options.Load();
            KeyCode default_dash = options.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Dash);
            Assert.NotEqual(KeyCode.Z, default_dash);

            options._option_data._key_code_data._keyboard_keycode[(int)GameOptionManager.KeyCodeIndex.Dash] = KeyCode.Z;
            options.Save();
            options.InitKeyboardKeycode();
            Assert.Equal(default_dash, options.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Dash));

            options.Load();
            Assert.Equal(KeyCode.Z, options.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Dash));
            Assert.Equal("Z", options.GetKeyboardKeycodeText(options.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Dash)));
        }
    }
}
