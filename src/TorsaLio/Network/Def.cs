/*
 * Network enums for net modes, mode and process steps, connection state, raid offers and entry
 * types.
 */
namespace TorsaLio.Network
{
	public enum NetMode
	{
		kNone = 0,
		kChatting = 1, 
		kRaid = 2,
		kArena = 3,
		kArcade = 4,
	}

	public enum ModeState
	{
		kNone = 0,
		kEntry = 1, 
		kLooby = 2, 
		kInGame = 3 
	}

	public enum ProcessStep
	{
		kNone = 0,
		kReady = 1, 
		kRun = 2, 
		kNext = 3, 
	}

	public enum NetState
	{
		kNone = 0,
		kReady = 1, 
		kConnecting = 2, 
		kConnected = 3, 
		kDisConnected = 4, 
		kFailed = 5, 
	}

	public enum SuggestRaidPlay
	{
		kNone = 0, 
		kOk = 1, 
		kCancel = 2, 
	}

	/// <summary>
	/// Both entry enums start at 0, so defaults are a real entry type, not none.
	/// </summary>
	public enum RaidEnterType
	{
		kQuickEnter = 0, 
		kCreateEnter = 1, 
		kReserveEnter = 2, 
		kRandomQuickEnter = 3, 
		
	}

	public enum FriendlyEnterType
	{
		kCreateEnter = 0, 
		kJoinEnter = 1, 
	}
}
