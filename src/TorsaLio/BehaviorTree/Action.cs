/*
 * Leaf nodes of the behavior tree that drive skills, stuns, knock-ups and idle wandering for an
 * entity. Skill nodes share one pattern. Init is called by whoever pushes the node: it starts the
 * owner's activated skill, plays its clip and stores the clip name in the node's blackboard. Tick
 * then waits for a matching kAnimationFinishing message or a timer, resets the skill's cooldown,
 * clears the active skill and returns kSuccess so the tree pops the node. SkillBaseNode adds the
 * network send and two interrupts that let a hero replace the running node with a queued skill or
 * a normal-attack combo. Most state lives on the owner entity and on the Hub.game_world input
 * flags.
 */
using UnityEngine;
using ExcelSheetData;

namespace TorsaLio.BehaviorTree
{
    /// <summary>
    /// Runs an attack with the owner's activated skill and succeeds when its clip ends. It reads
    /// can_normal_motion_cancel but never sets it, and restarts itself on a new attack input while
    /// that flag is set.
    /// </summary>
    public class HeroNormalAttack : SkillBaseNode
    {
        public override void Init(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            // Blackboards come from a pool and keep old values, so the timer is zeroed even when
            // InitSkill fails below.
            _bb._duration = 0;

            // InitSkill fails only when the owner has no activated skill; Tick then returns
            // kFailure on its own null check.
            if (false == InitSkill(tree))
                return;

            SkillState skill = tree.owner.activated_skill;
            skill.Cast(tree.owner);
            Hub.animation_event_mgr.DetchAnimationEvent(tree.owner.entity_id);

            // Animation data is looked up by skill ID and by the owner's skin; the monster nodes
            // below pass 0 instead of a skin.
            skill_animationData animation_data = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, tree.owner.skin);

            // The clip name returned by SetAnimation is kept so Tick matches the
            // kAnimationFinishing message of this exact clip and ignores the ends of other clips.
            _bb._animation_name = tree.owner.SetAnimation(animation_data.ActionAni, false).Animation.Name;
            Hub.animation_event_mgr.HeroAnimationEvent(tree.owner, animation_data.ActionEffect, tree.owner.position, skill);
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);
            BaseEntity owner = tree.owner;
            SkillState skill = owner.activated_skill;
            if (null == skill)
                return NodeStates.kFailure;

            // InsertSkill has already replaced this node on the tree; returning kRunning keeps the
            // tree from popping the newly pushed node, which is now on top.
            if (InsertSkill(tree))
                return NodeStates.kRunning;

            // Restart path: while the cancel flag is set, a new attack input, or auto mode, lets
            // the attack start over with a fresh default skill instead of waiting for the clip to
            // end.
            if (owner.can_normal_motion_cancel && (Hub.game_world.has_attack_event || owner.is_auto))
            {
                bool is_cancel = true;
                // In auto mode without a real attack input, the restart needs a live target: a
                // target ID that finds no entity, or a dead target, keeps the current swing
                // running.
                if (owner.is_auto)
                {
                    BaseEntity target = Hub.game_world.FindEntity(owner._target_entity_id);
                    if (!Hub.game_world.has_attack_event)
                    {
                        if (null == target)
                        {
                            is_cancel = false;
                        }
                        else if (target.is_death)
                        {
                            is_cancel = false;
                        }
                    }
                }

                // Init reruns on this same node only if SetDefaultSkill(true) succeeds; it recasts
                // the new activated skill and overwrites the stored clip name, and the node keeps
                // running.
                if (is_cancel && owner.SetDefaultSkill(true))
                {
                    Init(tree);
                    return NodeStates.kRunning;
                }
            }

