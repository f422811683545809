/*
 * Shows the in-game pause menu and then resumes play or leaves the match, depending on the
 * player's choice. Open loads the popup under the UI popup canvas. Only when the socket client is
 * not connected does it freeze time, blur and pause the camera, and hide the in-game scene and
 * both HUD roots. In every case it registers EscapeContinue with EscapeManager. Continue, from the
 * button, the menu key or joypad start, goes through EscapeManager while that handler is
 * registered, and RunContinue then restores time, camera, scene, HUD and the caller's callbacks
 * before destroying the popup. Exit and Town also resume time, but then leave the network session
 * and load another scene.
 */
namespace TorsaLio
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class PausePopup : MonoBehaviour
    {
        /// <summary>
        /// Bundle and asset names passed to AssetBundleManager.Load to get the popup prefab.
        /// </summary>
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "pop_pause";

        [SerializeField]
        private GameObject _terms_root;
        [SerializeField]
        private Text[] _clear_grade_info_text;
        [SerializeField]
        private Text[] _clear_reward_info_text;
        private EscapeManager _escape_manager { get; set; }
        /// <summary>
        /// True while EscapeContinue is registered with EscapeManager; EscapeContinue clears it so
        /// OnDestroy skips its Pop.
        /// </summary>
        private bool _is_escape_continue_apply { get; set; }

        /// <summary>
        /// The caller's virtual pad callback, called with false when the game is paused and with
        /// true when play resumes or the player leaves.
        /// </summary>
        private System.Action<bool> _virtual_pad_event;
        /// <summary>
        /// Optional callback, called with false on open and with true in RunContinue.
        /// </summary>
        private System.Action<bool> _btn_view_event;

        public static void Open(System.Action<bool> virtual_pad_event, System.Action<bool> btn_view_event = null)
        {
            var popup = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            // worldPositionStays is false, so the popup keeps the prefab's local layout inside the
            // popup canvas; GameObject.Find returns null if that path is absent.
            popup.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            var com = popup.GetComponent<PausePopup>();

            // Only an offline game is frozen here; when connected, time and the scene keep running
            // and only the popup and its escape handler are added.
            if (Hub.net_socket_client.is_connected == false)
            {
                // timeScale 0 stops scaled-time updates; RunContinue, OnClickExitGame and
                // OnClickTown set it back to 1.
                Time.timeScale = 0.0f;
                Hub.game_world.camera_handler.ScreenBlur();
                Hub.game_world.camera_handler.SetPause(true);

                com._virtual_pad_event = virtual_pad_event;
                if (com._virtual_pad_event != null)
                {
                    com._virtual_pad_event.Invoke(false);
                }

                IngameScene ingame_scene = Hub.scene_mgr.current_scene as IngameScene;
                if (ingame_scene != null)
                {
                    ingame_scene.gameObject.SetActive(false);
                }

                Hub.in_game_hud.parent_object.SetActive(false);
                Hub.in_game_hud.parent_object2.SetActive(false);
            }

            // Set before Push so the flag matches the registration from here on.
            com._is_escape_continue_apply = true;
            com._escape_manager = EscapeManager.instance;
            com._escape_manager.Push(com.EscapeContinue);

            com._btn_view_event = btn_view_event;
            if (com._btn_view_event != null)
                com._btn_view_event.Invoke(false);

        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            // The clear-time terms block is hidden when GameWorld has no reward data; otherwise it
            // is filled before being shown.
            if (GameWorld.instance.Result_Reward_Data == null)
            {
                _terms_root.SetActive(false);
                return;
            }
            SetTermsInfo(GameWorld.instance.Result_Reward_Data);
            _terms_root.SetActive(true);
        }

        void Update()
        {
            // The menu key or joypad start acts like the Continue button while the popup exists.
            if (UnityEngine.Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Menu)) || GameOptionManager.instance.GetJoypadDownStart())
            {
                this.OnClickContinue();
            }
        }

        private void SetTermsInfo(stage_story_stage_reward_difficulty_level_data reward_data)
        {
            // Precondition: _clear_grade_info_text has at least as many entries as ClearTime. E.g.
            // 4 times and 5 texts: texts 0 to 3 get the times and text 4 gets the open-ended label
            // below.
            for (int i = 0; i < reward_data.ClearTime.Length; i++)
                _clear_grade_info_text[i].text = Utill.ConvertStageClearTimeString(reward_data.ClearTime[i]);

            // The last text is always overwritten with the last clear time followed by " ~"; when
            // both arrays have the same length, this replaces the plain value the loop wrote
            // there.
            _clear_grade_info_text[_clear_grade_info_text.Length - 1].text = string.Format("{0} ~", Utill.ConvertStageClearTimeString(reward_data.ClearTime[reward_data.ClearTime.Length - 1]));

            // One percentage per row, the same for gold and exp, so _clear_reward_info_text needs
            // at least five entries; row 0 reads "<gold label> 200% <exp label> 200%".
            int[] exp_gold_per = new int[] { 200, 150, 100, 80, 60 };
            for (int i = 0; i < exp_gold_per.Length; i++)
                _clear_reward_info_text[i].text = string.Format("{0} {1}% {2} {3}%", Hub.GetLang(ExcelSheetData.GlobalText.kGold), exp_gold_per[i], Hub.GetLang(ExcelSheetData.GlobalText.kExp), exp_gold_per[i]);
        }

        public void OnClickContinue()
        {
            // While the escape handler is registered, closing goes through EscapeManager.Run
            // rather than calling RunContinue directly.
            if (_is_escape_continue_apply == true)
            {
                EscapeManager.instance.Run();
                return;
            }

            RunContinue();
        }

        public void OnClickOption()
        {
            OptionConsolePopup.Open(false);
        }

        /// <summary>
        /// Reverses what Open did. Destroy takes effect only at the end of the frame, so the
        /// callback and HUD lines after it still run.
        /// </summary>
        private void RunContinue()
        {
            IngameScene ingame_scene = Hub.scene_mgr.current_scene as IngameScene;
            if (ingame_scene != null)
            {
                // The control type is reapplied for every mode except 3vs3 arena.
                if (Hub.game_world.game_mode != GameMode.kArena3vs3)
                    ingame_scene.SetControlType();

                ingame_scene.gameObject.SetActive(true);
            }

            // Time is set back to 1 even in the connected case, where Open never changed it.
            Time.timeScale = 1.0f;
            Hub.game_world.camera_handler.SetPause(false);
            Destroy(gameObject);

            if (_virtual_pad_event != null)
            {
                _virtual_pad_event.Invoke(true);
            }

            if (_btn_view_event != null)
                _btn_view_event.Invoke(true);

            Hub.in_game_hud.parent_object.SetActive(true);
            Hub.in_game_hud.parent_object2.SetActive(true);
        }

        private void EscapeContinue()
        {
            // Cleared before RunContinue so OnDestroy does not Pop the escape stack for this
            // popup.
            _is_escape_continue_apply = false;
            RunContinue();
        }

        /// <summary>
        /// Resumes time and the camera first, then stops repeat battles and leaves any live socket
        /// session, and finally picks the destination by game mode.
        /// </summary>
        public void OnClickExitGame()
        {
            Time.timeScale = 1.0f;
            Hub.game_world.camera_handler.SetPause(false);

            if (_virtual_pad_event != null)
            {
                _virtual_pad_event.Invoke(true);
            }

            Hub.game_world.is_repeat_battle = false;

            GameGiveUpPacket();

            if (Hub.net_socket_client.is_connected)
            {
                Hub.net_socket_client.Leaved();
            }

            switch (Hub.game_world.game_mode)
            {
                case GameMode.kStory:
                case GameMode.kSpiritIsland:
                case GameMode.kAbyssBreak:
                case GameMode.kSkyAltar:
                case GameMode.kDungeon:
                case GameMode.kRaid:
                case GameMode.kArenaAI:
                case GameMode.kArena3vs3:
                case GameMode.kBattleField:
                case GameMode.kArcade:
                // All these modes end in the failed-result lobby.
                Hub.game_world.GoToFailedLobby();
                break;
                case GameMode.kRealTimePvP:
                // Real-time PvP goes to the failed lobby only for ranked arenas; other arena types
                // return to town.
                if (Hub.net_socket_client.arena_type == BMCommon.ArenaType.Rank)
                {
                    Hub.game_world.GoToFailedLobby();
                }
                else
                {
                    Hub.game_world.GoToTown();
                }
                break;
                default:
                // Any mode not listed above goes to town.
                Hub.game_world.GoToTown();
                break;
            }

            Hub.in_game_hud.parent_object.SetActive(true);
            Hub.in_game_hud.parent_object2.SetActive(true);
            Destroy(gameObject);
        }

        /// <summary>
        /// Same teardown as OnClickExitGame, but the destination is always town, whatever the game
        /// mode.
        /// </summary>
        public void OnClickTown()
        {
            Time.timeScale = 1.0f;
            Hub.game_world.camera_handler.SetPause(false);

            if (_virtual_pad_event != null)
            {
                _virtual_pad_event.Invoke(true);
            }

            Hub.game_world.is_repeat_battle = false;

            GameGiveUpPacket();

            if (Hub.net_socket_client.is_connected)
            {
                Hub.net_socket_client.Leaved();
            }

            Hub.game_world.GoToTown();

            Hub.in_game_hud.parent_object.SetActive(true);
            Hub.in_game_hud.parent_object2.SetActive(true);
            Destroy(gameObject);
        }

        public void GameGiveUpPacket()
        {
            List<int> providgetemType = new List<int>();

            switch (Hub.game_world.game_mode)
            {
                case GameMode.kDungeon:
                    break;
            }
        }

        void OnDestroy()
        {
            // Pops only if the handler pushed in Open was not already used by EscapeContinue.
            if (_is_escape_continue_apply == true)
                EscapeManager.instance.Pop();

            // Post effects are closed for every mode except raid and arcade.
            if (Hub.game_world.game_mode != GameMode.kRaid && Hub.game_world.game_mode != GameMode.kArcade)
                Hub.game_world.camera_handler.ClosedPostEffect();
        }
    }
}
