/*
 * Nine arrow and finger pointer kinds, kArrowDown 0 to kFingerRightB 8.
 */
using UnityEngine;

namespace TorsaLio
{
	public enum UIArrowType
	{
		kArrowDown,
		kFingerUp,
		kFingerDown,
		kFingerLeft,
		kFingerLeftA,
		kFingerLeftB,
		kFingerRight,
		kFingerRightA,
		kFingerRightB,
	}

} // TorsaLio
