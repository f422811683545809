using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 현재 인덱스의 스킬을 선택한다.
    public class SelectSkill : BaseNode
    {
        override public NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity    owner = tree.owner;

            // 활성화중인 스킬이 있다면 리턴
            if (owner.activated_skill != null)
                return NodeStates.kFailure;

            // 현재 인덱스의 스킬이 쿨다운중이라면 인덱스를 다시 첫번째 스킬로 돌린다.
            if (tree.owner._phase_info._current_skill[tree.owner._phase_info._current_step] <= 0)
            {
                tree.owner._phase_info._current_step = 0;
                // Zero and negative entries both reset the step and fail this tick.
                return NodeStates.kFailure;
            }

            // The same step indexes owner.skills; RunSkill advances it after the skill starts.
            tree.owner.SetActiveSkill(owner.skills[tree.owner._phase_info._current_step]);

            return NodeStates.kSuccess;
        }
    }
}
