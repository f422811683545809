/*
 * Lists the RMI IDs for server-to-client raid notifications as constants numbered one apart from
 * 7501 to 7516. This range is separate from the 8001–8009 IDs that the client-to-server stub
 * dispatches.
 */
using Nettention.Proud;

namespace RaidS2C
{
	internal class Common
	{
		public const RmiID NotifyStartRaid = (RmiID)7501;
		public const RmiID NotifyAccept = (RmiID)7502;
		public const RmiID NotifyDecline = (RmiID)7503;
		public const RmiID NotifyCompleteDataLoading = (RmiID)7504;
		public const RmiID NotifyEndRaid = (RmiID)7505;
		public const RmiID NotifyReadyCount = (RmiID)7506;
		public const RmiID NotifyExceedReadyCount = (RmiID)7507;
		public const RmiID NotifyRoomInfoDto = (RmiID)7508;
		public const RmiID NotifyError = (RmiID)7509;
		public const RmiID NotifyStartCount = (RmiID)7510;
		public const RmiID NotifyStartRaidStage = (RmiID)7511;
		public const RmiID PlayRaid = (RmiID)7512;
		public const RmiID NotifyRaidTimeout = (RmiID)7513;
		public const RmiID NotifyGetOut = (RmiID)7514;
		public const RmiID NotifySendReadyGame = (RmiID)7515;
		public const RmiID NotifySendNextArea = (RmiID)7516;
		/// <summary>
		/// Has no initializer here, so it holds null until some code assigns an array to it.
		/// </summary>
		public static RmiID[] RmiIDList;
	}
}