            // Scan cursor for GetNextMessage; starting at 0 checks every unprocessed message of
            // this tick.
            int index = 0;
            MessageParams msg = null;
            // Only the kCast step can finish the node; in any other step it keeps running.
            switch (skill._step)
            {
                case SkillStep.kCast:
                    while (tree.GetNextMessage(ref index, ref msg))
                    {
                        if (msg._msg_type == MessageType.kAnimationFinishing &&
                            string.Equals(msg._animation_name, _bb._animation_name))
                        {
                            // Marking the message processed hides it from any later scan of the
                            // same tick's list.
                            msg._processed = true;

                            // The cooldown reset goes through owner.activated_skill, so it runs
                            // before the active skill is changed to null.
                            owner.activated_skill.ResetCoolTime(owner);

                            owner.SetActiveSkill(null);
                            Hub.animation_event_mgr.DetchAnimationEvent(tree.owner.entity_id);

                            return NodeStates.kSuccess;
                        }
                    }
                    break;

                default:
                    break;
            }

            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Runs a hero skill, or a remote entity's copy of one, and opens a short normal-motion cancel
    /// window at its start during which an attack input can turn the skill into a normal-attack
    /// combo.
    /// </summary>
    public class HeroSkillAttack : SkillBaseNode
    {
        /// <summary>
        /// Length in seconds of the cancel window opened by Init. At a steady deltaTime of about
        /// 0.0167 (60 frames per second), _duration first reaches 0.15 on about the ninth tick,
        /// which closes the window.
        /// </summary>
        private const float kMotinCancelTimer = 0.15f;

        public override void Init(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            // Elapsed time of the cancel window; it must start at 0 because pooled blackboards
            // keep old values.
            _bb._duration = 0;

            if (false == InitSkill(tree))
                return;

            SkillState skill = tree.owner.activated_skill;
            skill.Cast(tree.owner);
            Hub.animation_event_mgr.DetchAnimationEvent(tree.owner.entity_id);

            skill_animationData animation_data = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, tree.owner.skin);

            _bb._animation_name = tree.owner.SetAnimation(animation_data.ActionAni, false).Animation.Name;

            Hub.animation_event_mgr.HeroAnimationEvent(tree.owner, animation_data.ActionEffect, tree.owner.position, skill);
            // Opens the window that Tick closes after kMotinCancelTimer seconds and that
            // InsertCombo and HeroNormalAttack check.
            tree.owner.can_normal_motion_cancel = true;
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            BaseEntity owner = tree.owner;
            SkillState skill = owner.activated_skill;
            if (null == skill)
                return NodeStates.kFailure;

            // As in HeroNormalAttack, a queued skill has replaced this node, and kRunning keeps
            // the tree from popping the new node.
            if (InsertSkill(tree))
                return NodeStates.kRunning;

            // The timer advances only while the window is open. Once _duration reaches the limit
            // this block is skipped, so the flag is cleared exactly once per cast.
            if (_bb._duration < kMotinCancelTimer)
            {
                _bb._duration += Time.deltaTime;
                if (_bb._duration >= kMotinCancelTimer)
                {
                    tree.owner.can_normal_motion_cancel = false;
                }
            }

            // Checked after the timer, so the tick that closes the window can no longer start a
            // combo.
            if (InsertCombo(tree))
                return NodeStates.kRunning;

            // The local hero steers with the joystick scaled by SkillMove. Other entities head for
            // their remote target only while connected and while a remote heading is set. E.g.
            // position (0,0), remote target (3,4) and SkillMove 2 give a normalized (0.6,0.8) and
            // a heading of (1.2,1.6).
            if (owner.is_moving_skill)
            {
                if (owner.category == EntityCategory.kHero)
                {
                    owner.heading = Hub.game_world.joystick_dir * skill._skill_data.SkillMove;
                }
                else if (Hub.net_socket_client.is_connected && owner.remote_heading != Vector2.zero)
                {
                    owner.heading = (owner.remote_target_position - owner.position).normalized * skill._skill_data.SkillMove;
                }
            }

