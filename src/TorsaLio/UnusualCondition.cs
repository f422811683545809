/*
 * Nine conditions 0 to 8; kEnd and its alias kMax both equal 9.
 */
namespace TorsaLio
{
	public enum UnusualCondition
	{
		kBurn = 0,
		kSilence,
		kPoisoning,
		kBleeding,
		kFainting,
		kFreeze,
		kSlow,
		kFear,
		kCaptive,
		kEnd,
		kMax = kEnd,
	}

} // TorsaLio
