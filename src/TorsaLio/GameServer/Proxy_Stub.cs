
/*
 * Declares game-mode numbers and the Stub contract that handles received response messages.
 */
namespace TorsaLio.GameServer
{
	/// <summary>
	/// Values start at 1, so default(WebGameMode) matches no member.
	/// </summary>
	public enum WebGameMode
	{
		STORY = 1, 
		WORLD_GATE = 2, 
		ABYSS_BREAK = 3, 
		SKY_ALTAR = 4, 
		SPIRIT_ISLAND = 5, 
		DUNGEON = 6, 
		RAID = 7, 
		ARENA_1VS1_BOT = 8, 
		ARENA_1VS1_P2P = 9, 
		ARENA_3VS3 = 10,
		ARENA_1VS1_PVE_PRACTICE = 11,
		ARCADE = 12,
	}

	public interface Stub
	{
		bool ProcessReceivedMessage(ResponseMessage msg);
	}
}
