/*
 * Skill slots with explicit values: four numbered slots 0 to 3, then 4 and 5.
 */
using UnityEngine;


namespace TorsaLio
{
	public enum skill_slot_type
	{
		slot_skill_01    = 0,
		slot_skill_02    = 1,
		slot_skill_03    = 2,
		slot_skill_04    = 3,
		slot_skill_super = 4,
		slot_skill_setskill = 5
	}

} // TorsaLio
