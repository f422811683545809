/*
 * Stops the owner's animation on Open and then reports running on every tick, so the entity stays
 * still until the tree leaves this node.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    public class Blank : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            tree.owner.StopAnimation();
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kRunning;
        }
    }
}
