/*
 * SingleData holds the per-instance state of one pooled single-shot effect. SingleBase is the
 * behaviour, created once per effect type and shared, that reads and writes that state through
 * Init, a Proc call each frame, and Exit.
 */
using UnityEngine;

namespace TorsaLio
{
    public class SingleData
    {
        public SingleBase _single_base = null;

        public float _process_timer;
        public float _per_second;
        // アイテムの種別。
        public int _index;
        public int _step;
        public int _entity_id;
        public int _target_id;
        public Vector2 _position;
        public Vector2 _hit_position;
        public SkillState _skill;

        public Stat _stat = new Stat();
        public EntityCurve _curve = new EntityCurve();

        public int _skill_id;
        public int _penetration_num;
        public int _level;
        public float _dir;
        public float _scale;
        public float _stand_y;
        public float _height;
        public string _cut_scene;

        /// <summary>
        /// Each SingleData makes its own GameObject once when it is constructed and keeps it
        /// through every reuse from the pool.
        /// </summary>
        public Transform _transform = new GameObject("SingleObject").transform;

        public EntityCategory _entity_category = EntityCategory.kNone;

        public EventData _event_data = null;
        public CollisionData _collision = null;

        public Spine.Unity.SkeletonAnimation _skeleton_animation = null;
        /// <summary>
        /// Resets only references, stats and the curve callback; timers, ids, _index and positions
        /// keep old values until the next Init method overwrites them.
        /// </summary>
        public void Init()
        {
            _single_base = null;

            _skeleton_animation = null;
            _entity_category = EntityCategory.kNone;
            _event_data = null;
            _collision = null;
            _stat.Init();
            _curve.end_delegate = null;
        }
    }

    /// <summary>
    /// 単発エフェクトベース
    /// </summary>
    public abstract class SingleBase
    {
        /// <summary>
        /// Returns false to end the effect; SingleEffect.OnUpdate then runs Exit and pools the
        /// instance.
        /// </summary>
        public abstract bool Proc(SingleData data, float delta_time);
        public virtual void Init(SingleData data) { }
        public virtual void Exit(SingleData data) { }
    }
}
