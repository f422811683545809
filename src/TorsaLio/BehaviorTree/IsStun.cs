/*
 * Succeeds while entry 4 of the owner's unusual_condition is below 1, and fails otherwise.
 */
namespace TorsaLio.BehaviorTree
{
    public class IsStun : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            if (tree.owner.unusual_condition[4] < 1f)
                return NodeStates.kSuccess;

            return NodeStates.kFailure;
        }
    }
}
