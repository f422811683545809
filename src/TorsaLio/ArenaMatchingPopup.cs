/*
 * Shows the arena matching screen with up to three hero cards per side, for both 1-vs-1 and
 * 3-vs-3. Each side's cards are parallel arrays indexed by slot, so element i of every 1P array
 * belongs to the same card. Open1vs1 or Open3vs3 loads and parents the popup and fills the
 * player's side. Arena1vs1Matching or Arena3vs3Matching later fills the opponent side and starts
 * the VS Spine animation, whose completion moves on. Setup pushes EscapeClose onto the
 * EscapeManager, Start locks escape, and OnDestroy unlocks it and pops the entry unless
 * EscapeClose already ran.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using BMCommon;
using TorsaLio.GameServer;
using TorsaLio.Network;

namespace TorsaLio
{
    public class ArenaMatchingPopup : MonoBehaviour
    {
        private const string kBundlePath = "09_arena_matching";
        private const string kResourcePath = "pop_arena_start_(vs_card)_(new)";

        private const string kCardPath = "card_arena_";

        /// <summary>
        /// Per-slot card objects for the player's side; the loops below index slots 0 to 2, so
        /// every card array needs at least three elements.
        /// </summary>
        [Header("[1P]")]
        [SerializeField]
        private GameObject[] _1p_hero_obj;

        [SerializeField]
        private GameObject[] _1p_hero_spine_obj;

        [SerializeField]
        private SkeletonAnimation[] _1p_skeleton_animation;

        [SerializeField]
        private Text[] _1p_hero_lv;

        [SerializeField]
        private Text[] _1p_hero_name;

        [Header("[2P]")]
        [SerializeField]
        private GameObject[] _2p_hero_obj;

        [SerializeField]
        private GameObject[] _2p_hero_spine_obj;

        [SerializeField]
        private SkeletonAnimation[] _2p_skeleton_animation;

        [SerializeField]
        private Text[] _2p_hero_lv;

        [SerializeField]
        private Text[] _2p_hero_name;

        [Header("[Button / Vs]")]
        [SerializeField]
        private GameObject _btn_set_obj;

        [SerializeField]
        private GameObject _vs_obj;

        [SerializeField]
        private SkeletonAnimation _vs_skeleton_animation;

        private EscapeManager _escape_manager { get; set; }

        private bool _is_escape_close_apply { get; set; }

        public static ArenaMatchingPopup Open1vs1(HeroInfoDto hero_info_dto, int score)
        {
            GameObject popup_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            popup_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            ArenaMatchingPopup popup = popup_prefab.GetComponent<ArenaMatchingPopup>();
            popup.Init1vs1(hero_info_dto, score);

            return popup;
        }

        /// <summary>
        /// Sets up slot 0 on each side for a single hero; unlike Init3vs3 it leaves the header UI
        /// as it is.
        /// </summary>
        public void Init1vs1(HeroInfoDto hero_info_dto, int score)
        {
            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);


            // Starts at 1: slots 1 and 2 are hidden, while slot 0 is switched on below whatever
            // its earlier state.
            for (int i = 1; i < 3; ++i)
            {
                _1p_hero_obj[i].SetActive(false);
                _2p_hero_obj[i].SetActive(false);
            }

            var hero = Hub.data_mgr.GetHeroData(hero_info_dto._data_id);

            _1p_hero_obj[0].SetActive(true);
            _1p_skeleton_animation[0].Skeleton.SetSkin(((int)hero.Class).ToString());
            _1p_hero_spine_obj[0].SetActive(true);
            _1p_hero_lv[0].text = "Lv." + hero_info_dto._level;
            _1p_hero_name[0].text = hero_info_dto._nickname;

            // The 2P slot is shown empty until Arena1vs1Matching fills it.
            _2p_hero_obj[0].SetActive(true);
            _2p_hero_lv[0].text = "";
            _2p_hero_name[0].text = "";
        }

        /// <summary>
        /// Fills the opponent card in slot 0, plays the "count_0" clip on the VS skeleton and hides
        /// the button set; the match proceeds only when that clip completes.
        /// </summary>
        public void Arena1vs1Matching(HeroInfoDto matching_hero_info_dto)
        {
            var hero = Hub.data_mgr.GetHeroData(matching_hero_info_dto._data_id);

            _2p_hero_obj[0].SetActive(true);
            _2p_skeleton_animation[0].Skeleton.SetSkin(((int)hero.Class).ToString());
            _2p_hero_spine_obj[0].SetActive(true);
            _2p_hero_lv[0].text = "Lv." + matching_hero_info_dto._level;
            _2p_hero_name[0].text = matching_hero_info_dto._nickname;

            _vs_obj.SetActive(true);
            _vs_skeleton_animation.state.SetAnimation(0, "count_0", false);
            _vs_skeleton_animation.state.Complete += OnAnimationComplete1vs1;

            _btn_set_obj.SetActive(false);
        }

        /// <summary>
        /// Hands control to the socket client's NextProcess with no check of the previous scene.
        /// </summary>
        void OnAnimationComplete1vs1(Spine.TrackEntry track_entry)
        {
            Hub.net_socket_client.NextProcess();
        }

        public static ArenaMatchingPopup Open3vs3(List<BattleHero> helper_hero_list)
        {
            GameObject popup_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            popup_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            ArenaMatchingPopup popup = popup_prefab.GetComponent<ArenaMatchingPopup>();
            popup.Init3vs3(helper_hero_list);

            return popup;
        }

        /// <summary>
        /// Hides every slot, puts the user's selected hero in 1P slot 0 and places the helpers
        /// after it.
        /// </summary>
        public void Init3vs3(List<BattleHero> helper_hero_list)
        {
            SceneManager.instance.header_ui.gameObject.SetActive(false);

            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);


            for (int i = 0; i < 3; ++i)
            {
                _1p_hero_obj[i].SetActive(false);
                _2p_hero_obj[i].SetActive(false);
            }

            _1p_hero_obj[0].SetActive(true);
            _1p_skeleton_animation[0].Skeleton.SetSkin(((int)Hub.user._selected_hero._hero_data.Class).ToString());
            _1p_hero_spine_obj[0].SetActive(true);
            _1p_hero_lv[0].text = "Lv." + Hub.user._selected_hero._level;
            _1p_hero_name[0].text = Hub.user._selected_hero._nickname;

            // Helpers shift by one slot: with two helpers, helper 0 goes to slot 1 and helper 1 to
            // slot 2. The list may hold at most one entry fewer than the slot arrays, or the index
            // runs past them.
            for (int i = 0; i < helper_hero_list.Count; ++i)
            {
                int card_index = i + 1;
                var battle_hero = helper_hero_list[i];

                var hero = Hub.data_mgr.GetHeroData(battle_hero.hero_data_id);

                _1p_hero_obj[card_index].SetActive(true);
                _1p_skeleton_animation[card_index].Skeleton.SetSkin(((int)hero.Class).ToString());
                _1p_hero_spine_obj[card_index].SetActive(true);
                _1p_hero_lv[card_index].text = "Lv." + battle_hero.level;
                _1p_hero_name[card_index].text = battle_hero.nickname;
            }
        }

        /// <summary>
        /// Enemies fill slots from 0, and unused 2P slots stay hidden from Init3vs3; the
        /// "vs_appearance" clip's completion moves to the 3vs3 field.
        /// </summary>
        public void Arena3vs3Matching(List<BattleHero> enemy_hero_list)
        {
            for (int i = 0; i < enemy_hero_list.Count; ++i)
            {
                var enemy_hero = enemy_hero_list[i];

                var hero = Hub.data_mgr.GetHeroData(enemy_hero.hero_data_id);

                _2p_hero_obj[i].SetActive(true);
                _2p_skeleton_animation[i].Skeleton.SetSkin(((int)hero.Class).ToString());
                _2p_hero_spine_obj[i].SetActive(true);
                _2p_hero_lv[i].text = "Lv." + enemy_hero.level;
                _2p_hero_name[i].text = enemy_hero.nickname;
            }
            _vs_obj.SetActive(true);
            _vs_skeleton_animation.state.SetAnimation(0, "vs_appearance", false);
            _vs_skeleton_animation.state.Complete += OnAnimationComplete3vs3;

            _btn_set_obj.SetActive(false);
        }

        void OnAnimationComplete3vs3(Spine.TrackEntry track_entry)
        {
            Hub.game_world.GoTo3vs3ArenaField();
        }

        // Use this for initialization
        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            _escape_manager.IsEscapeLock = true;
        }

        /// <summary>
        /// Restores the header hidden by Init3vs3, then closes via the escape manager while the
        /// EscapeClose entry is active, otherwise directly.
        /// </summary>
        public void OnClickClose()
        {
            SceneManager.instance.header_ui.gameObject.SetActive(true);
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Run();
            }
            else
            {
                RunClose();
            }
        }

        /// <summary>
        /// Stops matching if the current scene has an ArenaScene, notifies the socket client and
        /// destroys the popup, which triggers OnDestroy.
        /// </summary>
        void RunClose()
        {
            ArenaScene arena_scene = Hub.scene_mgr.current_scene.GetComponent<ArenaScene>();
            if (arena_scene != null)
                arena_scene.StopMatchingHero();

            Hub.net_socket_client.Leaved();
            Destroy(gameObject);
        }

        /// <summary>
        /// Clearing the flag first makes OnDestroy skip Pop for this close.
        /// </summary>
        void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        /// <summary>
        /// Releases the lock set in Start and pops the entry pushed at setup only if EscapeClose
        /// did not run.
        /// </summary>
        void OnDestroy()
        {
            _escape_manager.IsEscapeLock = false;
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Pop();
            }
        }
    }
}
