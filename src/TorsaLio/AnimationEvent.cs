/*
 * Runs one timed animation event. After a Set call supplies position, facing, scale and owning
 * entity, each Proc call fires every effect, package and collision entry of the AnimationEventData
 * whose _frame time has passed, then advances elapsed time. Effects come from
 * AnimationEventManager and are kept in a list. Packages are handed to Hub.animation_event_mgr
 * with this event as parent, and the Set*Event variants let such children inherit the parent's
 * placement. Collision entries go to the manager's _on_event callback. Init must run before a Set
 * call, and Proc returns false once everything has fired and no effect is active, or after a
 * forced finish.
 */
using TorsaLio;
using UnityEngine;
using System.Collections.Generic;

namespace TorsaLio
{
    public class AnimationEvent
    {
        /// <summary>
        /// Seconds elapsed since the event started. Proc advances it after each pass, and an entry
        /// fires once this value reaches its _frame.
        /// </summary>
        private float _time = 0;
        /// <summary>
        /// Horizontal facing. Package x offsets and collision centers are multiplied by it, so -1
        /// mirrors them.
        /// </summary>
        private float _dir = 1f;
        private float _scale = 1f;
        /// <summary>
        /// Accumulated package scale. Each nested package multiplies its own scale in, so a parent
        /// at 0.5 with a child at 2 gives 1.
        /// </summary>
        private float _package_scale_x = 1f;
        private float _package_scale_y = 1f;
        private Vector3 _position = Vector3.zero;
        public float dir { get { return _dir; } }
        public float scale { get { return _scale; } }
        public float package_scale_x { get { return _package_scale_x; } set { _package_scale_x = value; } } 
        public float package_scale_y { get { return _package_scale_y; } set { _package_scale_y = value; } } 
        public Vector3 position { get { return _position; } }
        public int entity_id { get { return _entity_id; } }
        public float collision_stand_y { get { return _collision_stand_y; } }
        public SkillState skill_state { get { return _skill_state; } }
        public bool is_package { get { return _is_package; } }
        public bool is_force_finished { get { return _is_force_finished; } }
        public bool is_hide { get { return _is_hide; } }
        /// <summary>
        /// Effects this event has started. IsFinished and SetForceFinished walk this list.
        /// </summary>
        List<EffectObject> _effect_object_list = new List<EffectObject>();
        
        AnimationEventData _animation_event_data;
        public AnimationEventData animation_event_data { get { return _animation_event_data; } } 
        /// <summary>
        /// Each count is how many entries of the matching list are handled, and also the index Proc
        /// resumes from.
        /// </summary>
        int _effect_data_count = 0;
        int _package_data_count = 0;
        int _collision_data_count = 0;
        int _event_data_count = 0;
        bool _is_package = false;
        bool _is_force_finished = false;
        bool _is_hide = false;
        int _entity_id = 0;
        float _collision_stand_y = 0;
        SkillState _skill_state = null;
        /// <summary>
        /// When set above zero, Proc counts it down by frame time and force-finishes the event when
        /// it reaches zero.
        /// </summary>
        public float _finished_timer = 0;
        public AnimationEvent()
        {
        }
        /// <summary>
        /// Resets all per-run state so the instance can be reused. _animation_event_data must be
        /// non-null before Proc, which reads its lists without checks.
        /// </summary>
        public void Init(AnimationEventData event_data, bool is_hide = false)
        {
            _time = 0;
            _dir = 1f;
            _scale = 1f;
            _package_scale_x = 1f;
            _package_scale_y = 1f;
            _position = Vector3.zero;
            _animation_event_data = event_data;
            _effect_data_count = 0;
            _package_data_count = 0;
            _event_data_count = 0;
            _is_force_finished = false;
            _is_package = false;
            _is_hide = is_hide;
            _entity_id = 0;
            _collision_stand_y = 0;
            _skill_state = null;

            _effect_object_list.Clear();
            _finished_timer = 0;
            // A hidden event marks every effect as already handled, so Proc spawns no visuals but
            // still fires packages and collision events.
            if(_is_hide && _animation_event_data != null)
                _effect_data_count = _animation_event_data._effect_data_list.Count;
        }

