/*
 * Map pickup kinds, kGold at 0 through kBossPiece at 3.
 */
using UnityEngine;

namespace TorsaLio
{
	public enum MapObjectItem
	{
		kGold = 0,
		kHammer,
		kPotion,
		kBossPiece
	}

} // TorsaLio
