/*
 * Moves the owner toward a spot where its activated skill can hit the target. The node succeeds
 * once the skill's hit box overlaps the target's damage area and a random hang-around time has run
 * out. Each tick it builds the hit box from the skill's recognize rect or, if there is none, from
 * the skill's range data. It then picks a probe point on the target (the centre or one of four
 * corners) and steers toward it. The blackboard holds the state: _flag marks a chosen destination,
 * _pos is that destination, _duration is an idle pause, _time counts down to a re-search, and
 * _index selects the probe point.
 */
using UnityEngine;
using ExcelSheetData;

namespace TorsaLio.BehaviorTree
{
    public class Chase : BaseNode
    {
        /// <summary>
        /// Seconds of walking toward one destination before it is recomputed.
        /// </summary>
        const float kResearchingTime = 0.5f;

        public override void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            AIData ai_data = Hub.data_mgr.GetAIData(tree.owner.ai);
            blackboard._flag = false;
            blackboard._duration = 0.0f;
            blackboard._time = kResearchingTime;
            // A random float between the AI data's hang-around bounds; overlap alone cannot
            // succeed until this reaches zero.
            blackboard._action_time = Random.Range(ai_data.HangAroundMin, ai_data.HangAroundMax);
            blackboard._index = 0;
            blackboard._animation_name = tree.owner.SetAnimation(AnimationIndex.kMoveFast, true).Animation.Name;
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            BaseEntity owner = tree.owner;
            BaseEntity target = Hub.game_world.FindEntity(owner._target_entity_id);
            // Fails when the target is gone or no skill is active, since the hit box needs the
            // skill data.
            if (target == null || owner.activated_skill == null)
            {
                return NodeStates.kFailure;
            }

            // When both x values are equal, the facing is left unchanged.
            if (target.position.x != owner.position.x)
                owner.LookDir(target.position.x > owner.position.x ? true : false);

            Vector2 origin = owner.position;

            skillData skill_data = owner.activated_skill._skill_data;
            skill_animationData skill_animation_data = Hub.data_mgr.GetSkillAnimationData(skill_data.ID, 0);
            string animation_effect = skill_animation_data.ActionEffect;

            Rect area = Hub.animation_event_mgr.GetRecognizeRect(animation_effect);

            float w = 0.0f;
            float h = 0.0f;

            // Rect.zero means the skill's effect has no recognize rect.
            if (area != Rect.zero)
            {
                // The rect's centre x is mirrored by the facing direction, and half its width and
                // height become the box's half-extents around the origin.
                origin.x = owner.position.x + (owner.GetDir() * area.center.x);
                w = area.width * 0.5f;
                h = area.height * 0.5f;
            }
            else
            {
                // Example: RangeMin 2 and RangeMax 6 put the box centre 4 ahead of the owner with
                // half-width 2, covering 2 to 6 ahead; the half-height is Ydepth.
                float field_skill_attack_range = (skill_data.RangeMin + skill_data.RangeMax) * 0.5f;
                origin.x = owner.position.x + (owner.GetDir() * field_skill_attack_range);
                w = skill_data.RangeMax - field_skill_attack_range;
                h = skill_data.Ydepth;
            }

            const float kPointX = 0.0f;
            const float kPointXLeft = -1.0f;
            const float kPointXRight = 1.0f;
            // The two arrays pair up by _index: 0 is the target centre, 1 is (-1,-1), 2 is
            // (-1,+1), 3 is (+1,-1) and 4 is (+1,+1), each scaled by the target's damage_area
            // half-extents.
            float[] point_array_x = { kPointX, kPointXLeft, kPointXLeft, kPointXRight, kPointXRight };
            float px = target.position.x + (point_array_x[blackboard._index] * target.damage_area.x);

            const float kPointY = 0.0f;
            const float kPointYLeft = -1.0f;
            const float kPointYRight = 1.0f;
            float[] point_array_y = { kPointY, kPointYLeft, kPointYRight, kPointYLeft, kPointYRight };
            float py = target.position.y + (point_array_y[blackboard._index] * target.damage_area.y);

