/*
 * Behavior node that moves its owner to a point that Init stores in the blackboard. The walk flag
 * picks the walk animation at half speed, or the fast-move animation at full speed. The node
 * switches to idle and succeeds once it is within 0.1 units.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 정해진 위치까지 걷거나 뛰어 간다.
    public class MoveToPosition : BaseNode
    {
        private const float kArriveDistance = 0.1f;
        private const float kWalkRate = 0.5f;

        public override void Init(BehaviorTree tree, Vector2 pos, bool walking)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            blackboard._pos = pos;
            blackboard._flag = walking;
        }

        public override void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            tree.owner.SetAnimation(blackboard._flag ? AnimationIndex.kMove : AnimationIndex.kMoveFast, true);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            BaseEntity owner = tree.owner;

            Vector2 diff = blackboard._pos - owner.position;
            if (diff.magnitude < kArriveDistance)
            {
                owner.SetAnimation(AnimationIndex.kIdle, true);
                return NodeStates.kSuccess;
            }

            owner.heading = diff.normalized * (blackboard._flag ? kWalkRate : 1.0f);
            // When the point is straight above or below, the facing is left as it was.
            if (diff.x != 0.0f)
                owner.LookDir(diff.x > 0.0f);

            return NodeStates.kRunning;
        }
    }
}
