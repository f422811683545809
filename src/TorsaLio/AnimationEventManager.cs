/*
 * Loads animation event definitions from a JSON text asset, plays them as pooled AnimationEvent
 * objects, and reuses effect GameObjects by name. Init fills two lookups: one maps each event name
 * to its data, and the other maps event and effect names to the bundle they live in. Each Play
 * method takes an AnimationEvent from ObjectPool, sets it up and adds it to the playing list.
 * Update advances each playing event with Proc until it returns false, then frees it back to the
 * pool. GetEffectObject hands out effect objects and RecoveryEffectObject takes them back, filing
 * each one under the name stored on its EffectObject component.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace TorsaLio
{
    // 애니메이션 이벤트(이펙트, 패키지, 충돌 이벤트)를 재생하고 이펙트 오브젝트를 돌려 쓴다.
    // 이벤트 데이터: game_data 번들의 animation_event (JSON: [{ "bundle": 번들, "events": [AnimationEventData...] }])
    public class AnimationEventManager : MonoBehaviour
    {
        public delegate void OnEvent(int entity_id, float stand_y, SkillState skill, EventData event_data);

        private const string kAnimationEventFile = "animation_event";

        /// <summary>
        /// One entry of the JSON array, holding the asset bundle shared by every event listed in
        /// it.
        /// </summary>
        private class EventBundle
        {
            public string bundle = "";
            public List<AnimationEventData> events = new List<AnimationEventData>();
        }

        private static AnimationEventManager _instance;

        public OnEvent _on_event;

        /// <summary>
        /// Keyed by event name. When two entries share a name, the one read later wins.
        /// </summary>
        private Dictionary<string, AnimationEventData> _animation_event_data = new Dictionary<string, AnimationEventData>();
        /// <summary>
        /// Holds both event names and effect names, so GetEffectObject can find the bundle for an
        /// effect from its name alone.
        /// </summary>
        private Dictionary<string, string> _bundle_names = new Dictionary<string, string>();
        private List<AnimationEvent> _playing_events = new List<AnimationEvent>();
        /// <summary>
        /// Inactive effect objects waiting to be reused, one stack per effect name. Init does not
        /// clear it.
        /// </summary>
        private Dictionary<string, Stack<GameObject>> _effect_pool = new Dictionary<string, Stack<GameObject>>();

        public static AnimationEventManager instance
        {
            get
            {
                // The hierarchy path is searched on each call until the object is found, so this
                // returns null while no such object exists.
                if (_instance == null)
                {
                    GameObject obj = GameObject.Find(HierarchyPath.kAnimationEventManager);
                    if (obj != null)
                        _instance = obj.GetComponent<AnimationEventManager>();
                }
                return _instance;
            }
        }

        public void Init()
        {
            // Reloading drops earlier definitions and forgets any events still playing.
            _animation_event_data.Clear();
            _bundle_names.Clear();
            _playing_events.Clear();

            TextAsset asset = AssetBundleManager.Load<TextAsset>(AssetBundlePath.GetGameDataBundlePath(), kAnimationEventFile);
            // Without the asset the lookups stay empty, so every GetAnimationEventData call
            // returns null.
            if (asset == null)
                return;

            List<EventBundle> bundles = JsonConvert.DeserializeObject<List<EventBundle>>(asset.text);
            for (int i = 0; i < bundles.Count; ++i)
            {
                for (int j = 0; j < bundles[i].events.Count; ++j)
                {
                    AnimationEventData data = bundles[i].events[j];
                    // Lists missing from the JSON become empty lists, so later loops over them
                    // need no null checks.
                    if (data._effect_data_list == null) data._effect_data_list = new List<EffectData>();
                    if (data._package_data_list == null) data._package_data_list = new List<PackageData>();
                    if (data._event_data_list == null) data._event_data_list = new List<EventData>();

                    // AnimationEvent.Proc 는 프레임 순서로 진행한다.
                    data._effect_data_list.Sort((a, b) => a._frame.CompareTo(b._frame));
                    data._package_data_list.Sort((a, b) => a._frame.CompareTo(b._frame));
                    data._event_data_list.Sort((a, b) => a._frame.CompareTo(b._frame));

                    _animation_event_data[data._animation_event_name] = data;
                    _bundle_names[data._animation_event_name] = bundles[i].bundle;
                    for (int k = 0; k < data._effect_data_list.Count; ++k)
                    {
                        _bundle_names[data._effect_data_list[k]._name] = bundles[i].bundle;
                    }
                }
            }
        }

        void Update()
        {
            // Walking backwards lets Remove drop the current entry without skipping the next one.
            // The bounds check skips an index if the list has shrunk below it during this pass.
            for (int i = _playing_events.Count - 1; i >= 0; --i)
            {
                if (i >= _playing_events.Count)
                    continue;

                AnimationEvent animation_event = _playing_events[i];
                if (!animation_event.Proc())
                {
                    _playing_events.Remove(animation_event);
                    ObjectPool<AnimationEvent>.Free(animation_event);
                }
            }
        }

        #region Data

        public AnimationEventData GetAnimationEventData(string animation_event_name)
        {
            AnimationEventData data;
            // Null or empty names return null without a lookup.
            if (string.IsNullOrEmpty(animation_event_name) || !_animation_event_data.TryGetValue(animation_event_name, out data))
                return null;
            return data;
        }

        // 개체의 애니메이션에 딸린 이벤트 이름 (스켈레톤 이름_애니메이션 이름), 없으면 빈 문자열
        public string GetAnimationEventName(string skeleton_name, string animation_name)
        {
            // Unity appends "(Clone)" to instantiated objects, so it is removed first. Skeleton
            // "Slime(Clone)" with animation "attack" gives "Slime_attack", returned only if an
            // event of that name was loaded.
            string event_name = skeleton_name.Replace("(Clone)", "") + "_" + animation_name;
            return _animation_event_data.ContainsKey(event_name) ? event_name : string.Empty;
        }

        // 이펙트가 끝나고 이어지는 이벤트 이름
        public string GetLinkedAnimationEventName(string animation_event_name)
        {
            AnimationEventData data = GetAnimationEventData(animation_event_name);
            if (data != null)
            {
                // Only the first effect with the linked flag counts.
                for (int i = 0; i < data._effect_data_list.Count; ++i)
                {
                    if (data._effect_data_list[i]._linked_flag)
                        return data._effect_data_list[i]._linked_data;
                }
            }
            return string.Empty;
        }

        // 인식 범위 이벤트의 사각형 (개체 기준, 오른쪽 방향), 없으면 Rect.zero
        public Rect GetRecognizeRect(string animation_event_name)
        {
            AnimationEventData data = GetAnimationEventData(animation_event_name);
            if (data != null)
            {
                for (int i = 0; i < data._event_data_list.Count; ++i)
                {
                    EventData event_data = data._event_data_list[i];
                    if (event_data._event_kind == AnimationEventKind.kRecognize)
                    {
                        // The event's position is the centre of the rectangle. Position (1, 2)
                        // with width 4 and height 2 gives a Rect with x -1, y 1, width 4 and
                        // height 2.
                        return new Rect(event_data._position.x - event_data._rect_width * 0.5f, event_data._position.y - event_data._rect_height * 0.5f,
                            event_data._rect_width, event_data._rect_height);
                    }
                }
            }
            return Rect.zero;
        }

        public string GetBundleName(string name)
        {
            string bundle;
            if (string.IsNullOrEmpty(name) || !_bundle_names.TryGetValue(name, out bundle))
                return string.Empty;
            return bundle;
        }

        // 이벤트를 재생하는 데 필요한 번들 (이어지는 이벤트, 패키지 포함)
        public List<string> GetBundleInfo(string animation_event_name)
        {
            List<string> result = new List<string>();
            // One visited set is shared across the whole recursion.
            AddBundleInfo(animation_event_name, result, new HashSet<string>());
            return result;
        }

        private void AddBundleInfo(string animation_event_name, List<string> result, HashSet<string> visited)
        {
            AnimationEventData data = GetAnimationEventData(animation_event_name);
            // Unknown names and names already visited end the recursion. This way events that link
            // back to each other still terminate, and each event is handled once.
            if (data == null || !visited.Add(animation_event_name))
                return;

            string bundle = GetBundleName(animation_event_name);
            // Bundles are kept unique and listed in depth-first order of first use.
            if (!string.IsNullOrEmpty(bundle) && !result.Contains(bundle))
                result.Add(bundle);

            for (int i = 0; i < data._effect_data_list.Count; ++i)
            {
                if (data._effect_data_list[i]._linked_flag)
                    AddBundleInfo(data._effect_data_list[i]._linked_data, result, visited);
            }
            for (int i = 0; i < data._package_data_list.Count; ++i)
            {
                AddBundleInfo(data._package_data_list[i]._data_name, result, visited);
            }
        }

        #endregion

        #region Effect object

        public GameObject GetEffectObject(string name)
        {
            Stack<GameObject> pool;
            // A pooled object was parked inactive under this manager, so it is moved to the scene
            // root and reactivated.
            if (_effect_pool.TryGetValue(name, out pool) && pool.Count > 0)
            {
                GameObject pooled = pool.Pop();
                pooled.transform.SetParent(null);
                pooled.SetActive(true);
                return pooled;
            }

            // When nothing is pooled, a fresh instance is loaded from the bundle recorded for this
            // name in Init. If no bundle was recorded, the bundle name is empty.
            GameObject obj = AssetBundleManager.Load(GetBundleName(name), name, false) as GameObject;
            if (obj == null)
                return null;

            // The name is stored on an EffectObject component, which is added if the prefab lacks
            // one, so RecoveryEffectObject knows which stack to return the object to.
            EffectObject effect = obj.GetComponent<EffectObject>();
            if (effect == null)
                effect = obj.AddComponent<EffectObject>();
            effect.key = name;
            return obj;
        }

        public void RecoveryEffectObject(GameObject obj)
        {
            // Expects an object that came from GetEffectObject, because its EffectObject key picks
            // the pool stack. The object stays hidden and parented under this manager until it is
            // reused.
            EffectObject effect = obj.GetComponent<EffectObject>();
            obj.SetActive(false);
            obj.transform.SetParent(transform, false);

            Stack<GameObject> pool;
            if (!_effect_pool.TryGetValue(effect.key, out pool))
            {
                pool = new Stack<GameObject>();
                _effect_pool.Add(effect.key, pool);
            }
            pool.Push(obj);
        }

        #endregion

        #region Play

        private AnimationEvent NewEvent(string animation_event_name)
        {
            AnimationEventData data = GetAnimationEventData(animation_event_name);
            if (data == null)
                return null;

            // A name with no data yields null and adds nothing to the playing list.
            AnimationEvent animation_event = ObjectPool<AnimationEvent>.New();
            animation_event.Init(data);
            _playing_events.Add(animation_event);
            return animation_event;
        }

        public AnimationEvent PlayAnimationEvent(int entity_id, string animation_event_name, Vector3 pos, SkillState skill = null)
        {
            AnimationEvent animation_event = NewEvent(animation_event_name);
            if (animation_event != null)
                animation_event.SetAnimationEvent(entity_id, skill, pos, 0.0f);
            return animation_event;
        }

        public AnimationEvent HeroAnimationEvent(BaseEntity entity, string animation_event_name, Vector3 pos, SkillState skill)
        {
            return PlayAnimationEvent(entity.entity_id, animation_event_name, pos, skill);
        }

        public AnimationEvent PlayAnimationSingleEvent(int sender_entity_id, string animation_event_name, Vector3 pos, SkillState skill, float dir, float stand_y)
        {
            AnimationEvent animation_event = NewEvent(animation_event_name);
            if (animation_event != null)
            {
                BaseEntity entity = Hub.game_world.FindEntity(sender_entity_id);
                // The event scale is the sender skeleton's height scale taken as a positive value,
                // so a negative scale does not invert it. If the entity is not found, the scale is
                // 1.
                float scale = (entity != null) ? Mathf.Abs(entity.skeleton_obj.transform.localScale.y) : 1.0f;
                animation_event.SetAnimationSingleEvent(sender_entity_id, skill, pos, scale, dir, stand_y);
            }
            return animation_event;
        }

        public AnimationEvent PlayAnimationLinkedEvent(string animation_event_name, AnimationEvent parent_event)
        {
            AnimationEvent animation_event = NewEvent(animation_event_name);
            if (animation_event != null)
                animation_event.SetAnimationLinkedEvent(parent_event);
            return animation_event;
        }

        public AnimationEvent PlayAnimationListEvent(AnimationEvent parent_event, PackageData package_data)
        {
            // A package entry names the event it plays through its data name.
            AnimationEvent animation_event = NewEvent(package_data._data_name);
            if (animation_event != null)
                animation_event.SetAnimationListEvent(parent_event, package_data);
            return animation_event;
        }

        // 상태 이상/버프 이펙트
        public AnimationEvent PlayEffectAnimation(int entity_id, string animation_event_name, Vector3 pos)
        {
            return PlayAnimationEvent(entity_id, animation_event_name, pos);
        }

        // 개체의 이벤트를 떼어 낸다: 더 진행하지 않고, 월드 이펙트는 개체를 따라가지 않는다.
        public void DetchAnimationEvent(int entity_id)
        {
            // Every event of this entity is affected, not only the first one.
            for (int i = 0; i < _playing_events.Count; ++i)
            {
                if (_playing_events[i].entity_id == entity_id)
                {
                    _playing_events[i].DetchEffect();
                    _playing_events[i].SetAttachForceFinished();
                }
            }
        }

        // 개체의 이 이벤트를 멈추고 이펙트를 지운다.
        public void StopSplendAnimationEvent(int entity_id, string animation_event_name)
        {
            for (int i = 0; i < _playing_events.Count; ++i)
            {
                AnimationEvent animation_event = _playing_events[i];
                // Matches on both entity and event name, so the same event on other entities keeps
                // playing.
                if (animation_event.entity_id == entity_id && animation_event.animation_event_data._animation_event_name == animation_event_name)
                    animation_event.SetForceFinished();
            }
        }

        #endregion
    }
}
