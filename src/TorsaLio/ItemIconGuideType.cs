/*
 * Guide kinds for item icons; None at 0 is the default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public enum ItemIconGuideType
	{
		None = 0,
		SmithUpgrade,
		SmithEvolution,
		SmithCustomize,
		SmithEnchant,
		PetUpgrade,
		PetPromote,
		PetAbilityCarving,
	}
}
