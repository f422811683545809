/*
 * TrackerType's kNone is -1, so kBaseStat gets 0 and is the default value.
 */
using UnityEngine;

using DG.Tweening;

namespace TorsaLio
{
	public enum TrackerLine
	{
		kNone   = 0,
		kState,
		kTimer,
		kCondition,
	}

	public enum TrackerType
	{
		kNone   = -1,
		kBaseStat,
		kCondition,
		kStatTimer,
		kStatState,
		kFinalTimer,
		kFinalState,
	}
}
