namespace TorsaLio.BehaviorTree
{
	public enum MessageType
	{
		kAnimationEnd,
		kCurveEnd,
		kCastingComplete,
		kCastingTimeOut,
		kMonorithEvent
	}
} // TorsaLio.BehaviorTree
