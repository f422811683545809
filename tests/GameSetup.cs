using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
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
        // A port on 127.0.0.1 that nothing listens on now.
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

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

    // A stand-in server program of stubs/ (built with the tests) on a free port of 127.0.0.1, stopped on Dispose.
    sealed class StandInServer : IDisposable
    {
        readonly Process _process;
        public readonly int Port;

        // args: the program's command line, {0} the port; greeting: how its first line starts once it listens
        public StandInServer(string name, string args, string greeting)
        {
            Port = GameSetup.FreePort();

            string dll = Path.Combine(GameSetup.Repo, "stubs", name, "bin", "Debug", "net10.0", name + ".dll");
            _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" " + string.Format(args, Port)) { RedirectStandardOutput = true });
            Xunit.Assert.StartsWith(greeting, _process.StandardOutput.ReadLine());
            _process.StandardOutput.BaseStream.CopyToAsync(Stream.Null); // keep draining its log
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
        }
    }
}
