/*
 * Frees the owning entity on its first tick and succeeds.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    public class Disappear : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            Hub.game_world.FreeBaseEntity(tree.owner.entity_id);
            return NodeStates.kSuccess;
        }
    }
}
