/*
 * Remote chase node: it plays the fast-move animation and steers the owner toward
 * remote_target_position, succeeding within 0.1 units. Facing is only updated when there is
 * horizontal movement.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 원격 추적: 슈퍼 피어가 보낸 추적 위치까지 가면 성공.
    public class RemoteChase : BaseNode
    {
        private const float kArriveDistance = 0.1f;

        public override void Open(BehaviorTree tree)
        {
            tree.owner.SetAnimation(AnimationIndex.kMoveFast, true);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            Vector2 diff = owner.remote_target_position - owner.position;
            if (diff.magnitude <= kArriveDistance)
                return NodeStates.kSuccess;

            owner.heading = diff.normalized;
            if (diff.x != 0.0f)
                owner.LookDir(diff.x > 0.0f);
            return NodeStates.kRunning;
        }
    }
}
