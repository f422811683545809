/*
 * Lists eight message kinds, numbered 0 to 7 in declaration order.
 */
namespace TorsaLio.BehaviorTree
{
	public enum MessageType
	{
		kAnimationEnd,
		kCurveEnd,
		kCastingComplete,
		kCastingTimeOut,
		kMonorithEvent,
		kAnimation,
		kAnimationFinishing,
		kSpineEvent,
	}
} // TorsaLio.BehaviorTree
