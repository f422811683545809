/*
 * SingleEffect wraps one SingleData. Its Init methods fill the fields a behaviour needs, fetch the
 * shared SingleBase for that type from SingleEffectManager.GetSingleBase and call its Init.
 * SingleEffectManager is a lazily created singleton that keeps a free pool and a list of effects
 * in use. The Play methods take an instance from the pool, activate its GameObject and start it.
 * Proc calls OnUpdate on each instance in use, and when a behaviour's Proc returns false the
 * instance runs Exit, resets its data and goes back to the pool through
 * Hub.single_effect_mgr.ToPool. Init should run before the first effect is made, so pooled
 * transforms get the manager's GameObject as their parent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
    public class SingleEffect
    {
        private SingleData _single_data = new SingleData();
        public SingleData single_data { get { return _single_data; } }

        /// <summary>
        /// 特殊ポーションの始動
        /// </summary>
        public void InitItem(MapObjectItem item, Vector2 pos)
        {
            _single_data._transform.localScale = Vector3.one;
            // z takes the y position, so effects lower on screen get a larger z.
            _single_data._transform.position = new Vector3(pos.x, pos.y, pos.y);
            // The item enum value is stored as the generic _index.
            _single_data._index = (int)item;

            _single_data._single_base = SingleEffectManager.instance.GetSingleBase(SingleEffectType.kItem);
            _single_data._single_base.Init(_single_data);
        }

        /// <summary>
        /// 通常単発の始動
        /// </summary>
        public void InitNormal(int entity_id, Vector2 pos, SkillState skill)
        {
            _single_data._transform.localScale = Vector3.one;
            _single_data._transform.position = new Vector3(pos.x, pos.y, pos.y);

            _single_data._entity_id = entity_id;
            _single_data._position = pos;
            _single_data._skill = skill;

            _single_data._skill_id = skill._skill_data.ID;
            _single_data._single_base = SingleEffectManager.instance.GetSingleBase(SingleEffectType.kNormal);
            _single_data._single_base.Init(_single_data);
        }

        /// <summary>
        /// Projectileの始動
        /// </summary>
        public void InitProjectile(int entity_id, Vector2 pos, SkillState skill, float height)
        {
            BaseEntity entity = Hub.game_world.FindEntity(entity_id);
            _single_data._transform.localScale = Vector3.one;
            // Depth comes from the caster's y when the caster exists, otherwise from pos.y.
            _single_data._transform.position = new Vector3(pos.x, pos.y, (entity != null) ? entity.position.y : pos.y);

            _single_data._entity_id = entity_id;
            _single_data._position = pos;
            _single_data._skill = skill;
            _single_data._height = height;

            _single_data._single_base = SingleEffectManager.instance.GetSingleBase(SingleEffectType.kProjectile);
            _single_data._single_base.Init(_single_data);
        }

        /// <summary>
        /// Zoneの始動
        /// </summary>
        public void InitZone(int entity_id, Vector2 pos, SkillState skill, float height)
        {
            BaseEntity entity = Hub.game_world.FindEntity(entity_id);
            _single_data._transform.localScale = Vector3.one;
            _single_data._transform.position = new Vector3(pos.x, pos.y, (entity != null) ? entity.position.y : pos.y);

            _single_data._entity_id = entity_id;
            _single_data._position = pos;
            _single_data._skill = skill;
            _single_data._height = height;

            _single_data._single_base = SingleEffectManager.instance.GetSingleBase(SingleEffectType.kZone);
            _single_data._single_base.Init(_single_data);
        }

        /// <summary>
        /// TimeZoneの始動
        /// </summary>
        public void InitTimeZone(int entity_id, Vector2 pos, SkillState skill, float height)
        {
            BaseEntity entity = Hub.game_world.FindEntity(entity_id);
            _single_data._transform.localScale = Vector3.one;
            _single_data._transform.position = new Vector3(pos.x, pos.y, (entity != null) ? entity.position.y : pos.y);

            _single_data._entity_id = entity_id;
            _single_data._position = pos;
            _single_data._skill = skill;
            _single_data._height = height;

            _single_data._single_base = SingleEffectManager.instance.GetSingleBase(SingleEffectType.kTimeZone);
            _single_data._single_base.Init(_single_data);
        }

        /// <summary>
        /// カットシーンの初期化。
        /// </summary>
        public void InitCutScene(int entity_id, float duration, string cut_scene)
        {
            _single_data._transform.localScale = Vector3.one;
            _single_data._transform.position = Vector3.zero;

            _single_data._entity_id = entity_id;
            _single_data._position = Vector2.zero;

            // The duration becomes the countdown that SingleCutScene.Proc runs down.
            _single_data._process_timer = duration;
            _single_data._cut_scene = cut_scene;

            _single_data._single_base = SingleEffectManager.instance.GetSingleBase(SingleEffectType.kCutScene);
            _single_data._single_base.Init(_single_data);
        }

        /// <summary>
        /// ギミック
        /// </summary>
        public void InitGimmick(int entity_id, int target_id, int gimmick_kind, SkillState skill)
        {
            _single_data._transform.localScale = Vector3.one;
            // Starts at the origin; SingleGimmick.Proc moves the transform onto the target each
            // frame.
            _single_data._transform.position = Vector3.zero;
            _single_data._position = Vector2.zero;
            _single_data._entity_id = entity_id;
            _single_data._target_id = target_id;
            _single_data._index = gimmick_kind;
            _single_data._skill = skill;

            _single_data._single_base = SingleEffectManager.instance.GetSingleBase(SingleEffectType.kGimmick);
            _single_data._single_base.Init(_single_data);
        }

        public void OnUpdate()
        {
            // A false result from the behaviour retires this instance right away.
            if (!_single_data._single_base.Proc(_single_data, Time.deltaTime))
                Delete();
        }


        public void Delete()
        {
            // Exit runs first, while the data is still filled in (SingleGimmick needs the children
            // of _transform); only then are the fields reset and the instance pooled.
            _single_data._single_base.Exit(_single_data);

            _single_data.Init();
            Hub.single_effect_mgr.ToPool(this);
        }
    }

    public class SingleEffectManager
    {
        private const int kPoolSize = 10;
        /// <summary>
        /// Name of the GameObject that Init creates as the parent of the pooled transforms.
        /// </summary>
        private const string kSingleEffectManager = "SingleEffectManager";
        private const string kSingleEffect = "SingleEffect";

        private List<SingleEffect> _single_effect_pool = new List<SingleEffect>();
        private List<SingleEffect> _used_single_effect = new List<SingleEffect>();

        private Transform _single_effect_manager_transform;

        /// <summary>
        /// シングルトンパターン
        /// </summary>
        private static SingleEffectManager _instance = null;
        public static SingleEffectManager instance
        {
            get
            {
                // Created on first access with no lock, so it should only be used from the main
                // thread.
                if (_instance == null)
                {
                    _instance = new SingleEffectManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// SingleEffect情報
        /// </summary>
        private static Dictionary<SingleEffectType, SingleBase> _nodes = new Dictionary<SingleEffectType, SingleBase>();

        /// <summary>
        /// 初期化。
        /// </summary>
        public void Init()
        {
            _single_effect_manager_transform = new GameObject(kSingleEffectManager).transform;
        }

        /// <summary>
        /// 処理。
        /// </summary>
        public void Proc()
        {
            for (int i = 0; i < _used_single_effect.Count; i++)
            {
                _used_single_effect[i].OnUpdate();
            }
        }

        /// <summary>
        /// クリア。
        /// </summary>
        public void Clear()
        {
            // Always deletes the first entry; the loop ends only because Delete takes each
            // instance off this list through ToPool.
            while (_used_single_effect.Count > 0)
            {
                _used_single_effect[0].Delete();
            }
        }

        public void Clear(int entity_id)
        {
            // Matches are collected first and deleted afterwards, so the list in use is not
            // changed while it is being scanned.
            List<SingleEffect> remove_list = new List<SingleEffect>();
            for (int i = 0; i < _used_single_effect.Count; ++i)
            {
                if (_used_single_effect[i].single_data._entity_id == entity_id)
                {
                    remove_list.Add(_used_single_effect[i]);
                }
            }

            for (int i = 0; i < remove_list.Count; ++i)
            {
                remove_list[i].Delete();
            }

            remove_list.Clear();
        }

        /// <summary>
        /// SingleBaseをだす
        /// </summary>
        public SingleBase GetSingleBase(SingleEffectType type)
        {
            // Returns the cached instance for a type, creating and caching it on the first
            // request.
            if (_nodes.ContainsKey(type))
                return _nodes[type];

            SingleBase nd = null;
            switch (type)
            {
                case SingleEffectType.kNormal: nd = new SingleNormal(); break;
                case SingleEffectType.kItem: nd = new SingleItem(); break;
                case SingleEffectType.kProjectile: nd = new SingleProjectile(); break;
                case SingleEffectType.kCutScene: nd = new SingleCutScene(); break;
                case SingleEffectType.kZone: nd = new SingleZone(); break;
                case SingleEffectType.kTimeZone: nd = new SingleTimeZone(); break;
                case SingleEffectType.kGimmick: nd = new SingleGimmick(); break;
            }
            _nodes.Add(type, nd);
            return nd;
        }

        /// <summary>
        /// SingleEffectをだす。
        /// </summary>
        private SingleEffect GetSingleEffect()
        {
            SingleEffect ret = null;
            // With an empty pool a new instance is made, parented and put in the pool, so the next
            // steps always find an entry at index 0.
            if (_single_effect_pool.Count <= 0)
            {
                ret = new SingleEffect();
                ret.single_data._transform.SetParent(_single_effect_manager_transform);
                _single_effect_pool.Add(ret);
            }

            ret = _single_effect_pool[0];
            _single_effect_pool.Remove(ret);
            _used_single_effect.Add(ret);
            // Instances are kept inactive while in the pool and switched on only when handed out.
            ret.single_data._transform.gameObject.SetActive(true);

            return ret;
        }

        /// <summary>
        /// プールへ戻す。
        /// </summary>
        public void ToPool(SingleEffect single_effect)
        {
            // Deactivates the instance and moves it from the list in use to the pool, ready for
            // GetSingleEffect.
            single_effect.single_data._transform.gameObject.SetActive(false);
            _used_single_effect.Remove(single_effect);
            _single_effect_pool.Add(single_effect);
        }

        /// <summary>
        /// 特殊ポーションの演出。
        /// </summary>
        public void PlaySingleItem(MapObjectItem item, Vector2 pos)
        {
            SingleEffect ret = GetSingleEffect();
            ret.InitItem(item, pos);
        }

        /// <summary>
        /// range系統の演出。
        /// </summary>
        public void PlaySingleEffect(SingleEffectType effect_type, SkillState skill, int entity_id, Vector2 pos, float height)
        {
            SingleEffect ret = GetSingleEffect();
            // Only range-type effects start here; items, cut scenes and gimmicks use their own
            // Play methods.
            switch (effect_type)
            {
                case SingleEffectType.kNormal: ret.InitNormal(entity_id, pos, skill); break;
                case SingleEffectType.kProjectile: ret.InitProjectile(entity_id, pos, skill, height); break;
                case SingleEffectType.kZone: ret.InitZone(entity_id, pos, skill, height); break;
                case SingleEffectType.kTimeZone: ret.InitTimeZone(entity_id, pos, skill, height); break;
            }
        }

        /// <summary>
        /// カットシーンの演出。
        /// </summary>
        public void PlaySingleEffect(SingleEffectType effect_type, int entity_id, float duration, string cut_scene)
        {
            SingleEffect ret = GetSingleEffect();
            ret.InitCutScene(entity_id, duration, cut_scene);
        }

        public void PlayGimmickEvent(int attacker_entity_id, int target_entity_id, int gimmick_kind, SkillState skill)
        {
            SingleEffect ret = GetSingleEffect();
            ret.InitGimmick(attacker_entity_id, target_entity_id, gimmick_kind, skill);
        }
    }
}
