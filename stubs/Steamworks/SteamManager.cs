// Stand-in for the SteamManager component of Steamworks.NET's sample (global namespace): it owns the client
// connection. No Steam client runs here, so it reports not initialised until a test signs a user in.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => SteamClient.signed_in;

    // Used only by tests: signs a user in (or out, with signedIn false) and forgets the old achievements and queue.
    public static void SetInitializedForTests(bool signedIn, ulong steamId = 0, string personaName = "")
    {
        SteamClient.signed_in = signedIn;
        SteamClient.steam_id = signedIn ? steamId : 0;
        SteamClient.persona_name = signedIn ? personaName ?? "" : "";
        SteamClient.stats_received = false;
        SteamClient.achievements.Clear();
        SteamAPI.Clear();
    }
}
