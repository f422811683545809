/*
 * Succeeds on every tick, acting as a no-op step.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    public class Breather : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kSuccess;
        }
    }
};
