/*
 * Positions, scales and plays one pooled visual effect made of legacy Animation, ParticleSystem
 * and Spine SkeletonAnimation components found under its GameObject. InitEffectObject caches those
 * components, stores the EffectData and places the transform from that data, an owning entity's
 * bone, a direction and package scales. Play then works out the playing time and loop state from
 * the clips and installs Proc as the per-frame routine that Update invokes. Proc advances a timer
 * and, when a non-looping effect expires, can fire a linked animation event before handing the
 * GameObject back to AnimationEventManager through Destroy. InitEffectObject must run before Play,
 * because Play reads _effect_data and the cached component arrays.
 */
using UnityEngine;
using Spine.Unity;

namespace TorsaLio
{
    public class EffectObject : MonoBehaviour
    {
        /// <summary>
        /// Signature of the per-frame routine kept in _proc_functiion; it stays null until Play
        /// assigns Proc, so Update does nothing before then.
        /// </summary>
        public delegate void ProcFunction();

        /// <summary>
        /// <para>処理に使用する関数へのポインタ</para>
        /// <para></para>
        /// </summary>
        private ProcFunction _proc_functiion = null;

        /// <summary>
        /// <para>トランスフォーム</para>
        /// <para></para>
        /// </summary>
        private Transform _trans = null;

        /// <summary>
        /// Legacy Animation components on this object and its children, cached once by
        /// InitEffectObject; Play takes the longest clip length from them.
        /// </summary>
        private UnityEngine.Animation[] _unity_animation = null;

        /// <summary>
        /// ParticleSystems on this object and its children, cached by InitEffectObject alongside
        /// the other component arrays.
        /// </summary>
        private ParticleSystem[] _partical_system = null;

        /// <summary>
        /// Spine components on this object and its children; Play restarts their track 0 and Proc
        /// ends the effect when any of them has been destroyed.
        /// </summary>
        private SkeletonAnimation[] _skeleton_animation = null;


        /// <summary>
        /// <para>アニメーションイベント</para>
        /// <para></para>
        /// </summary>
        private AnimationEvent _animation_event = null;

        /// <summary>
        /// <para>エフェクト情報</para>
        /// <para></para>
        /// </summary>
        private EffectData _effect_data = null;

        /// <summary>
        /// <para>キー</para>
        /// <para></para>
        /// </summary>
        private string _key = "";
        /// <summary>
        /// <para>キー</para>
        /// <para></para>
        /// </summary>
        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// <para>再生時間</para>
        /// <para></para>
        /// </summary>
        private float _duration = 0.0f;

        //-----------------------------------------------------
        /// <summary>
        /// <para>タイマー</para>
        /// <para></para>
        /// </summary>
        private float _time = 0.0f;

        //-----------------------------------------------------
        /// <summary>
        /// <para>有効フラグ</para>
        /// <para></para>
        /// </summary>
        private bool _active = false;
        /// <summary>
        /// <para>有効フラグ</para>
        /// <para></para>
        /// </summary>
        public bool active
        {
            // True from InitEffectObject until Destroy; Proc exits at once while it is false.
            get { return _active; }
        }
        //-----------------------------------------------------
        /// <summary>
        /// <para>ループフラグ</para>
        /// <para></para>
        /// </summary>
        private bool _loop = false;

        //-----------------------------------------------------
        /// <summary>
        /// <para>表示するか</para>
        /// <para></para>
        /// </summary>
        public bool draw
        {
            // Reads _effect_data, so it is only valid after InitEffectObject has set it; before
            // that the access throws.
            get { return _effect_data._draw_stay; }
        }

        /// <summary>
        /// <para>骨インデックス</para>
        /// <para></para>
        /// </summary>
        public int bone_index
        {
            // Same precondition as draw. A value of 0 means no bone, and SetAnimationInfo then
            // skips bone placement.
            get { return _effect_data._bone_index; }
        }

