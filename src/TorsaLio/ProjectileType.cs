/*
 * Projectile kinds, with kNone at 0 as the default value.
 */
using UnityEngine;


namespace TorsaLio
{
	public enum ProjectileType
	{
		kNone,
		kShooting,
		kFlat,
		kBoom,
		kMine,
		kTarget,
		kItem,
	}

} // TorsaLio