            int index = 0;
            MessageParams msg = null;
            switch (skill._step)
            {
                case SkillStep.kCast:
                    while (tree.GetNextMessage(ref index, ref msg))
                    {
                        if (msg._msg_type == MessageType.kAnimationFinishing &&
                            string.Equals(msg._animation_name, _bb._animation_name))
                        {
                            msg._processed = true;

                            // Only for a hero casting skill 603 while the queued skill event is
                            // also skill 603 does ResetCoolTime get the extra true argument; every
                            // other case uses the one-argument form.
                            if (owner.category == EntityCategory.kHero)
                            {
                                if (skill._skill_data.ID == 603)
                                {
                                    SkillState active_skill = Hub.game_world.active_skill_event;
                                    if (null != active_skill && null != active_skill._skill_data && active_skill._skill_data.ID == 603)
                                    {
                                        owner.activated_skill.ResetCoolTime(owner, true);
                                    }
                                    else
                                    {
                                        owner.activated_skill.ResetCoolTime(owner);
                                    }
                                }
                                else
                                {
                                    owner.activated_skill.ResetCoolTime(owner);
                                }
                            }
                            else
                            {
                                owner.activated_skill.ResetCoolTime(owner);
                            }

                            owner.SetActiveSkill(null);
                            Hub.animation_event_mgr.DetchAnimationEvent(tree.owner.entity_id);

                            return NodeStates.kSuccess;
                        }
                    }
                    break;

                default:
                    break;
            }

            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Two-phase stance skill. In step kCastingBuf it waits for the casting clip to finish, then
    /// switches the skill to kCast itself. It holds kCast for CastingTime seconds while the owner
    /// moves and a walk clip is picked to match the direction.
    /// </summary>
    public class KnightPrepareForDefense : SkillBaseNode
    {
        public override void Init(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            // Stays 0 through kCastingBuf; the hold timer is loaded from CastingTime when kCast
            // begins.
            _bb._duration = 0;

            if (false == InitSkill(tree))
                return;

            SkillState skill = tree.owner.activated_skill;
            skill.Cast(tree.owner);

            skill_animationData animation_data = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, tree.owner.skin);

            // Uses CastingAni here, where the other skill nodes play ActionAni.
            _bb._animation_name = tree.owner.SetAnimation(animation_data.CastingAni, false).Animation.Name;

            Hub.animation_event_mgr.HeroAnimationEvent(tree.owner, animation_data.ActionEffect, tree.owner.position, skill);
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);
            BaseEntity owner = tree.owner;
            SkillState skill = owner.activated_skill;
            if (null == skill)
                return NodeStates.kFailure;

            if (InsertSkill(tree))
                return NodeStates.kRunning;

            if (InsertCombo(tree))
                return NodeStates.kRunning;

            // Steering and clip choice run only in kCast; during kCastingBuf the casting clip
            // plays untouched.
            if (skill._step == SkillStep.kCast)
            {
                if (owner.category == EntityCategory.kHero)
                {
                    owner.heading = Hub.game_world.joystick_dir * skill._skill_data.SkillMove;
                }
                else if (Hub.net_socket_client.is_connected && owner.remote_heading != Vector2.zero)
                {
                    owner.heading = (owner.remote_target_position - owner.position).normalized * skill._skill_data.SkillMove;
                }

                // Clip choice: a zero heading picks idle (index 1). Otherwise a positive dot,
                // where GetDir() and heading.x share a sign, picks 5_move, and a negative dot
                // picks 5_move_back. E.g. a negative GetDir() with heading.x 0.5 gives index 0. A
                // heading with x 0 but nonzero y leaves dot at 0 and index at 2.
                string[] animation = { "5_move_back", "0_idle_01", "5_move" };
                int index = 2;
                float dot = owner.GetDir() * owner.heading.x;
                if (owner.heading == Vector2.zero)
                    index = 1;
                else
                {
                    if (dot > 0)
                        index = 2;
                    if (dot < 0)
                        index = 0;
                }

                // SetAnimation is called only when the wanted clip changes, so a looping clip is
                // not restarted every tick.
                if (_bb._animation_name != animation[index])
                {
                    _bb._animation_name = owner.SetAnimation(animation[index]).Animation.Name;
                }

                // Counts the hold time down before the kCast case below checks it in the same
                // tick; the node ends once it reaches 0 or less.
                _bb._duration -= Time.deltaTime;
            }