        /// <summary>
        /// <para>Skeletonアニメーションを持つか</para>
        /// <para></para>
        /// </summary>
        private bool _is_skeleton_animation = false;

        /// <summary>
        /// <para>更新</para>
        /// <para></para>
        /// </summary>
        void Update()
        {
            // Destroy does not clear the delegate, so Proc keeps being called after Destroy and
            // relies on its own _active check to do nothing.
            if (_proc_functiion != null)
            {
                _proc_functiion();
            }
        }

        /// <summary>
        /// <para>エフェクトオブジェクトの初期化</para>
        /// <para></para>
        /// </summary>
        public void InitEffectObject(AnimationEvent animation_event, EffectData unit_data, int entity_id, float obj_dir, float obj_scale, float package_scale_x, float package_scale_y, Vector3 pos)
        {
            // Besides caching the transform, a non-null _trans marks the effect as live; Destroy
            // and Play both test it.
            _trans = transform;

            _unity_animation = gameObject.GetComponentsInChildren<UnityEngine.Animation>();
            _partical_system = gameObject.GetComponentsInChildren<ParticleSystem>();
            _skeleton_animation = gameObject.GetComponentsInChildren<SkeletonAnimation>();
            // Records whether any Spine component existed at init, so IsNullSkeletonAniamtion can
            // tell an effect that never had one apart from one whose component was destroyed
            // later.
            _is_skeleton_animation = ((_skeleton_animation != null) &&
                (_skeleton_animation.Length != 0));
            _animation_event = animation_event;
            _active = true;
            // Called last because it writes through _trans, which must already be cached.
            SetAnimationInfo(unit_data, entity_id, obj_dir, obj_scale, package_scale_x, package_scale_y, pos);
        }

