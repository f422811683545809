/*
 * Stun node: on open it clears the active skill and plays a looping groggy animation. Each tick it
 * zeroes heading. It succeeds, switching to idle, once the fainting entry of unusual_condition
 * reaches 1 or more.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 기절(상태 이상) 동안 그로기로 서 있다. 풀리면 성공.
    public class NStun : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            tree.owner.SetActiveSkill(null);
            tree.owner.SetAnimation(AnimationIndex.kGroggy, true);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            tree.owner.heading = Vector2.zero;

            if (tree.owner.unusual_condition[(int)UnusualCondition.kFainting] >= 1f)
            {
                tree.owner.SetAnimation(AnimationIndex.kIdle, true);
                return NodeStates.kSuccess;
            }

            return NodeStates.kRunning;
        }
    }
}