        /// <summary>
        /// Places the event from a world position and an entity id. If the entity exists, scale
        /// comes from the skeleton's vertical local scale, and the stand height and z come from the
        /// entity's y. Proc then runs once, so entries at time zero fire at once.
        /// </summary>
        public void SetAnimationEvent(int entity_id, SkillState skill, Vector3 pos, float event_dir)
        {
            // z starts as pos.y and is replaced by the entity's y when the entity is found.
            _position = new Vector3(pos.x, pos.y, pos.y);
            _dir = event_dir;
            _entity_id = entity_id;
            _skill_state = skill;
            BaseEntity entity = Hub.game_world.FindEntity(_entity_id);
            if(entity != null)
            {
                _scale = entity.skeleton_obj.transform.localScale.y;
                _collision_stand_y = entity.position.y;
                _position.z = entity.position.y;
            }
            // A zero facing counts as unset: the entity's direction is used, or 1 when there is no
            // entity.
            if(_dir == 0)
            {
                _dir = 1f;
                if(entity != null)
                    _dir = entity.GetDir();
            }
            Proc();
        }
        /// <summary>
        /// Builds a child that copies the parent's placement unchanged. With a null parent it keeps
        /// the Init defaults but is still marked as a package.
        /// </summary>
        public void SetAnimationLinkedEvent(AnimationEvent parent_event)
        {
            if(parent_event != null)
            {
                _dir = parent_event.dir;
                _scale = parent_event.scale;
                _package_scale_x = parent_event.package_scale_x;
                _package_scale_y = parent_event.package_scale_y;
                _position = parent_event.position;
                _entity_id = parent_event.entity_id;
                _collision_stand_y = parent_event.collision_stand_y;
                _skill_state = parent_event.skill_state;

                _is_package = true;
            }
            Proc();
        }
        /// <summary>
        /// Builds a child for one PackageData entry: it inherits the parent's placement, then
        /// offsets it. For example, parent x 10, scale 2, dir -1 and package x 3 give x = 10 +
        /// 3*2*(-1) = 4. package_data must be non-null.
        /// </summary>
        public void SetAnimationListEvent(AnimationEvent parent_event, PackageData package_data)
        {
            if(parent_event != null)
            {
                _dir = parent_event.dir;
                _scale = parent_event.scale;
                _package_scale_x = parent_event.package_scale_x;
                _package_scale_y = parent_event.package_scale_y;
                _position = parent_event.position;
                _entity_id = parent_event.entity_id;
                _collision_stand_y = parent_event.collision_stand_y;
                _skill_state = parent_event.skill_state;
            }
            BaseEntity entity = Hub.game_world.FindEntity(_entity_id);
            Transform bone = null;
            // Bone index 0 means no bone, so the inherited position stays. Any other index moves x
            // and y to that bone's world position before the offset is added.
            if(entity != null && package_data._bone_index != 0)
            {                
                bone = entity.bone_trans_array[package_data._bone_index];
                if(bone != null)
                {
                    _position.x = bone.position.x;
                    _position.y = bone.position.y;
                }
            }
            _position.x = _position.x + package_data._position.x * scale * _dir;
            _position.y = _position.y + package_data._position.y * scale;
            _position.z = _position.z + package_data._depth;
            // Package scale is multiplied rather than replaced, so nesting compounds it.
            _package_scale_x *= package_data._scale.x;
            _package_scale_y *= package_data._scale.y;
            _is_package = true;
            Proc();
        }
        /// <summary>
        /// Places the event from explicit values with no entity lookup, marks it as a package and
        /// runs the first Proc.
        /// </summary>
        public void SetAnimationSingleEvent(int entity_id, SkillState skill, Vector3 pos, float scale, float event_dir, float stand_y)
        {
            _position = new Vector3(pos.x, pos.y, pos.z);
            _entity_id = entity_id;
            _skill_state = skill;
            _scale = scale;
            _dir = event_dir;
            _collision_stand_y = stand_y;
            _is_package = true;
            Proc();
        }

