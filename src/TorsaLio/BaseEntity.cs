/*
 * Holds a battle entity's state and runs its per-frame simulation. Initialize resets the fields,
 * builds the Spine skeleton and its bone anchors, and fills stats from hero data or from monster
 * data plus a level table. It then sets up boss phase skills with their part-break HP thresholds
 * and installs the behavior tree. Each Update applies per-frame add stats, ticks cooldowns,
 * trackers and the tree, applies curve and heading movement, and syncs the transform. Damage takes
 * a hit through immunity, shield, HP, aggro and reflection, then death or a reaction node, then
 * HUD effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using ExcelSheetData;
using TorsaLio.BehaviorTree;

namespace TorsaLio
{
    // 몬스터(보스)의 페이즈 진행 정보: 현재 페이즈의 스킬 순서와 진행 단계
    public class PhaseInfo
    {
        public monster_phaseData _phaseData;
        public int _current_phase_index;
        public int _current_step;
        // 스텝별 스킬 아이디 (0: 없음, 음수: 쿨타임 중), 끝에 항상 0 하나를 둔다.
        public int[] _current_skill = new int[BaseEntity.kMaxSkill + 1];
    }

    // 필드 위의 전투 개체: 영웅, 몬스터, 서번트, 원격 플레이어
    public class BaseEntity : MonoBehaviour
    {
        public const int kMaxSkill = 10;
        public const int kDefaultSkillSlot = 7;     // 기본 공격(콤보) 슬롯
        /// <summary>
        /// Upper bound for PlusApGage.
        /// </summary>
        public const float kMaxApGage = 100.0f;

        public int _entity_id;
        public int _target_entity_id;
        public int _pet_id;
        /// <summary>
        /// Created once and reused. Initialize resets its phase data, step and skill list for each
        /// setup.
        /// </summary>
        public PhaseInfo _phase_info = new PhaseInfo();

        private Transform _transform;
        private EntityCategory _category;
        private int _data_id;
        private int _level;
        private int _ai;
        private int _skin;
        private string _nick_name = "";
        private SizeType _size_type;

        private Vector2 _position;
        private Vector2 _heading;
        private Vector2 _remote_heading;
        private Vector2 _remote_target_position;
        private Vector2 _damage_area;
        /// <summary>
        /// Height above the ground from curve motion. It is applied only to the skeleton's local y,
        /// so _position stays on the ground plane.
        /// </summary>
        private float _air_height;
        private bool _is_right = true;

        private float _hp;
        private float _mp;
        private float _ap_gage;
        private float _attack_revision;
        /// <summary>
        /// Incremented on every hit that reaches HP handling in Damage, including hits the shield
        /// absorbs completely.
        /// </summary>
        private int _sign_accumulation_count;
        private int _hit_combo_count;
        /// <summary>
        /// Time left before _hit_combo_count resets. AddHitCombo refills it with ComboTime.
        /// </summary>
        private float _hit_combo_timer;

        private Stat _final_stat = new Stat();
        private Stat _add_stat = new Stat();
        /// <summary>
        /// The add_stat values folded into _final_stat last frame, which ApplyAddStat subtracts
        /// again.
        /// </summary>
        private Stat _applied_add_stat = new Stat();
        /// <summary>
        /// Per-condition multipliers, reset to 1 in Initialize. Update multiplies move speed by the
        /// slow and freeze entries.
        /// </summary>
        private float[] _unusual_condition = new float[(int)UnusualCondition.kMax];
        /// <summary>
        /// HP thresholds for phase changes, each being max HP times a NextPhase ratio. Only the
        /// first three ratios are stored here.
        /// </summary>
        private float[] _part_hp = new float[3];
        /// <summary>
        /// Accumulated threat per attacker entity id.
        /// </summary>
        private Dictionary<int, float> _aggro = new Dictionary<int, float>();

        private SkillState[] _skills = new SkillState[kMaxSkill];
        private SkillState _activated_skill;
        /// <summary>
        /// Hero basic attack combo ids. Monsters keep this empty and use skill slot 0 as their
        /// basic attack.
        /// </summary>
        private int[] _default_skill_ids = new int[0];
        private int _combo_index;

        private BehaviorTree.BehaviorTree _behavior_tree;
        private BehaviorNodeType _behit_node_type = BehaviorNodeType.kNone;
        private EntityCurve _curve = new EntityCurve();
        private TrackerExecuter _tracker_executer;

        private bool _is_death;
        private bool _is_immortal;
        private bool _is_auto;
        private bool _is_moving_skill;
        private bool _is_partbreak;
        private bool _is_skeleton_movement;
        private bool _can_normal_motion_cancel;
        private bool _can_skill_motion_cancel;

        private GameObject _skeleton_obj;
        private SkeletonAnimation _skeleton_animation;
        private SkeletonDissolve _skeleton_dissolve;
        private GameObject _shadow_obj;
        private Transform[] _bone_trans_array = new Transform[BoneIndex.kCount];
        private string _last_animation_name;

        #region Properties

        /// <summary>
        /// Hides Component.transform with a transform that can be set from outside. Until one is
        /// set, it returns the component's own transform.
        /// </summary>
        public new Transform transform
        {
            get { return _transform != null ? _transform : base.transform; }
            set { _transform = value; }
        }

        public int entity_id { get { return _entity_id; } }
        public EntityCategory category { get { return _category; } }
        public int data_id { get { return _data_id; } }
        public int level { get { return _level; } }
        public int ai { get { return _ai; } set { _ai = value; } }
        public int skin { get { return _skin; } set { _skin = value; } }
        public string nick_name { get { return _nick_name; } set { _nick_name = value; } }

        public Vector2 position
        {
            get { return _position; }
            set
            {
                _position = value;
                // The y value is copied into z so depth follows the y coordinate, e.g. position
                // (3, 2) places the transform at (3, 2, 2).
                transform.position = new Vector3(_position.x, _position.y, _position.y);
            }
        }

        public Vector2 heading { get { return _heading; } set { _heading = value; } }
        public Vector2 remote_heading { get { return _remote_heading; } set { _remote_heading = value; } }
        public Vector2 remote_target_position { get { return _remote_target_position; } set { _remote_target_position = value; } }
        public Vector2 damage_area { get { return _damage_area; } }

        public float hp { get { return _hp; } }
        public float mp { get { return _mp; } }
        public float ap_gage { get { return _ap_gage; } }
        public float attack_revision { get { return _attack_revision; } }
        public int sign_accumulation_count { get { return _sign_accumulation_count; } }
        public int hit_combo_count { get { return _hit_combo_count; } }

        public Stat final_stat { get { return _final_stat; } }
        public Stat add_stat { get { return _add_stat; } }
        public float[] unusual_condition { get { return _unusual_condition; } }
        public float[] part_hp { get { return _part_hp; } }

        public SkillState[] skills { get { return _skills; } }
        public SkillState activated_skill { get { return _activated_skill; } }

        public BehaviorTree.BehaviorTree behavior_tree { get { return _behavior_tree; } }
        public BehaviorNodeType behit_node_type { get { return _behit_node_type; } set { _behit_node_type = value; } }
        public EntityCurve curve { get { return _curve; } }
        public TrackerExecuter tracker_executer { get { return _tracker_executer; } }

        public bool is_death { get { return _is_death; } }
        public bool is_immortal { get { return _is_immortal; } set { _is_immortal = value; } }
        public bool is_auto { get { return _is_auto; } set { _is_auto = value; } }
        public bool is_moving_skill { get { return _is_moving_skill; } set { _is_moving_skill = value; } }
        public bool is_partbreak { get { return _is_partbreak; } }
        public bool can_normal_motion_cancel { get { return _can_normal_motion_cancel; } set { _can_normal_motion_cancel = value; } }
        public bool can_skill_motion_cancel { get { return _can_skill_motion_cancel; } set { _can_skill_motion_cancel = value; } }

        public GameObject skeleton_obj { get { return _skeleton_obj; } }
        public SkeletonAnimation skeleton_animation { get { return _skeleton_animation; } }
        public SkeletonDissolve skeleton_dissolve { get { return _skeleton_dissolve; } }
        public Transform[] bone_trans_array { get { return _bone_trans_array; } }
        public string last_animation_name { get { return _last_animation_name; } }

        #endregion

        #region Initialize

        // prefab: 몸체(스켈레톤) 오브젝트. 없으면 빈 스켈레톤을 만든다.
        public void Initialize(GameObject prefab, BaseNode base_node, EntityCategory category, int data_id, int level)
        {
            _category = category;
            _data_id = data_id;
            _level = level;
            _target_entity_id = 0;
            _pet_id = 0;
            _heading = Vector2.zero;
            _air_height = 0.0f;
            _hp = 0.0f;
            _mp = 0.0f;
            _ap_gage = 0.0f;
            _sign_accumulation_count = 0;
            _hit_combo_count = 0;
            _is_death = false;
            _is_immortal = false;
            _is_moving_skill = false;
            _is_partbreak = false;
            _is_skeleton_movement = false;
            _can_normal_motion_cancel = false;
            _can_skill_motion_cancel = false;
            _behit_node_type = BehaviorNodeType.kNone;
            _activated_skill = null;
            _combo_index = 0;
            _aggro.Clear();
            _phase_info._phaseData = null;
            // The tracker executer and behavior tree are built once per component and only cleared
            // on later Initialize calls.
            if (_tracker_executer == null)
            {
                _tracker_executer = new TrackerExecuter(this);
            }
            _tracker_executer.Clear();
            _final_stat.Init();
            _add_stat.Init();
            _applied_add_stat.Init();
            // 1.0 is the neutral multiplier for each condition.
            for (int i = 0; i < _unusual_condition.Length; ++i)
            {
                _unusual_condition[i] = 1.0f;
            }
            for (int i = 0; i < _skills.Length; ++i)
            {
                // New SkillState objects are created each time, so no step or cooldown carries
                // over from an earlier Initialize.
                _skills[i] = new SkillState();
                _skills[i].Init(null, i);
            }

            // The skeleton must exist here because the scale is set on _skeleton_obj further down.
            InitSkeleton(prefab);

            // Hero categories read hero data. Any other category, or a hero id without a hero row,
            // falls through to monster data.
            heroData hero_data = IsHeroCategory(category) ? Hub.data_mgr.GetHeroData(data_id) : null;
            float scale = 1.0f;
            if (hero_data != null)
            {
                UserData.Hero.AddHeroStat(_final_stat, hero_data, level);
                _final_stat.Add(StatType.kMPRegenHit, hero_data.MpHitRegen);
                _size_type = hero_data.Size;
                _ai = hero_data.AiType;
                _damage_area = new Vector2(hero_data.DamegeX, hero_data.DamegeY);
                _nick_name = hero_data.Name;
                _default_skill_ids = hero_data.AttackSkill;
                // Heroes use the full level as attack revision, while monsters use only the part
                // below 1000.
                _attack_revision = level;
                // Heroes start with full MP, while monsters keep 0.
                _mp = _final_stat.GetMaxMp();
            }
            else
            {
                monsterData monster_data = Hub.data_mgr.GetMonsterData(data_id);
                if (monster_data != null)
                {
                    InitMonsterStat(monster_data, level);
                    _size_type = monster_data.Size;
                    _ai = monster_data.AiType;
                    _damage_area = new Vector2(monster_data.DamegeX, monster_data.DamegeY);
                    _nick_name = monster_data.Name;
                    scale = monster_data.Scale;
                    // e.g. level 3045 gives attack revision 45.
                    _attack_revision = level % 1000;
                    _phase_info._phaseData = Hub.data_mgr.GetMonsterPhaseData(monster_data.PhaseID);
                }
                _default_skill_ids = new int[0];
            }
            // HP starts at the resulting max HP for heroes and monsters alike.
            _hp = _final_stat.GetMaxHp();

            _phase_info._current_phase_index = 0;
            _phase_info._current_step = 0;
            for (int i = 0; i < _phase_info._current_skill.Length; ++i)
            {
                _phase_info._current_skill[i] = 0;
            }
            monster_phaseData phase_data = _phase_info._phaseData;
            if (phase_data != null)
            {
                // Phase 0 loads the Phase1 list into skill slots 0 to 9.
                SetPhaseSkills(0);
                for (int i = 0; i < _part_hp.Length; ++i)
                {
                    // e.g. max HP 10000 with NextPhase {0.7, 0.3} gives part HP 7000, 3000 and 0,
                    // and _is_partbreak becomes true.
                    _part_hp[i] = (i < phase_data.NextPhase.Length) ? _final_stat.GetMaxHp() * phase_data.NextPhase[i] : 0.0f;
                    _is_partbreak |= _part_hp[i] > 0.0f;
                }
            }

            // The monster scale sets x and y. LookDir later changes only the sign of x, so this
            // size is kept.
            _skeleton_obj.transform.localScale = new Vector3(scale, scale, 1.0f);
            _is_right = true;

            _curve.Init();
            // When the curve ends, OnCurveEnd resets the air height and posts a CurveEnd message.
            _curve.end_delegate = OnCurveEnd;

            if (_behavior_tree == null)
            {
                _behavior_tree = new BehaviorTree.BehaviorTree(this);
            }
            _behavior_tree.Initialize();
            _behavior_tree.AddNode(base_node);
            _behavior_tree.SaveDefaultNode();
        }

        internal static bool IsHeroCategory(EntityCategory category)
        {
            // The categories whose data_id refers to hero data: the own hero, player-friendly,
            // player-hostile and NPC players.
            return category == EntityCategory.kHero || category == EntityCategory.kPlayerFriendly ||
                   category == EntityCategory.kPlayerHostile || category == EntityCategory.kNpcPlayer;
        }

        private void InitSkeleton(GameObject body)
        {
            // The handler is removed from the old skeleton first, so a second Initialize does not
            // leave it attached to the previous state.
            if (_skeleton_animation != null)
            {
                _skeleton_animation.state.Complete -= OnAnimationComplete;
            }

            // A null body gets an empty object with a renderer, so the component lookups and bone
            // anchors below still have a host.
            if (body == null)
            {
                body = new GameObject("skeleton");
                body.AddComponent<MeshRenderer>();
            }

            _skeleton_obj = body;
            _skeleton_obj.transform.SetParent(transform, false);
            _skeleton_obj.transform.localPosition = Vector3.zero;

            _skeleton_animation = body.GetComponent<SkeletonAnimation>();
            if (_skeleton_animation == null)
            {
                _skeleton_animation = body.AddComponent<SkeletonAnimation>();
            }
            _skeleton_animation.state.Complete += OnAnimationComplete;

            _skeleton_dissolve = body.GetComponent<SkeletonDissolve>();
            if (_skeleton_dissolve == null)
            {
                _skeleton_dissolve = body.AddComponent<SkeletonDissolve>();
            }
            _skeleton_dissolve.Init(_skeleton_animation, Color.white, false);

            // 뼈 위치: 스켈레톤 아래의 같은 이름 오브젝트, 없으면 원점에 둔다.
            _bone_trans_array[BoneIndex.kLocal] = transform;
            // Index kLocal is the entity's own transform. Every other index is searched by name
            // anywhere under the skeleton.
            for (int i = 1; i < BoneIndex.kCount; ++i)
            {
                Transform bone = FindBone(_skeleton_obj.transform, BoneIndex._name[i]);
                if (bone == null)
                {
                    bone = new GameObject(BoneIndex._name[i]).transform;
                    bone.SetParent(_skeleton_obj.transform, false);
                }
                _bone_trans_array[i] = bone;
            }
        }

        private static Transform FindBone(Transform parent, string bone_name)
        {
            // Depth-first search: each child and then its whole subtree are checked before the
            // next sibling. The first match is returned, or null if there is none.
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                if (child.name == bone_name)
                    return child;

                Transform found = FindBone(child, bone_name);
                if (found != null)
                    return found;
            }
            return null;
        }

        // level: 몬스터 레벨 표 아이디 + 레벨 (MonsterIcon.GetBattlePower 와 같은 규칙)
        private void InitMonsterStat(monsterData monster_data, int level)
        {
            // The last three digits are the level and the rest selects the level table row, e.g.
            // 3045 gives lv 45 and row 3000.
            int lv = level % 1000;
            monster_LVData lv_data = Hub.data_mgr.GetMonsterLvData(level - lv);
            if (lv_data != null)
            {
                // e.g. MonsterLvAdd 0.02 at lv 45 gives grow 1.9. It scales HP, attack, spell,
                // both defenses and balance; regen, penetration, critical, resist and Adamancy
                // take the table value unscaled.
                float grow = 1.0f + Hub.data_mgr.GetGlobalData().MonsterLvAdd * lv;
                _final_stat.Add(StatType.kHpMax, lv_data.HpMax * grow);
                _final_stat.Add(StatType.kAttack, lv_data.Attack * grow);
                _final_stat.Add(StatType.kSpell, lv_data.Spell * grow);
                _final_stat.Add(StatType.kAttackDefense, lv_data.AttackDefense * grow);
                _final_stat.Add(StatType.kSpellDefense, lv_data.SpellDefense * grow);
                _final_stat.Add(StatType.kHpRegen, lv_data.HpRegen);
                _final_stat.Add(StatType.kAttackPenetration, lv_data.AttackPenetration);
                _final_stat.Add(StatType.kSpellPenetration, lv_data.SpellPenetration);
                _final_stat.Add(StatType.kCriticalDamage, lv_data.CriticalDamage);
                _final_stat.Add(StatType.kCriticalDefense, lv_data.CriticalDefense);
                _final_stat.Add(StatType.kCriticalRate, lv_data.CriticalRate);
                _final_stat.Add(StatType.kAllResist, lv_data.AllResist);
                _final_stat.Add(StatType.kAdamancy, lv_data.Adamancy);
                _final_stat.Add(StatType.kBalance, lv_data.Balance * grow);
            }
            // Speed and resist values come from the monster row even when no level row exists.
            _final_stat.Add(StatType.kMoveSpeed, monster_data.MoveSpeed);
            _final_stat.Add(StatType.kMaxDamageRate, monster_data.MaxDamageRate);
            _final_stat.Add(StatType.kBurnResist, monster_data.BurnResist);
            _final_stat.Add(StatType.kSilenceResist, monster_data.SilenceResist);
            _final_stat.Add(StatType.kPoisonResist, monster_data.PoisoningResist);
            _final_stat.Add(StatType.kBleedingResist, monster_data.BleedingResist);
            _final_stat.Add(StatType.kStunResist, monster_data.StunResist);
            _final_stat.Add(StatType.kFrostbiteResist, monster_data.FrostbiteResist);
            _final_stat.Add(StatType.kSlowResist, monster_data.SlowResist);
            _final_stat.Add(StatType.kFearResist, monster_data.FearResist);
            _final_stat.Add(StatType.kCaptiveResist, monster_data.CaptiveResist);
            _final_stat.Add(StatType.kBehitResist, monster_data.BehitResist);
            _final_stat.Add(StatType.kNormalKnockdownResist, monster_data.NormalKnockdownResist);
            _final_stat.Add(StatType.kNormalUpperResist, monster_data.NormalUpperResist);
            _final_stat.Add(StatType.kKnockbackResist, monster_data.KnockbackResist);
            _final_stat.Add(StatType.kKnockdownResist, monster_data.KnockdownResist);
            _final_stat.Add(StatType.kUpperResist, monster_data.UpperResist);
            _final_stat.Add(StatType.kAirhitResist, monster_data.AirhitResist);
        }

        // 영웅의 장착 스킬 (슬롯 0~6)
        public void SetSkill(int slot, int skill_data_id)
        {
            _skills[slot].Init(Hub.data_mgr.GetSkillData(skill_data_id), slot);
        }

        private void SetPhaseSkills(int phase_index)
        {
            monster_phaseData phase_data = _phase_info._phaseData;
            // Indices past 3 clamp to Phase4, e.g. phase_index 5 reads Phase4 while
            // _current_phase_index stores 5.
            int[][] phases = { phase_data.Phase1, phase_data.Phase2, phase_data.Phase3, phase_data.Phase4 };
            int[] skill_ids = phases[Mathf.Clamp(phase_index, 0, phases.Length - 1)];

            _phase_info._current_phase_index = phase_index;
            _phase_info._current_step = 0;
            for (int i = 0; i < kMaxSkill; ++i)
            {
                // A list shorter than 10 leaves the remaining slots empty, and ids after the tenth
                // are ignored. This also overwrites the default attack slot 7.
                int id = (i < skill_ids.Length) ? skill_ids[i] : 0;
                _skills[i].Init(id > 0 ? Hub.data_mgr.GetSkillData(id) : null, i);
                // A slot whose id has no skill data records 0 in the step list.
                _phase_info._current_skill[i] = (_skills[i]._skill_data != null) ? id : 0;
            }
        }

        #endregion

        #region Update

        void Update()
        {
            float delta_time = Time.deltaTime;

            // Add stats are applied first so that this frame's cooldown rate and move speed
            // include them.
            ApplyAddStat();

            // e.g. kCooltimeSpeed 0.2 gives cool_rate 1.2 for every skill.
            float cool_rate = 1.0f + _final_stat.Get(StatType.kCooltimeSpeed);
            for (int i = 0; i < _skills.Length; ++i)
            {
                if (_skills[i] != null)
                {
                    _skills[i].Update(delta_time, cool_rate);
                }
            }
            // Runs after the skill updates so the negative cooldown marks match this frame's
            // steps.
            RefreshPhaseSkillState();

            if (_hit_combo_count > 0)
            {
                _hit_combo_timer -= delta_time;
                if (_hit_combo_timer <= 0.0f)
                {
                    _hit_combo_count = 0;
                }
            }

            _tracker_executer.Update(delta_time);

            if (_behavior_tree != null)
            {
                _behavior_tree.Tick();
            }

            // Curve x moves the ground position, while curve y moves only the air height.
            if (_curve.SampleUpdate())
            {
                _position.x += _curve.move.x;
                _air_height += _curve.move.y;
            }

            // Moving needs a non-zero heading set during this frame. Death and skeleton-driven
            // movement skip it.
            if (!_is_death && !_is_skeleton_movement && _heading != Vector2.zero)
            {
                // e.g. move speed 3, speed rate 0.5, slow 0.8 and freeze 1 give 3.6 units per
                // second.
                float speed = _final_stat.GetMoveSpeed() * (1.0f + _final_stat.Get(StatType.kMoveSpeedRate));
                speed *= _unusual_condition[(int)UnusualCondition.kSlow] * _unusual_condition[(int)UnusualCondition.kFreeze];
                _position += _heading * speed * delta_time;
                _position = Hub.game_world.ClampMoveArea(_position);
            }
            // The heading is cleared every frame, so a mover must set it again each frame to keep
            // moving.
            _heading = Vector2.zero;

            // Assigning through the property also syncs the transform, including any curve motion.
            position = _position;
            _skeleton_obj.transform.localPosition = new Vector3(0.0f, _air_height, 0.0f);

            _skeleton_dissolve.SkeletonRender();
        }

        // add_stat 은 한 프레임 동안 더해지는 값(오라): 지난 프레임의 값을 빼고 이번 값을 더한다.
        private void ApplyAddStat()
        {
            for (int i = 0; i < (int)StatType.Count; ++i)
            {
                StatType type = (StatType)i;
                // e.g. an aura adding 10 last frame and 15 now adds 5. If nothing adds it next
                // frame, the diff is -15 and the bonus is removed.
                float diff = _add_stat.Get(type) - _applied_add_stat.Get(type);
                if (diff != 0.0f)
                {
                    _final_stat.Add(type, diff);
                }
            }
            _applied_add_stat.CopyFrom(_add_stat);
            // Cleared so that every source must add its value again on each frame.
            _add_stat.Init();
        }

        // 페이즈 스킬: 쿨타임 중인 스킬은 음수로 표시한다 (SelectSkill 이 첫 스킬로 돌아간다).
        private void RefreshPhaseSkillState()
        {
            // Entities without phase data, such as heroes, skip this, and HeroChangePhase fills
            // their list instead.
            if (_phase_info._phaseData == null)
                return;

            for (int i = 0; i < kMaxSkill; ++i)
            {
                SkillState skill = _skills[i];
                if (skill._skill_data == null)
                    continue;

                int id = skill._skill_data.ID;
                _phase_info._current_skill[i] = (skill._step == SkillStep.kCoolTime) ? -id : id;
            }
        }

        private void OnAnimationComplete(TrackEntry entry)
        {
            if (_behavior_tree == null || entry == null)
                return;

            // One completion posts three messages, animation, finishing and end, in that order and
            // with the same name.
            string animation_name = entry.Animation.Name;
            AddBehaviorMessage(MessageType.kAnimation, animation_name);
            AddBehaviorMessage(MessageType.kAnimationFinishing, animation_name);
            AddBehaviorMessage(MessageType.kAnimationEnd, animation_name);
        }

        private void OnCurveEnd()
        {
            _air_height = 0.0f;
            AddBehaviorMessage(MessageType.kCurveEnd, _last_animation_name);
        }

        private void AddBehaviorMessage(MessageType type, string animation_name)
        {
            MessageParams msg = MessageParams.New();
            msg._msg_type = type;
            msg._animation_name = animation_name;
            // Animation messages always carry step 0; OnMonorithFreeEvent uses the step field for
            // the mark type.
            msg._step = 0;
            _behavior_tree.AddMessage(msg);
        }

        #endregion

        #region Animation

        public TrackEntry SetAnimation(AnimationIndex index, bool loop = true)
        {
            return SetAnimation(AnimationName.IndexToString(index), loop);
        }

        public TrackEntry SetAnimation(string animation_name, bool loop = true)
        {
            // Always plays on track 0 and replaces the current animation. The stored name is
            // reused by curve-end and monorith messages.
            _last_animation_name = animation_name;
            return _skeleton_animation.state.SetAnimation(0, animation_name, loop);
        }

        public void StopAnimation()
        {
            _skeleton_animation.state.ClearTracks();
            _last_animation_name = null;
        }

        public void SetSkeletonMovement(bool is_movement)
        {
            _is_skeleton_movement = is_movement;
        }

        public IEnumerator SetShadow(bool is_show)
        {
            // Runs as a coroutine and waits one frame before acting.
            yield return null;

            // The shadow is loaded only once, on the first show; later calls only toggle it, and
            // hiding before any load does nothing.
            if (_shadow_obj == null && is_show)
            {
                ShadowType shadow = ShadowType.kNone;
                heroData hero_data = IsHeroCategory(_category) ? Hub.data_mgr.GetHeroData(_data_id) : null;
                if (hero_data != null)
                {
                    shadow = hero_data.Shadow;
                }
                else if (Hub.data_mgr.GetMonsterData(_data_id) != null)
                {
                    shadow = Hub.data_mgr.GetMonsterData(_data_id).Shadow;
                }

                if (shadow != ShadowType.kNone)
                {
                    _shadow_obj = ResourceManager.Load(ResourcePath.GetShadowPath((int)shadow)) as GameObject;
                    if (_shadow_obj != null)
                    {
                        _shadow_obj.transform.SetParent(transform, false);
                    }
                }
            }

            if (_shadow_obj != null)
            {
                _shadow_obj.SetActive(is_show);
            }
        }

        #endregion

        #region Direction

        public void LookDir(bool is_right)
        {
            _is_right = is_right;
            Vector3 scale = _skeleton_obj.transform.localScale;
            // Keeps the scale magnitude and sets only its sign, e.g. x scale 1.5 facing left
            // becomes -1.5.
            scale.x = Mathf.Abs(scale.x) * (is_right ? 1.0f : -1.0f);
            _skeleton_obj.transform.localScale = scale;
        }

        public bool IsRight()
        {
            return _is_right;
        }

        public float GetDir()
        {
            return _is_right ? 1.0f : -1.0f;
        }

        public Vector2 GetRootBonePosition()
        {
            Transform root = _bone_trans_array[BoneIndex.kRoot];
            // Falls back to the logical position when the root bone anchor is missing.
            return (root != null) ? (Vector2)root.position : _position;
        }

        #endregion

        #region Skill

        public void SetActiveSkill(SkillState skill)
        {
            // MP 가 모자란 스킬은 받지 않는다 (활성 스킬 없음).
            if (skill != null && _mp < skill._mp_use)
                skill = null;

            _activated_skill = skill;
            // Any change of active skill, including clearing it, resets the moving and
            // motion-cancel flags.
            _is_moving_skill = false;
            _can_normal_motion_cancel = false;
            _can_skill_motion_cancel = false;
        }

        // 기본 공격: is_combo 이면 다음 콤보, 아니면 첫 콤보부터.
        public bool SetDefaultSkill(bool is_combo)
        {
            // count is one past the last positive id, so zero entries before it stay in the
            // rotation, e.g. {101, 0, 103} gives count 3.
            int count = 0;
            for (int i = 0; i < _default_skill_ids.Length; ++i)
            {
                if (_default_skill_ids[i] > 0)
                    count = i + 1;
            }

            // Without combo ids, only a ready phase skill in slot 0 can act as the basic attack.
            if (count == 0)
            {
                SkillState first = _skills[0];
                if (_phase_info._phaseData == null || first._skill_data == null || first._step != SkillStep.kReady)
                    return false;

                SetActiveSkill(first);
                return true;
            }

            // e.g. with count 3, combo calls cycle through 0, 1, 2 and back to 0, and a non-combo
            // call restarts at 0.
            _combo_index = is_combo ? (_combo_index + 1) % count : 0;
            skillData skill_data = Hub.data_mgr.GetSkillData(_default_skill_ids[_combo_index]);
            if (skill_data == null)
                return false;

            // The combo skill is loaded into slot 7 on every call, replacing whatever was there.
            _skills[kDefaultSkillSlot].Init(skill_data, kDefaultSkillSlot);
            SetActiveSkill(_skills[kDefaultSkillSlot]);
            return true;
        }

        // 자동 선택된(아직 발동하지 않은) 스킬을 취소한다: 직접 누른 스킬이 먼저다.
        public void ResetAutoSkill()
        {
            // Only in auto mode, and only while the skill is still at kReady.
            if (_is_auto && _activated_skill != null && _activated_skill._step == SkillStep.kReady)
            {
                SetActiveSkill(null);
            }
        }

        // 동료 영웅(플레이어 AI): 사용할 수 있는 스킬을 스텝 목록으로 만든다.
        public void HeroChangePhase()
        {
            int count = 0;
            for (int i = 0; i < kMaxSkill; ++i)
            {
                SkillState skill = _skills[i];
                // A slot is ready when it has skill data, is at kReady and MP covers MpUse.
                bool ready = skill._skill_data != null && skill._step == SkillStep.kReady && _mp >= skill._skill_data.MpUse;
                _phase_info._current_skill[i] = ready ? skill._skill_data.ID : 0;
                if (ready)
                    ++count;
            }

            // With nothing ready, the step stays where it was.
            if (count == 0)
                return;

            // The search starts at the current step and wraps around to the first ready slot, e.g.
            // step 8 with slots 2 and 5 ready picks 2.
            int step = _phase_info._current_step;
            for (int i = 0; i < kMaxSkill; ++i)
            {
                int index = (step + i) % kMaxSkill;
                if (_phase_info._current_skill[index] != 0)
                {
                    _phase_info._current_step = index;
                    return;
                }
            }
        }

        // 체력이 다음 페이즈 경계 아래로 내려가면 페이즈를 넘기고 그 번호(1부터)를 준다. 아니면 0.
        public int PartBreakPhase()
        {
            monster_phaseData phase_data = _phase_info._phaseData;
            if (phase_data == null || _is_death)
                return 0;

            // The current phase index is also the index into NextPhase, e.g. in phase 0 with ratio
            // 0.7 and max HP 10000, HP of 7000 or less moves to phase 1 and returns 1.
            int next = _phase_info._current_phase_index;
            // A missing ratio, or one at or below 0, means there are no more phases.
            if (next >= phase_data.NextPhase.Length || phase_data.NextPhase[next] <= 0.0f)
                return 0;

            if (_hp > _final_stat.GetMaxHp() * phase_data.NextPhase[next])
                return 0;

            // The active skill is dropped before its slot is reloaded with the new phase list.
            SetActiveSkill(null);
            SetPhaseSkills(next + 1);
            return next + 1;
        }

        // 모노리스 기믹이 끝났다: 기믹 스킬을 쿨타임으로 돌린다.
        public void OnMonorithFreeEvent(int mark_type)
        {
            for (int i = 0; i < _skills.Length; ++i)
            {
                SkillState skill = _skills[i];
                if (skill._skill_data == null)
                    continue;

                monster_monorithData monorith_data = Hub.data_mgr.GetMonsterMonorithData(skill._skill_data.ID);
                // Only skills listed in the monorith table with this mark type, and not already at
                // kCoolTime, are affected.
                if (monorith_data != null && monorith_data.MarkType == mark_type && skill._step != SkillStep.kCoolTime)
                {
                    skill.ResetCoolTime(this);
                }
            }

            // The message is posted even when no skill matched.
            MessageParams msg = MessageParams.New();
            msg._msg_type = MessageType.kMonorithEvent;
            msg._step = mark_type;
            msg._animation_name = _last_animation_name;
            _behavior_tree.AddMessage(msg);
        }

        #endregion

        #region HP / MP / AP

        public void PlusHp(float value)
        {
            // Dead entities ignore HP and MP changes here, while SetHp and SetMp below have no
            // such check.
            if (_is_death)
                return;

            _hp = Mathf.Clamp(_hp + value, 0.0f, _final_stat.GetMaxHp());
        }

        public void PlusMp(float value)
        {
            if (_is_death)
                return;

            _mp = Mathf.Clamp(_mp + value, 0.0f, _final_stat.GetMaxMp());
        }

        public void PlusApGage(float value)
        {
            // AP is clamped to 0 to 100 and changes even when the entity is dead.
            _ap_gage = Mathf.Clamp(_ap_gage + value, 0.0f, kMaxApGage);
        }

        public void SetHp(float value)
        {
            _hp = Mathf.Clamp(value, 0.0f, _final_stat.GetMaxHp());
        }

        public void SetMp(float value)
        {
            _mp = Mathf.Clamp(value, 0.0f, _final_stat.GetMaxMp());
        }

        #endregion

        #region Battle

        public ImmortalType GetImmortalType()
        {
            // Untouchable overrides every other source of immunity.
            if (_final_stat.Get(StatType.kUntouchable) > 0.0f)
                return ImmortalType.kAllImmortal;

            ImmortalType type = ImmortalType.kNone;
            if (_activated_skill != null && _activated_skill._skill_data != null && _activated_skill._step == SkillStep.kCast)
            {
                // During a cast, the stronger value wins by enum order: the skill data's Immortal
                // or the state's runtime value.
                type = (ImmortalType)Mathf.Max((int)_activated_skill._skill_data.Immortal, _activated_skill._immortal_type);
            }

            // Super armor gives control immunity only when the cast gives none.
            if (type == ImmortalType.kNone && _final_stat.Get(StatType.kSuperarmor) > 0.0f)
                return ImmortalType.kControlImmortal;

            return type;
        }

        public void StopImmortal()
        {
            _is_immortal = false;
        }

        public void SetAggro(int entity_id, float value)
        {
            float aggro;
            _aggro.TryGetValue(entity_id, out aggro);
            // A missing entry or a zero total gets the first-aggro bonus, e.g. a bonus of 0.5
            // turns a first hit of 100 into 150.
            if (aggro == 0.0f)
            {
                value += value * Hub.data_mgr.GetGlobalData().FirstAggroBonus;
            }
            _aggro[entity_id] = aggro + value;
        }

        public void ClearAggro()
        {
            _aggro.Clear();
        }

        // 어그로가 가장 높은 적 (없으면 0)
        public int GetTopAggroEntityId()
        {
            int top_id = 0;
            float top = 0.0f;
            foreach (KeyValuePair<int, float> pair in _aggro)
            {
                // The comparison is strict, so ties keep the entry met first, and totals of 0 or
                // below never win.
                if (pair.Value > top)
                {
                    top = pair.Value;
                    top_id = pair.Key;
                }
            }
            return top_id;
        }

        public bool HasAggro()
        {
            return _aggro.Count > 0;
        }

        public void ClearEntityCurve()
        {
            _curve.ClearCurve();
            _air_height = 0.0f;
            _behit_node_type = BehaviorNodeType.kNone;
        }

        public void Damage(BaseEntity attacker, float attack_damage, float spell_damage, bool is_critical, BeHitState behit_state,
            float distance, float height, float direction, SkillState skill, EventData event_data = null)
        {
            // _is_immortal blocks all damage. It is set below for non-BeHit reactions in real-time
            // PvP.
            if (_is_death || _is_immortal)
                return;

            ImmortalType immortal_type = GetImmortalType();
            // kControlImmortal still takes damage but skips the hit reaction below.
            if (immortal_type == ImmortalType.kAllImmortal || immortal_type == ImmortalType.kImmortal || immortal_type == ImmortalType.kHitImmortal)
                return;

            // Negative parts count as 0.
            float damage = Mathf.Max(0.0f, attack_damage) + Mathf.Max(0.0f, spell_damage);

            // 에너지 실드가 먼저 받는다.
            float shield = _final_stat.Get(StatType.kEnergyShield);
            // e.g. shield 30 and damage 100: the shield drops by 30 and HP loses 70.
            if (shield > 0.0f)
            {
                float absorb = Mathf.Min(shield, damage);
                _final_stat.Del(StatType.kEnergyShield, absorb);
                damage -= absorb;
            }

            _hp = Mathf.Max(0.0f, _hp - damage);
            _sign_accumulation_count++;

            if (attacker != null)
            {
                // Aggro uses the damage left after the shield.
                SetAggro(attacker.entity_id, damage);

                // Self-hits do not reflect. Reflection goes through PlusHp, so an attacker that is
                // already dead takes none.
                if (_final_stat.Get(StatType.kDamageReflection) > 0.0f && attacker != this)
                {
                    attacker.PlusHp(-Calculater.CalculateReflectionDamage(this));
                }
            }

            int size_type = (int)_size_type;
            // Reaching zero HP always dies, even under super armor, with the signed distance as
            // force.
            if (_hp <= 0.0f)
            {
                Die(BehaviorNodeType.kDeath, behit_state, distance * direction, height, _position.y, size_type);
            }
            else if (behit_state != BeHitState.kNone && immortal_type != ImmortalType.kControlImmortal)
            {
                BehaviorNodeType node_type = GetBeHitNodeType(behit_state);
                if (node_type != BehaviorNodeType.kNone)
                {
                    if (Hub.game_world.game_mode == GameMode.kRealTimePvP && node_type != BehaviorNodeType.kBeHit)
                    {
                        _is_immortal = true;
                    }

                    SetActiveSkill(null);
                    BaseNode node = BehaviorNodeManager.GetNode(node_type);
                    // Current nodes are cleared so the reaction node runs alone, initialised with
                    // signed distance, height and ground y.
                    _behavior_tree.ClearNode();
                    node.Init(_behavior_tree, (int)behit_state, distance * direction, height, _position.y, size_type);
                    _behavior_tree.AddNode(node);
                }
            }

            _skeleton_dissolve.BeHit();

            // 연출은 마지막에 (숫자, 게이지, 콤보)
            if (attacker != null)
            {
                attacker.AddHitCombo();
            }

            InGameHud hud = Hub.in_game_hud;
            if (hud != null)
            {
                // HUD numbers show the two parts before the shield, truncated to int.
                if (attack_damage > 0.0f)
                    hud.PlayAttackDamageNum(_entity_id, (int)attack_damage, is_critical);
                if (spell_damage > 0.0f)
                    hud.PlaySpellDamageNum(_entity_id, (int)spell_damage, is_critical);

                // The TorsaLio category gets the boss gauge and the own hero gets none. Every
                // other category gets a gauge flagged true when it is not hostile to the hero.
                if (_category == EntityCategory.kTorsaLio)
                    hud.PlayBossGage(_entity_id);
                else if (_category != EntityCategory.kHero)
                    hud.PlayGage(_entity_id, !Hub.game_world.IsEnemy(EntityCategory.kHero, _category));
            }
        }

        private BehaviorNodeType GetBeHitNodeType(BeHitState behit_state)
        {
            // 공중에 떠 있으면 공중 피격
            if (_curve.IsAirPlaying())
                return BehaviorNodeType.kAirHit;

            // A resist of 1 or more cancels that reaction, and states not listed give no reaction.
            switch (behit_state)
            {
                case BeHitState.kBeHit:
                    return (_final_stat.Get(StatType.kBehitResist) >= 1.0f) ? BehaviorNodeType.kNone : BehaviorNodeType.kBeHit;
                case BeHitState.kKnockBack:
                    return (_final_stat.Get(StatType.kKnockbackResist) >= 1.0f) ? BehaviorNodeType.kNone : BehaviorNodeType.kKnockBack;
                case BeHitState.kKnockDown:
                case BeHitState.kNormalKnockDown:
                case BeHitState.kDrop:
                    return (_final_stat.Get(StatType.kKnockdownResist) >= 1.0f) ? BehaviorNodeType.kNone : BehaviorNodeType.kKnockdown;
                case BeHitState.kUpper:
                case BeHitState.kNormalUpper:
                case BeHitState.kAirUpper:
                    return (_final_stat.Get(StatType.kUpperResist) >= 1.0f) ? BehaviorNodeType.kNone : BehaviorNodeType.kUpper;
                case BeHitState.kAirStop:
                case BeHitState.kAirHit:
                    return (_final_stat.Get(StatType.kAirhitResist) >= 1.0f) ? BehaviorNodeType.kNone : BehaviorNodeType.kAirHit;
            }
            return BehaviorNodeType.kNone;
        }

        private void AddHitCombo()
        {
            _hit_combo_count++;
            // Each landed hit refills the combo window, and only the own hero's combo is shown on
            // the HUD.
            _hit_combo_timer = Hub.data_mgr.GetGlobalData().ComboTime;

            if (_category == EntityCategory.kHero && Hub.in_game_hud != null)
            {
                Hub.in_game_hud.PlayCombo(_hit_combo_count);
            }
        }

        public void Die(BehaviorNodeType node_type, BeHitState behit_state, float force, float height, float stand_y, int size_type)
        {
            // Runs only once; later calls return early.
            if (_is_death)
                return;

            _is_death = true;
            _hp = 0.0f;
            _heading = Vector2.zero;
            SetActiveSkill(null);
            ClearAggro();

            BaseNode node = BehaviorNodeManager.GetNode(node_type);
            _behavior_tree.ClearNode();
            node.Init(_behavior_tree, (int)behit_state, force, height, stand_y, size_type);
            _behavior_tree.AddNode(node);
        }

        // 상대가 나갔을 때 등: 연출 없이 죽은 것으로 한다.
        public void SetDie()
        {
            // Unlike Die, this skips the _is_death check and the behavior node swap, and it also
            // clears the trackers.
            _is_death = true;
            _hp = 0.0f;
            _heading = Vector2.zero;
            SetActiveSkill(null);
            ClearAggro();
            _tracker_executer.Clear();
            SetAnimation(AnimationIndex.kDie, false);
        }

        #endregion
    }
}
