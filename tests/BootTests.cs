/*
 * Checks the boot path without real assets: Hub started on an inactive object, then run frame by
 * frame until its start chain stops at the logo prefab. It also checks that a wrong data folder is
 * named in the error log, and that the scene stack changes, adds and pops scenes. Each test resets
 * the shared PlayerLoop or restores static paths and language in finally, so later tests in the
 * collection start clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TorsaLio;
using TorsaLio.CalraroPlugin;
using TorsaLio.GameServer;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The start: Hub's start chain up to the logo prefab, options kept through PlayerPrefs, the scene stack.
    [Collection("PlayerLoop")]
    public class BootTests
    {
        /// <summary>
        /// Gives a new path for each call, with 32 hex digits and no hyphens; the folder is never
        /// created, so it starts empty or missing.
        /// </summary>
        static string TempFolder() => Path.Combine(Path.GetTempPath(), "boot_tests_" + Guid.NewGuid().ToString("N"));

        // Hub.Awake -> (two frames) permissions -> options and language load -> plugin init -> IP country
        // -> the company logo, a prefab: it loads as null and the chain stops there, logged by the loop.
        [Fact]
        public void HubStartLoadsOptionsAndLanguageThenStopsAtTheLogoPrefab()
        {
            // Clears frames queued by earlier tests so only this Hub's chain runs.
            PlayerLoop.Reset();
            Application.persistentDataPath = TempFolder();
            Application.dataPath = GameSetup.Repo;
            // The language and the saved widescreen value of 1 go into PlayerPrefs before Hub
            // starts, so the chain's option load has something to read back.
            PlayerPrefs.SetInt("language_type", (int)LanguageType.kKor);
            GameOptionManager.instance._option_data._widescreen_on = 1;
            GameOptionManager.instance.Save();
            GameOptionManager.instance.InitGameSetting();
            var errors = new List<string>();
            // Only exceptions are collected; the logo prefab loading as null surfaces as one.
            Application.LogCallback log = (condition, stack, type) => { if (type == LogType.Exception) errors.Add(condition); };
            Application.logMessageReceived += log;
            try
            {
                GameObject go = new GameObject("Hub");
                // Kept inactive until every component is attached, so Awake at SetActive(true)
                // finds the game server component on the same object.
                go.SetActive(false);
                go.AddComponent<CalraroPluginManager>();
                Hub hub = go.AddComponent<Hub>();
                go.AddComponent<GameServerForHttp>();
                go.AddComponent<ClientKeepAlive>();
                go.AddComponent<ClientTracer>();
                go.SetActive(true);
                Assert.Same(hub, Hub.instance);
                Assert.Same(go.GetComponent<GameServerForHttp>(), Hub.game_proxy);
                // In memory the value is 0 right after Awake, so the 1 seen after the frames can
                // only come from the saved options.
                Assert.Equal(0, GameOptionManager.instance._option_data._widescreen_on);

                // Three frames cover the two-frame wait and then the rest of the chain up to the
                // logo.
                for (int i = 0; i < 3; ++i) PlayerLoop.RunFrame();

                Assert.Equal(1, GameOptionManager.instance._option_data._widescreen_on);
                Assert.Equal(LanguageType.kKor, LanguageManager.instance.GetCurrentLanguage());
                Assert.Equal("알림", LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice));
                Assert.Equal("KR", hub.GetCountryCode());
                Assert.Contains(errors, e => e.Contains("The Object you want to instantiate is null"));
                // Still null because the chain stopped at the logo, before any scene manager
                // exists.
                Assert.Null(Hub.scene_mgr);
            }
            finally
            {
                // Restores English and an empty loop so later tests see neither this language nor
                // this Hub's pending work.
                Application.logMessageReceived -= log;
                LanguageManager.instance.SetCurrentLanguage(LanguageType.kEng);
                PlayerLoop.Reset();
            }
        }

        // The player's --data sets these paths: when the folder is wrong, the start says what is missing.
        [Fact]
        public void AWrongDataFolderIsNamedInTheLog()
        {
            string missing = TempFolder();
            // Both paths point inside a folder that was never created.
            AssetBundleManager.bundle_folder = Path.Combine(missing, "bundles");
            LanguageManager.system_lang_file = Path.Combine(missing, "system_lang.tsv");
            var errors = new List<string>();
            Application.LogCallback log = (condition, stack, type) => { if (type == LogType.Error) errors.Add(condition); };
            Application.logMessageReceived += log;
            try
            {
                ResourcesBundleManager.instance.Init();
                LanguageManager.instance.InitSystemLang();
                Assert.Contains("ResourcesBundleManager: no bundle folder " + AssetBundleManager.bundle_folder, errors);
                Assert.Contains("LanguageManager: no system text file " + LanguageManager.system_lang_file, errors);
            }
            finally
            {
                Application.logMessageReceived -= log;
                // Clears the overrides and reloads the system text, so later tests do not keep the
                // missing file.
                AssetBundleManager.bundle_folder = null;
                LanguageManager.system_lang_file = null;
                LanguageManager.instance.InitSystemLang();
            }
        }

        static BaseScene AddScene(Transform root, string prefab_name)
        {
            GameObject go = new GameObject(prefab_name);
            // Parented first, then deactivated before the component is added, so the scene stays
            // hidden until the scene manager activates it.
            go.transform.SetParent(root, false);
            go.SetActive(false);
            return go.AddComponent<BaseScene>();
        }

        // Scenes are BaseScene components under UI/Canvas/max_size_guide/Canvas/Scene, named by their prefab.
        [Fact]
        public void SceneManagerChangesAddsAndPopsScenes()
        {
            PlayerLoop.Reset();
            Transform root = new GameObject("UI").transform;
            // Each new child becomes the parent of the next, so root ends as the deepest "Scene"
            // node.
            foreach (string name in new[] { "Canvas", "max_size_guide", "Canvas", "Scene" })
            {
                Transform child = new GameObject(name).transform;
                child.SetParent(root, false);
                root = child;
            }
            BaseScene town = AddScene(root, AssetBundlePath.kTown);
            BaseScene smith = AddScene(root, AssetBundlePath.kSmith);
            BaseScene upgrade = AddScene(root, AssetBundlePath.kSmithUpgrade);
            BaseScene promotion = AddScene(root, AssetBundlePath.kSmithPromotion);
            SceneManager scenes = SceneManager.instance;
            try
            {
                scenes.ChangeScene(SceneIndex.kTown);
                scenes.ChangeScene(SceneIndex.kSmith);
                scenes.ChangeScene(SceneIndex.kSmithUpgrade);
                Assert.Same(upgrade, scenes.current_scene);
                Assert.False(town.gameObject.activeSelf);

                scenes.PopScene();
                PlayerLoop.RunFrame();
                Assert.Same(smith, scenes.current_scene);
                Assert.True(smith.gameObject.activeSelf);
                // A destroyed UnityEngine.Object converts to false: the popped scene is gone after
                // the frame.
                Assert.False(upgrade);

                // AddScene: the next ChangeScene comes back to the added scene, whose prefab is missing here.
                scenes.AddScene(SceneIndex.kInventory);
                scenes.ChangeScene(SceneIndex.kSmithPromotion);
                Assert.Equal(SceneIndex.kSmithPromotion, scenes._last_scene);
                // Goes back to the added inventory scene, whose prefab is missing, so it throws
                // and promotion stays current.
                Assert.Throws<NullReferenceException>(() => scenes.BackScene());
                Assert.Same(promotion, scenes.current_scene);

                // Returns straight to town; after the frame, every scene stacked above it is
                // destroyed.
                scenes.BackScene(SceneIndex.kTown);
                PlayerLoop.RunFrame();
                Assert.Same(town, scenes.current_scene);
                Assert.True(town.gameObject.activeSelf);
                Assert.Equal(SceneIndex.kTown, scenes._last_scene);
                Assert.False(smith);
                Assert.False(promotion);
            }
            finally
            {
                PlayerLoop.Reset();
            }
        }
    }
}
