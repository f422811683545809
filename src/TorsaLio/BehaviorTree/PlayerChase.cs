/*
 * Behavior node that moves a companion toward its target until the activated skill's hit box
 * overlaps the target's damage box. It fails when the target is missing or dead, when there is no
 * activated skill data, or after three seconds. On open it starts the give-up timer and plays the
 * fast-move animation.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 동료(플레이어 AI): 고른 스킬이 대상에 닿을 때까지 다가간다.
    public class PlayerChase : BaseNode
    {
        private const float kGiveUpTime = 3.0f;

        public override void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            blackboard._duration = kGiveUpTime;
            blackboard._animation_name = tree.owner.SetAnimation(AnimationIndex.kMoveFast, true).Animation.Name;
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            BaseEntity owner = tree.owner;
            BaseEntity target = Hub.game_world.FindEntity(owner._target_entity_id);
            if (target == null || target.is_death || owner.activated_skill == null || owner.activated_skill._skill_data == null)
                return NodeStates.kFailure;

            blackboard._duration -= Time.deltaTime;
            if (blackboard._duration <= 0.0f)
                return NodeStates.kFailure;

            ExcelSheetData.skillData skill_data = owner.activated_skill._skill_data;
            // A target exactly level with the owner counts as being to the right.
            float dir = (target.position.x >= owner.position.x) ? 1.0f : -1.0f;
            // The hit box comes from the skill animation's recognize rect when that rect is not
            // zero. Otherwise it is built from the skill range: RangeMin 1 and RangeMax 3 give a
            // center 2 units ahead and a half width of 1, covering 1 to 3 units ahead, with Ydepth
            // as the half height.
            Rect area = Hub.animation_event_mgr.GetRecognizeRect(Hub.data_mgr.GetSkillAnimationData(skill_data.ID, owner.skin).ActionEffect);

            Vector2 origin = owner.position;
            float w, h;
            if (area != Rect.zero)
            {
                origin.x += dir * area.center.x;
                w = area.width * 0.5f;
                h = area.height * 0.5f;
            }
            else
            {
                float range = (skill_data.RangeMin + skill_data.RangeMax) * 0.5f;
                origin.x += dir * range;
                w = skill_data.RangeMax - range;
                h = skill_data.Ydepth;
            }

            if (Utill.CollisionBoxToBox(origin.y + h, origin.y - h, origin.x - w, origin.x + w,
                target.position.y + target.damage_area.y, target.position.y - target.damage_area.y,
                target.position.x - target.damage_area.x, target.position.x + target.damage_area.x))
            {
                owner.LookDir(dir > 0.0f);
                return NodeStates.kSuccess;
            }

            // Heading points from the hit box center to the target, not from the owner's own
            // position.
            Vector2 diff = target.position - origin;
            owner.heading = diff.normalized;
            owner.LookDir(dir > 0.0f);
            return NodeStates.kRunning;
        }
    }
}
