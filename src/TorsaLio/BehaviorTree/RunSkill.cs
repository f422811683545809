/*
 * Starts the owner's active skill and then waits for it to finish. Open runs Start, which may
 * first clear the active skill. Start then initializes the skill's own behavior node, replaces the
 * owner's behavior tree contents with it, sets the tracker option once per skill, and advances the
 * phase step. Tick reports kRunning while a skill stays active and kFailure once it is cleared,
 * for example by a skill node after its final animation event.
 */
using Spine;
using DG.Tweening;
using UnityEngine;


namespace TorsaLio.BehaviorTree
{
    public class RunSkill : BaseNode
    {
        private const float kSendDeltaTime = 0.3f;

        private void Start(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            blackboard._duration = 0f;

            // Non-hero owners drop their active skill here unless unusual_condition[1] is exactly
            // 1, so Start then returns without running anything.
            if (tree.owner.category != EntityCategory.kHero && tree.owner.unusual_condition[1] != 1f)
            {
                tree.owner.SetActiveSkill(null);
            }

            SkillState current_skill = tree.owner.activated_skill;
            if (current_skill == null)
                return;

            if (tree.owner.category != EntityCategory.kHero && tree.owner.category != EntityCategory.kPlayerFriendly
                && tree.owner.category != EntityCategory.kPlayerHostile
            )
            {
                tree.owner.is_immortal = false;
            }

            if (Hub.game_world.game_mode == GameMode.kArenaAI)
                tree.owner.StopImmortal();

            BaseNode behavior_node = BehaviorNodeManager.GetNode(current_skill._behavior_node_type);
            behavior_node.Init(tree.owner.behavior_tree);

            tree.owner.behavior_tree.ClearNode();
            tree.owner.behavior_tree.AddNode(behavior_node);

            if (current_skill._fire_flag == false)
            {
                tree.owner.tracker_executer.SetActiveOption(tree.owner.entity_id, current_skill._skill_data.ID);

                current_skill._fire_flag = true;
            }

            if (tree.owner.category == EntityCategory.kHero)
                Hub.game_world.AchieveActiveSkill(current_skill);

            tree.owner._phase_info._current_step++;
        }

        override public void Open(BehaviorTree tree)
        {
            Start(tree);
        }

        override public NodeStates Tick(BehaviorTree tree)
        {
            if (tree.owner.activated_skill == null)
                return NodeStates.kFailure;

            return NodeStates.kRunning;
        }
    }
}
