/*
 * Moves a remote hero along the received heading. When that heading is zero, it walks toward the
 * received position until within 0.1 units, then idles. Example: heading zero with the target 0.3
 * units to the right gives a move of (1, 0); at 0.05 units away it stops.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 원격 영웅의 이동: 받은 방향으로 걷고, 멈췄으면 받은 위치까지 맞춘다.
    public class RemoteMoveControl : BaseNode
    {
        private const float kArriveDistance = 0.1f;

        public override NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            Vector2 move = owner.remote_heading;
            if (move == Vector2.zero)
            {
                Vector2 diff = owner.remote_target_position - owner.position;
                // The normalized vector keeps the speed the same however far off the target is.
                move = (diff.magnitude > kArriveDistance) ? diff.normalized : Vector2.zero;
            }

            if (move == Vector2.zero)
            {
                if (owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                    owner.SetAnimation(AnimationIndex.kIdle, true);
                return NodeStates.kRunning;
            }

            if (owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kMoveFast))
                owner.SetAnimation(AnimationIndex.kMoveFast, true);

            owner.heading = move;
            // A purely vertical move keeps the current facing.
            if (move.x != 0.0f)
                owner.LookDir(move.x > 0.0f);
            return NodeStates.kRunning;
        }
    }
}
