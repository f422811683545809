/*
 * Seven item option kinds, kRandom 0 through kWhite 6.
 */
using UnityEngine;


namespace TorsaLio
{
	public enum ItemOptionType
	{
		kRandom,
		kStatic,
		kHighStatic,
		kFashion,
		kSet,
		kGray,
		kWhite,
	}

} // TorsaLio