            int idx = 0;
            MessageParams msg = null;
            switch (skill._step)
            {
                // The end of the casting clip moves the skill into kCast. The hold timer is
                // loaded, the owner drops to idle, and the action effect is stopped and replaced
                // by the casting effect. The loop has no return, so the node keeps running and
                // steering starts on the next tick.
                case SkillStep.kCastingBuf:
                    while (tree.GetNextMessage(ref idx, ref msg))
                    {
                        if (msg._msg_type == MessageType.kAnimationFinishing &&
                            string.Equals(msg._animation_name, _bb._animation_name))
                        {                            
                            msg._processed = true;

                            skill._step = SkillStep.kCast;
                            _bb._duration = skill._skill_data.CastingTime;
                            _bb._animation_name = owner.SetAnimation(AnimationIndex.kIdle).Animation.Name;

                            skill_animationData animation_data = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, owner.skin);
                            Hub.animation_event_mgr.StopSplendAnimationEvent(owner.entity_id, animation_data.ActionEffect);
                            Hub.animation_event_mgr.HeroAnimationEvent(owner, animation_data.CastingEffect, owner.position, skill);
                        }
                    }
                    break;

                // When the hold time runs out, the skill ends: cooldown reset, active skill
                // cleared, casting effect stopped, and the effect linked to it played in its
                // place.
                case SkillStep.kCast:
                    if (_bb._duration <= 0)
                    {
                        owner.activated_skill.ResetCoolTime(owner);
                        owner.SetActiveSkill(null);

                        skill_animationData casting_data = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, owner.skin);
                        Hub.animation_event_mgr.StopSplendAnimationEvent(tree.owner.entity_id, casting_data.CastingEffect);
                        Hub.animation_event_mgr.HeroAnimationEvent(tree.owner, Hub.animation_event_mgr.GetLinkedAnimationEventName(casting_data.CastingEffect), tree.owner.position, skill);

                        return NodeStates.kSuccess;
                    }
                    break;

