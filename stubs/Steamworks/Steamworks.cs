// Stand-in for Steamworks.NET (namespace Steamworks): the platform and sign-in service. No Steam client runs
// here, so nobody is signed in unless a test signs someone in through SteamManager; the stats state and the
// achievements are kept in memory; callbacks are queued and delivered by SteamAPI.RunCallbacks().
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8,
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
        public static explicit operator ulong(CGameID that) => that.m_GameID;
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong ulSteamID) { m_SteamID = ulSteamID; }
        public override string ToString() => m_SteamID.ToString();
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
    }

    // A registered receiver of one kind of callback result; Create registers it.
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> _registered = new List<Callback<T>>();
        readonly DispatchDelegate _func;

        Callback(DispatchDelegate func) { _func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            _registered.Add(callback);
            return callback;
        }

        internal static void Dispatch(T param)
        {
            foreach (Callback<T> callback in _registered.ToArray()) callback._func(param);
        }
    }

    public static class SteamAPI
    {
        static readonly Queue<Action> _pending = new Queue<Action>();

        internal static void Post<T>(T param) => _pending.Enqueue(() => Callback<T>.Dispatch(param));

        // Delivers every callback result posted since the last call.
        public static void RunCallbacks()
        {
            int count = _pending.Count;
            for (int i = 0; i < count; i++) _pending.Dequeue()();
        }
    }

    // The signed-in user's state as the client holds it; empty while nobody is signed in.
    internal static class SteamClient
    {
        internal static bool signed_in;
        internal static ulong steam_id;
        internal static string persona_name = "";
        internal static bool stats_received;
        internal static readonly HashSet<string> achievements = new HashSet<string>();
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => new CSteamID(SteamClient.signed_in ? SteamClient.steam_id : 0UL);
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => SteamClient.signed_in ? SteamClient.persona_name : "";
    }

    public static class SteamUtils
    {
        // No Steam client runs the game, so its app id is the invalid one.
        public static AppId_t GetAppID() => new AppId_t(0u);
    }

    // Licences: nothing is owned or installed through the platform here.
    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() => "english";
        public static bool BIsAppInstalled(AppId_t appID) => false;
        public static bool BIsDlcInstalled(AppId_t appID) => false;
        public static int GetDLCCount() => 0;
    }

    public static class SteamUserStats
    {
        static bool Ready => SteamClient.signed_in && SteamClient.stats_received;
        static ulong GameId => (ulong)new CGameID(SteamUtils.GetAppID());

        // Asks for the user's stats; the answer comes as UserStatsReceived_t on a later RunCallbacks.
        public static bool RequestCurrentStats()
        {
            if (!SteamClient.signed_in) return false;
            SteamClient.stats_received = true;
            SteamAPI.Post(new UserStatsReceived_t
            {
                m_nGameID = GameId,
                m_eResult = EResult.k_EResultOK,
            });
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = Ready && SteamClient.achievements.Contains(pchName);
            return Ready;
        }

        // src never sets a stat (no SetStat call), so every stat of a received set reads 0.
        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return Ready;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!Ready) return false;
            SteamClient.achievements.Add(pchName);
            SteamAPI.Post(new UserAchievementStored_t());
            return true;
        }

        public static bool StoreStats()
        {
            if (!Ready) return false;
            SteamAPI.Post(new UserStatsStored_t { m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!Ready) return false;
            if (bAchievementsToo) SteamClient.achievements.Clear();
            return true;
        }

        // Achievement icons come from the Steam client; none is loaded here (0 is "no image").
        public static int GetAchievementIcon(string pchName) => 0;
    }
}
