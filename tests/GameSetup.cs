using System;
using System.IO;
using System.Reflection;
using TorsaLio;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using UnityEngine;

namespace Tests
{
    // A fresh scene with the game's Hub holding what Hub.Init sets up before it reaches the engine scene's objects
    // (the data tables from data/, the managers, the scene's user and world objects). The repo folder is Application.dataPath,
    // as the player sets it, so the shipped data is found where the game looks for it.
    static class GameSetup
    {
        public static readonly string Repo = FindRepo();

        static string FindRepo()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "src", "TorsaLio.csproj"))) return d.FullName;
            throw new DirectoryNotFoundException("repo");
        }

        public static Hub StartHub()
        {
            PlayerLoop.Reset();
            Application.dataPath = Repo;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "torsalio-tests", Guid.NewGuid().ToString("N"));
            var go = new GameObject("Hub");
            go.SetActive(false); // Hub.Awake starts the device chain: the tests set up its state themselves
            Hub hub = go.AddComponent<Hub>();
            Set(typeof(Hub), "_instance", hub);
            SecurityData.SecurityManager.instance.InitSecurityKey("SECURITY_KEY_PLACEHOLDER", "SECURITY_PASSWORD_PLACEHOLDER");
            Set(hub, "_data_mgr", DataManager.instance);
            DataManager.instance.LoadDataAll();
            new GameObject(HierarchyPath.kUsers);     // the scene's objects that User.instance and GameWorld.instance find
            new GameObject(HierarchyPath.kGameWorld).AddComponent<GameWorld>();
            Set(hub, "_user", User.instance);
            Set(hub, "_game_world", GameWorld.instance);
            return hub;
        }

        // A private field of an object (or a static one of a type), as the scene or Hub.Init would have set it.
        public static void Set(object target, string field, object value)
        {
            Type type = target as Type ?? target.GetType();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            FieldInfo info = null;
            for (Type t = type; info == null && t != null; t = t.BaseType) info = t.GetField(field, flags);
            info.SetValue(info.IsStatic ? null : target, value);
        }
    }
}