        /// <summary>
        /// <para>アニメーションの情報の初期化</para>
        /// <para></para>
        /// </summary>
        private void SetAnimationInfo(
            EffectData effect_data,
            int entity_id, float obj_dir, float obj_scale,
            float package_scale_x, float package_scale_y, Vector3 pos)
        {
            // The entity may be missing; then no bone placement happens and an unset direction
            // falls back to 1.
            BaseEntity self_entity = Hub.game_world.FindEntity(entity_id);

            Vector3 local_position = pos;
            float direction = obj_dir;
            float scale = obj_scale;
            Transform bone_transform = null;

            _effect_data = effect_data;

            // 骨指定がされていたら骨位置に配置
            if ((self_entity != null) &&
                (_effect_data._bone_index != 0))
            {
                // 骨配列
                bone_transform = self_entity.bone_trans_array[_effect_data._bone_index];


                // Only x and y are taken from the bone, so the z passed in as pos is kept for
                // depth.
                if (bone_transform != null)
                {
                    local_position.x = bone_transform.position.x;
                    local_position.y = bone_transform.position.y;
                }
            }

            // アタッチ指定していたら
            if (_effect_data._attach == true)
            {
                // 決められたスケールを使用しない
                local_position = Vector3.zero;
                // With attach set, the position starts from zero; when a bone was found, the final
                // value becomes a local offset under that bone rather than a world position.
                scale = 1.0f;
            }

            // 方向がゼロ(未設定)ならエンティティの向き、なければプラス(右)方向
            if (direction == 0.0f)
            {
                // A direction of 0 means unset: it takes the entity's GetDir, or 1 (right) when
                // there is no entity.
                direction = 1.0f;
                if (self_entity != null)
                {
                    direction = self_entity.GetDir();
                }
            }

            // アタッチしてたら
            if (_effect_data._attach == true)
            {
                // Attached effects drop the sign, so the x offset, the width scale and the
                // rotation below are never mirrored by a negative direction.
                direction = Mathf.Abs(direction);
            }

            // 位置初期化
            local_position.x += (effect_data._position.x * package_scale_x) * scale * direction;
            local_position.y += (effect_data._position.y * package_scale_y) * scale;
            // Depth goes into z, on top of the z kept from pos.
            local_position.z += effect_data._depth;

            // 幅ランダム
            if (effect_data._rand_width > 0.0f)
            {
                // _rand_width is the full spread, so half of it is used on each side. Example:
                // width 4 at scale 1 gives a random x shift between -2 and 2.
                float rand_width = ((effect_data._rand_width * 0.5f) * scale);
                local_position.x += Random.Range(-rand_width, rand_width);
            }

            // 高さランダム
            if (effect_data._rand_height > 0.0f)
            {
                float rand_height = ((effect_data._rand_height * 0.5f) * scale);
                local_position.y += Random.Range(-rand_height, rand_height);
            }

            Vector3 rotate = effect_data._rotate;

            // 回転X（上下）ランダム
            if (effect_data._rand_rotate.x > 0.0f)
            {
                // Rotation jitter works like the position jitter (half the value each way) but is
                // not multiplied by scale.
                float rand_rotate_x = effect_data._rand_rotate.x * 0.5f;
                rotate.x += Random.Range(-rand_rotate_x, rand_rotate_x);

            }

            // 回転Y（斜め）ランダム
            if (effect_data._rand_rotate.y > 0.0f)
            {
                float rand_rotate_y = effect_data._rand_rotate.y * 0.5f;
                rotate.y += Random.Range(-rand_rotate_y, rand_rotate_y);

            }

            // 回転Z（ひねり）ランダム
            if (effect_data._rand_rotate.z > 0.0f)
            {
                float rand_rotate_z = effect_data._rand_rotate.z * 0.5f;
                rotate.z += Random.Range(-rand_rotate_z, rand_rotate_z);
            }

            // スケールランダム
            float rand_scale = Random.Range(effect_data._scale_min, effect_data._scale_max);
            // A negative direction makes the x scale negative, which mirrors the effect
            // horizontally; z scale is fixed at 1.
            Vector3 local_scale = new Vector3(
                effect_data._scale.x * rand_scale * scale * package_scale_x * direction,    // 幅
                effect_data._scale.y * rand_scale * scale * package_scale_y,                // 高さ
                1.0f);

            // Multiplies all three Euler angles by direction, so -1 negates them to match the
            // mirrored x scale.
            rotate *= direction;

            _trans.rotation = Quaternion.Euler(rotate);
            _trans.localScale = local_scale;

            if ((bone_transform != null) &&
                (_effect_data._attach == true))
            {
                // worldPositionStays false keeps the values set above as local ones, so
                // local_position is applied relative to the bone and the effect follows it.
                _trans.SetParent(bone_transform, false);
                _trans.localPosition = local_position;
            }
            else
            {
                // In every other case local_position is used as a world position, including
                // attached effects whose bone was not found.
                _trans.position = local_position;
            }
        }

        /// <summary>
        /// <para>エフェクトオブジェクトの処理</para>
        /// <para></para>
        /// </summary>
        private void Proc()
        {
            // Guards the delegate that Destroy leaves installed.
            if (_active == false)
            {
                return;
            }

            _time += Time.deltaTime;

            // Looping effects never time out here; they end only through the Spine check below or
            // an outside call to Destroy.
            if (_loop == false)
            {
                if (_time >= _duration)
                {
                    // The linked event needs the AnimationEvent given at init, so effects started
                    // with null, as SingleGimmick does, never chain.
                    if ((_effect_data._linked_flag == true) &&
                        (_animation_event != null))
                    {
                        Hub.animation_event_mgr.PlayAnimationLinkedEvent(
                            _effect_data._linked_data,
                            _animation_event);
                    }

                    // Execution continues to the Spine check, so Destroy can run twice in one
                    // frame; the second call skips recovery because _trans is already null.
                    Destroy();
                }
            }

            // Skeletonの参照が消滅してたら削除
            if (IsNullSkeletonAniamtion() == true)
            {
                // Ends the effect when a Spine component it started with has been destroyed from
                // outside.
                Destroy();
            }
        }

