/*
 * Seven single-effect kinds, kNormal 0 through kGimmick 6; kNormal is the default.
 */
using UnityEngine;


using TorsaLio;

#pragma warning disable 0649

namespace TorsaLio
{
	public enum SingleEffectType
	{
		kNormal,
		kItem,
		kProjectile,
		kCutScene,
		kZone,
		kTimeZone,
		kGimmick
	}
}
