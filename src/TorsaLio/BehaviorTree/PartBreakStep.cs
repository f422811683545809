/*
 * Four part-break steps numbered 0 to 3, with kBreak as the default value.
 */
namespace TorsaLio.BehaviorTree
{
	public enum PartBreakStep
	{
		kBreak,
		kPhaseEnd,
		kPhaseStart,
		kEnd,
	}

} // TorsaLio.BehaviorTree
