/*
 * Holds the per-scene state of a battle field in one MonoBehaviour reached through a static
 * accessor: living entities keyed by an ever-growing id, layout registered by the scene (spawn
 * points, triggers, scroll areas), the chosen mode and stage with its monster table, and control
 * flags read by input and HUD. The usual flow starts with SetStage, or a start response in
 * ProcessReceivedMessage, to pick the mode and stage. A scene change follows, calling ReleaseAll
 * first; the new scene registers its layout, and StartStage spawns the hero, monsters and party.
 * Kills reported through AchieveMonsterClear drive CheckStageState, which ends the stage after a
 * delay by sending the mode's end request. The end response updates the hero and picks the next
 * scene. Skill and AI target queries filter the living entities by side, and the last region
 * builds bundle name lists per hero or monster for scene loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using ExcelSheetData;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 게임 월드: 필드의 개체, 스테이지 정보(모드, 스테이지, 스폰 위치, 트리거, 스크롤 영역), 전투 판정 목록, 장면 전환
    public partial class GameWorld
    {
        /// <summary>
        /// The hero and party heroes spawn at kHeroSpawnPoint. Monster slot i (0-based) spawns at
        /// kMonsterSpawnPoint plus i + 1, e.g. spawn_point_1 for the first slot.
        /// </summary>
        private const string kHeroSpawnPoint = "start_point";
        private const string kMonsterSpawnPoint = "spawn_point_";
        /// <summary>
        /// Seconds EndStage waits after the end is detected before reporting to the server.
        /// </summary>
        private const float kStageEndDelay = 2.0f;

        /// <summary>
        /// Set by Awake; until then the accessor searches for the object at
        /// HierarchyPath.kGameWorld, returns null if absent and searches again on the next access.
        /// </summary>
        private static GameWorld _instance;

        public static GameWorld instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = GameObject.Find(HierarchyPath.kGameWorld);
                    if (obj != null)
                        _instance = obj.GetComponent<GameWorld>();
                }
                return _instance;
            }
        }

        #region Stage state

        /// <summary>
        /// Starts in town; CheckStageState ignores town, so no stage end can fire there.
        /// </summary>
        private GameMode _game_mode = GameMode.kTown;
        private int _stage_data_id;
        /// <summary>
        /// Index into the mode's BundleName array; SetStage resets it to 0.
        /// </summary>
        private int _stage_idx;
        private LevelOfDifficulty _level_of_difficulty = LevelOfDifficulty.kNormal;
        /// <summary>
        /// Comes from the stage table's StageLV; it is 1 when SetStage finds no data.
        /// </summary>
        private float _stage_level = 1.0f;
        /// <summary>
        /// Parallel arrays indexed by monster slot, empty until SetStage finds stage data.
        /// StartStage accepts level and AI arrays shorter than the id array.
        /// </summary>
        private int[] _monster_ids = new int[0];
        private int[] _monster_levels = new int[0];
        private int[] _monster_ais = new int[0];
        /// <summary>
        /// Set only for story and abyss break; GetStageClearLevel needs it to grade better than D.
        /// </summary>
        private stage_story_stage_reward_difficulty_level_data _result_reward_data;

        /// <summary>
        /// Replaced by each stage start response. For abyss break, dungeon and spirit island these
        /// heroes are spawned as NPC players and their bundles are loaded.
        /// </summary>
        private List<BattleHero> _multiplay_hero_list = new List<BattleHero>();
        private List<BattleHero> _enemy_hero_list = new List<BattleHero>();
        public string _arena_stage_uid;
        /// <summary>
        /// Read only for raid bundle loading, one bundle list per value.
        /// </summary>
        public Dictionary<int, HeroSaveData> _friend_hero_save_data_dic = new Dictionary<int, HeroSaveData>();
        /// <summary>
        /// Extra monster ids and bundle names for loading; ReleaseAll empties both.
        /// </summary>
        private List<int> _stage_monster_list = new List<int>();
        private List<string> _etc_bundle_list = new List<string>();
        private System.Action _on_closed_event;

        private float _stage_start_time;
        /// <summary>
        /// Negative means not cleared. Once all enemies are down it holds the seconds since
        /// StartStage; GetStageClearLevel and the end response read it to tell success from
        /// failure.
        /// </summary>
        private float _stage_clear_time = -1.0f;
        /// <summary>
        /// Latched by CheckStageState so the end coroutine starts at most once per StartStage.
        /// </summary>
        private bool _is_stage_end;
        private InGameAchievementCount _achievement_count = new InGameAchievementCount();
        private InGameBattleCount _ingame_battle_count = new InGameBattleCount();

        #endregion

        #region Field objects

        private Transform _entity_root_transform;
        private Dictionary<int, BaseEntity> _entities = new Dictionary<int, BaseEntity>();
        /// <summary>
        /// Only grows, so ids stay unique for this object's lifetime even after entities are freed;
        /// the first id handed out is 1.
        /// </summary>
        private int _last_entity_id;
        private BaseEntity _hero_entity;
        /// <summary>
        /// Three fixed slots; FreeBaseEntity and ReleaseAll null any slot holding a freed entity.
        /// </summary>
        private BaseEntity[] _enemy_entity = new BaseEntity[3];
        private GameObject _hero_game_obj;

        private Dictionary<string, Vector2> _spawn_points = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> _treasure_chests = new Dictionary<string, Vector2>();
        private Dictionary<string, GameObject> _trigger_objects = new Dictionary<string, GameObject>();
        private Dictionary<string, Rect> _scroll_areas = new Dictionary<string, Rect>();
        /// <summary>
        /// Bounding box of every scroll area added; it clamps movement and sets the camera zones.
        /// </summary>
        private Rect _move_area;
        private Dictionary<ModeGuideType, GameObject> _guide_objects = new Dictionary<ModeGuideType, GameObject>();

        private CameraHandler _camera_handler;
        private ScriptController _script_controller = new ScriptController();

        #endregion

        #region Control state

        private SkillState _active_skill_event;
        private bool _has_attack_event;
        private Vector2 _joystick_dir;
        private bool _is_direction;
        private bool _visible_interface = true;
        private bool _visible_skill_btn = true;
        private bool _is_auto_skill = true;
        /// <summary>
        /// Also copied into a new hero's auto flag, and after a clear it chooses a replay over the
        /// lobby.
        /// </summary>
        private bool _is_repeat_battle;
        private bool _is_goto_guild;
        private int _fixed_control_pad;
        private int _raid_clear_time;

        #endregion

        #region Properties

        public GameMode game_mode { get { return _game_mode; } }
        public LevelOfDifficulty level_of_difficulty { get { return _level_of_difficulty; } set { _level_of_difficulty = value; } }
        public float stage_level { get { return _stage_level; } }
        public int[] monster_ids { get { return _monster_ids; } }
        public int[] monster_levels { get { return _monster_levels; } }
        public List<BattleHero> enemy_hero_list { get { return _enemy_hero_list; } }
        public stage_story_stage_reward_difficulty_level_data Result_Reward_Data { get { return _result_reward_data; } }

        public BaseEntity hero_entity { get { return _hero_entity; } }
        public BaseEntity[] enemy_entity { get { return _enemy_entity; } }
        public GameObject hero_game_obj { get { return _hero_game_obj; } }

        /// <summary>
        /// Found in the scene on first use and cached. It stays null if no CameraHandler exists,
        /// and the search repeats on each access until one is found.
        /// </summary>
        public CameraHandler camera_handler
        {
            get
            {
                if (_camera_handler == null)
                    _camera_handler = FindObjectOfType<CameraHandler>();
                return _camera_handler;
            }
        }

        public ScriptController script_controller { get { return _script_controller; } }

        public SkillState active_skill_event { get { return _active_skill_event; } set { _active_skill_event = value; } }
        public bool has_attack_event { get { return _has_attack_event; } set { _has_attack_event = value; } }
        public Vector2 joystick_dir { get { return _joystick_dir; } set { _joystick_dir = value; } }
        public bool is_direction { get { return _is_direction; } set { _is_direction = value; } }
        public bool visible_interface { get { return _visible_interface; } set { _visible_interface = value; } }
        public bool visible_skill_btn { get { return _visible_skill_btn; } set { _visible_skill_btn = value; } }
        public bool is_auto_skill { get { return _is_auto_skill; } set { _is_auto_skill = value; } }
        public bool is_repeat_battle { get { return _is_repeat_battle; } set { _is_repeat_battle = value; } }
        public bool is_goto_guild { get { return _is_goto_guild; } set { _is_goto_guild = value; } }
        public int fixed_control_pad { get { return _fixed_control_pad; } set { _fixed_control_pad = value; } }
        public int raid_clear_time { get { return _raid_clear_time; } set { _raid_clear_time = value; } }
        public InGameBattleCount ingame_battle_count { get { return _ingame_battle_count; } }

        #endregion

        #region Life cycle

        /// <summary>
        /// Creates the parent for all entity objects; NewBaseEntity needs it to exist.
        /// </summary>
        void Awake()
        {
            _instance = this;
            _entity_root_transform = new GameObject("entity_root").transform;
            _entity_root_transform.SetParent(transform, false);
        }

        /// <summary>
        /// Registers as the server message stub and routes animation frame events to
        /// OnAnimationEvent, each only when that service exists.
        /// </summary>
        void Start()
        {
            if (Hub.game_proxy != null)
                Hub.game_proxy.AttachStub(this);

            if (AnimationEventManager.instance != null)
                AnimationEventManager.instance._on_event = OnAnimationEvent;
        }

        void Update()
        {
            // 투사체, 장판, 드롭, 기믹을 움직인다.
            SingleEffectManager.instance.Proc();

            // Trigger checks need a hero and at least one pending trigger.
            if (_hero_entity == null || _trigger_objects.Count == 0)
                return;

            // 영웅이 트리거 위치를 지나면 스크립트에 한 번 알린다.
            List<string> passed = null;
            // Keys are collected first because removing from the dictionary inside this foreach
            // would break the enumeration. A trigger counts as passed once it is active and the
            // hero's x has reached the trigger's x.
            foreach (KeyValuePair<string, GameObject> pair in _trigger_objects)
            {
                if (pair.Value != null && pair.Value.activeInHierarchy && _hero_entity.position.x >= pair.Value.transform.position.x)
                {
                    if (passed == null)
                        passed = new List<string>();
                    passed.Add(pair.Key);
                }
            }

            if (passed == null)
                return;

            for (int i = 0; i < passed.Count; ++i)
            {
                // Removing before notifying makes each trigger fire at most once.
                _trigger_objects.Remove(passed[i]);
                _script_controller.OnTrigger(passed[i]);
            }
        }

        // 애니메이션 이벤트의 프레임 이벤트 (AnimationEventManager._on_event)
        private void OnAnimationEvent(int entity_id, float stand_y, SkillState skill, EventData event_data)
        {
            // Events for unknown or dead entities are dropped.
            BaseEntity caster = FindEntity(entity_id);
            if (caster == null || caster.is_death)
                return;

            switch (event_data._event_kind)
            {
                case AnimationEventKind.kCollision:
                case AnimationEventKind.kShooting:
                    if (skill != null && skill._skill_data != null)
                    {
                        // The hit rect comes from the event's collision data for this entity id;
                        // without skill data the event does nothing.
                        Rect skill_rect = event_data._collision.GetRect(entity_id);
                        SkillEvent.SkillProc(event_data._event_kind, caster, skill, stand_y, skill_rect, event_data);
                    }
                    break;
                // These events only set flags on the caster.
                case AnimationEventKind.kSkillMotionCancel:
                    caster.can_skill_motion_cancel = true;
                    break;
                case AnimationEventKind.kNormalMotionCancel:
                    caster.can_normal_motion_cancel = true;
                    break;
                case AnimationEventKind.kMoveingSkill:
                    caster.is_moving_skill = true;
                    break;
                case AnimationEventKind.kSound:
                    Hub.sound_mgr.PlaySound(event_data._string);
                    break;
            }
        }

        #endregion

        #region Entities

        /// <summary>
        /// Creates an empty entity object under entity_root with the next id; the caller must
        /// initialize it and add it to _entities.
        /// </summary>
        private BaseEntity NewBaseEntity()
        {
            GameObject obj = new GameObject("entity");
            obj.transform.SetParent(_entity_root_transform, false);
            BaseEntity entity = obj.AddComponent<BaseEntity>();
            entity._entity_id = ++_last_entity_id;
            return entity;
        }

        // 표의 개체(영웅/몬스터)를 만들어 필드에 둔다.
        public BaseEntity CreateEntity(EntityCategory category, int data_id, int level, Vector2 pos, bool is_right, BehaviorNodeType node_type)
        {
            // Hero categories load the class prefab named by the hero data. Everything else, and a
            // hero category whose hero data is missing, goes to the monster table, which returns
            // null when it has no entry either.
            GameObject body = null;
            heroData hero_data = BaseEntity.IsHeroCategory(category) ? Hub.data_mgr.GetHeroData(data_id) : null;
            if (hero_data != null)
            {
                body = AssetBundleManager.Load(AssetBundlePath.GetHeroClassPath(hero_data.Class), AssetBundlePath.GetHeroPrefabPath(hero_data.Class), false) as GameObject;
            }
            else
            {
                monsterData monster_data = Hub.data_mgr.GetMonsterData(data_id);
                if (monster_data == null)
                    return null;

                body = AssetBundleManager.Load(monster_data.Spinedata, monster_data.Spinedata, false) as GameObject;
            }

            BaseEntity entity = NewBaseEntity();
            entity.Initialize(body, BehaviorNodeManager.GetNode(node_type), category, data_id, level);
            entity.position = pos;
            entity.LookDir(is_right);

            // Add cannot collide because ids come from the ever-growing counter.
            _entities.Add(entity.entity_id, entity);
            // Only kHero replaces _hero_entity, so creating a second hero overwrites the reference
            // to the first; the new hero takes auto mode from the repeat-battle flag.
            if (category == EntityCategory.kHero)
            {
                _hero_entity = entity;
                entity.is_auto = _is_repeat_battle;
            }

            // The shadow setup runs as a coroutine on this GameWorld.
            StartCoroutine(entity.SetShadow(true));
            return entity;
        }

        /// <summary>
        /// Returns null for unknown ids, including ids already freed.
        /// </summary>
        public BaseEntity FindEntity(int entity_id)
        {
            BaseEntity entity;
            if (_entities.TryGetValue(entity_id, out entity))
                return entity;
            return null;
        }

        // 미니맵: 영웅을 뺀 아군(helper), 적(enemies), 보스
        public void FindEntity(List<BaseEntity> helper, List<BaseEntity> enemies, ref BaseEntity boss_entity)
        {
            // boss_entity is only assigned while a kTorsaLio entity is alive, so callers keep
            // their own value otherwise; with several bosses the last one enumerated wins.
            foreach (BaseEntity entity in _entities.Values)
            {
                if (entity.is_death || entity == _hero_entity)
                    continue;

                // Order matters: kTorsaLio is also on the enemy side, so checking it first keeps
                // the boss out of the enemies list.
                if (entity.category == EntityCategory.kTorsaLio)
                    boss_entity = entity;
                else if (IsEnemy(EntityCategory.kHero, entity.category))
                    enemies.Add(entity);
                else if (GetSide(entity.category) == 1)
                    helper.Add(entity);
            }
        }

        public void FreeBaseEntity(int entity_id)
        {
            // A second free of the same id finds nothing and returns. Otherwise effects, the
            // registry entry, hero and enemy slot references, animation events and HUD elements
            // for the id are removed before the object is destroyed.
            BaseEntity entity = FindEntity(entity_id);
            if (entity == null)
                return;

            SingleEffectManager.instance.Clear(entity_id);
            _entities.Remove(entity_id);
            if (_hero_entity == entity)
                _hero_entity = null;
            for (int i = 0; i < _enemy_entity.Length; ++i)
            {
                if (_enemy_entity[i] == entity)
                    _enemy_entity[i] = null;
            }

            if (Hub.animation_event_mgr != null)
                Hub.animation_event_mgr.DetchAnimationEvent(entity_id);
            if (Hub.in_game_hud != null)
            {
                Hub.in_game_hud.DeleteHud(entity_id);
                Hub.in_game_hud.DeleteGageHud(entity_id);
            }

            entity.tracker_executer.Clear();
            Destroy(entity.gameObject);
        }

        // 편: 영웅 쪽 1, 적 쪽 2, 중립 0
        private static int GetSide(EntityCategory category)
        {
            // Any category not listed here falls through to 0.
            switch (category)
            {
                case EntityCategory.kHero:
                case EntityCategory.kPet:
                case EntityCategory.kFriendly:
                case EntityCategory.kPlayerFriendly:
                case EntityCategory.kNpcPlayer:
                case EntityCategory.kFriendlyTrap:
                    return 1;
                case EntityCategory.kMonster:
                case EntityCategory.kTorsaLio:
                case EntityCategory.kHostile:
                case EntityCategory.kPlayerHostile:
                case EntityCategory.kHostileTrap:
                    return 2;
            }
            return 0;
        }

        public bool IsEnemy(EntityCategory a, EntityCategory b)
        {
            int side_a = GetSide(a);
            int side_b = GetSide(b);
            // Neutral on either side is never an enemy. For example, kPet (1) against kHostileTrap
            // (2) is an enemy pair, while kHero against kPet (both 1) is not.
            return side_a != 0 && side_b != 0 && side_a != side_b;
        }

        /// <summary>
        /// Builds a fresh list each call, so callers can filter it with RemoveAll without touching
        /// _entities.
        /// </summary>
        private void GetLiving(out List<BaseEntity> list)
        {
            list = new List<BaseEntity>();
            foreach (BaseEntity entity in _entities.Values)
            {
                if (!entity.is_death)
                    list.Add(entity);
            }
        }

        public void GetEntities(EntityCategory category, out List<BaseEntity> list)
        {
            GetLiving(out list);
            list.RemoveAll(e => e.category != category);
        }

        public void GetEnemies(BaseEntity owner, out List<BaseEntity> list)
        {
            GetLiving(out list);
            list.RemoveAll(e => !IsEnemy(owner.category, e.category));
        }

        // 인식 범위 안의 적. 어그로를 준 적이 범위 안에 있으면 어그로가 가장 높은 적만.
        public void GetAggroEnemies(BaseEntity owner, float range, out List<BaseEntity> list)
        {
            // Distance is straight-line in x and y. If the owner's top-aggro entity survives the
            // range filter, the list shrinks to that one entity; otherwise every enemy in range
            // stays.
            GetEnemies(owner, out list);
            list.RemoveAll(e => (e.position - owner.position).magnitude > range);

            int top_id = owner.GetTopAggroEntityId();
            BaseEntity top = list.Find(e => e.entity_id == top_id);
            if (top != null)
            {
                list.Clear();
                list.Add(top);
            }
        }

        // 어그로 목록을 가진 개체
        public void GetAggroList(out List<BaseEntity> list)
        {
            GetLiving(out list);
            list.RemoveAll(e => !e.HasAggro());
        }

        // 가장 가까운 (공격할 수 있는) 적
        public BaseEntity GetHostile(BaseEntity owner)
        {
            // Immortal enemies are skipped. Ties keep the first found because the comparison is
            // strict, and with no candidate the result is null.
            List<BaseEntity> enemies;
            GetEnemies(owner, out enemies);

            BaseEntity nearest = null;
            float nearest_distance = float.MaxValue;
            for (int i = 0; i < enemies.Count; ++i)
            {
                if (enemies[i].is_immortal)
                    continue;

                float distance = (enemies[i].position - owner.position).magnitude;
                if (distance < nearest_distance)
                {
                    nearest_distance = distance;
                    nearest = enemies[i];
                }
            }
            return nearest;
        }

        public void GetTargetEntities(int entity_id, TargetType target_type, out List<BaseEntity> list)
        {
            BaseEntity caster = FindEntity(entity_id);
            GetLiving(out list);
            // An unknown caster gives an empty list.
            if (caster == null)
            {
                list.Clear();
                return;
            }

            switch (target_type)
            {
                case TargetType.kSelf:
                    list.Clear();
                    list.Add(caster);
                    break;
                case TargetType.kAlly:
                case TargetType.kZoneAlly:
                    // Keeps the caster plus every living entity on the caster's side, dropping
                    // neutrals; a neutral caster keeps only itself.
                    list.RemoveAll(e => e != caster && (GetSide(e.category) != GetSide(caster.category) || GetSide(e.category) == 0));
                    break;
                case TargetType.kEnemy:
                case TargetType.kAllEnemy:
                case TargetType.kZoneEnemy:
                    list.RemoveAll(e => !IsEnemy(caster.category, e.category));
                    break;
                case TargetType.kAll:
                case TargetType.kZoneAll:
                    break;
                // Target types not listed here give an empty list.
                default:
                    list.Clear();
                    break;
            }
        }

        public void GetGimmicTarget(int entity_id, TargetType target_type, out List<BaseEntity> list)
        {
            GetTargetEntities(entity_id, target_type, out list);
        }

        // 스킬 영역에 맞는 적: 깊이(y) 차이가 ydepth 안이고, 피격 영역이 스킬 영역과 겹친다.
        // 적의 피격 영역은 caster 의 깊이(stand_y)로 옮겨서 높이(공중)만 비교한다.
        public void GetHittingEnemies(BaseEntity caster, float ydepth, float stand_y, Rect skill_rect, out List<BaseEntity> list)
        {
            GetEnemies(caster, out list);
            list.RemoveAll(e => !IsHitting(e, ydepth, stand_y, skill_rect));
        }

        public void GetProjectileHittingEnemies(BaseEntity caster, SkillState skill, Rect rect, float stand_y, out List<BaseEntity> list)
        {
            GetHittingEnemies(caster, skill._skill_data.Ydepth, stand_y, rect, out list);
        }

        private static bool IsHitting(BaseEntity target, float ydepth, float stand_y, Rect skill_rect)
        {
            // Example: with ydepth 0.5 and stand_y 2, a target at y 2.4 passes the depth test. Its
            // body box is centred on the root bone x and on stand_y plus the root's height above
            // the target's feet, with half-sizes from damage_area.
            if (Mathf.Abs(target.position.y - stand_y) > ydepth)
                return false;

            Vector2 root = target.GetRootBonePosition();
            Vector2 area = target.damage_area;
            float height = root.y - target.position.y;
            Rect body = new Rect(root.x - area.x, stand_y + height - area.y, area.x * 2.0f, area.y * 2.0f);
            return skill_rect.Overlaps(body);
        }

        // 스크롤 영역이 있으면 그 안으로 이동을 묶는다.
        public Vector2 ClampMoveArea(Vector2 pos)
        {
            // Without scroll areas movement is not clamped at all.
            if (_scroll_areas.Count == 0)
                return pos;

            pos.x = Mathf.Clamp(pos.x, _move_area.xMin, _move_area.xMax);
            pos.y = Mathf.Clamp(pos.y, _move_area.yMin, _move_area.yMax);
            return pos;
        }

        #endregion

        #region Stage objects

        public void AddSpawnPoint(string name, Vector3 pos)
        {
            // A repeated name overwrites the old point, and z is dropped in the conversion to
            // Vector2.
            _spawn_points[name] = pos;
        }

        public Vector2 GetSpawnPoint(string name)
        {
            Vector2 pos;
            if (_spawn_points.TryGetValue(name, out pos))
                return pos;
            // Unknown names give the origin, so a misnamed spawn point places the entity at (0,
            // 0).
            return Vector2.zero;
        }

        public void AddTreasureChest(string name, Vector3 pos)
        {
            _treasure_chests[name] = pos;
        }

        public void AddTriggerObject(string name, GameObject obj)
        {
            _trigger_objects[name] = obj;
        }

        public void AddScrollArea(string name, Rect rect)
        {
            // The first area sets the move area; later ones grow it to the bounding box. For
            // example, (0, 0, 10, 5) plus (8, -2, 10, 5) gives x 0 to 18 and y -2 to 5.
            if (_scroll_areas.Count == 0)
            {
                _move_area = rect;
            }
            else
            {
                float x_min = Mathf.Min(_move_area.xMin, rect.xMin);
                float y_min = Mathf.Min(_move_area.yMin, rect.yMin);
                _move_area = new Rect(x_min, y_min, Mathf.Max(_move_area.xMax, rect.xMax) - x_min, Mathf.Max(_move_area.yMax, rect.yMax) - y_min);
            }
            // Re-adding a name replaces its stored rect, but the move area keeps any extent
            // already added.
            _scroll_areas[name] = rect;

            // After every addition both camera zones are set from the grown move area.
            if (camera_handler != null)
            {
                camera_handler.SetAllZoneSize(_move_area.xMin, _move_area.yMin, _move_area.xMax, _move_area.yMax);
                camera_handler.SetMapZone(_move_area.xMin, _move_area.yMin, _move_area.xMax, _move_area.yMax);
            }
        }

        public void AddGuideObject(ModeGuideType type, GameObject obj)
        {
            _guide_objects[type] = obj;
        }

        // 런타임에 불러온 UI: 지금 언어의 글꼴로 맞춘다. (도움말은 맨 앞으로)
        public void OnRuntimeLoadedInScene(GameObject obj)
        {
            AssetBundleManager.TextFontRefresh(obj);
        }

        public void OnRuntimeLoadedInSceneHelp(GameObject obj)
        {
            AssetBundleManager.TextFontRefresh(obj);
            obj.transform.SetAsLastSibling();
        }

        #endregion

        #region Stage

        // 스테이지를 고른다: 모드, 스테이지 데이터와 난이도로 몬스터/레벨/보상 정보를 읽는다.
        public void SetStage(GameMode game_mode, int stage_data_id)
        {
            // Resets the index, rewards and monster arrays first, so a mode without a case or
            // missing table data leaves no monsters and stage level 1.
            _game_mode = game_mode;
            _stage_data_id = stage_data_id;
            _stage_idx = 0;
            _result_reward_data = null;
            _monster_ids = new int[0];
            _monster_levels = new int[0];
            _monster_ais = new int[0];
            _stage_level = 1.0f;

            // Difficulty comes from the current _level_of_difficulty, so it must be set before
            // this call.
            int difficulty = (int)_level_of_difficulty;
            switch (game_mode)
            {
                case GameMode.kStory:
                {
                    stage_story_stage_difficulty_level_data data = Hub.data_mgr.GetStoryStageData(stage_data_id, difficulty);
                    if (data != null)
                        SetStageMonsters(data.MonsterID, data.MonsterLV, data.MonsterAI, data.StageLV);
                    // Reward data is read even when the stage data is null.
                    _result_reward_data = Hub.data_mgr.GetStoryStageRewardData(stage_data_id, difficulty);
                    break;
                }
                case GameMode.kAbyssBreak:
                {
                    stage_abyssbreakData data = Hub.data_mgr.GetAbyssBreakData(stage_data_id);
                    if (data != null)
                        SetStageMonsters(data.MonsterID, data.MonsterLV, data.MonsterAI, data.StageLV);
                    _result_reward_data = Hub.data_mgr.GetAbyssBreakRewardData(stage_data_id, difficulty);
                    break;
                }
                // From here on no mode sets reward data, so GetStageClearLevel can only return
                // NONE or D for them; spirit island reads monster levels from MonsterAutoLV.
                case GameMode.kSpiritIsland:
                {
                    stage_spiritislandData data = Hub.data_mgr.GetSpiritIslandData(stage_data_id);
                    if (data != null)
                        SetStageMonsters(data.MonsterID, data.MonsterAutoLV, data.MonsterAI, data.StageLV);
                    break;
                }
                case GameMode.kSkyAltar:
                {
                    stage_skyaltarData data = Hub.data_mgr.GetSkyAltarData(stage_data_id);
                    if (data != null)
                        SetStageMonsters(data.MonsterID, data.MonsterLV, data.MonsterAI, data.StageLV);
                    break;
                }
                case GameMode.kDungeon:
                {
                    stage_dungeonData data = Hub.data_mgr.GetDungeonStageData(stage_data_id);
                    if (data != null)
                        SetStageMonsters(data.MonsterID, data.MonsterLV, data.MonsterAI, data.StageLV);
                    break;
                }
                case GameMode.kRaid:
                {
                    stage_raidData data = Hub.data_mgr.GetRaidStageData(stage_data_id);
                    if (data != null)
                        SetStageMonsters(data.MonsterID, data.MonsterLV, data.MonsterAI, data.StageLV);
                    break;
                }
                case GameMode.kArcade:
                {
                    stage_arcadeData data = Hub.data_mgr.GetStageArcadeStageData(stage_data_id);
                    if (data != null)
                        SetStageMonsters(data.MonsterID, data.MonsterLV, data.MonsterAI, data.StageLV);
                    break;
                }
            }
        }

        /// <summary>
        /// Assigns references to the given arrays as they are.
        /// </summary>
        private void SetStageMonsters(int[] ids, int[] levels, int[] ais, float stage_level)
        {
            _monster_ids = ids;
            _monster_levels = levels;
            _monster_ais = ais;
            _stage_level = stage_level;
        }

        // 장면이 열리면 시작: 영웅과 스테이지 몬스터를 스폰 위치에 두고 기록을 새로 시작한다.
        public void StartStage()
        {
            // Resets timing, the end latch, both counters and pending skill or attack events
            // before spawning.
            _stage_start_time = Time.time;
            _stage_clear_time = -1.0f;
            _is_stage_end = false;
            _achievement_count = new InGameAchievementCount();
            _ingame_battle_count = new InGameBattleCount();
            _active_skill_event = null;
            _has_attack_event = false;

            UserData.Hero hero = Hub.user._selected_hero;
            // The hero is created only when none exists, so calling this again without ReleaseAll
            // keeps the current hero entity.
            if (_hero_entity == null && hero != null)
            {
                BaseEntity entity = CreateEntity(EntityCategory.kHero, hero._data_id, hero._level, GetSpawnPoint(kHeroSpawnPoint), true, BehaviorNodeType.kHero);
                entity.nick_name = hero._nickname;
                // Stats are copied from the hero's base stats, then HP and MP are filled to their
                // maxima.
                entity.final_stat.CopyFrom(hero._base_stat);
                entity.SetHp(entity.final_stat.GetMaxHp());
                entity.SetMp(entity.final_stat.GetMaxMp());
                // Fills at most kDefaultSkillSlot slots, skipping empty entries.
                for (int i = 0; i < hero._equip_skill_list.Length && i < BaseEntity.kDefaultSkillSlot; ++i)
                {
                    if (hero._equip_skill_list[i] != null)
                        entity.SetSkill(i, hero._equip_skill_list[i].data_id);
                }
                // This skeleton object is what DestroyHeroSkin destroys.
                _hero_game_obj = entity.skeleton_obj;
            }

            if (camera_handler != null && _hero_entity != null)
                camera_handler.FocusObject(_hero_entity.gameObject);

            for (int i = 0; i < _monster_ids.Length; ++i)
            {
                // Slots with id 0 or less are skipped. A missing level defaults to 0, and the AI
                // is set only when the table gives a positive value.
                if (_monster_ids[i] <= 0)
                    continue;

                int level = (i < _monster_levels.Length) ? _monster_levels[i] : 0;
                // The spawn name follows the slot number, so a skipped slot leaves its spawn point
                // unused; slot 2 uses spawn_point_3.
                Vector2 pos = GetSpawnPoint(kMonsterSpawnPoint + (i + 1));
                BaseEntity monster = CreateEntity(EntityCategory.kMonster, _monster_ids[i], level, pos, false, BehaviorNodeType.kDefaultMonster);
                if (monster != null && i < _monster_ais.Length && _monster_ais[i] > 0)
                    monster.ai = _monster_ais[i];
            }

            // 함께 싸우는 영웅 (시작 응답의 battle_hero_list): 번들을 읽는 모드만
            if (_game_mode == GameMode.kAbyssBreak || _game_mode == GameMode.kDungeon || _game_mode == GameMode.kSpiritIsland)
            {
                for (int i = 0; i < _multiplay_hero_list.Count; ++i)
                {
                    BattleHero party_hero = _multiplay_hero_list[i];
                    BaseEntity party = CreateEntity(EntityCategory.kNpcPlayer, party_hero.hero_data_id, party_hero.level, GetSpawnPoint(kHeroSpawnPoint), true, BehaviorNodeType.kFriendly);
                    if (party != null)
                        party.nick_name = party_hero.nickname;
                }
            }
        }

        // 적이 모두 쓰러지면 스테이지 클리어, 영웅이 쓰러지면 실패.
        private void CheckStageState()
        {
            // Nothing ends in town or after the end has latched.
            if (_is_stage_end || _game_mode == GameMode.kTown)
                return;

            bool has_hero = false;
            bool has_enemy = false;
            foreach (BaseEntity entity in _entities.Values)
            {
                if (entity.is_death)
                    continue;

                has_hero |= entity.category == EntityCategory.kHero;
                has_enemy |= GetSide(entity.category) == 2;
            }

            // Play continues while a living kHero and a living enemy-side entity both exist. No
            // enemy left counts as a clear even if the hero also fell; no hero with enemies left
            // is a failure.
            if (has_enemy && has_hero)
                return;

            _is_stage_end = true;
            if (!has_enemy)
            {
                _stage_clear_time = Time.time - _stage_start_time;
            }
            StartCoroutine(EndStage(!has_enemy));
        }

        private IEnumerator EndStage(bool is_clear)
        {
            // Without a game proxy after the delay, nothing is reported.
            yield return new WaitForSeconds(kStageEndDelay);

            if (Hub.game_proxy == null)
                yield break;

            SetIngameBattleCount();
            // Clear time is truncated to whole seconds and sent as 0 on failure; 47.8 seconds
            // becomes 47.
            long clear_time = is_clear ? (long)_stage_clear_time : 0;
            switch (_game_mode)
            {
                case GameMode.kStory:
                    Hub.game_proxy.EndStoryStage(is_clear, clear_time, _achievement_count, _ingame_battle_count);
                    break;
                case GameMode.kAbyssBreak:
                    Hub.game_proxy.EndAbyssBreakStage(is_clear, clear_time, _achievement_count, _ingame_battle_count);
                    break;
                case GameMode.kSkyAltar:
                    Hub.game_proxy.EndSkyAltarStage(is_clear, clear_time, _achievement_count, _ingame_battle_count);
                    break;
                case GameMode.kSpiritIsland:
                    Hub.game_proxy.EndSpiritIslandStage(is_clear, clear_time, _achievement_count, _ingame_battle_count);
                    break;
                case GameMode.kDungeon:
                    Hub.game_proxy.EndDungeonStage(is_clear, clear_time, _achievement_count, _ingame_battle_count);
                    break;
                case GameMode.kRaid:
                // Raid and arcade are reported only by the super peer.
                case GameMode.kArcade:
                    if (Hub.net_socket_client.is_super_peer)
                        Hub.net_socket_client.GetRaidClient().RequestEndRaid(is_clear);
                    break;
                case GameMode.kRealTimePvP:
                    Hub.net_socket_client.arena_client.RequestEndArena(is_clear);
                    break;
                case GameMode.kArenaAI:
                    Hub.game_proxy.EndArena1vs1PvePractice();
                    break;
                case GameMode.kArena3vs3:
                    Hub.game_proxy.EndArena3vs3(_arena_stage_uid, is_clear, _ingame_battle_count);
                    break;
            }
        }

        // 클리어 시간과 보상 표의 기준 시간으로 정한 등급 (클리어 전이면 NONE)
        public int GetStageClearLevel()
        {
            // Thresholds in ClearTime are checked in order, and the first at or above the clear
            // time gives S plus its index. With [60, 120, 180], a 90-second clear returns S + 1;
            // past every threshold, or with no reward data, the result is D.
            if (_stage_clear_time < 0.0f)
                return (int)StageClearLevel.STATE_CLEAR_LEVEL_NONE;

            if (_result_reward_data != null)
            {
                int[] clear_time = _result_reward_data.ClearTime;
                for (int i = 0; i < clear_time.Length; ++i)
                {
                    if (_stage_clear_time <= clear_time[i])
                        return (int)StageClearLevel.STATE_CLEAR_LEVEL_S + i;
                }
            }
            return (int)StageClearLevel.STATE_CLEAR_LEVEL_D;
        }

        public void AchieveMonsterClear(BaseEntity entity)
        {
            // Other categories count nothing but still trigger the stage-state check.
            if (entity.category == EntityCategory.kMonster)
                _achievement_count.monster_clear_count++;
            else if (entity.category == EntityCategory.kTorsaLio)
                _achievement_count.torsalio_clear_count++;

            CheckStageState();
        }

        public void AchieveActiveSkill(SkillState skill)
        {
            // Skill types not listed count as normal attacks or shifts.
            switch (skill._skill_data.SkillType)
            {
                case SkillType.kSuper:
                    _achievement_count.super_skill_count++;
                    break;
                case SkillType.kBoss:
                    _achievement_count.boss_skill_count++;
                    break;
                case SkillType.kActive:
                    _achievement_count.active_skill_count++;
                    break;
                default:
                    _achievement_count.attack_or_shift_count++;
                    break;
            }
        }

        // 스킬별 최대 대미지 기록 (attack: 물리, spell: 마법)
        public void GetIngameBattleInfo(int skill_slot, int skill_id, bool is_critical, float attack, float spell)
        {
            // The default slot and the other slots keep separate overall maxima of attack plus
            // spell, split by critical. Per skill, attack and spell maxima are kept apart.
            InGameBattleCount count = _ingame_battle_count;
            float damage = attack + spell;
            if (skill_slot == BaseEntity.kDefaultSkillSlot)
            {
                if (is_critical)
                    count.default_critical_attack_max = Mathf.Max(count.default_critical_attack_max, damage);
                else
                    count.default_attack_max = Mathf.Max(count.default_attack_max, damage);
            }
            else
            {
                if (is_critical)
                    count.skill_critical_attack_max = Mathf.Max(count.skill_critical_attack_max, damage);
                else
                    count.skill_attack_max = Mathf.Max(count.skill_attack_max, damage);
            }

            // skill_list is an array; it is copied into a list to search and written back only
            // when a new entry is added. Existing entries are updated through the object Find
            // returns.
            List<GameBattleSkill> skill_list = new List<GameBattleSkill>(count.skill_list ?? new GameBattleSkill[0]);
            GameBattleSkill battle_skill = skill_list.Find(s => s.skill_id == skill_id);
            if (battle_skill == null)
            {
                battle_skill = new GameBattleSkill { skill_id = skill_id };
                skill_list.Add(battle_skill);
                count.skill_list = skill_list.ToArray();
            }

            if (is_critical)
            {
                battle_skill.max_critical_attack = Mathf.Max(battle_skill.max_critical_attack, attack);
                battle_skill.max_critical_spell = Mathf.Max(battle_skill.max_critical_spell, spell);
            }
            else
            {
                battle_skill.max_attack = Mathf.Max(battle_skill.max_attack, attack);
                battle_skill.max_spell = Mathf.Max(battle_skill.max_spell, spell);
            }
        }

        // 끝난 전투의 영웅 상태를 기록에 넣는다.
        public void SetIngameBattleCount()
        {
            // Without a hero the snapshot is skipped and the earlier values stay.
            if (_hero_entity == null)
                return;

            _ingame_battle_count.client_hero_level = _hero_entity.level;
            _ingame_battle_count.hero_max_hp = _hero_entity.final_stat.GetMaxHp();
            _ingame_battle_count.hero_max_mp = _hero_entity.final_stat.GetMaxMp();
            _ingame_battle_count.hero_cur_hp = _hero_entity.hp;
            _ingame_battle_count.hero_cur_mp = _hero_entity.mp;
        }

        // 상대가 나간 뒤: 그 편이 더 없으면 판을 끝낸다.
        public void OnRunningGame(EntityCategory category)
        {
            CheckStageState();
        }

        public bool IsCanPlayAgain()
        {
            // Only story, abyss break and sky altar can replay, and only with a positive stage id.
            switch (_game_mode)
            {
                case GameMode.kStory:
                case GameMode.kAbyssBreak:
                case GameMode.kSkyAltar:
                    return _stage_data_id > 0;
            }
            return false;
        }

        #endregion

        #region Server

        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            // A non-zero error code returns false without changing any state; message ids not
            // listed also return false.
            switch (msg.rmi_id)
            {
                case RmiID.kStartStoryStage:
                case RmiID.kStartAbyssBreakStage:
                case RmiID.kStartSkyAltarStage:
                case RmiID.kStartSpiritIslandStage:
                case RmiID.kStartDungeonStage:
                    if ((int)msg.error_code != 0)
                        return false;

                    if (msg.cmd_result != null && msg.cmd_result.battle_hero_list != null)
                    {
                        // The party list is taken from the response, or emptied, so StartStage and
                        // the bundle list see only this run's party.
                        _multiplay_hero_list = msg.cmd_result.battle_hero_list;
                    }
                    else
                    {
                        _multiplay_hero_list = new List<BattleHero>();
                    }
                    // 정령의 섬은 정령의 섬 화면에서 고른 스테이지로 들어간다.
                    if (msg.rmi_id == RmiID.kStartSpiritIslandStage)
                        SetStage(GameMode.kSpiritIsland, Hub.user._selected_hero._select_spirit_island_stage_id);
                    // Releases entities and layout before opening the in-game scene. The start
                    // responses other than spirit island keep the stage picked earlier by
                    // SetStage.
                    ReleaseAll();
                    Hub.scene_mgr.ChangeScene(SceneIndex.kInGame);
                    return true;

                case RmiID.kEndStoryStage:
                case RmiID.kEndAbyssBreakStage:
                case RmiID.kEndSkyAltarStage:
                case RmiID.kEndSpiritIslandStage:
                case RmiID.kEndDungeonStage:
                case RmiID.kEndArena1vs1PvePractice:
                case RmiID.kEndArena3vs3:
                    if ((int)msg.error_code != 0)
                        return false;

                    // 답의 영웅(레벨, 경험치)과 스토리 스테이지, 어비스 현황을 반영하고, 레벨이 오르면 레벨 업을 보인다.
                    if (msg.cmd_result != null)
                    {
                        // last_level is captured before Init overwrites the hero, so a level rise
                        // can be detected.
                        UserData.Hero hero = Hub.user._selected_hero;
                        int last_level = hero._level;
                        hero.Init(msg.cmd_result.hero);
                        hero.ClearStoryStage(msg.cmd_result.story_stage_inventory);
                        hero.SetAbyssBreakInventory(msg.cmd_result.abyss_break_inventory);
                        if (hero._level > last_level && Hub.in_game_hud != null)
                            Hub.in_game_hud.StartLevelUp(hero._level);
                    }

                    // 실패면 실패 팝업, 클리어면 반복 전투는 다시, 아니면 로비로
                    if (_stage_clear_time < 0.0f)
                        StageFailurePopup.Open();
                    else if (_is_repeat_battle)
                        GotoPlayAgain();
                    else
                        GoToFailedLobby();
                    return true;
            }
            return false;
        }

        #endregion

        #region Scene change

        /// <summary>
        /// Every scene change made here releases entities and layout first.
        /// </summary>
        private void ChangeScene(SceneIndex scene)
        {
            ReleaseAll();
            Hub.scene_mgr.ChangeScene(scene);
        }

        /// <summary>
        /// Keeps the mode and stage selection; only entities, stage layout, loading extras and
        /// input state are reset.
        /// </summary>
        public void ReleaseAll()
        {
            // Ids are copied first because FreeBaseEntity removes entries from _entities during
            // the loop.
            List<int> ids = new List<int>(_entities.Keys);
            for (int i = 0; i < ids.Count; ++i)
            {
                FreeBaseEntity(ids[i]);
            }
            _entities.Clear();
            _hero_entity = null;
            for (int i = 0; i < _enemy_entity.Length; ++i)
            {
                _enemy_entity[i] = null;
            }

            _spawn_points.Clear();
            _treasure_chests.Clear();
            _trigger_objects.Clear();
            _scroll_areas.Clear();
            _guide_objects.Clear();
            _stage_monster_list.Clear();
            _etc_bundle_list.Clear();

            _active_skill_event = null;
            _has_attack_event = false;
            _joystick_dir = Vector2.zero;
            _is_direction = false;
        }

        /// <summary>
        /// Resetting the mode to town means CheckStageState and bundle loading treat the next scene
        /// as town.
        /// </summary>
        public void GoToTown()
        {
            _game_mode = GameMode.kTown;
            ChangeScene(SceneIndex.kTown);
        }

        // 끝난(실패한) 모드의 로비로
        public void GoToFailedLobby()
        {
            // Modes without a lobby case, town included, go to the town scene; the mode is reset
            // to town before the change.
            SceneIndex lobby = SceneIndex.kTown;
            switch (_game_mode)
            {
                case GameMode.kStory: lobby = SceneIndex.kStory; break;
                case GameMode.kSpiritIsland: lobby = SceneIndex.kSpiritIsland; break;
                case GameMode.kAbyssBreak: lobby = SceneIndex.kAbyssBreak; break;
                case GameMode.kSkyAltar: lobby = SceneIndex.kSkyAltar; break;
                case GameMode.kDungeon: lobby = SceneIndex.kDungeon; break;
                case GameMode.kRaid: lobby = SceneIndex.kRaid; break;
                case GameMode.kArenaAI:
                case GameMode.kArena3vs3:
                case GameMode.kRealTimePvP: lobby = SceneIndex.kArenaMain; break;
                case GameMode.kArcade: lobby = SceneIndex.kArcade; break;
            }
            _game_mode = GameMode.kTown;
            ChangeScene(lobby);
        }

        // 같은 스테이지를 다시: 서버에 시작을 다시 요청한다 (응답에서 장면을 연다).
        public void GotoPlayAgain()
        {
            // The same three modes IsCanPlayAgain accepts are restarted through the server, and
            // the scene opens from the start response; every other mode goes to its lobby.
            switch (_game_mode)
            {
                case GameMode.kStory:
                    Hub.game_proxy.StartStoryStage(_stage_data_id);
                    break;
                case GameMode.kAbyssBreak:
                    Hub.game_proxy.StartAbyssBreakStage(_stage_data_id, 0, false);
                    break;
                case GameMode.kSkyAltar:
                    Hub.game_proxy.StartSkyAltarStage(_stage_data_id);
                    break;
                default:
                    GoToFailedLobby();
                    break;
            }
        }

        /// <summary>
        /// Unlike GoToTown, this adds the town scene before changing to the target scene.
        /// </summary>
        private void GoToTownScene(SceneIndex scene)
        {
            _game_mode = GameMode.kTown;
            ReleaseAll();
            Hub.scene_mgr.AddScene(SceneIndex.kTown);
            Hub.scene_mgr.ChangeScene(scene);
        }

        public void OnClickShop() { GoToTownScene(SceneIndex.kShop); }
        public void OnClickPetArcademy() { GoToTownScene(SceneIndex.kPetAcademy); }
        public void OnClickAlchemy() { GoToTownScene(SceneIndex.kAlchemy); }
        public void OnClickSkill() { GoToTownScene(SceneIndex.kSkill); }
        public void OnClickSmith() { GoToTownScene(SceneIndex.kSmith); }

        /// <summary>
        /// SetStage runs first so the new scene reads the raid's monster data. The arena methods
        /// below only set the mode, since SetStage has no arena case.
        /// </summary>
        public void GoToRaidField(int raid_stage_data_id)
        {
            SetStage(GameMode.kRaid, raid_stage_data_id);
            ChangeScene(SceneIndex.kInGame);
        }

        public void GoToArcadeField(int arcade_stage_data_id)
        {
            SetStage(GameMode.kArcade, arcade_stage_data_id);
            ChangeScene(SceneIndex.kInGame);
        }

        public void GoTo1vs1ArenaField()
        {
            _game_mode = GameMode.kArenaAI;
            ChangeScene(SceneIndex.kInGame);
        }

        public void GoTo3vs3ArenaField()
        {
            _game_mode = GameMode.kArena3vs3;
            ChangeScene(SceneIndex.kInGame);
        }

        public void GoToPvPArenaField()
        {
            _game_mode = GameMode.kRealTimePvP;
            ChangeScene(SceneIndex.kInGame);
        }

        // 아레나 오류 뒤 아레나 대전 로비로
        public void GoToArenaPvP()
        {
            // Leaves the socket session only when connected, then returns to the arena lobby as
            // town mode.
            if (Hub.net_socket_client.is_connected)
                Hub.net_socket_client.Leaved();

            _game_mode = GameMode.kTown;
            ChangeScene(SceneIndex.kArenaPVP);
        }

        public void CancelFriendlyMatching()
        {
            if (Hub.net_socket_client.is_connected)
                Hub.net_socket_client.Leaved();
        }

        public void ErrorFriendlyMatching()
        {
            CancelFriendlyMatching();
            GoToTown();
        }

        public void OpenArena1vs1()
        {
            // Does nothing unless the current scene is an IngameScene.
            IngameScene scene = Hub.scene_mgr.current_scene as IngameScene;
            if (scene != null)
            {
                scene.arena1vs1_hud = Arena1vs1Hud.Open();
                scene.SetArenaHud();
            }
        }

        #endregion

        #region Hero skin and bundles

        public static void ResetSkeletonDataAsset(SkeletonAnimation skeleton)
        {
            // Clears all animation tracks and returns the skeleton to its setup pose.
            skeleton.state.ClearTracks();
            skeleton.skeleton.SetToSetupPose();
        }

        public void DestroyHeroSkin()
        {
            if (_hero_game_obj != null)
            {
                Destroy(_hero_game_obj);
                _hero_game_obj = null;
            }
        }

        /// <summary>
        /// Equipment types that have skin parts; skin updates and bundle lists both walk them in
        /// this order.
        /// </summary>
        private static readonly ItemType[] kSkinParts = { ItemType.kHelmet, ItemType.kArmor, ItemType.kWeapon, ItemType.kPants, ItemType.kBelt, ItemType.kWing };

        private static item_equip_modelData GetEquipModel(UserData.ItemBase item)
        {
            UserData.EquipmentItem equipment = item as UserData.EquipmentItem;
            // An equipment item's own model_id wins when positive; otherwise the item table's
            // ModelID is used.
            int model_id = (equipment != null && equipment.model_id > 0) ? equipment.model_id : Hub.data_mgr.GetItemData(item.data_id).ModelID;
            return Hub.data_mgr.GetEquipModelData(model_id);
        }

        // 장비의 모델로 영웅의 부위 스킨을 바꾼다. is_default_parts 면 장비가 없는 부위는 기본 스킨으로.
        public void UpdateHeroSkin(GameObject hero_obj, ClassType class_type, Dictionary<ItemType, UserData.ItemBase> equip_items, bool is_default_parts = true)
        {
            // Heroes without a CostumeSkinExtend component are left unchanged.
            CostumeSkinExtend costume = hero_obj.GetComponent<CostumeSkinExtend>();
            if (costume == null)
                return;

            // InitSkin and EndSkin bracket the per-part changes. With is_default_parts false,
            // unequipped parts are not touched.
            costume.InitSkin();
            for (int i = 0; i < kSkinParts.Length; ++i)
            {
                UserData.ItemBase item;
                item_equip_modelData model = equip_items.TryGetValue(kSkinParts[i], out item) ? GetEquipModel(item) : null;
                if (model != null)
                    costume.SetSkin(class_type, kSkinParts[i], ResourcePath.GetCustomPartsPath(class_type, kSkinParts[i], model.File));
                else if (is_default_parts)
                    costume.SetSkin(class_type, kSkinParts[i], ResourcePath.GetDefaulPartsPath(class_type, kSkinParts[i]));
            }
            costume.EndSkin();
        }

        private static void AddStringList(List<string> list, string item)
        {
            // Skips null or empty names and duplicates and keeps first-insertion order; the
            // Contains check makes each add linear in the list size.
            if (!string.IsNullOrEmpty(item) && !list.Contains(item))
                list.Add(item);
        }

        private static void AddListToList(List<string> from, List<string> to)
        {
            for (int i = 0; i < from.Count; ++i)
            {
                AddStringList(to, from[i]);
            }
        }

        // 영웅 하나에 필요한 번들: 클래스, 클래스 이펙트, 장비 모델, 서번트 모델
        public List<string> GetBundleList(ClassType class_type, Dictionary<ItemType, UserData.ItemBase> equip_items, UserData.PetItem pet_item)
        {
            List<string> list = new List<string>();
            // Class bundle, shared hero effect prefab bundle and class effect bundle come first.
            // Then comes one bundle per skin part: the equipped model's prefab, or the class
            // default atlas for that part.
            AddStringList(list, AssetBundlePath.GetHeroClassPath(class_type));
            AddStringList(list, AssetBundlePath.GetHeroEffectPrefabBundlePath());
            AddStringList(list, AssetBundlePath.GetHeroEffectBundlePath(class_type));

            for (int i = 0; i < kSkinParts.Length; ++i)
            {
                UserData.ItemBase item;
                item_equip_modelData model = (equip_items != null && equip_items.TryGetValue(kSkinParts[i], out item)) ? GetEquipModel(item) : null;
                AddStringList(list, (model != null) ? model.Prefab : AssetBundlePath.GetAtlasBundlePath(class_type, kSkinParts[i]));
            }

            if (pet_item != null)
            {
                // The pet's ModelID is passed to the one-argument overload, which treats it as a
                // monster data id.
                AddListToList(GetBundleList(Hub.data_mgr.GetItemData(pet_item.data_id).ModelID), list);
            }
            return list;
        }

        private List<string> GetBundleList(int hero_data_id, Dictionary<ItemType, UserData.ItemBase> equip_items, UserData.PetItem pet_item)
        {
            heroData hero_data = Hub.data_mgr.GetHeroData(hero_data_id);
            // Unknown hero ids give an empty list.
            return (hero_data != null) ? GetBundleList(hero_data.Class, equip_items, pet_item) : new List<string>();
        }

        public List<string> GetBundleList(BattleHero battle_hero)
        {
            Dictionary<ItemType, UserData.ItemBase> equip_items = new Dictionary<ItemType, UserData.ItemBase>();
            UserData.PetItem pet_item = null;
            if (battle_hero.item_preset != null)
            {
                if (battle_hero.item_preset.equipment_item_list != null)
                {
                    foreach (UserData.EquipmentItem item in battle_hero.item_preset.equipment_item_list)
                    {
                        // Items are keyed by their table ItemType, so with two items of one type
                        // the last wins.
                        equip_items[Hub.data_mgr.GetItemData(item.data_id).ItemType] = item;
                    }
                }
                pet_item = battle_hero.item_preset.pet_item;
            }
            return GetBundleList(battle_hero.hero_data_id, equip_items, pet_item);
        }

        public List<string> GetBundleList(HeroSaveData hero_save_data)
        {
            // Class defaults only: no equipment or pet is read from save data.
            return GetBundleList(hero_save_data._simple_hero.data_id, null, null);
        }

        public List<string> GetBundleList(BMCommon.HeroInfoDto hero_info_dto)
        {
            // Starts from class defaults and adds equipped model prefabs on top, so default
            // atlases for equipped parts stay in the list too. A positive wrapped model id
            // overrides the item table's ModelID.
            List<string> list = GetBundleList(hero_info_dto._data_id, null, null);
            heroData hero_data = Hub.data_mgr.GetHeroData(hero_info_dto._data_id);
            for (int i = 0; hero_data != null && i < hero_info_dto._equip_item_list.Count; ++i)
            {
                BMCommon.ItemInfoDto item = hero_info_dto._equip_item_list[i];
                int model_id = (item._wrapped_model_id > 0) ? item._wrapped_model_id : Hub.data_mgr.GetItemData(item._data_id).ModelID;
                item_equip_modelData model = Hub.data_mgr.GetEquipModelData(model_id);
                if (model != null)
                    AddStringList(list, model.Prefab);
            }
            if (hero_info_dto._servant != null && hero_info_dto._servant._data_id > 0)
            {
                AddListToList(GetBundleList(Hub.data_mgr.GetItemData(hero_info_dto._servant._data_id).ModelID), list);
            }
            return list;
        }

        // 몬스터 하나에 필요한 번들: 모델과 페이즈 스킬의 이펙트
        public List<string> GetBundleList(int monster_data_id)
        {
            List<string> list = new List<string>();
            monsterData monster_data = Hub.data_mgr.GetMonsterData(monster_data_id);
            if (monster_data == null)
                return list;

            AddStringList(list, monster_data.Spinedata);
            AddStringList(list, AssetBundlePath.GetEnemyEffectPrefabBundlePath());

            // Each positive id across the four phase arrays that has animation data adds its
            // bundle name.
            monster_phaseData phase_data = Hub.data_mgr.GetMonsterPhaseData(monster_data.PhaseID);
            if (phase_data != null)
            {
                int[][] phases = { phase_data.Phase1, phase_data.Phase2, phase_data.Phase3, phase_data.Phase4 };
                for (int i = 0; i < phases.Length; ++i)
                {
                    for (int j = 0; j < phases[i].Length; ++j)
                    {
                        skill_animationData animation_data = (phases[i][j] > 0) ? Hub.data_mgr.GetSkillAnimationData(phases[i][j]) : null;
                        if (animation_data != null)
                            AddStringList(list, animation_data.BundleName);
                    }
                }
            }
            return list;
        }

        // 내 영웅의 번들
        public List<string> GetHeroBundleList()
        {
            UserData.Hero hero = Hub.user._selected_hero;
            Dictionary<ItemType, UserData.ItemBase> equip_items = new Dictionary<ItemType, UserData.ItemBase>();
            UserData.PetItem pet_item = null;
            // Pet items are split out; every other equipped item is keyed by its table item type.
            foreach (var pair in hero._equip_items)
            {
                if (pair.Value is UserData.PetItem)
                    pet_item = pair.Value as UserData.PetItem;
                else
                    equip_items[Hub.data_mgr.GetItemData(pair.Value.data_id).ItemType] = pair.Value;
            }
            return GetBundleList(hero._data_id, equip_items, pet_item);
        }

        #endregion
    }
}