                default:
                    break;
            }

            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Starts the skill and its gimmick effect in Init and finishes on the first Tick, without
    /// waiting for the clip to end.
    /// </summary>
    public class MonsterMonorithAttack : SkillBaseNode
    {
        public override void Init(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            _bb._duration = 0;

            if (false == InitSkill(tree))
                return;

            SkillState skill = tree.owner.activated_skill;
            skill.Cast(tree.owner);

            // Monster animation data is always looked up with skin 0.
            skill_animationData animation_data = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, 0);

            _bb._animation_name = tree.owner.SetAnimation(animation_data.ActionAni, false).Animation.Name;
            monster_monorithData monorith_data = Hub.data_mgr.GetMonsterMonorithData(skill._skill_data.ID);
            // The gimmick targets the owner's current _target_entity_id, with the mark type from
            // the monorith table row for this skill ID.
            Hub.single_effect_mgr.PlayGimmickEvent(tree.owner.entity_id, tree.owner._target_entity_id, monorith_data.MarkType, skill);
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);
            BaseEntity owner = tree.owner;
            // kFailure only when Init found no activated skill; otherwise the skill is closed out
            // right away.
            if (null == owner.activated_skill)
                return NodeStates.kFailure;

            owner.activated_skill.ResetCoolTime(owner);
            owner.SetActiveSkill(null);

            return NodeStates.kSuccess;
        }
    }

    /// <summary>
    /// Plays a monster attack clip and succeeds when that clip ends. It has no skill-step check and
    /// none of the hero interrupts.
    /// </summary>
    public class MonsterNormalAttack : SkillBaseNode
    {
        public override void Init(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            _bb._duration = 0;

            if (false == InitSkill(tree))
                return;

            SkillState skill = tree.owner.activated_skill;
            skill.Cast(tree.owner);

            skill_animationData animation_data = Hub.data_mgr.GetSkillAnimationData(skill._skill_data.ID, 0);

            _bb._animation_name = tree.owner.SetAnimation(animation_data.ActionAni, false).Animation.Name;

            Hub.animation_event_mgr.PlayAnimationEvent(tree.owner.entity_id, animation_data.ActionEffect, tree.owner.position, skill);
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);
            BaseEntity owner = tree.owner;
            if (null == owner.activated_skill)
                return NodeStates.kFailure;

            int index = 0;
            MessageParams msg = null;
            while (tree.GetNextMessage(ref index, ref msg))
            {
                if (msg._msg_type == MessageType.kAnimationFinishing &&
                    string.Equals(msg._animation_name, _bb._animation_name))
                {
                    msg._processed = true;

                    owner.activated_skill.ResetCoolTime(owner);
                    owner.SetActiveSkill(null);
                    return NodeStates.kSuccess;
                }
            }

            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Shared helpers for skill nodes. InitSkill is called at the start of each Init. InsertSkill
    /// and InsertCombo are called from Tick after the null check on the active skill. Both return
    /// true once they have replaced the running node, which tells the caller to return kRunning at
    /// once.
    /// </summary>
    public class SkillBaseNode : BaseNode
    {
        public virtual bool InitSkill(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            SkillState skill = owner.activated_skill;
            if (null == skill)
                return false;

            owner.ClearEntityCurve();

            if (owner.category == EntityCategory.kHero)
            {
                // A zero horizontal joystick keeps the current facing; otherwise the hero turns
                // toward the sign of the joystick's x.
                if (Hub.game_world.joystick_dir.x != 0f)
                {
                    owner.LookDir(Hub.game_world.joystick_dir.x > 0f);
                }

                // Only hero casts are sent, and only while connected; the last argument is a
                // random int from 0 to 9999, since UnityEngine.Random.Range with int bounds
                // excludes the maximum.
                if (Hub.net_socket_client.is_connected)
                {
                    Hub.net_socket_client.field_client.SendHeroSkill(Hub.net_socket_client.GetPlayerInfoDto(), skill._skill_data.ID, skill._skill_slot, owner.position, owner.IsRight(), Random.Range(0, 10000));
                }
            }

            return true;
        }

        public virtual bool InsertCombo(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            // Combo interrupt: it needs a hero, an open normal-motion cancel window and a pending
            // attack input. The current skill's cooldown is reset and the skill is cleared before
            // SetDefaultSkill runs. If SetDefaultSkill then returns false, the method returns
            // false and the owner is left with no active skill.
            if (owner.category == EntityCategory.kHero && owner.can_normal_motion_cancel && Hub.game_world.has_attack_event)
            {
                if (null != owner.activated_skill)
                {
                    if (owner.category == EntityCategory.kHero)
                    {
                        owner.activated_skill.ResetCoolTime(owner);
                    }

                    owner.SetActiveSkill(null);
                }

                if (owner.SetDefaultSkill(true))
                {
                    // The normal-attack node is initialized while the old node is still on the
                    // stack; then the tree is cut back to its base node and the new node is pushed
                    // on top.
                    BaseNode node = BehaviorNodeManager.GetNode(BehaviorNodeType.kHeroNormalAttack);
                    node.Init(tree.owner.behavior_tree);
                    owner.behavior_tree.ClearNode();
                    owner.behavior_tree.AddNode(node);
                    tree.owner.tracker_executer.SetActiveOption(tree.owner.entity_id, tree.owner.skills[7]._skill_data.ID);
                    return true;
                }
            }

            return false;
        }

        public virtual bool InsertSkill(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            // A queued skill the hero cannot pay for is dropped: with mp 20 and an _mp_use of 30,
            // the event is cleared and nothing is inserted.
            if (owner.category == EntityCategory.kHero && null != Hub.game_world.active_skill_event && owner.mp < Hub.game_world.active_skill_event._mp_use)
            {
                Hub.game_world.active_skill_event = null;
            }

            // Skill interrupt: it needs a hero, an open skill-motion cancel window and a queued
            // skill event still in kReady.
            if (owner.category == EntityCategory.kHero && owner.can_skill_motion_cancel && null != Hub.game_world.active_skill_event && Hub.game_world.active_skill_event.GetCurrentStep() == SkillStep.kReady)
            {
                if (owner.category == EntityCategory.kHero)
                {
                    owner.activated_skill.ResetCoolTime(owner);
                }

                // Clearing the attack input also keeps InsertCombo and the HeroNormalAttack
                // restart from firing until a new attack input arrives.
                Hub.game_world.has_attack_event = false;

                owner.SetActiveSkill(Hub.game_world.active_skill_event);
                // The node type comes from the newly activated skill, so any skill node can be
                // inserted this way.
                BaseNode node = BehaviorNodeManager.GetNode(owner.activated_skill._behavior_node_type);
                node.Init(tree.owner.behavior_tree);
                owner.behavior_tree.ClearNode();
                owner.behavior_tree.AddNode(node);

                tree.owner.tracker_executer.SetActiveOption(tree.owner.entity_id, Hub.game_world.active_skill_event._skill_data.ID);
                return true;
            }

            return false;
        }

    }

    /// <summary>
    /// Holds the owner in the groggy clip until unusual_condition[4] equals 1. It then clears the
    /// active skill and puts a new base node in place: the friendly node for kNpcPlayer entities,
    /// the saved default node for all others.
    /// </summary>
    public class Stun : BaseNode
    {
        public override void Init(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            _bb._animation_name = tree.owner.SetAnimation(AnimationName.IndexToString(AnimationIndex.kGroggy)).Animation.Name;
            _bb._flag = false;
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            if (owner.unusual_condition[4] == 1f)
            {
                owner.SetActiveSkill(null);

                if (owner.category == EntityCategory.kNpcPlayer)
                {
                    owner.behavior_tree.SetFriendlyNode();
                }
                else
                {
                    owner.behavior_tree.SetDefaultNode();
                }
                // kSuccess lets the tree pop this node, unless it is the only node left.
                return NodeStates.kSuccess;
            }
            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Waits up to duration seconds, or less if the target is missing or dead, then activates
    /// skills[0] and pushes a kRunSkill node above itself.
    /// </summary>
    public class StunSkill : BaseNode
    {
        public override void Init(BehaviorTree tree, int target_id, float duration)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            // _flag means stop now. It starts true and is cleared only when the target exists and
            // is alive, so a missing or dead target ends the wait on the first Tick.
            _bb._index = target_id;
            _bb._flag = true;
            _bb._duration = duration;

            BaseEntity entity = Hub.game_world.FindEntity(target_id);
            if (null != entity && !entity.is_death)
                _bb._flag = false;
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);
            _bb._duration -= Time.deltaTime;

            // After the trigger the new node sits above this one. Since the tree ticks only its
            // top node, this node is not ticked again until that node is popped. This node always
            // returns kRunning, so its own result never pops it.
            if (_bb._duration <= 0 || _bb._flag)
            {
                _bb._flag = true;

                tree.owner.SetActiveSkill(tree.owner.skills[0]);
                BaseNode stun_end = BehaviorNodeManager.GetNode(BehaviorNodeType.kRunSkill);
                tree.owner.behavior_tree.AddNode(stun_end);
            }
            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Plays the fast-move clip when opened, then runs until another node replaces it; it never
    /// finishes on its own.
    /// </summary>
    public class TransStun : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            _bb._animation_name = tree.owner.SetAnimation(AnimationName.IndexToString(AnimationIndex.kMoveFast)).Animation.Name;
            _bb._flag = false;
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kRunning;
        }
    }

    /// <summary>
    /// Knock-up reaction in two phases tracked by _flag: airborne while the curve plays, then a
    /// stand-up clip. It succeeds when the stand-up clip ends.
    /// </summary>
    public class Upper : BaseNode
    {
        public override void Init(BehaviorTree tree, int behit_state, float force, float height, float stand_y_pos, int size_type)
        {
            Blackboard _bb = tree.GetBlackboard(this);
            _bb._flag = false;

            // behit_state and size_type arrive as ints and are cast to their enums;
            // behit_node_type marks the owner as kUpper until the stand-up phase begins.
            tree.owner.curve.PlayCurveAnimation((BeHitState)behit_state, force, height, stand_y_pos, (SizeType)size_type);
            tree.owner.SetAnimation(AnimationIndex.kAirborne, false);
            tree.owner.behit_node_type = BehaviorNodeType.kUpper;
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            int index = 0;
            MessageParams msg = null;
            while (tree.GetNextMessage(ref index, ref msg))
            {
                switch (msg._msg_type)
                {
                    case MessageType.kAnimationFinishing:
                        // Only the stand-up clip counts: before _flag is set no clip end is
                        // accepted, so the end of the airborne clip does nothing.
                        if (_bb._flag && string.Equals(msg._animation_name, _bb._animation_name))
                        {
                            if (Hub.game_world.game_mode == GameMode.kRealTimePvP)
                            {
                                tree.owner.StopImmortal();
                            }

                            msg._processed = true;
                            return NodeStates.kSuccess;
                        }
                        break;

                    case MessageType.kCurveEnd:
                        // The phase switch needs both a kCurveEnd message and a curve that has
                        // stopped playing; otherwise the message stays unprocessed for others.
                        if (false == _bb._flag && false == tree.owner.curve.IsPlaying())
                        {
                            msg._processed = true;
                            _bb._animation_name = tree.owner.SetAnimation(AnimationIndex.kStandUp, false).Animation.Name;
                            _bb._flag = true;
                            tree.owner.behit_node_type = BehaviorNodeType.kNone;
                        }
                        break;
                }
            }

            return NodeStates.kRunning;
        }

        /// <summary>
        /// Close runs on success through _Execute, and also when the tree closes this node after
        /// another takes over. So in real-time PvP StopImmortal runs on both paths, and twice on
        /// success.
        /// </summary>
        public override void Close(BehaviorTree tree)
        {
            if (Hub.game_world.game_mode == GameMode.kRealTimePvP)
            {
                tree.owner.StopImmortal();
            }
        }
    }

    /// <summary>
    /// Idle node that succeeds once an aggro enemy is in range: 50 by default, or the
    /// RecognitionRange from the AI data for monsters.
    /// </summary>
    public class Wandering : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            tree.owner.SetActiveSkill(null);

            // Manual control sets idle after a 0.06 s delay through the Tick timer. Auto mode sets
            // idle at once, but only when the skeleton has no animation name.
            if (false == tree.owner.is_auto)
            {
                Blackboard _bb = tree.GetBlackboard(this);

                _bb._flag = true;
                _bb._duration = 0.06f;
            }
            else
            {
                if (null == tree.owner.skeleton_animation.AnimationName)
                {
                    tree.owner.SetAnimation(AnimationIndex.kIdle);
                }
            }
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard _bb = tree.GetBlackboard(this);

            // Delay timer: at a deltaTime of 0.02 it goes 0.04, 0.02, about 0, then -0.02, so idle
            // is set on the third or fourth tick, depending on float rounding.
            if (_bb._flag)
            {
                _bb._duration -= Time.deltaTime;
                if (_bb._duration < 0)
                {
                    tree.owner.SetAnimation(AnimationIndex.kIdle);
                    _bb._flag = false;
                }
            }

            float range = 50;
            if (tree.owner.category == EntityCategory.kMonster)
            {
                range = Hub.data_mgr.GetAIData(tree.owner.ai).RecognitionRange;
            }

            System.Collections.Generic.List<BaseEntity> items;
            Hub.game_world.GetAggroEnemies(tree.owner, range, out items);
            // An empty list keeps wandering; one enemy or more ends the node with kSuccess.
            if (items.Count == 0)
            {
                return NodeStates.kRunning;
            }
            else
            {
                return NodeStates.kSuccess;
            }
        }
    }
}
