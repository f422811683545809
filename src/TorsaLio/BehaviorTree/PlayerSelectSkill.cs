/*
 * Picks the skill for the owner's current phase step, after HeroChangePhase has been called to
 * update the phase on every tick.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 플레이어가 수동으로 스킬 선택시 호출됨.
    public class PlayerSelectSkill : BaseNode
    {
        override public void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
        }

        override public NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;

            tree.owner.HeroChangePhase();

            // 활성화중인 스킬이 있다면 리턴
            if (owner.activated_skill != null)
                return NodeStates.kFailure;

            // 현재 스텝 스킬이 없다면 리턴 None(0)
            if (tree.owner._phase_info._current_skill[tree.owner._phase_info._current_step] == 0)
            {
                return NodeStates.kFailure;
            }

            // The step that passed the nonzero check in _current_skill also picks the entry from
            // skills.
            tree.owner.SetActiveSkill(owner.skills[tree.owner._phase_info._current_step]);

            return NodeStates.kSuccess;
        }
    }
}