        /// <summary>
        /// <para>全てのSkeletonの参照がnullか確認</para>
        /// <para></para>
        /// </summary>
        private bool IsNullSkeletonAniamtion()
        {
            if (_is_skeleton_animation == false)
            {
                // No Spine components at init means there is nothing to lose, so this reports
                // false.
                return false;
            }

            //　自身が持つメンバの参照配列自体がなければ
            if (_skeleton_animation == null)
            {
                return true;
            }

            // 配列数だけ
            for (int i = 0; i < _skeleton_animation.Length; ++i)
            {
                // 参照がnullかどうか
                if (_skeleton_animation[i] == null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// <para>破棄</para>
        /// <para></para>
        /// </summary>
        public void Destroy()
        {
            // The _trans guard makes Destroy idempotent: only the first call returns the
            // GameObject to AnimationEventManager.
            if (_trans != null)
            {
                AnimationEventManager.instance.RecoveryEffectObject(gameObject);
            }

            _trans = null;
            _active = false;
        }

        /// <summary>
        /// <para>再生</para>
        /// <para></para>
        /// </summary>
        public void Play()
        {
            // Ignored before InitEffectObject and after Destroy.
            if (_trans == null)
            {
                return;
            }

            _loop = false;
            _duration = 0.0f;
            _time = 0.0f;

            for (int i = 0; i < _unity_animation.Length; ++i)
            {
                // The playing time is the longest clip. Example: clips of 1.2 s and 0.8 s give a
                // duration of 1.2 s.
                _duration = Mathf.Max(_duration, _unity_animation[i].clip.length);
                // A clip loops when its own wrap mode is Loop, or when it is left at Default and
                // the Animation component's wrap mode is Loop; one looping clip makes the whole
                // effect loop.
                _loop |= (_unity_animation[i].clip.wrapMode == WrapMode.Loop) ||
                    ((_unity_animation[i].clip.wrapMode == WrapMode.Default) && (_unity_animation[i].wrapMode == WrapMode.Loop));
                _unity_animation[i].Play();
            }

            for (int i = 0; i < _skeleton_animation.Length; ++i)
            {
                // A Spine component without state ends the effect, but the loop still goes on with
                // the remaining components.
                if (_skeleton_animation[i].state == null)
                {
                    Destroy();
                    continue;
                }

                // Track 0 must already hold an animation. It is restarted with the same name and
                // the component's loop flag, and its AnimationEnd feeds the duration.
                Spine.TrackEntry entry = _skeleton_animation[i].state.GetCurrent(0);
                bool loop = _skeleton_animation[i].loop;

                if (entry == null)
                {
                    Destroy();
                    continue;
                }

                _duration = Mathf.Max(_duration, entry.AnimationEnd);
                _skeleton_animation[i].state.SetAnimation(0, entry.Animation.Name, loop);

                _loop |= loop;
            }

            // 再生時間が設定されているならループしない
            if (_effect_data._duration > 0.0f)
            {
                // A positive EffectData duration overrides the clips. Example: a value of 3 makes
                // even looping clips stop after 3 s.
                _loop = false;
                _duration = _effect_data._duration;
            }

            // Installed last, so Update starts the timer only once duration and loop state are
            // final.
            _proc_functiion = Proc;
        }

        /// <summary>
        /// <para>停止</para>
        /// <para></para>
        /// </summary>
        public void Stop()
        {
            // Stops playback only; _active, the timer and Proc are untouched, so a timed effect
            // still expires and is recovered as usual.
            for (int i = 0; i < _unity_animation.Length; ++i)
            {
                _unity_animation[i].Stop();
            }
            for (int i = 0; i < _skeleton_animation.Length; ++i)
            {
                _skeleton_animation[i].state.ClearTracks();
            }
        }
    }
}
