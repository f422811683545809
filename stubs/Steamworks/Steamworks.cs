// Stand-in for Steamworks.NET (namespace Steamworks): the platform and sign-in service. No Steam client runs
// here, so nobody is signed in: no user id or name, no stats or achievements, and no callback ever comes.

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

    // A receiver of one kind of callback result; with nobody signed in none is ever delivered to it.
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>();
    }

    public static class SteamAPI
    {
        // Delivers the callback results posted since the last call: none, as nobody is signed in.
        public static void RunCallbacks() { }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => default;
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => "";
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

    // Nobody is signed in, so no stats are received: every call fails and reads nothing.
    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() => false;

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return false;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return false;
        }

        public static bool SetAchievement(string pchName) => false;

        public static bool StoreStats() => false;

        public static bool ResetAllStats(bool bAchievementsToo) => false;

        // Achievement icons come from the Steam client; none is loaded here (0 is "no image").
        public static int GetAchievementIcon(string pchName) => 0;
    }
}
