using UnityEngine;

using Rio.CSV;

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
