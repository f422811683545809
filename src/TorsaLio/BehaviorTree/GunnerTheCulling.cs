/*
 * A skill node that does nothing: Init is empty and each Tick returns kSuccess at once.
 */
using Spine;
using DG.Tweening;


namespace TorsaLio.BehaviorTree
{
    public class GunnerTheCulling : SkillBaseNode
    {
        override public void Init(BehaviorTree tree)
        {
        }

        override public NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kSuccess;
        }
    }
}
