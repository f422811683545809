/*
 * Currency and energy kinds with explicit values 1 to 14; none is 0, so default(MoneyType) matches
 * no member.
 */
using UnityEngine;

namespace TorsaLio
{
	public enum MoneyType
	{
		kGold       = 1,
		kRuby       = 2,
		kTrophy     = 3,
		kDimension_Stone = 4,
		kEnergyAbyssBreak = 5,
		kEnergyRaid  = 6,
		kEnergyArena = 7,
		kEnergySkyAltar = 8,
		kEnergySpiritIsland = 9,
		kEnergyDungeon = 10,
		kEnergyWorldGate = 11,
		kTopaz = 12,
		kMileage = 13,
		kPstone = 14,
	}

} // TorsaLio
