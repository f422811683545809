/*
 * Idle node for auto-controlled play. When the owner is not in auto mode, the node keeps running
 * and switches to the looping idle animation after a 0.06 second countdown. When the owner is in
 * auto mode, the node fails on its first tick so the tree moves on.
 */
using UnityEngine;
using ExcelSheetData;

namespace TorsaLio.BehaviorTree
{
    public class AutoIdle : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            if (tree.owner.is_auto == false)
            {
                Blackboard blackboard = tree.GetBlackboard(this);
                blackboard._flag = true;
                // Tick starts idle once this countdown drops below zero, about 0.06 seconds after
                // Open.
                blackboard._duration = 0.06f;
            }
            else
            {
                // In auto mode, idle is set only if no animation name is current.
                if (tree.owner.skeleton_animation.AnimationName == null)
                {
                    tree.owner.SetAnimation(AnimationIndex.kIdle, true);
                }
            }
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            if (blackboard._flag == true)
            {
                blackboard._duration -= Time.deltaTime;
                if (blackboard._duration < 0.0f)
                {
                    tree.owner.SetAnimation(AnimationIndex.kIdle, true);

                    blackboard._flag = false;
                }
            }

            if (tree.owner.is_auto == false)
            {
                return NodeStates.kRunning;
            }

            // Auto mode always makes this node fail, after any pending idle switch has been
            // handled.
            return NodeStates.kFailure;
        }

        public override void Close(BehaviorTree tree)
        {
        }
    }
}
