/*
 * Handles a ground hit reaction. Init starts the knockback curve, picks one of two hit animations
 * at random, plays that animation's event and marks the owner as being in a hit node. Tick
 * succeeds on the first curve-end message. No stand-up phase follows.
 */
using UnityEngine;
using ExcelSheetData;
using Spine;
using Event = Spine.Event;

namespace TorsaLio.BehaviorTree
{
    public class BeHit : BaseNode
    {
        public override void Init(BehaviorTree tree, int behit_state, float force, float height, float stand_y_pos, int size_type)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            blackboard._flag = false;

            tree.owner.curve.PlayCurveAnimation((BeHitState)behit_state, force, height, stand_y_pos, (SizeType)size_type);

            // Random.Range with integer bounds excludes the upper bound, so it returns 0 or 1,
            // giving an even split between kHit1 and kHit2.
            AnimationIndex animationIndex = ((Random.Range(0, 2) == 0) ? AnimationIndex.kHit1 : AnimationIndex.kHit2);
            tree.owner.SetAnimation(animationIndex, false);

            BaseEntity owner = tree.owner;
            Hub.animation_event_mgr.PlayAnimationEvent(
                owner.entity_id,
                Hub.animation_event_mgr.GetAnimationEventName((owner.skeleton_obj).name, AnimationName.IndexToString(animationIndex)),
                owner.position);

            tree.owner.behit_node_type = BehaviorNodeType.kBeHit;
        }

        public override void Open(BehaviorTree tree)
        {
        }
        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            MessageParams msg = null;
            int count = 0;
            while (tree.GetNextMessage(ref count, ref msg) == true)
            {
                if (msg._msg_type == MessageType.kCurveEnd)
                {
                    // The hit node type is cleared before succeeding; the curve-end message is not
                    // marked processed.
                    tree.owner.behit_node_type = BehaviorNodeType.kNone;
                    return NodeStates.kSuccess;
                }
            }

            return NodeStates.kRunning;
        }
    }
}
