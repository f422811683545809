/*
 * Steers a remote monster toward the position sent by the super peer. While a skill is active it
 * does nothing. When the received heading is zero, or the monster is within 0.1 units of the
 * target, it idles. Otherwise it plays the fast-move animation and heads straight at the target.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 원격 몬스터의 이동: 슈퍼 피어가 보낸 위치로 간다.
    public class RemoteMonsterMoveControl : BaseNode
    {
        private const float kArriveDistance = 0.1f;

        public override NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            if (owner.activated_skill != null)
                return NodeStates.kRunning;

            Vector2 diff = owner.remote_target_position - owner.position;
            if (owner.remote_heading == Vector2.zero || diff.magnitude <= kArriveDistance)
            {
                // The animation is compared by name so SetAnimation is called only when the
                // animation actually changes.
                if (owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                    owner.SetAnimation(AnimationIndex.kIdle, true);
                return NodeStates.kRunning;
            }

            if (owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kMoveFast))
                owner.SetAnimation(AnimationIndex.kMoveFast, true);

            owner.heading = diff.normalized;
            // A target straight above or below leaves the facing as it was.
            if (diff.x != 0.0f)
                owner.LookDir(diff.x > 0.0f);
            return NodeStates.kRunning;
        }
    }
}
