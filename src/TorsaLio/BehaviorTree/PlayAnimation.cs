/*
 * Behavior node that plays one animation set up by Init. With a positive duration it succeeds when
 * that countdown reaches zero. Otherwise a looping animation keeps running, and a one-shot
 * animation succeeds when the tree delivers an animation message with the same name.
 */
namespace TorsaLio.BehaviorTree
{
    // 애니메이션 하나를 재생한다: duration 이 있으면 그 시간 동안, 없으면 (반복이 아닐 때) 끝날 때까지.
    public class PlayAnimation : BaseNode
    {
        public override void Init(BehaviorTree tree, string animation_name, bool loop, float duration)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            blackboard._animation_name = animation_name;
            blackboard._flag = loop;
            blackboard._duration = duration;
        }

        public override void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            // The stored name is replaced with the name reported by SetAnimation's result, so the
            // message check below compares against the animation actually playing.
            blackboard._animation_name = tree.owner.SetAnimation(blackboard._animation_name, blackboard._flag).Animation.Name;
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            if (blackboard._duration > 0.0f)
            {
                blackboard._duration -= UnityEngine.Time.deltaTime;
                return (blackboard._duration <= 0.0f) ? NodeStates.kSuccess : NodeStates.kRunning;
            }

            if (blackboard._flag)
                return NodeStates.kRunning;

            MessageParams msg = null;
            int count = 0;
            while (tree.GetNextMessage(ref count, ref msg))
            {
                if (msg._msg_type == MessageType.kAnimation && string.Equals(msg._animation_name, blackboard._animation_name))
                {
                    // Flags the matching message as handled before the node succeeds.
                    msg._processed = true;
                    return NodeStates.kSuccess;
                }
            }

            return NodeStates.kRunning;
        }
    }
}