        /// <summary>
        /// Advances the event by one frame. Returns true while it is running and false once it is
        /// done.
        /// </summary>
        public bool Proc()
        {
            bool result = true;
            //effect
            for (int i = _effect_data_count; i < _animation_event_data._effect_data_list.Count; ++i)
            {
                if (_time >= _animation_event_data._effect_data_list[i]._frame)
                {
                    GameObject result_obj = AnimationEventManager.instance.GetEffectObject(_animation_event_data._effect_data_list[i]._name);
                    // A missing effect object is still counted as handled, so it never blocks
                    // completion.
                    if(result_obj == null)
                    {
                        _effect_data_count++;
                        continue;
                    }
                    EffectObject effect_object = result_obj.GetComponent<EffectObject>();
                    // The effect receives this event as owner plus the placement at the moment it
                    // fires.
                    effect_object.InitEffectObject(this, _animation_event_data._effect_data_list[i], _entity_id, _dir, _scale, _package_scale_x, _package_scale_y, _position);
                    effect_object.Play();
                    _effect_object_list.Add(effect_object);
                    _effect_data_count++;
                }
            }

            //package
            for (int i = _package_data_count; i < _animation_event_data._package_data_list.Count; ++i)
            {
                if (_time >= _animation_event_data._package_data_list[i]._frame)
                {
                    // Hands the entry to the manager with this event as parent.
                    Hub.animation_event_mgr.PlayAnimationListEvent(this, _animation_event_data._package_data_list[i]);
                    _package_data_count++;
                }
            }

            //collision events
            for (int i = _event_data_count; i < _animation_event_data._event_data_list.Count; ++i)
            {
                if (_time >= _animation_event_data._event_data_list[i]._frame)
                {
                    // With no handler the entry is still counted, so it is dropped rather than
                    // retried later.
                    if (AnimationEventManager.instance._on_event != null)
                    {
                        // The CollisionData belongs to the shared EventData, so its base info is
                        // overwritten with this event's placement just before the callback reads
                        // it.
                        _animation_event_data._event_data_list[i]._collision.SetBaseInfo(_position, _dir, _scale, _package_scale_x, _package_scale_y);
                        AnimationEventManager.instance._on_event(_entity_id, _collision_stand_y, _skill_state, _animation_event_data._event_data_list[i]);
                    }

                    _event_data_count++;
                }
            }
            // Time advances after firing, so the first call handles entries with _frame ≤ 0. An
            // entry at 0.1 fires on the first call after elapsed time reaches 0.1.
            _time += Time.deltaTime;

            if(_finished_timer > 0)
            {
                _finished_timer -= Time.deltaTime;
                if(_finished_timer <= 0)
                    SetForceFinished();
            }

            // && binds tighter than ||, so a forced finish ends the event even with entries left.
            // Otherwise all three lists must be used up and no effect may be active.
            if (_animation_event_data._effect_data_list.Count == _effect_data_count &&
                _animation_event_data._package_data_list.Count == _package_data_count && 
                _animation_event_data._event_data_list.Count == _event_data_count &&
                 IsFinished() || _is_force_finished)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// True when no started effect is active, including when none were started.
        /// </summary>
        bool IsFinished()
        {
            for (int i = 0; i < _effect_object_list.Count; ++ i)
            {
                if (_effect_object_list[i].active)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Effects whose bone_index is BONE_WORLD lose their parent transform. Assigning
        /// transform.parent keeps the world position, so they stay where they are.
        /// </summary>
        public void DetchEffect()
        {
            for(int i = 0; i < _effect_object_list.Count; ++ i)
            {
                EffectObject effect = _effect_object_list[i];
                if (effect.bone_index == (int)AnimationSpreadBone.BONE_WORLD)
                    effect.gameObject.transform.parent = null;
            }
        }

        /// <summary>
        /// Flags the event as done and destroys effects that are still active, skipping null
        /// entries. Proc's next completion check returns false.
        /// </summary>
        public void SetForceFinished()
        {
            _is_force_finished = true;
            for (int i = 0; i < _effect_object_list.Count; ++i)
            {
                EffectObject effect = _effect_object_list[i];
                if (effect != null && effect.active)
                    effect.Destroy();
            }
        }

        /// <summary>
        /// Has exactly the same effect as SetForceFinished.
        /// </summary>
        public void SetFadeAway()
        {
            SetForceFinished();
        }

        /// <summary>
        /// Only sets the flag. Started effects keep running and are not destroyed.
        /// </summary>
        public void SetAttachForceFinished()
        {
            _is_force_finished = true;
        }
    }
}
