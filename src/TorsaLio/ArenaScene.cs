/*
 * Runs the arena lobby as a server message stub. Button handlers send requests through the game
 * proxy, and ProcessReceivedMessage reacts to the replies. It fills the enemy hero list before
 * opening the match popups and keeps ranking lists for the ranker clicks. Matching runs over the
 * socket client, whose callbacks drive the matching popup. The stub is attached in Start and
 * detached in OnDestroy, so replies reach this scene only while it exists.
 */
using System.Collections.Generic;
using UnityEngine;
using TorsaLio.GameServer;
using TorsaLio.Network;

namespace TorsaLio
{
    // 아레나 대전 장면: 1vs1 랭크 대전으로 열리면 (kArenaPVP) 매칭을 시작한다. 봇 연습, 3vs3, 랭킹과 보상 창도 여기서 연다.
    public class ArenaScene : BaseScene, GameServer.Stub
    {
        [SerializeField] private GameObject _matching_object;
        [SerializeField] private Spine.Unity.SkeletonAnimation _hero_animation;

        private ArenaMatching1vs1Popup _matching_popup;
        /// <summary>
        /// Rows from the last ranking reply, which the ranker click handlers index into.
        /// </summary>
        private List<Arena1vs1WeeklyRanking> _weekly_ranking_list = new List<Arena1vs1WeeklyRanking>();
        private List<Arena1vs1HonorRanking> _honor_ranking_list = new List<Arena1vs1HonorRanking>();
        /// <summary>
        /// Rank and score of the clicked ranker, saved at click time because ArenaUserInfoPopup is
        /// opened from the reply together with these values.
        /// </summary>
        private long _ranking;
        private int _ranker_score;

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            Hub.game_proxy.AttachStub(this);
            if (Hub.scene_mgr._last_scene == SceneIndex.kArenaPVP)
                OnClickMatching();
        }

        private void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();
        }

        private void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        // 매칭: 아레나 로비에서 상대를 기다린다. 상대가 정해지면 _on_matching, 취소/시간 초과면 _on_matching_cancel.
        public void OnClickMatching()
        {
            Hub.net_socket_client._on_matching = OnMatching;
            Hub.net_socket_client._on_matching_cancel = OnMatchingCancel;
            Hub.net_socket_client.SetMode(NetMode.kArena);
            if (_matching_object != null)
                _matching_object.SetActive(true);
            // The matching popup is given the hero's weekly 1vs1 score.
            _matching_popup = ArenaMatching1vs1Popup.Open(Hub.user._selected_hero._arena_1vs1_weekly_rank_reward.score);
        }

        // 상대를 보여 주고, 팝업의 연출이 끝나면 아레나 서버로 (NextProcess)
        private void OnMatching()
        {
            StopMatchingHero();
            _matching_popup.Arena1vs1Matching(Hub.net_socket_client.matching_info_dto);
        }

        private void OnMatchingCancel()
        {
            if (_matching_popup != null)
                _matching_popup.OnCancel();
            _matching_popup = null;
        }

        public void OnClickPractice()
        {
            Hub.game_proxy.StartArena1vs1PvePractice();
        }

        public void OnClick3vs3()
        {
            Hub.game_proxy.StartArena3vs3(Hub.user._selected_hero._arena_weekly_id);
        }

        public void OnClickWeeklyRanking()
        {
            Hub.game_proxy.RequestArena1vs1WeeklyRanking(Hub.user._selected_hero._arena_weekly_id);
        }

        public void OnClickHonorRanking()
        {
            Hub.game_proxy.RequestArena1vs1HonorRanking();
        }

        // 랭킹의 한 줄: 그 영웅의 장비 창
        public void OnClickWeeklyRanker(int index)
        {
            // The index refers to a row of the last weekly ranking reply.
            _ranking = _weekly_ranking_list[index].ranking;
            _ranker_score = _weekly_ranking_list[index].score;
            Hub.game_proxy.RequestArena1vs1WeeklyRanker(_weekly_ranking_list[index].hero_id, Hub.user._selected_hero._arena_weekly_id);
        }

        public void OnClickHonorRanker(int index)
        {
            _ranking = _honor_ranking_list[index].ranking;
            // Honor rankers show their champion count in place of a score.
            _ranker_score = _honor_ranking_list[index].champion_count;
            Hub.game_proxy.RequestArena1vs1HonorRanker(_honor_ranking_list[index].hero_id);
        }

        public void OnClickRewardInfo()
        {
            ArenaRewardInfoPopup.Open();
        }

        public void OnClickRankingReward()
        {
            ArenaRewardPopup.Open();
        }

        public void StopMatchingHero()
        {
            if (_matching_object != null)
                _matching_object.SetActive(false);
            if (_hero_animation != null)
                _hero_animation.state.SetAnimation(0, AnimationName.IndexToString(AnimationIndex.kIdle), true);
        }

        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            // Any error reply is shown and reported as handled, whichever request it answers.
            if (msg.error_code != ResultCode.kNothing)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                return true;
            }

            switch (msg.rmi_id)
            {
                case RmiID.kStartArena1vs1PvePractice:
                    // Practice replaces the enemy list with the single bot hero before the
                    // matching popup opens.
                    Hub.game_world.enemy_hero_list.Clear();
                    Hub.game_world.enemy_hero_list.Add(msg.cmd_result.battle_hero);
                    ArenaMatching1vs1Popup.Open(msg.cmd_result.battle_hero);
                    return true;
                case RmiID.kStartArena3vs3:
                    Hub.game_world.enemy_hero_list.Clear();
                    Hub.game_world.enemy_hero_list.AddRange(msg.cmd_result.battle_hero_list);
                    // The enemy team and the stage uid are stored in the game world before the
                    // 3vs3 matching popup opens with the player's helpers.
                    Hub.game_world._arena_stage_uid = msg.cmd_result.arena_stage_uid;
                    ArenaMatchingPopup.Open3vs3(GetTeamHelperList()).Arena3vs3Matching(msg.cmd_result.battle_hero_list);
                    return true;
                case RmiID.kRequestArena1vs1WeeklyRanking:
                    // A missing list becomes an empty one, so the ranker click handlers never
                    // index into null.
                    _weekly_ranking_list = msg.cmd_result.arena_1vs1_weekly_ranking_list ?? new List<Arena1vs1WeeklyRanking>();
                    return true;
                case RmiID.kRequestArena1vs1HonorRanking:
                    _honor_ranking_list = msg.cmd_result.arena_1vs1_honor_ranking_list ?? new List<Arena1vs1HonorRanking>();
                    return true;
                case RmiID.kRequestArena1vs1WeeklyRanker:
                case RmiID.kRequestArena1vs1HonorRanker:
                    // Both ranker replies share one popup, which gets the rank and score saved at
                    // click time.
                    ArenaUserInfoPopup.Open(_ranking, _ranker_score, msg.cmd_result.arena_hero_info);
                    return true;
            }
            // Unhandled ids return false, so the message is not treated as handled here.
            return false;
        }

        // 3vs3 팀: 팀 설정의 영웅 가운데 고른 영웅이 아닌 둘
        private List<BattleHero> GetTeamHelperList()
        {
            UserData.Hero hero = Hub.user._selected_hero;
            // Example: with team setting [A, B, C] and A selected, the result is B and C, provided
            // they are in the 3vs3 battle hero list. The result keeps the battle list's order.
            return hero._arena_3vs3_battle_hero_list.FindAll(h => h.hero_id != hero._hero_id && hero._arena_3vs3_team_setting_id_list.Contains(h.hero_id));
        }
    }
}
