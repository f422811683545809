/*
 * Four node result states; kSuccess is 0, so default values read as success.
 */
namespace TorsaLio.BehaviorTree
{
	public enum NodeStates
	{
		kSuccess,
		kFailure,
		kRunning,
		kError,
	}
} // TorsaLio.BehaviorTree
