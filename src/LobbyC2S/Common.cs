/*
 * Assigns the numeric RMI IDs 4001 to 4010 to ten lobby request calls and gathers them in one
 * array that the proxy reports. Each ID is the first field written into a message, so the sender
 * and receiver must agree on these values and on which call each one names.
 */
using Nettention.Proud;
using BMCommon;

namespace LobbyC2S {
	internal class Common
	{
		public const RmiID RequestConfirm = (RmiID)4001;
		public const RmiID RequestLeaveLobby = (RmiID)4002;
		public const RmiID RequestMatchingStart = (RmiID)4003;
		public const RmiID RequestMatchingStop = (RmiID)4004;
		public const RmiID RequestRaidInfo = (RmiID)4005;
		public const RmiID RequestEnterPrivateRoom = (RmiID)4006;
		public const RmiID RequestConfirm_Steam = (RmiID)4007;
		public const RmiID RequestRaidInfo_Steam = (RmiID)4008;
		public const RmiID RequestRaidInfoAbountRoomNumber_Steam = (RmiID)4009;
		public const RmiID RequestRoomList_Steam = (RmiID)4010;

		public static RmiID[] RmiIDList = new RmiID[]
		{
		RequestConfirm,
		RequestLeaveLobby,
		RequestMatchingStart,
		RequestMatchingStop,
		RequestRaidInfo,
		RequestEnterPrivateRoom,
		RequestConfirm_Steam,
		RequestRaidInfo_Steam,
		RequestRaidInfoAbountRoomNumber_Steam,
		RequestRoomList_Steam,
		};
	}
}
