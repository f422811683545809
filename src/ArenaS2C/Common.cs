/*
 * Names the numeric RmiID values 4501 to 4513, one constant per message of the ArenaS2C set, and
 * holds a static slot for an ID array.
 */
using Nettention.Proud;

namespace ArenaS2C
{
	internal class Common
	{
		public const RmiID NotifyJoinP2P = (RmiID)4501;

		public const RmiID NotifyEndArena = (RmiID)4502;

		public const RmiID NotifyExceedExpiredTime = (RmiID)4503;

		public const RmiID NotifyLeaveHeroId = (RmiID)4504;

		public const RmiID NotifyStartArena = (RmiID)4505;

		public const RmiID NotifyStartCount = (RmiID)4506;

		public const RmiID NotifyError = (RmiID)4507;

		public const RmiID NotifyCreateFriendlyMatch = (RmiID)4508;

		public const RmiID NotifyCancelFriendlyMatch = (RmiID)4509;

		public const RmiID NotifyCompleteDataLoading = (RmiID)4510;

		public const RmiID NotifyFriendlyMatchJoinP2P = (RmiID)4511;

		public const RmiID NotifyStartArena1vs1Stage = (RmiID)4512;

		public const RmiID NotifyClientPing = (RmiID)4513;

		/// <summary>
		/// Static field with no initializer here, so it reads as null until some code assigns it.
		/// </summary>
		public static RmiID[] RmiIDList;
	}
}
