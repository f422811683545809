/*
 * Guide topics with explicit values 0 to 10, so reordering lines keeps values.
 */
using UnityEngine;


namespace TorsaLio
{
	public enum ModeGuideType
	{
		kFashion = 0,
		kBlacksmith = 1,
		kShop = 2,
		kChallenge = 3,
		kArena = 4,
		kBossChallenge = 5,
		kPost = 6,
		kInven = 7,
		kSkill = 8,
		kPet = 9,
		kAdventure = 10,
	}

} // TorsaLio
