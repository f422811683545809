/*
 * Holds a remote boss idle, with no active skill, until a monorith event message arrives. It then
 * switches the tree to remote AI node 0 on the super peer, or to remote control on other clients,
 * and reports success.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 원격 보스의 모노리스 기믹: 기믹이 풀릴 때까지 서 있다가 원격 AI(슈퍼 피어) 또는 원격 조종으로 돌아간다.
    public class RemoteMonorith : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            tree.owner.SetActiveSkill(null);
            tree.owner.SetAnimation(AnimationIndex.kIdle, true);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            // Zeroing the heading every tick keeps the boss in place while it waits.
            tree.owner.heading = Vector2.zero;

            MessageParams msg = null;
            int count = 0;
            // The scan stops at the first monorith event; other messages are read past and left as
            // they are.
            while (tree.GetNextMessage(ref count, ref msg))
            {
                if (msg._msg_type == MessageType.kMonorithEvent)
                {
                    msg._processed = true;
                    if (Hub.net_socket_client.is_super_peer)
                        tree.SetRemoteAINode(0);
                    else
                        tree.SetRemoteControlNode();
                    return NodeStates.kSuccess;
                }
            }

            return NodeStates.kRunning;
        }
    }
}
