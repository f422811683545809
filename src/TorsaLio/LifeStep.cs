/*
 * Three life steps: kStart fixed at 0, then 1 and 2.
 */
using UnityEngine;


namespace TorsaLio
{
	public enum LifeStep
	{
		kStart	= 0,
		kLoop,
		kEnd,
	}

} // TorsaLio
