/*
 * Keeps the owner idle with no active skill while the game world is in direction mode. Once that
 * mode ends, it resets the tree to its default node and succeeds.
 */
using UnityEngine;
using ExcelSheetData;

namespace TorsaLio.BehaviorTree
{
    public class Direction : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            tree.GetBlackboard(this)._flag = false;
            tree.owner.SetActiveSkill(null);
            tree.owner.SetAnimation(AnimationIndex.kIdle, true);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            if (Hub.game_world.is_direction == false)
            {
                tree.owner.behavior_tree.SetDefaultNode();
                return NodeStates.kSuccess;
            }

            return NodeStates.kRunning;
        }
    }
}
