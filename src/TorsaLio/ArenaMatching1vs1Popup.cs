/*
 * Shows the 1-vs-1 arena matching screen: a left (1P) hero card filled from the player's data and
 * a right (2P) card filled with the opponent, followed by a VS animation and a move into the
 * fight. Three static Open overloads load the popup object from the asset bundle, parent it under
 * the popup canvas and set it up. The first two leave the 2P card to Arena1vs1Matching or
 * ArenaFriendlyMatching, while the BattleHero overload fills both cards at once. Each path chains
 * Spine completion events and timed Invoke calls: the 2P animation ends, the name appears, the VS
 * animation plays, then the scene changes. Setup pushes EscapeClose onto the shared EscapeManager
 * and locks escape; OnDestroy unlocks it and pops the entry unless EscapeClose already ran.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using BMCommon;
using TorsaLio.GameServer;
using TorsaLio.Network;

namespace TorsaLio
{
    public class ArenaMatching1vs1Popup : MonoBehaviour
    {
        /// <summary>
        /// Bundle and asset names passed to AssetBundleManager.Load by every Open overload.
        /// </summary>
        private const string kBundlePath = "09_arena_matching";
        private const string kResourcePath = "pop_arena_start_(1vs1)";

        [Header("[1P]")]
        [SerializeField]
        private GameObject _1p_hero_obj;

        [SerializeField]
        private GameObject _1p_hero_spine_obj;

        [SerializeField]
        private SkeletonAnimation _1p_skeleton_animation;

        [SerializeField]
        private GameObject _1p_name_root;

        [SerializeField]
        private Text _1p_hero_lv;

        [SerializeField]
        private Text _1p_hero_name;

        [Header("[2P]")]
        [SerializeField]
        private GameObject _2p_hero_obj;

        [SerializeField]
        private GameObject _2p_hero_spine_obj;

        [SerializeField]
        private SkeletonAnimation _2p_skeleton_animation;

        [SerializeField]
        private GameObject _2p_name_root;

        [SerializeField]
        private Text _2p_hero_lv;

        [SerializeField]
        private Text _2p_hero_name;

        [SerializeField]
        private GameObject _2p_secret_lv;

        [SerializeField]
        private GameObject _2p_secret_name;

        [Header("[Button / Vs]")]
        [SerializeField]
        private GameObject _btn_set_obj;

        [SerializeField]
        private Animation _vs_ani;

        /// <summary>
        /// Seconds between the 2P name appearing and the VS animation starting, used by the Invoke
        /// calls in both 2P completion handlers.
        /// </summary>
        [SerializeField]
        private float _2p_hero_name_wait_time = 1.0f;

        /// <summary>
        /// Seconds waited after starting the VS animation before the follow-up step (NextProcess,
        /// FriendlyProcess or PlayArenaAI) is invoked.
        /// </summary>
        [SerializeField]
        private float _vs_ani_time = 3.0f;

        /// <summary>
        /// Set from EscapeManager.instance during setup and read again in OnDestroy to release the
        /// escape lock.
        /// </summary>
        private EscapeManager _escape_manager { get; set; }

        /// <summary>
        /// True from setup until EscapeClose runs; decides whether closing goes through
        /// EscapeManager.Run and whether OnDestroy pops the pushed entry.
        /// </summary>
        private bool _is_escape_close_apply { get; set; }

        /// <summary>
        /// Opens the popup for a 1P hero described by a HeroInfoDto; the 2P card stays hidden until
        /// Arena1vs1Matching or ArenaFriendlyMatching is called on the returned popup.
        /// </summary>
        public static ArenaMatching1vs1Popup Open(HeroInfoDto hero_info_dto, int score)
        {
            GameObject popup_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            // The canvas is looked up by its full hierarchy path, so renaming any object on that
            // path makes GameObject.Find return null and this line throw; SetParent with false
            // keeps the popup's local layout values.
            popup_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            ArenaMatching1vs1Popup popup = popup_prefab.GetComponent<ArenaMatching1vs1Popup>();
            popup.Init(hero_info_dto, score);

            return popup;
        }

        /// <summary>
        /// Fills the 1P card from the DTO and leaves the 2P card hidden with empty texts; the 1P
        /// name root appears only when the "1_Left" animation completes.
        /// </summary>
        public void Init(HeroInfoDto hero_info_dto, int score)
        {
            SceneManager.instance.header_ui.gameObject.SetActive(false);

            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);

            _1p_hero_obj.SetActive(false);
            _2p_hero_obj.SetActive(false);

            // The skin name is the class enum's numeric value as text, e.g. a Class value of 3
            // selects skin "3".
            var hero = Hub.data_mgr.GetHeroData(hero_info_dto._data_id);

            _1p_hero_obj.SetActive(true);
            _1p_skeleton_animation.Skeleton.SetSkin(((int)hero.Class).ToString());
            _1p_hero_spine_obj.SetActive(true);
            _1p_hero_lv.text = "Lv." + hero_info_dto._level;
            _1p_hero_name.text = hero_info_dto._nickname;
            _1p_skeleton_animation.state.SetAnimation(0, "1_Left", false);
            // Complete fires when the non-looping "1_Left" track finishes, so the name is revealed
            // only after the entrance animation.
            _1p_skeleton_animation.state.Complete += OnAnimationInitComplete1vs1;

            _2p_hero_lv.text = "";
            _2p_hero_name.text = "";

            // Escape stays locked from here until OnDestroy clears it.
            _escape_manager.IsEscapeLock = true;
        }

        /// <summary>
        /// Opens the popup for the local user's selected hero instead of a supplied DTO.
        /// </summary>
        public static ArenaMatching1vs1Popup Open(int score)
        {
            GameObject popup_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            popup_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            ArenaMatching1vs1Popup popup = popup_prefab.GetComponent<ArenaMatching1vs1Popup>();
            popup.Init(score);

            return popup;
        }

        /// <summary>
        /// Same setup as the DTO overload, but the hero comes from Hub.user and the 2P card is
        /// activated at once with empty level and name, so the slot is visible while waiting.
        /// </summary>
        public void Init(int score)
        {
            UserData.Hero user_hero = Hub.user._selected_hero;

            SceneManager.instance.header_ui.gameObject.SetActive(false);

            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);


            _1p_hero_obj.SetActive(false);
            _2p_hero_obj.SetActive(false);

            var hero = Hub.data_mgr.GetHeroData(user_hero._data_id);

            _1p_hero_obj.SetActive(true);
            _1p_skeleton_animation.Skeleton.SetSkin(((int)hero.Class).ToString());
            _1p_hero_spine_obj.SetActive(true);
            _1p_hero_lv.text = "Lv." + user_hero._level;
            _1p_hero_name.text = user_hero._nickname;
            _1p_skeleton_animation.state.SetAnimation(0, "1_Left", false);
            _1p_skeleton_animation.state.Complete += OnAnimationInitComplete1vs1;

            _2p_hero_obj.SetActive(true);
            _2p_hero_lv.text = "";
            _2p_hero_name.text = "";

            _escape_manager.IsEscapeLock = true;
        }

        /// <summary>
        /// Runs on completion of the 1P animation state; with the single non-looping track it fires
        /// when "1_Left" finishes.
        /// </summary>
        void OnAnimationInitComplete1vs1(Spine.TrackEntry track_entry)
        {
            _1p_name_root.SetActive(true);
        }

        /// <summary>
        /// Fills the 2P card with the found opponent, plays "2_Right" and hides the button set; the
        /// rest of the sequence starts from that animation's completion.
        /// </summary>
        public void Arena1vs1Matching(HeroInfoDto matching_hero_info_dto)
        {
            var hero = Hub.data_mgr.GetHeroData(matching_hero_info_dto._data_id);

            _2p_hero_obj.SetActive(true);
            _2p_skeleton_animation.Skeleton.SetSkin(((int)hero.Class).ToString());
            _2p_hero_spine_obj.SetActive(true);
            _2p_hero_lv.text = "Lv." + matching_hero_info_dto._level;
            _2p_hero_name.text = matching_hero_info_dto._nickname;

            _2p_skeleton_animation.state.SetAnimation(0, "2_Right", false);
            _2p_skeleton_animation.state.Complete += OnAnimationComplete1vs1;

            _btn_set_obj.SetActive(false);
        }

        /// <summary>
        /// After "2_Right" completes, shows the 2P name, then starts the timed chain; with the
        /// defaults 1.0 and 3.0, NextProcess runs 4 seconds after this handler.
        /// </summary>
        void OnAnimationComplete1vs1(Spine.TrackEntry track_entry)
        {
            _2p_name_root.SetActive(true);
            // Invoke finds the method by its name string at run time, so renaming PlayVSAni or any
            // other Invoke target in this class silently breaks the chain.
            Invoke("PlayVSAni", _2p_hero_name_wait_time);
        }

        private void PlayVSAni()
        {
            _vs_ani.Play();
            Invoke("NextProcess", _vs_ani_time);
        }

        /// <summary>
        /// Picks the follow-up from the scene the player came from: kArena1vs1 loads the 1vs1 arena
        /// field, kArenaPVP hands control to the socket client, and any other scene leaves the
        /// popup open with nothing more scheduled.
        /// </summary>
        private void NextProcess()
        {
            if (Hub.scene_mgr._last_scene == SceneIndex.kArena1vs1)
            {
                Hub.game_world.GoTo1vs1ArenaField();
            }
            else if (Hub.scene_mgr._last_scene == SceneIndex.kArenaPVP)
            {
                Hub.net_socket_client.NextProcess();
            }
        }

        /// <summary>
        /// Friendly-match variant of Arena1vs1Matching: it also swaps the hidden-opponent
        /// placeholders for the real level and name texts, and the chain ends in GoToPvPArenaField
        /// instead of NextProcess.
        /// </summary>
        public void ArenaFriendlyMatching(HeroInfoDto matching_hero_info_dto)
        {
            var hero = Hub.data_mgr.GetHeroData(matching_hero_info_dto._data_id);

            _2p_hero_obj.SetActive(true);
            _2p_skeleton_animation.Skeleton.SetSkin(((int)hero.Class).ToString());
            _2p_hero_spine_obj.SetActive(true);
            _2p_secret_lv.SetActive(false);
            _2p_secret_name.SetActive(false);
            _2p_hero_lv.gameObject.SetActive(true);
            _2p_hero_name.gameObject.SetActive(true);

            _2p_hero_lv.text = "Lv." + matching_hero_info_dto._level;
            _2p_hero_name.text = matching_hero_info_dto._nickname;

            _2p_skeleton_animation.state.SetAnimation(0, "2_Right", false);
            _2p_skeleton_animation.state.Complete += OnAnimationCompleteFriendly;

            _btn_set_obj.SetActive(false);
        }

        void OnAnimationCompleteFriendly(Spine.TrackEntry track_entry)
        {
            _2p_name_root.SetActive(true);
            // Same timing as the 1vs1 chain: name shown, wait, VS animation, then FriendlyProcess
            // after _vs_ani_time.
            Invoke("PlayFriendlyVS", _2p_hero_name_wait_time);
        }

        private void PlayFriendlyVS()
        {
            _vs_ani.Play();
            Invoke("FriendlyProcess", _vs_ani_time);
        }

        private void FriendlyProcess()
        {
            Hub.game_world.GoToPvPArenaField();
        }

        /// <summary>
        /// Opens with both sides already known: it repeats Init's escape setup on the new instance,
        /// fills both cards with names visible at once and subscribes to no Complete events.
        /// </summary>
        public static ArenaMatching1vs1Popup Open(BattleHero matching_battle_hero)
        {
            GameObject popup_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            popup_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            ArenaMatching1vs1Popup popup = popup_prefab.GetComponent<ArenaMatching1vs1Popup>();

            UserData.Hero user_hero = Hub.user._selected_hero;

            SceneManager.instance.header_ui.gameObject.SetActive(false);

            popup._is_escape_close_apply = true;
            popup._escape_manager = EscapeManager.instance;
            popup._escape_manager.Push(popup.EscapeClose);


            popup._1p_hero_obj.SetActive(true);
            popup._2p_hero_obj.SetActive(true);

            var hero = Hub.data_mgr.GetHeroData(user_hero._data_id);

            popup._1p_skeleton_animation.Skeleton.SetSkin(((int)hero.Class).ToString());
            popup._1p_hero_spine_obj.SetActive(true);
            popup._1p_name_root.SetActive(true);
            popup._1p_hero_lv.text = "Lv." + user_hero._level;
            popup._1p_hero_name.text = user_hero._nickname;
            popup._1p_skeleton_animation.state.SetAnimation(0, "1_Left", false);


            // The same local is reused for the opponent's static hero data.
            hero = Hub.data_mgr.GetHeroData(matching_battle_hero.hero_data_id);

            popup._2p_skeleton_animation.Skeleton.SetSkin(((int)hero.Class).ToString());
            popup._2p_hero_spine_obj.SetActive(true);
            popup._2p_name_root.SetActive(true);
            popup._2p_hero_lv.text = "Lv." + matching_battle_hero.level;
            popup._2p_hero_name.text = matching_battle_hero.nickname;
            popup._2p_skeleton_animation.state.SetAnimation(0, "2_Right", false);

            popup._btn_set_obj.SetActive(false);

            popup._escape_manager.IsEscapeLock = true;
            // Must come after the 2P SetAnimation call, because Init reads the current entry on
            // track 0 of that animation state.
            popup.Init();

            return popup;
        }

        /// <summary>
        /// Times the VS step from the clip itself: e.g. if "2_Right" ends at 1.5 seconds, PlayVS
        /// runs at 1.5 s and PlayArenaAI at 4.5 s with the default _vs_ani_time of 3.0.
        /// </summary>
        private void Init()
        {
            float total_time = _2p_skeleton_animation.state.GetCurrent(0).AnimationEnd;
            Invoke("PlayVS", total_time);
        }

        private void PlayVS()
        {
            _vs_ani.Play();
            Invoke("PlayArenaAI", _vs_ani_time);
        }

        /// <summary>
        /// Unlike NextProcess, this always goes to the 1vs1 arena field without checking the
        /// previous scene.
        /// </summary>
        private void PlayArenaAI()
        {
            Hub.game_world.GoTo1vs1ArenaField();
        }

        // Use this for initialization
        void Start()
        {

            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        /// <summary>
        /// Restores the header hidden during setup, then closes through the escape manager while
        /// the pushed entry is still active, otherwise directly.
        /// </summary>
        public void OnCancel()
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
        /// While connected, this only hides the buttons and asks the lobby to stop matching, and it
        /// does not close the popup; when not connected it closes at once, as OnCancel does.
        /// </summary>
        public void OnClickClose()
        {
            if (Hub.net_socket_client.net_state == NetState.kConnected)
            {
                _btn_set_obj.SetActive(false);
                Hub.net_socket_client.lobby_client.RequestMatchingStop();
            }
            else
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
        }

        /// <summary>
        /// Stops hero matching if the current scene has an ArenaScene, tells the socket client the
        /// player left, and destroys the popup, which triggers OnDestroy.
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
        /// Handler pushed onto EscapeManager; clearing the flag first makes OnDestroy skip Pop for
        /// this close.
        /// </summary>
        void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        /// <summary>
        /// Releases the escape lock taken at setup and pops the EscapeClose entry only when the
        /// popup is destroyed without EscapeClose having run.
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
