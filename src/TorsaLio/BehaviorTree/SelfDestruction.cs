/*
 * Each Tick scans the tree's messages and frees the owner entity from the game world when it finds
 * a Spine event; it always returns kRunning.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    public class SelfDestruction : BaseNode
    {
        override public NodeStates Tick(BehaviorTree tree)
        {
            int index = 0;
            MessageParams msg = null;
            
            while (tree.GetNextMessage(ref index, ref msg) == true)
            {
                if (msg._msg_type == MessageType.kSpineEvent)
                {
                    Hub.game_world.FreeBaseEntity(tree.owner.entity_id);
                }
            }
            
            return NodeStates.kRunning;
        }
    }
}
