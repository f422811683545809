// Stand-in for the SteamManager component of Steamworks.NET's sample (global namespace): it owns the client
// connection. No Steam client runs here, so it reports not initialised.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}
