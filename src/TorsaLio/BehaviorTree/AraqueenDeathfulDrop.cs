/*
 * Runs a skill in two phases, casting then action. Init casts the owner's active skill, starts its
 * casting animation and effect, and stores the animation name in the blackboard. Each Tick steers
 * a moving skill toward its target and switches to the action animation once the step reaches
 * kCastingComplete. In kCast it ends the skill when a Spine event arrives from that stored
 * animation.
 */
using Spine;
using DG.Tweening;


namespace TorsaLio.BehaviorTree
{
    public class AraqueenDeathfulDrop : SkillBaseNode
    {
        override public void Init(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            blackboard._duration = 0f;

            // If InitSkill reports false, Init stops here: nothing is cast, no animation starts,
            // and the blackboard keeps its previous animation name.
            if (InitSkill(tree) == false)
            {
                return;
            }

            SkillState current_skill = tree.owner.activated_skill;

            current_skill.Cast(tree.owner);

            // Skill Animation과 Effect 실행

            ExcelSheetData.skill_animationData excel_data = Hub.data_mgr.GetSkillAnimationData(current_skill._skill_data.ID, 0);

            // The returned animation's name is kept so Tick can match Spine events against it.
            blackboard._animation_name = tree.owner.SetAnimation(excel_data.CastingAni, true).Animation.Name;
            Hub.animation_event_mgr.PlayAnimationEvent(tree.owner.entity_id, excel_data.CastingEffect, tree.owner.position, current_skill);
        }

        override public void Open(BehaviorTree tree)
        {
        }

        override public NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            BaseEntity owner = tree.owner;

            SkillState current_skill = owner.activated_skill;
            if (current_skill == null)
                return NodeStates.kFailure;

            blackboard._duration -= UnityEngine.Time.deltaTime;

            if (owner.is_moving_skill)
            {
                BaseEntity target = Hub.game_world.FindEntity(owner._target_entity_id);
                if (target != null)
                {
                    UnityEngine.Vector2 distance = UnityEngine.Vector2.zero;

                    // When connected, the heading follows remote_target_position rather than the
                    // target's local position, and duration is refilled to 0.3 seconds whenever it
                    // has run down to zero or below.
                    if (Hub.net_socket_client.is_connected)
                    {
                        if (blackboard._duration <= 0f)
                        {
                            blackboard._duration = 0.3f;
                        }

                        distance = owner.remote_target_position - owner.position;
                    }
                    else
                    {
                        distance = target.position - owner.position;
                    }

                    // Within 0.2 units the owner stops; otherwise it heads along the unit vector,
                    // so a gap of (3, 4) has magnitude 5 and gives heading (0.6, 0.8).
                    if (distance.magnitude < 0.2f)
                        owner.heading = UnityEngine.Vector2.zero;
                    else
                        owner.heading = distance.normalized;
                }
            }

            if (current_skill._step == SkillStep.kCastingComplete)
            {
                ExcelSheetData.skill_animationData excel_data = Hub.data_mgr.GetSkillAnimationData(current_skill._skill_data.ID, 0);

                blackboard._animation_name = owner.SetAnimation(excel_data.ActionAni, false).Animation.Name;

                Hub.animation_event_mgr.StopSplendAnimationEvent(tree.owner.entity_id, excel_data.CastingEffect);
                Hub.animation_event_mgr.PlayAnimationEvent(tree.owner.entity_id, excel_data.ActionEffect, tree.owner.position, current_skill);

                // Setting kCast keeps this switch from running again on later ticks.
                current_skill._step = SkillStep.kCast;
            }
            else if (current_skill._step == SkillStep.kCast)
            {
                int index = 0;
                MessageParams msg = null;

                while (tree.GetNextMessage(ref index, ref msg) == true)
                {
                    if (msg._msg_type == MessageType.kSpineEvent)
                    {
                        if (System.String.Equals(msg._animation_name, blackboard._animation_name) == true)
                        {
                            msg._processed = true;

                            owner.activated_skill.ResetCoolTime(owner, false);
                            // Clearing the active skill after resetting its cooldown ends the
                            // skill, and later ticks then fail at the null check.
                            owner.SetActiveSkill(null);

                            return NodeStates.kSuccess;
                        }
                    }
                }
            }

            return NodeStates.kRunning;
        }
    }
}