            // Hit box edges: rx and cx are left and right, ry and cy are bottom and top.
            float rx = origin.x - w;
            float cx = origin.x + w;
            float ry = origin.y - h;
            float cy = origin.y + h;

            // Target damage box edges, in the same order as the hit box.
            float bx = target.position.x - target.damage_area.x;
            float ex = target.position.x + target.damage_area.x;
            float by = target.position.y - target.damage_area.y;
            float ey = target.position.y + target.damage_area.y;

            blackboard._action_time -= Time.deltaTime;
            // The overlap and the expired hang-around time are both required; overlap alone keeps
            // the chase going.
            if (Utill.CollisionBoxToBox(cy, ry, rx, cx, ey, by, bx, ex) == true && blackboard._action_time <= 0)
            {
                return NodeStates.kSuccess;
            }

            if (blackboard._flag == false)
            {
                Vector2 best_dist = Vector2.zero;

                // Origin above or below the target box: the vertical gap to the probe point is
                // closed, and the x move is the smaller of that vertical distance and the x gap,
                // applied in the facing direction. Example: a y gap of 3 and an x gap of 1 give an
                // x move of 1 times the direction.
                if (origin.y < by || origin.y > ey)
                {
                    best_dist.y = py - origin.y;
                    best_dist.x = Mathf.Abs(best_dist.y);

                    float temp_ax = Mathf.Abs(px - origin.x);
                    best_dist.x = Mathf.Min(best_dist.x, temp_ax) * owner.GetDir();
                }
                else if (origin.x < bx || origin.x > ex)
                {
                    best_dist.y = py - origin.y;
                    best_dist.x = px - origin.x;
                }

                blackboard._pos = owner.position + best_dist;
                blackboard._flag = true;
            }

            // A non-negative _duration is an idle pause; when it runs out, the fast-move animation
            // is restored and a new destination is chosen. Open sets it to 0, so the first tick
            // passes through here and movement starts on the following tick.
            if (blackboard._duration >= 0.0f)
            {
                blackboard._duration -= Time.deltaTime;
                if (blackboard._duration <= 0.0f)
                {
                    if (blackboard._animation_name != AnimationName.IndexToString(AnimationIndex.kMoveFast))
                    {
                        blackboard._animation_name = tree.owner.SetAnimation(AnimationIndex.kMoveFast, true).Animation.Name;
                    }

                    blackboard._flag = false;
                }
                else
                {
                    // A zero heading holds the owner still during the pause.
                    owner.heading = Vector2.zero;
                }
            }
            else
            {
                Vector2 diff = blackboard._pos - owner.position;
                owner.heading = diff.normalized;
                float mag = diff.magnitude;

                // Either arriving within 0.1 units or the re-search timer running out ends the
                // current leg.
                if (mag < 0.1f || blackboard._time <= 0.0f)
                {
                    AIData sub = Hub.data_mgr.GetAIData(owner.ai);

                    float f = Random.Range(0.0f, 1.0f);
                    // IdleRate acts as a probability; a hit starts a pause between IdleTimeMin and
                    // IdleTimeMax with the idle animation.
                    if (sub.IdleRate > f)
                    {
                        blackboard._duration = Random.Range(sub.IdleTimeMin, sub.IdleTimeMax);
                        if (blackboard._animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                        {
                            blackboard._animation_name = tree.owner.SetAnimation(AnimationIndex.kIdle, true).Animation.Name;
                        }
                    }

                    if (mag < 0.1f)
                    {
                        // On arrival only, _index advances by 1 to 3 modulo 5, so a different
                        // probe point is always chosen; for example, index 4 plus 2 gives 1.
                        blackboard._index = (blackboard._index + Random.Range(1, 4)) % point_array_x.Length;
                    }

                    // Clearing the flag makes the next tick compute a fresh destination.
                    blackboard._flag = false;
                    blackboard._time = kResearchingTime;
                }
                else
                {
                    blackboard._time -= Time.deltaTime;
                }
            }

            return NodeStates.kRunning;
        }
    }
}
