using UnityEngine;

using Rio.CSV;

namespace TorsaLio
{
	public enum LifeStep
	{
		kStart	= 0,
		kLoop,
		kEnd,
	}

} // TorsaLio
