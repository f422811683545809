/*
 * Leaf nodes for a behavior tree that drives game entities. Target-finding nodes pick the nearest
 * candidate and write its id to owner._target_entity_id, and the skill and chase nodes read it
 * back from there. Each node overrides the BaseNode hooks and returns kRunning, kSuccess or
 * kFailure from Tick. Per-node state lives in the blackboard from tree.GetBlackboard(this), so
 * Open or Init resets it before Tick reads it. The movement nodes do not change position
 * themselves; they set owner.heading, facing and animation. The hit-reaction nodes start a curve
 * in Init and finish when a matching message comes in through tree.GetNextMessage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TorsaLio.BehaviorTree
{
    /// <summary>
    /// Targets the nearest aggro enemy. Monsters and pets take their recognition range from their
    /// AI data, and every other category uses 50.
    /// </summary>
    public class FindTarget : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            // 제일 가까운 적을 타겟으로 잡는다.
            var owner_pos = tree.owner.position;
            // Stays -1 when the enemy list is empty, which makes the node return kFailure.
            int near_target_index = -1;
            // The starting distance is large, so any real candidate closer than this replaces it.
            float last_distance = 999999.0f;

            // While the owner's curve is playing, the node waits and returns kRunning on each tick
            // instead of choosing a new target.
            if (tree.owner.curve.IsPlaying() == true)
                return NodeStates.kRunning;
            
            float recognition_range = 50.0f;
            if (tree.owner.category == EntityCategory.kMonster ||
                tree.owner.category == EntityCategory.kPet)
            {
                // This replaces the default of 50 only for the two AI-driven categories.
                recognition_range = Hub.data_mgr.GetAIData(tree.owner.ai).RecognitionRange;
            }

            List<BaseEntity> near_hostiles;
            // The game world fills near_hostiles from the owner and the range. The loop below only
            // picks among those entries.
            Hub.game_world.GetAggroEnemies(tree.owner, recognition_range, out near_hostiles);

            for (int i=0; i<near_hostiles.Count; ++i)
            {
                // The value is the plain distance from magnitude. The strict < keeps the earlier
                // list entry when two distances tie.
                float sqr_distance = (owner_pos - near_hostiles[i].position).magnitude;
                if (sqr_distance < last_distance)
                {
                    last_distance = sqr_distance;
                    near_target_index = i;
                }
            }

            if (near_target_index == -1)
                return NodeStates.kFailure;

            // Only the id is stored. Later nodes look the entity up again with FindEntity, so a
            // target that vanishes shows up there as null.
            tree.owner._target_entity_id = near_hostiles[near_target_index].entity_id;
            return NodeStates.kSuccess;
        }
    }
    
    /// <summary>
    /// Hero targeting: keeps only enemies of category kMonster or kTorsaLio that are not immortal,
    /// falls back to GetHostile, and then picks the nearest.
    /// </summary>
    public class HeroFindTarget : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            // 제일 가까운 적을 타겟으로 잡는다.
            var owner_pos = tree.owner.position;
            int near_target_index = -1;
            float last_distance = 999999.0f;
            
            if (tree.owner.curve.IsPlaying() == true)
                return NodeStates.kRunning;

            // The range is fixed at 50 whatever the owner's category, unlike FindTarget.
            float recognition_range = 50.0f;
            
            List<BaseEntity> near_hostiles;
            Hub.game_world.GetAggroEnemies(tree.owner, recognition_range, out near_hostiles);

            var targets = new List<BaseEntity>();
            
            for ( int i=0; i<near_hostiles.Count; ++i)
            {
                // 히어로를 타겟으로 했을 떄는 BOSS 타입과 몬스터만 타겟으로 설정
                if ( near_hostiles[i].category == EntityCategory.kMonster || 
                     near_hostiles[i].category == EntityCategory.kTorsaLio )
                {
                    // Immortal enemies are skipped, so an invulnerable monster in range never
                    // becomes the target while another one qualifies.
                    if (near_hostiles[i].is_immortal == false)
                    {
                        targets.Add(near_hostiles[i]);
                    }
                }
            }
            
            // 가까운 적이 없는 경우 제일 가까운 적으로 자동 타겟
            if (targets.Count == 0)
            {
                // The fallback is used only when filtering leaves nothing. A null result leaves
                // targets empty, and the node fails.
                var hostile = Hub.game_world.GetHostile(tree.owner);
                if (hostile != null)
                {
                    targets.Add(hostile);
                }
            }

            // Example: if candidates are at distances 4.0 and 2.5, index 1 wins, because 2.5 < 4.0
            // after the first pass set last_distance to 4.0.
            for (int i=0; i<targets.Count; ++i)
            {
                float sqr_distance = (owner_pos - targets[i].position).magnitude;
                if (sqr_distance < last_distance)
                {
                    last_distance = sqr_distance;
                    near_target_index = i;
                }
            }

            if (near_target_index == -1)
            {
                return NodeStates.kFailure;
            }

            tree.owner._target_entity_id = targets[near_target_index].entity_id;

            return NodeStates.kSuccess;
        }
        
    }
    
    /// <summary>
    /// Pvp용 타겟 잡기.
    /// </summary>
    public class PvpFindTarget : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
        }

        /// <summary>
        /// Same nearest-enemy search as FindTarget, but with a fixed range of 50 and no category or
        /// immortality filter.
        /// </summary>
        public override NodeStates Tick(BehaviorTree tree)
        {
            // 제일 가까운 적을 타겟으로 잡는다.
            var owner_pos = tree.owner.position;
            int near_target_index = -1;
            float last_distance = 999999.0f;

            if (tree.owner.curve.IsPlaying() == true)
                return NodeStates.kRunning;

            float recognition_range = 50.0f;
            
            List<BaseEntity> near_hostiles;
            Hub.game_world.GetAggroEnemies(tree.owner, recognition_range, out near_hostiles);

            for (int i=0; i<near_hostiles.Count; ++i)
            {
                float sqr_distance = (owner_pos - near_hostiles[i].position).magnitude;
                if (sqr_distance < last_distance)
                {
                    last_distance = sqr_distance;
                    near_target_index = i;
                }
            }

            if (near_target_index == -1)
                return NodeStates.kFailure;

            tree.owner._target_entity_id = near_hostiles[near_target_index].entity_id;

            return NodeStates.kSuccess;
        }

    }
    
    /// <summary>
    /// Picks the owner's active skill each tick. A script chooses first, and the default skill is
    /// applied when nothing is chosen, when heroes have auto-skill off, or when the target is
    /// kHostile.
    /// </summary>
    public class HeroSelectSkill : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            var entity = tree.owner;
            // 자동 스킬 선택 기능
            Hub.game_world.script_controller.OnSelectSkill(entity);
            
            // For heroes outside kArena3vs3, turning auto-skill off discards the script's choice.
            // The null then falls through to the default skill below.
            if (entity.category == EntityCategory.kHero )
            {
                // 3v3에서는 디폴트 무조건 발동.
                if (Hub.game_world.game_mode != GameMode.kArena3vs3)
                {
                    // 설정이 off 일 때는 자동 공격 기능 날림
                    if (Hub.game_world.is_auto_skill == false)
                    {
                        entity.SetActiveSkill(null);
                    }
                }
            }
            
            // 널일 경우 디폴트 스킬로 바꾸기
            if (entity.activated_skill == null)
            {
                // Guarantees a non-null activated_skill in the usual case, because the chase nodes
                // fail when it is null.
                entity.SetDefaultSkill(false);
            }

            var target = Hub.game_world.FindEntity(entity._target_entity_id);
            // Against a kHostile target the default skill overrides whatever the script picked.
            if (target != null && target.category == EntityCategory.kHostile)
            {
                tree.owner.SetDefaultSkill(false);
            }

            // Always succeeds, so the tree moves on to chasing whether or not the skill changed.
            return NodeStates.kSuccess;
        }
    }
    
    /// <summary>
    /// Waits in place for a random hang-around time while a target and an active skill exist. It
    /// never moves the owner.
    /// </summary>
    public class FixedChase : BaseNode
    {
        const float kResearchingTime = 0.3f;

        public override void Open(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            var ai_data = Hub.data_mgr.GetAIData(tree.owner.ai);

            blackboard._flag = false;
            // The float overload of Random.Range is inclusive of both ends. With HangAroundMin 1
            // and HangAroundMax 3, the wait is between 1 and 3 seconds.
            blackboard._action_time = UnityEngine.Random.Range(ai_data.HangAroundMin, ai_data.HangAroundMax);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            var owner = tree.owner;
            
            var target = Hub.game_world.FindEntity(owner._target_entity_id);
            // A missing target returns kRunning before the countdown, so the timer pauses until a
            // target exists.
            if (target == null)
            {
                return NodeStates.kRunning;
            }

            // Fails without an active skill, letting the tree go back and select one.
            if (owner.activated_skill == null)
            {
                return NodeStates.kFailure;
            }
            // Counts down by frame time. Success comes on the first tick where the remaining time
            // reaches zero or below.
            blackboard._action_time -= UnityEngine.Time.deltaTime;
            if (blackboard._action_time <= 0.0f)
            {
                return NodeStates.kSuccess;
            }

            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Hero chase: moves the owner until the active skill's hit box overlaps the target's damage
    /// area. It fails after a time budget so the tree can retarget.
    /// </summary>
    public class HeroChase : BaseNode
    {
        /// <summary>
        /// The interval at which the node looks for a hostile to switch to.
        /// </summary>
        const float kResearchingTime = 1.0f;
        /// <summary>
        /// The whole chase budget. Once it runs out, Tick returns kFailure.
        /// </summary>
        const float kReFindTargetTime = 1.5f;

        public override void Open(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            var ai_data = Hub.data_mgr.GetAIData(tree.owner.ai);

            blackboard._flag = false;
            blackboard._duration = kReFindTargetTime;
            blackboard._time = kResearchingTime;
            // Written here, but Tick never reads _action_time.
            blackboard._action_time = UnityEngine.Random.Range(ai_data.HangAroundMin, ai_data.HangAroundMax);
            blackboard._index = 0;

            // Starts the fast-move animation at once and keeps its name in the blackboard.
            blackboard._animation_name = tree.owner.SetAnimation(
                AnimationIndex.kMoveFast,
                true
            ).Animation.Name;
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            var owner = tree.owner;

            var target = Hub.game_world.FindEntity(owner._target_entity_id);
            // Fails on a missing target or skill before any skill data is touched below.
            if (target == null || owner.activated_skill == null)
            {
                return NodeStates.kFailure;
            }

            if ( target.is_death == true || 
                 owner.activated_skill._skill_data == null )
            {
                return NodeStates.kFailure;
            }

            // The budget runs down even while the owner is making progress. Example: at 60 fps,
            // about 90 ticks pass before kFailure.
            blackboard._duration -= UnityEngine.Time.deltaTime;
            if (blackboard._duration <= 0.0f)
            {
                return NodeStates.kFailure;
            }

            blackboard._time -= UnityEngine.Time.deltaTime;
            if (blackboard._time <= 0.0f)
            {
                // Every kResearchingTime seconds, a non-null hostile replaces the current target
                // and the default skill is applied. The timer resets either way.
                BaseEntity target_entity = Hub.game_world.GetHostile(owner);
                if (target_entity != null)
                {
                    target = target_entity;
                    owner._target_entity_id = target.entity_id;
                    owner.SetDefaultSkill(false);
                }
                blackboard._time = kResearchingTime;
            }


            // 이동을 통해 최대한 스킬이 들어가도록 해준다.
            // 최대 사정거리를 통해 스킬 박스를 준다.
            var owner_pos = owner.position;
            var active_skill = owner.activated_skill._skill_data;
            // Uses the first animation entry (index 0) of the skill to look up the rectangle the
            // skill's effect covers.
            var skill_anim = Hub.data_mgr.GetSkillAnimationData(active_skill.ID, 0).ActionEffect;
            var effect_rect = Hub.animation_event_mgr.GetRecognizeRect(skill_anim);

            // Keeps the current facing when the target has the same x, so facing does not flip on
            // a tie.
            var flip_dir = owner.GetDir();
            if (target.position.x > owner.position.x)
            {
                flip_dir = 1;
            }
            else if (target.position.x < owner.position.x)
            {
                flip_dir = -1;
            }

            // owner_pos becomes the projected centre of the skill box in front of the owner, not
            // the owner's own position.
            if ( effect_rect != Rect.zero )
            {
                owner_pos.x = owner.position.x + flip_dir * effect_rect.center.x;
            }
            else
            {
                // Example: RangeMin 1 and RangeMax 3 with the target to the left gives owner.x -
                // 2. Here the rect is zero, so the skill box shrinks to that single point.
                float average = (active_skill.RangeMin + active_skill.RangeMax) * 0.5f;
                owner_pos.x = owner.position.x + flip_dir * average;
            }

            // The skill box is built from the rect's half extents around the projected centre. The
            // t/b names are kept as given to CollisionBoxToBox.
            float skill_l = owner_pos.x - (effect_rect.width * 0.5f);
            float skill_r = owner_pos.x + (effect_rect.width * 0.5f);
            float skill_t = owner_pos.y - (effect_rect.height * 0.5f);
            float skill_b = owner_pos.y + (effect_rect.height * 0.5f);

            // target 
            float target_l = target.position.x - target.damage_area.x;
            // damage_area is used as a half extent on each side of the target's position.
            float target_r = target.position.x + target.damage_area.x;
            float target_t = target.position.y - target.damage_area.y;
            float target_b = target.position.y + target.damage_area.y;

            // 사거리내라면 멈춤
            if ( Utill.CollisionBoxToBox(skill_b, skill_t, skill_l, skill_r, target_b, target_t, target_l, target_r))
            {
                // In range: the owner faces the target and the chase succeeds without changing
                // heading.
                owner.LookDir(target.position.x > owner.position.x);
                return NodeStates.kSuccess;
            }
            
            // 기술 발사 방향으로 이동
            var direction = target.position - owner_pos;
            // The heading points from the projected skill centre to the target, so the owner
            // closes the gap for the skill box rather than for its body.
            owner.heading = direction.normalized; // 방향

            var distance = direction.magnitude; // 거리
            owner.LookDir(owner.heading.x > 0.0f);
            // Once the projected centre is within 0.1 of the target, the chase also succeeds, even
            // without box overlap.
            if (distance < 0.1f)
            {
                owner.LookDir(target.position.x > owner.position.x);
                return NodeStates.kSuccess;
            }

            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Plays the looping idle animation once on open and then keeps running until the tree leaves
    /// this node.
    /// </summary>
    public class Idle : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            tree.owner.SetAnimation(AnimationIndex.kIdle, true);
        }
        public override NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kRunning;
        }
        public override void Close(BehaviorTree tree)
        {
        }
    }
    
    /// <summary>
    /// Succeeds at once without touching the owner.
    /// </summary>
    public class MoveToDirection : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kSuccess;
        }
    }
    
    public class HeroWandering : BaseNode
    {
        /// <summary>
        /// Non-hero owners stand still while within 5 units of the hero.
        /// </summary>
        const float kFollowingRange = 5.0f; // 최대 추격 범위
        /// <summary>
        /// The delay before a non-hero follower starts moving again after stopping.
        /// </summary>
        const float kIdleTime = 0.3f;

        public override void Open(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            // Restarts idle only when it is not already playing. _animation_name is set only in
            // that case.
            if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
            {
                blackboard._animation_name = tree.owner.SetAnimation(
                    AnimationIndex.kIdle,
                    true
                ).Animation.Name;
            }
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            var owner = tree.owner;

            List<BaseEntity> near_hostiles;
            Hub.game_world.GetEnemies (tree.owner, out near_hostiles);
            // Wandering runs only while GetEnemies finds nobody. Any enemy makes the node succeed
            // right away.
            if (near_hostiles.Count == 0)
            {
                Vector2 diff = Vector2.zero;
                float distance = 0;
                if (owner.category == EntityCategory.kHero)
                {
                    // Walks through the named points move_point_1 to move_point_9 in order.
                    for (int i = 1; i <10; i++)
                    {
                        var mov_location = "move_point_" + i;
                        Vector2 dest= Hub.game_world.GetSpawnPoint(mov_location);
                        // A zero point counts as the end of the point list. The hero goes idle and
                        // the node succeeds.
                        if (dest == Vector2.zero)
                        {
                            ///떄리는 모션을 하고 있을 수 있으니, 남은 움직임이 없으면 강제 종료
                            if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                            {
                                tree.owner.SetAnimation(AnimationIndex.kIdle, true);
                            }
                            return NodeStates.kSuccess;
                        }
                        // hostile 볼 수 있으면 멈추기

                        if (Hub.game_world.GetHostile(owner) != null)
                        {
                            return NodeStates.kSuccess;
                        }

                        // Only points more than 0.5 to the right of the owner count. Example: at
                        // x=10 with points at 8, 10.3 and 15, the hero heads for 15.
                        if ((Mathf.Abs(owner.position.x - dest.x) > 0.5f) && (owner.position.x < dest.x))
                        {
                            diff = dest - tree.owner.position;
                            distance = diff.magnitude;
                            if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kMoveFast))
                            {
                                tree.owner.SetAnimation(AnimationIndex.kMoveFast, true);
                            }
                            tree.owner.heading = diff.normalized;
                            tree.owner.LookDir(tree.owner.heading.x > 0.0f);
                            // Heads for the first qualifying point only. The next tick runs the
                            // search again from point 1.
                            return NodeStates.kRunning;
                        }
                    }

                    // distance is assigned only in the branch that returns. Once the loop finishes
                    // it is still 0, so the hero goes idle and clears its heading.
                    if (distance < 0.5f)
                    {
                        if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                        {
                            tree.owner.SetAnimation(AnimationIndex.kIdle, true);
                        }
                        tree.owner.heading = Vector2.zero;
                    }
                }
                else
                {
                    // Non-hero owners follow the game world's hero entity.
                    var target = Hub.game_world.hero_entity;
                    if (target != null)
                    {
                        if (target.is_death == false)
                        {
                            diff = target.position - tree.owner.position;
                            distance = diff.magnitude;
                            if (Hub.game_world.GetHostile(owner) != null)
                            {
                                return NodeStates.kSuccess;
                            }
                            // Inside the follow range the owner stops. _time is reset to kIdleTime
                            // only when it switches to idle.
                            if (distance < kFollowingRange)
                            {
                                if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                                {
                                    tree.owner.SetAnimation(AnimationIndex.kIdle, true);
                                    blackboard._time = kIdleTime;
                                }
                                tree.owner.heading = Vector2.zero;
                            }
                            else
                            {
                                // Outside the range the owner waits until _time drops below zero
                                // before moving. Example: 0.3 s is roughly 18 ticks at 60 fps.
                                blackboard._time -= UnityEngine.Time.deltaTime;
                                if (blackboard._time < 0.0f)
                                {
                                    if (tree.owner.last_animation_name !=
                                        AnimationName.IndexToString(AnimationIndex.kMoveFast))
                                    {
                                        tree.owner.SetAnimation(AnimationIndex.kMoveFast, true);
                                    }

                                    // The heading is scaled to 0.95 of a unit vector.
                                    tree.owner.heading = diff.normalized * 0.95f;
                                    tree.owner.LookDir(tree.owner.heading.x > 0.0f);
                                }
                            }
                        }
                    }
                }
                // Keeps running while no enemies are around, even when the hero is dead or
                // missing.
                return NodeStates.kRunning;
            }

            return NodeStates.kSuccess;
        }
    }

    /// <summary>
    /// 주인공 추적.
    /// </summary>
    public class Following : BaseNode
    {
        /// <summary>
        /// Inside 3 units the follower only switches to idle.
        /// </summary>
        const float kFollowingRange = 3.0f; // 최대 추격 범위
        public override void Open(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            blackboard._flag = false;
        }

        /// <summary>
        /// Follows the hero while GetEnemies finds nobody, and succeeds once enemies exist so the
        /// tree can switch to combat.
        /// </summary>
        public override NodeStates Tick(BehaviorTree tree)
        {
            List<BaseEntity> near_hostiles;
            Hub.game_world.GetEnemies (tree.owner, out near_hostiles);
            if (near_hostiles.Count == 0)
            {
                var target = Hub.game_world.hero_entity;
                if (target.is_death == false)
                {
                    // 따라다니는 동작하기.
                    var diff = target.position - tree.owner.position;
                    // Example: the hero is 4 units away, so 4 ≥ 3 and the follower moves. At 2
                    // units it only switches animation.
                    if (diff.magnitude < kFollowingRange)
                    {
                        if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                        {
                            tree.owner.SetAnimation(AnimationIndex.kIdle, true);
                        }
                    }
                    else 
                    {
                        if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kMoveFast))
                        {
                            tree.owner.SetAnimation(AnimationIndex.kMoveFast, true);
                        }

                        // A unit heading toward the hero, with facing taken from its x sign.
                        tree.owner.heading = diff.normalized;
                        tree.owner.LookDir(tree.owner.heading.x > 0.0f);
                    }
                }

                return NodeStates.kRunning;
            }
            return NodeStates.kSuccess;
        }
    }

    /// <summary>
    /// 해당 애니메이션이 끝날 때까지 실행합니다.
    /// </summary>
    public class Mine : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            tree.GetBlackboard(this)._flag = false;
        }

        /// <summary>
        /// Succeeds on the first kAnimationEnd message whose animation name matches the
        /// blackboard's _animation_name. Other messages are left alone.
        /// </summary>
        public override NodeStates Tick(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);

            int message_index = 0;
            MessageParams message = null;
            // The scan starts at index 0 on every tick, so messages still pending are looked at
            // again each time.
            while (tree.GetNextMessage(ref message_index, ref message))
            {
                // 애니메이션이 끝났는지 확인.
                if ( message._msg_type == MessageType.kAnimationEnd &&
                     string.Equals(message._animation_name, blackboard._animation_name))
                {
                    // Marks the message as consumed before returning.
                    message._processed = true; // 처리됨.
                    return NodeStates.kSuccess;
                }
            }

            return NodeStates.kRunning;
        }
    }
    
    /// <summary>
    /// A gate that succeeds only while the owner is in auto mode, so that branch of the tree runs
    /// only under auto control.
    /// </summary>
    public class HeroPhase : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            if (tree.owner.is_auto == false)
            {
                return NodeStates.kFailure;
            }
            return NodeStates.kSuccess;
        }
    }

    /// <summary>
    /// Cuts the current motion by playing looping idle on open. Tick then succeeds at once.
    /// </summary>
    public class MotionCancel : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            tree.owner.SetAnimation(AnimationIndex.kIdle, true);
        }
        public override NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kSuccess;
        }
        public override void Close(BehaviorTree tree)
        {
        }
    }

    /// <summary>
    /// 조이스틱 방향으로 이동합니다.
    /// </summary>
    public class MoveControl : BaseNode
    {
        /// <summary>
        /// Clears any active curve first and then starts the fast-move animation.
        /// </summary>
        public override void Open(BehaviorTree tree)
        {
            tree.owner.ClearEntityCurve();
            tree.owner.SetAnimation(AnimationIndex.kMoveFast, true);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            var game_world = Hub.game_world;
            // A neutral joystick fails the node, handing control back to the rest of the tree.
            if (game_world.joystick_dir == Vector2.zero)
            {
                return NodeStates.kFailure;
            }

            if (game_world.joystick_dir.x != 0.0f)
            {
                // Maps a 0.5 or 1 value to index 0 or 1. Example: 1.0 gives index 1 with sign +1,
                // so facing follows the joystick; 0.5 gives index 0, which reverses it.
                int sign_index = (int)(tree.owner.unusual_condition[7] * 2.0f) - 1;
                float[] dir_signs = new float[] { -1.0f, 1.0f };
                tree.owner.LookDir(game_world.joystick_dir.x * dir_signs[sign_index] > 0.0f);
            }

            // The raw joystick vector is used as the heading, so stick deflection carries straight
            // into the heading.
            tree.owner.heading = game_world.joystick_dir;
            return NodeStates.kRunning;
        }

        public override void Close(BehaviorTree tree)
        {
        }
    }

    /// <summary>
    /// Targets the nearest kFriendlyTrap entity. The search ignores recognition_range and uses the
    /// whole GetEntities list.
    /// </summary>
    public class FindTower : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            // 제일 가까운 적을 타겟으로 잡는다.
            var owner_pos = tree.owner.position;
            int near_target_index = -1;
            float last_distance = 999999.0f;

            var ai_data =  Hub.data_mgr.GetAIData(tree.owner.ai);
            float recognition_range = ai_data.RecognitionRange;

            List<BaseEntity> near_entity;
            Hub.game_world.GetEntities(EntityCategory.kFriendlyTrap, out near_entity);

            for (int i=0; i<near_entity.Count; ++i)
            {
                float sqr_distance = (owner_pos - near_entity[i].position).magnitude;
                if (sqr_distance < last_distance)
                {
                    last_distance = sqr_distance;
                    near_target_index = i;
                }
            }

            if (near_target_index == -1)
                return NodeStates.kFailure;

            // Fails on an empty list. Otherwise it stores the nearest trap's id as the target,
            // just as the enemy searches do.
            tree.owner._target_entity_id = near_entity[near_target_index].entity_id;

            return NodeStates.kSuccess;
        }

    }



    /// <summary>
    /// Knockback reaction: Init starts the hit curve and a non-looping animation. Tick succeeds
    /// once the curve has ended.
    /// </summary>
    public class KnockBack : BaseNode
    {
        /// <summary>
        /// The int arguments are cast to BeHitState and SizeType, so the caller must pass values
        /// those enums define.
        /// </summary>
        public override void Init(
            BehaviorTree tree,
            int behit_state,
            float force,
            float height,
            float stand_y_pos,
            int size_type
        )
        {
            var blackboard = tree.GetBlackboard(this);
            // Clearing _flag allows the curve-end message to be handled once for this hit.
            blackboard._flag = false;
            tree.owner.curve.PlayCurveAnimation(
                (BeHitState)behit_state,
                force,
                height,
                stand_y_pos,
                (ExcelSheetData.SizeType)size_type
            );
            tree.owner.SetAnimation(
                AnimationIndex.kKnockBack,
                false
            );
            // Records that the owner is in a knockback until the curve ends.
            tree.owner.behit_node_type = BehaviorNodeType.kKnockBack;
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            int message_index = 0;
            MessageParams message = null;
            while (tree.GetNextMessage(ref message_index, ref message))
            {
                // The curve must really have stopped, and _flag must still be false, so a second
                // curve-end message in the same hit is ignored.
                if (message._msg_type == MessageType.kCurveEnd &&
                    blackboard._flag == false &&
                    tree.owner.curve.IsPlaying() == false
                    )
                {
                    message._processed = true; // 처리됨.
                    blackboard._flag = true;
                    // Clears the hit state at the same moment the reaction succeeds.
                    tree.owner.behit_node_type = BehaviorNodeType.kNone;
                    if (Hub.game_world.game_mode == GameMode.kRealTimePvP)
                    {
                        // In real-time PvP the owner's immortality ends once the knockback is
                        // over.
                        tree.owner.StopImmortal();
                    }
                    return NodeStates.kSuccess;
                }
            }
            return NodeStates.kRunning;
        }

        public override void Close(BehaviorTree tree)
        {
            // Close repeats StopImmortal, so an interrupted knockback in PvP also ends
            // immortality.
            if (Hub.game_world.game_mode == GameMode.kRealTimePvP)
            {
                tree.owner.StopImmortal();
            }
        }
    }

    /// <summary>
    /// Two-phase knockdown: the curve plays first, then a stand-up animation. The node succeeds
    /// when that stand-up animation ends.
    /// </summary>
    public class Knockdown : BaseNode
    {

        public override void Init(
            BehaviorTree tree,
            int behit_state,
            float force,
            float height,
            float stand_y_pos,
            int size_type
            )
        {
            var blackboard = tree.GetBlackboard(this);
            blackboard._flag = false;

            tree.owner.curve.PlayCurveAnimation(
                (BeHitState)behit_state,
                force,
                height,
                stand_y_pos,
                (ExcelSheetData.SizeType)size_type
            );
            // Non-looping knockdown animation, so an end message can follow.
            tree.owner.SetAnimation(
                AnimationIndex.kKnockDown,
                false
                );
            // Marks the owner as knocked down until it lands.
            tree.owner.behit_node_type = BehaviorNodeType.kKnockdown;
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            var blackboard = tree.GetBlackboard(this);
            int message_index = 0;
            MessageParams message = null;
            while (tree.GetNextMessage(ref message_index, ref message))
            {
                switch (message._msg_type)
                {
                    // The end of the knockdown animation itself is ignored. Only the stand-up
                    // animation, recorded once _flag is set, finishes the node.
                    case MessageType.kAnimationEnd:
                    {
                        // _flag 표시를 확인하고, 일치하는 애니메이션 이름이라면 종료
                        if (blackboard._flag && string.Equals(message._animation_name, blackboard._animation_name))
                        {
                            if (Hub.game_world.game_mode == GameMode.kRealTimePvP)
                            {
                                tree.owner.StopImmortal();
                            }

                            message._processed = true; // 처리됨.
                            return NodeStates.kSuccess;
                        }
                    }
                    break;

                    // On landing it starts the stand-up animation, remembers its name and sets
                    // _flag, so later curve-end messages are ignored.
                    case MessageType.kCurveEnd:
                    {
                        if (blackboard._flag == false &&  tree.owner.curve.IsPlaying() == false)
                        {
                            message._processed = true; // 처리됨.
                            blackboard._animation_name = tree.owner.SetAnimation(
                                AnimationIndex.kStandUp,
                                false
                            ).Animation.Name;
                            blackboard._flag = true;
                            // The hit state clears when the owner lands, before the stand-up
                            // animation has finished.
                            tree.owner.behit_node_type = BehaviorNodeType.kNone;
                        }
                    }
                    break;
                }
            }
            return NodeStates.kRunning;
        }

        public override void Close(BehaviorTree tree)
        {
            // Ends PvP immortality even when the knockdown is interrupted before the stand-up
            // finishes.
            if (Hub.game_world.game_mode == GameMode.kRealTimePvP)
            {
                tree.owner.StopImmortal();
            }
        }
    }

}
