/*
 * Names grade-based value kinds, numbered from kItemSell at 0 to kTransEquipmentPStoneCost at 21.
 */
using UnityEngine;

namespace TorsaLio
{
	public enum GradeValueType
	{
		kItemSell,
		kUpgradeCost,
		kUpgradeConsumableExp,
		kComposeCost,
		kSetOptionCarvingCost,
		kPetAbilityCarving,
		kEquipmentStatValue,
		kPetStatValue,
		kUpgradeEquipPetExp,

		/// <summary>
		/// Blank lines do not reset numbering, so kRuneUnequipGold continues at 9; inserting a
		/// member before the end shifts every later value.
		/// </summary>
		kRuneUnequipGold,
		kRuneUnequipRuby,

		kPetCarvingUnequipStoneCost,
		kPetCarvingUnequipRubyCost,
		kPetCarvingUnequipRandomOptionGroup,
		kPetCombineFxValue,

		kOrbOpenSocketMaterialCost,
		kOrbOpenSocketPStoneCost,
		kOrbMountGoldCost,
		kOrbUnmountGoldCost,
		kOrbUnmountRubyCost,
		kOrbUnmountPStoneCost,
		kTransEquipmentPStoneCost,
	}

} // TorsaLio
