/*
 * The arena lobby screen. It registers itself with the game server proxy in Start and unregisters
 * in OnDestroy, so server responses reach ProcessReceivedMessage only while the scene exists. Each
 * frame, Update shows a countdown to the 1vs1 arena opening or closing, using times stored on the
 * selected hero. Once both times have passed, it stops the countdown and asks the server for a new
 * window one second later. The buttons send enter requests, and the matching responses copy arena
 * data into the selected hero and change scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ArenaMainScene : BaseScene, GameServer.Stub
    {
        [SerializeField]
        private Text _arena_1vs1_open_title_text = null;
        [SerializeField]
        private Text _arena_1vs1_open_time_text = null;
        [SerializeField]
        private GameObject _arena_1vs1_time_object = null;

        /// <summary>
        /// Blocks the countdown block in Update while a refresh request is pending, so only one
        /// request is scheduled. StartTimeTick clears it after the server answers.
        /// </summary>
        private bool _time_reset_send = false;

        private void Start()
        {
            Hub.game_proxy.AttachStub(this);
        }

        void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();

            if (!_time_reset_send)
            {
                // A positive open time means a window is known, and zero hides the countdown.
                // Negative values match neither branch and leave the display as it was.
                if (Hub.user._selected_hero._arena_1vs1_open_time > 0)
                {
                    _arena_1vs1_time_object.SetActive(true);
                    // While the span to the open time is still positive, the arena has not opened
                    // yet. The title shows the next-open text in yellow and the remaining time in
                    // red.
                    if (Utill.GetDDayTimeSpan(Hub.user._selected_hero._arena_1vs1_open_time).TotalSeconds > 0)
                    {
                        _arena_1vs1_open_title_text.text = string.Format("<color=yellow>{0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kNextOpenTime));
                        _arena_1vs1_open_time_text.text = string.Format("<color=red>{0}</color>", Utill.ConvertMailTimeString((float)Utill.GetDDayTimeSpan(Hub.user._selected_hero._arena_1vs1_open_time).TotalSeconds));
                    }
                    else if (Utill.GetDDayTimeSpan(Hub.user._selected_hero._arena_1vs1_end_time).TotalSeconds > 0)
                    {
                        // Past the open time but before the end time, the arena is open and the
                        // countdown runs to the end time instead.
                        _arena_1vs1_open_title_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kArenaOpen);
                        _arena_1vs1_open_time_text.text = string.Format("{0}", Utill.ConvertMailTimeString((float)Utill.GetDDayTimeSpan(Hub.user._selected_hero._arena_1vs1_end_time).TotalSeconds));
                    }
                    else
                    {
                        // The flag is set before scheduling, so the following frames skip this
                        // block and do not queue another Invoke each frame.
                        _time_reset_send = true;
                        // Invoke looks the method up by its string name, so renaming
                        // RequestArena1vs1OpenTime would stop this call without a compile error.
                        this.Invoke("RequestArena1vs1OpenTime", 1.0f);
                    }
                }
                else if (Hub.user._selected_hero._arena_1vs1_open_time == 0)
                {
                    _arena_1vs1_time_object.SetActive(false);
                }
            }
        }

        void RequestArena1vs1OpenTime()
        {
            Hub.game_proxy.RequestArena1vs1OpenTime();
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        public void Btn_1vs1()
        {
            Hub.game_proxy.EnterArena1vs1();
        }

        public void Btn_3vs3()
        {
            Hub.game_proxy.EnterArena3vs3();
        }

        public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
        {
            // Any error code shows a popup and reports the message as handled, so no RMI-specific
            // handling runs.
            if (msg.error_code != GameServer.ResultCode.kNothing)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                return true;
            }

            switch (msg.rmi_id)
            {
                case GameServer.RmiID.kEnterArena1vs1:
                    {
                        // Entering an arena from the lobby clears repeat-battle mode for the next
                        // battle.
                        Hub.game_world.is_repeat_battle = false;
                        // During maintenance the notice is shown and the player stays in this
                        // lobby with hero data untouched.
                        if(msg.cmd_result.is_maintenance)
                        {
                            NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kNotice1on1Serverout), null);
                        }
                        else
                        {
                            Hub.user._selected_hero._multi_player_session_key = msg.cmd_result.multi_player_session_key;
                            Hub.user._selected_hero.Init(msg.cmd_result.hero);
                            Hub.user._selected_hero._arena_weekly_id = msg.cmd_result.weekly_id;
                            Hub.user._selected_hero._arena_1vs1_weekly_close_time = msg.cmd_result.arena_1vs1_weekly_close_time;
                            Hub.user._selected_hero._arena_1vs1_weekly_reward = msg.cmd_result.is_take_reward;
                            Hub.user._selected_hero._arena_1vs1_weekly_rank_reward = msg.cmd_result.arena_1vs1_weekly_rank_reward;
                            // Storing the response's plan window keeps the hero's 1vs1 schedule
                            // current before leaving the lobby.
                            Hub.user._selected_hero.SetArena1vs1OpenTime(msg.cmd_result.arena_1vs1_plan_start_time, msg.cmd_result.arena_1vs1_plan_end_time);
                            // The socket client is pointed at the rank entry server named in the
                            // response before the PVP scene loads.
                            Hub.net_socket_client.EntrySetting(msg.cmd_result.arena_rank_entry_server_ip, msg.cmd_result.arena_rank_entry_server_port);
                            Hub.scene_mgr.ChangeScene(SceneIndex.kArenaPVP);
                        }
                    }
                    return true;

                case GameServer.RmiID.kEnterArena3vs3:
                    {
                        Hub.game_world.is_repeat_battle = false;
                        if (msg.cmd_result.is_maintenance)
                        {
                            NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kNotice3on3Serverout), null);
                        }
                        else
                        {
                            Hub.user._selected_hero.Init(msg.cmd_result.hero);
                            // The 3vs3 battle hero list and team setting ids are stored on the
                            // hero before switching to the 3vs3 scene.
                            Hub.user._selected_hero.Enter3vs3ArenaBattleHeroList(msg.cmd_result.battle_hero_list);
                            Hub.user._selected_hero.Enter3vs3ArenaTeamSettingList(msg.cmd_result.team_setting_id_list);
                            Hub.user._selected_hero._arena_weekly_id = msg.cmd_result.weekly_id;
                            Hub.user._selected_hero._arena_3vs3_weekly_close_time = msg.cmd_result.next_weekly_time_stamp;
                            Hub.user._selected_hero._arena_3vs3_weekly_reward = msg.cmd_result.is_take_reward;
                            Hub.user._selected_hero._arena_3vs3_weekly_rank_reward = msg.cmd_result.arena_3vs3_weekly_rank_reward;
                            Hub.scene_mgr.ChangeScene(SceneIndex.kArena3vs3);
                        }
                    }
                    return true;

                case GameServer.RmiID.kRequestArena1vs1OpenTime:
                    {
                        // This is the answer to the request scheduled in Update. The new window is
                        // stored first, so that re-enabling the countdown reads the fresh times.
                        Hub.user._selected_hero.SetArena1vs1OpenTime(msg.cmd_result.arena_1vs1_plan_start_time, msg.cmd_result.arena_1vs1_plan_end_time);
                        StartTimeTick();
                    }
                    return true;
            }
            // Returning false tells the proxy that this stub did not handle the message.
            return false;
        }

        public void StartTimeTick()
        {
            // Re-enables the countdown in Update, which then works from whatever open and end
            // times the hero now holds.
            _time_reset_send = false;
        }
    }
}
