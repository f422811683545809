/*
 * Difficulty levels 0 to 3; Length, implicitly 4, counts them.
 */
using UnityEngine;


namespace TorsaLio
{
	public enum LevelOfDifficulty
	{
		kNormal     = 0,
		kHard       = 1,
		kExtreme    = 2,
		kNightmare  = 3,

		Length,
	}

} // TorsaLio
