/*
 * Draws a horizontal mini-map on the in-game HUD and updates it every frame with pooled icons for
 * enemies and helper units, plus a slider showing the hero's position. Open loads the prefab from
 * an asset bundle, parents it under the HUD canvas and calls InitMiniMap, which resets the icons
 * and reads the whole-zone bounds from the camera handler. Update then calls Repaint each frame.
 * Repaint refills the entity lists from the game world, resizes the icon pools to match, and turns
 * world coordinates into fractions of those bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class HudMiniMap : MonoBehaviour
    {
        private const string kBundlePath = "05_ingame_hud";
        private const string kResourcePath = "05_ingame_navigation_set";

        [SerializeField] private GameObject _top_frame;
        [SerializeField] private GameObject _bottom_frame;
        [SerializeField] private GameObject _slider_frame;
        [SerializeField] private GameObject[] _icon_frame;
        [SerializeField] private GameObject[] _hero_icon;
        [SerializeField] private GameObject _slider_crystal_icon;
        [SerializeField] private GameObject _slider_boss_icon;
        [SerializeField] private Slider _hero_slider;
        [SerializeField] private Slider _zone_slider;

        [SerializeField] private GameObject _enemy_parent;
        [SerializeField] private GameObject _hero_parent;

        [SerializeField] private GameObject _enemy_unit;
        [SerializeField] private GameObject _hero_unit;

        /// <summary>
        /// Refilled every frame by Repaint with the helper and enemy entities, and the boss
        /// reference, that the game world reports.
        /// </summary>
        private readonly List<BaseEntity>       _helper      = new List<BaseEntity>();
        private readonly List<BaseEntity>       _enemies     = new List<BaseEntity>();
        private          BaseEntity             _boss_entity = null;
        private          BaseEntity             _hero_entity = null;
        private readonly int[]                  _enemy_count = new int[3];
        /// <summary>
        /// Last seen value of the game world's interface visibility; Repaint only touches the
        /// slider frame when this changes.
        /// </summary>
        private          bool                   _view        = false;
        /// <summary>
        /// World bounds copied from the camera handler in InitMiniMap; positions are normalized as
        /// (x - _map_left) / (_map_right - _map_left), and likewise for y with top and bottom.
        /// </summary>
        private          float                  _map_left    = 0;
        private          float                  _map_right;
        private          float                  _map_top = 0;
        private          float                  _map_bottom;
        private          float                  _zone_left = 0;
        private          float                  _zone_right;
        /// <summary>
        /// Caller's choice to show the slider frame; Repaint shows the frame only when both this
        /// and _view are true.
        /// </summary>
        private          bool                   _top_view = false;

        /// <summary>
        /// Each icon unit sits in either the pool or the active list of its kind; after each Check
        /// call the active count equals the number of entities passed in.
        /// </summary>
        private readonly List<NavigationEnemyIcon> _enemies_pool    = new List<NavigationEnemyIcon>();
        private readonly List<NavigationEnemyIcon> _active_enemies  = new List<NavigationEnemyIcon>();
        private readonly List<NavigationHeroIcon>  _helper_pool     = new List<NavigationHeroIcon>();
        private readonly List<NavigationHeroIcon>  _active_helper   = new List<NavigationHeroIcon>();

        [System.Serializable]
        public class FaceIcon
        {
            public GameObject[] _icon;
        }

        [System.Serializable]
        public class FriendIcon
        {
            public GameObject[]   _friend;
            public FaceIcon[]     _face;
        }

        [SerializeField] private FriendIcon[]   _friend_icon;
        [SerializeField] private GameObject[]   _enemy_icon;
        [SerializeField] private GameObject[]   _boss_icon;

        /// <summary>
        /// Loads the prefab, attaches it under the HUD canvas without keeping world position,
        /// initializes it, then applies top_frame, overriding the _top_view = true that InitMiniMap
        /// sets.
        /// </summary>
        public static HudMiniMap Open(bool top_frame = true)
        {
            var bundle = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            bundle.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Hud").transform, false);
            var mini_map = bundle.GetComponent<HudMiniMap>();
            mini_map.InitMiniMap();
            mini_map.HideTopSlider(top_frame);
            return mini_map;
        }

        public void InitMiniMap()
        {
            _slider_frame.SetActive(true);
            
            for(int i = 0; i < _icon_frame.Length; ++i)
            {
                _icon_frame[i].SetActive(true);
            }

            _slider_crystal_icon.SetActive(false);
            _slider_boss_icon.SetActive(true);
            _view       = true;
            _top_view   = true;

            for(int i = 0; i < _enemy_count.Length; ++i)
            {
                _enemy_count[i] = 0;
            }
            
            // Fixed counts: two entries of _friend_icon, _enemy_icon and _boss_icon, two friend
            // and face slots each and six face icons per slot, so the serialized arrays must be at
            // least that long or this throws.
            for(int i = 0; i < 2; ++i)
            {
                for(int j = 0; j < 2; ++j)
                {
                    _friend_icon[i]._friend[j].SetActive(false);

                    for(int k = 0; k < 6; ++k)
                    {
                        _friend_icon[i]._face[j]._icon[k].SetActive(false);
                    }
                }

                _enemy_icon[i].SetActive(false);
                _boss_icon[i].SetActive(false);
            }

            ClearInfo();

            // The bounds are read only here and Repaint never refreshes them, so new bounds need
            // another InitMiniMap call.
            _hero_entity    = Hub.game_world.hero_entity;
            _map_left       = Hub.game_world.camera_handler.all_zone_sx;
            _map_right      = Hub.game_world.camera_handler.all_zone_ex;
            _map_top        = Hub.game_world.camera_handler.all_zone_sy;
            _map_bottom     = Hub.game_world.camera_handler.all_zone_ey;
            _zone_left      = 0;
            _zone_right     = 0;
            var hero_data   = Hub.data_mgr.GetHeroData(_hero_entity.data_id);
            // Class values are taken as starting at 1, so class 1 shows _hero_icon[0]; the hero
            // entity and its data must exist by this point.
            _hero_icon[(int)hero_data.Class - 1].SetActive(true);
            _zone_slider.value  = 0;
            _view               = true;
        }

        public void SetBossIcon(bool view)
        {
            _slider_boss_icon.SetActive(view);
        }

        public void SetCrystalIcon(bool view)
        {
            _slider_crystal_icon.SetActive(view);
        }

        /// <summary>
        /// Zeroing the anchored position after reparenting snaps the frame to the new parent's
        /// anchor instead of keeping its old offset.
        /// </summary>
        public void SetPosition(bool top)
        {
            if(top)
            {
                _slider_frame.transform.SetParent(_top_frame.transform);
            }
            else
            {
                _slider_frame.transform.SetParent(_bottom_frame.transform);
            }

            var rect = _slider_frame.GetComponent<RectTransform>();
            if(null != rect)
            {
                rect.anchoredPosition = Vector2.zero;
            }
        }

        private void ClearInfo()
        {
            _helper.Clear();
            _enemies.Clear();
            _boss_entity = null;
        }

        public void HideTopSlider(bool view)
        {
            _top_view = view;
            _slider_frame.SetActive(_top_view);
        }

        /// <summary>
        /// Destroys the whole mini-map object, not just this component; the one-argument call
        /// resolves to Object.Destroy.
        /// </summary>
        public void Destroy()
        {
            Destroy(gameObject);
        }

        void Update()
        {
            Repaint();
        }

        private int InMap(Vector2 pos)
        {
            if(pos.x < _zone_left)
            {
                return 0;
            }
            else if(pos.x > _zone_right)
            {
                return 1;
            }
            return 2;
        }

        private void CheckEnemyActive(List<BaseEntity> enemies)
        {            
            // Grows the pool until pooled plus active units cover the entity count, e.g. 3 active,
            // 1 pooled and 6 enemies instantiate 2 more; units are recycled, never destroyed.
            int size = (_active_enemies.Count + _enemies_pool.Count);
            if(enemies.Count > size)
            {
                size = enemies.Count - size;
                
                for(int i = 0; i < size; ++i)
                {
                    var unit = Instantiate(_enemy_unit, _enemy_parent.transform, false).GetComponent<NavigationEnemyIcon>();
                    _enemies_pool.Add(unit);
                }
            }

            if(enemies.Count > _active_enemies.Count)
            {
                // Takes units from the front of the pool, or returns them from the front of the
                // active list, until the active count matches the entity count.
                for(int i = enemies.Count - _active_enemies.Count; i > 0; --i)
                {
                    var unit = _enemies_pool[0];
                    unit.gameObject.SetActive(true);
                    _active_enemies.Add(unit);
                    _enemies_pool.Remove(unit);
                }
            }
            else if(enemies.Count < _active_enemies.Count)
            {
                for(int i = _active_enemies.Count - enemies.Count; i > 0; --i)
                {
                    var unit = _active_enemies[0];
                    unit.gameObject.SetActive(false);
                    _enemies_pool.Add(unit);
                    _active_enemies.Remove(unit);
                }
            }

            // Icons match entities by index, so one icon may follow a different enemy from frame
            // to frame; e.g. map 0 to 200 and x 50 give left 0.25.
            for(int i = 0; i < enemies.Count; ++i)
            {
                float left  = (enemies[i].position.x - _map_left) / (_map_right - _map_left);
                float top   = (enemies[i].position.y - _map_top) / (_map_bottom - _map_top);
                _active_enemies[i].SetPosition(left, top);
            }
        }

        /// <summary>
        /// Same pooling as CheckEnemyActive, but with hero units and only a horizontal fraction
        /// plus an icon index.
        /// </summary>
        private void CheckHelperActive(List<BaseEntity> helper)
        {
            int size = (_active_helper.Count + _helper_pool.Count);
            if(helper.Count > size)
            {
                size = helper.Count - size;
                
                for(int i = 0; i < size; ++i)
                {
                    var unit = Instantiate(_hero_unit, _hero_parent.transform, false).GetComponent<NavigationHeroIcon>();
                    _helper_pool.Add(unit);
                }
            }

            if(_helper.Count > _active_helper.Count)
            {
                for(int i = helper.Count - _active_helper.Count; i > 0; --i)
                {
                    var unit = _helper_pool[0];
                    unit.gameObject.SetActive(true);
                    _active_helper.Add(unit);
                    _helper_pool.Remove(unit);
                }
            }
            else if(helper.Count < _active_helper.Count)
            {
                for(int i = _active_helper.Count - helper.Count; i > 0; --i)
                {
                    var unit = _active_helper[0];
                    unit.gameObject.SetActive(false);
                    _helper_pool.Add(unit);
                    _active_helper.Remove(unit);
                }
            }

            for(int i = 0; i < helper.Count; ++i)
            {
                // Friendly players get their icon index from hero class minus 1; other helpers
                // take the tens digit of data_id minus 1, e.g. 1234 gives 34, then 3, then index
                // 2.
                int index = 0;
                if(_helper[i].category == EntityCategory.kPlayerFriendly)
                {
                    var hero_data = Hub.data_mgr.GetHeroData(_helper[i].data_id);
                    index = (int)hero_data.Class - 1;
                }
                else
                {
                    index = (_helper[i].data_id % 100 / 10 - 1);
                }
                float left  = (helper[i].position.x - _map_left) / (_map_right - _map_left);
                _active_helper[i].SetPosition(index, left);
            }
        }

        /// <summary>
        /// The slider frame is set only when the interface visibility flips, so changes made to it
        /// by other code between flips stay in place.
        /// </summary>
        private void Repaint()
        {
            if(_view != Hub.game_world.visible_interface)
            {
                _view = Hub.game_world.visible_interface;
                _slider_frame.SetActive(_view && _top_view);
            }

            // The lists are emptied first, so this frame's contents come only from this FindEntity
            // call.
            ClearInfo();
            Hub.game_world.FindEntity(_helper, _enemies, ref _boss_entity);
            CheckEnemyActive(_enemies);
            CheckHelperActive(_helper);

            // Skips the hero slider when the map width is zero or negative, which would divide by
            // zero or invert the fraction.
            if(_map_left < _map_right)
            {
                _hero_slider.value = (_hero_entity.position.x - _map_left) / (_map_right - _map_left);
            }
        }
    }
}
