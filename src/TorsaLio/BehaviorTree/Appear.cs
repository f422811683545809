/*
 * Plays an entity's spawn animation with skeleton-driven movement on and the entity immortal, and
 * succeeds when that clip's animation message arrives. Init builds the clip name from the index,
 * Open starts the clip and its animation event, and Tick or Close turn movement and immortality
 * back off. Both states are therefore restored whether the node finishes or is closed early.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    public class Appear : BaseNode
    {
        /// <summary>
        /// Step values stored in the blackboard index; Init sets kAppear.
        /// </summary>
        public class AppearStep
        {
            public const int kAppear = 0;
            public const int kStandBy = 1;
        }

        public override void Init(BehaviorTree tree, int animation_index)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            // Index 1 gives "1_appearance_01", while an index of 10 gives "1_appearance_010",
            // because the leading zero is fixed.
            blackboard._animation_name = "1_appearance_0" + animation_index;

            tree.owner.SetSkeletonMovement(true);
            tree.owner.is_immortal = true;
            blackboard._index = AppearStep.kAppear;
        }

        public override void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            // The stored name is replaced by the name the animation reports, so the string compare
            // in Tick matches the incoming message.
            blackboard._animation_name = tree.owner.SetAnimation(blackboard._animation_name, false).Animation.Name;

            // The event name is looked up from the skeleton object's name and the clip name, and
            // the event plays at the owner's current position.
            Hub.animation_event_mgr.PlayAnimationEvent(
                tree.owner.entity_id,
                Hub.animation_event_mgr.GetAnimationEventName((tree.owner.skeleton_obj).name, blackboard._animation_name),
                tree.owner.position);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            MessageParams msg = null;
            int count = 0;
            while (tree.GetNextMessage(ref count, ref msg) == true)
            {
                if (msg._msg_type == MessageType.kAnimation)
                {
                    if (string.Equals(msg._animation_name, blackboard._animation_name) == true)
                    {
                        tree.owner.SetSkeletonMovement(false);
                        tree.owner.is_immortal = false;
                        // The active skill is cleared once the entrance has finished.
                        tree.owner.SetActiveSkill(null);

                        return NodeStates.kSuccess;
                    }
                }
            }

            return NodeStates.kRunning;
        }

        public override void Close(BehaviorTree tree)
        {
            // Close repeats Tick's restore, so an appearance closed before its clip ends does not
            // leave the entity immortal or skeleton-driven.
            base.Close(tree);

            Blackboard blackboard = tree.GetBlackboard(this);

            tree.owner.SetSkeletonMovement(false);
            tree.owner.is_immortal = false;
        }
    }
}
