/*
 * Declares the numeric RMI IDs for lobby server-to-client messages, one constant per message from
 * 3501 through 3512, and gathers all twelve into a single array.
 */
using Nettention.Proud;
using BMCommon;

namespace LobbyS2C
{
#region Marshalers
#region Proxy
#endregion
#region Stub
#endregion
#endregion

#region Common
// This class provides the compile-time info. that is shared among both proxy and stub.
internal class Common
{
	// RmiID's.
	public const RmiID NotifyConfirm = (RmiID)3501;
	/// <summary>
	/// The IDs run consecutively from 3501 and stay clear of the 4001 to 4010 range dispatched by
	/// the client-to-server stub.
	/// </summary>
	public const RmiID NotifyError = (RmiID)3502;
	public const RmiID NotifyMatchingStart = (RmiID)3503;
	public const RmiID NotifyMatchingStop = (RmiID)3504;
	public const RmiID NotifyArenaInfo = (RmiID)3505;
	public const RmiID NotifyMatchingTimeout = (RmiID)3506;
	public const RmiID NotifyRaidInfo = (RmiID)3507;
	public const RmiID NotifyEnterPrivateRoom = (RmiID)3508;
	public const RmiID NotifyConfirm_Steam = (RmiID)3509;
	public const RmiID NotifyRaidInfo_Steam = (RmiID)3510;
	public const RmiID NotifyRaidInfoAbountRoomNumber_Steam = (RmiID)3511;
	public const RmiID NotifyRoomList_Steam = (RmiID)3512;

	/// <summary>
	/// Entries appear in ascending ID order; the field is public, static and not readonly, so code
	/// can reassign or alter it at runtime, unlike the constants.
	/// </summary>
	public static RmiID[] RmiIDList = new RmiID[]{
		NotifyConfirm,
		NotifyError,
		NotifyMatchingStart,
		NotifyMatchingStop,
		NotifyArenaInfo,
		NotifyMatchingTimeout,
		NotifyRaidInfo,
		NotifyEnterPrivateRoom,
		NotifyConfirm_Steam,
		NotifyRaidInfo_Steam,
		NotifyRaidInfoAbountRoomNumber_Steam,
		NotifyRoomList_Steam,
	};
}
#endregion
} // namespace LobbyS2C
