/*
 * Builds the story-mode world map for the selected hero's current chapter. Setting loads the
 * chapter prefab, binds nine stage nodes and a tower gate to it, sets up keyboard and gamepad
 * focus, and shows difficulty lock and selection state. Update moves focus and switches chapters,
 * throttled by a timed input lock. A difficulty change is sent to the server. The view is rebuilt
 * in ProcessReceivedMessage once the response arrives, which works because Start attaches this
 * object as a server stub.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TorsaLio
{
    public class WorldMapScene : BaseScene,
                                 GameServer.Stub
    {
        public enum StagePopupType
        {
            kClose = 0,
            kCurrent,
            kPrev,
            kNext,
            kForbiddenTower,
        }

        /// <summary>
        /// Index of the boss node. Loops run kBossStage + 1 times, so nodes 0 to 8 exist and node 8
        /// is the boss.
        /// </summary>
        const int kBossStage = 8;

        [SerializeField] GameObject _title_obj;
        [SerializeField] GameObject _title_lock_obj;
        [SerializeField] UnityEngine.UI.Text _chapter_name_text;
        [SerializeField] GameObject _left_arrow_object;
        [SerializeField] GameObject _right_arrow_object;
        [SerializeField] GameObject _back_object;
        public static StagePopupType stage_popup_state
        {
            set { _stage_popup_state = value; }
        }

        /// <summary>
        /// Written through the setter above; nothing in this class reads it.
        /// </summary>
        static StagePopupType _stage_popup_state = StagePopupType.kClose;

        [SerializeField] GameObject[] _difficulty_chapter_name_bg;

        // 난이도 선택시
        [SerializeField] GameObject[] _difficulty_select;

        // 현재 선택중인 난이도 표시
        [SerializeField] GameObject[] _difficulty_active;
        [SerializeField] GameObject[] _difficulty_active_bg;

        // 난이도 잠김 표시
        [SerializeField] GameObject[] _difficulty_lock;
        [SerializeField] GameObject[] _difficulty_lock_alpha;

        [SerializeField] GameObject _difficulty_popup;

        [SerializeField] GameObject[] _difficulty_current_icon;

        /// <summary>
        /// Created once in Awake and rebound to each newly loaded chapter prefab in Setting.
        /// </summary>
        List<StageNode> _nodes = new List<StageNode>();

        TowerGateNode _gate_node;
        GameObject _stage_obj = null;
        TorsaLio.UserData.Chapter _current_chapter;

        [SerializeField] Spine.Unity.SkeletonAnimation _challenge_map_skeleton_animation = null;

        [SerializeField] GameObject _challenge_button;

        /// <summary>
        /// Nodes and the gate are created here once. The starting chapter is the one saved on the
        /// hero by SaveLastChapter or by a difficulty response.
        /// </summary>
        void Awake()
        {
            for (int i = 0; i < kBossStage + 1; i++)
                _nodes.Add(StageNode.Create(i, OnClickNode, i == kBossStage));

            _gate_node = TowerGateNode.Create();

            _current_chapter = Hub.user._selected_hero._latest_chapter;
        }

        public void FindSetting(int index)
        {
        }

        /// <summary>
        /// Attaches this object as a game server stub so ProcessReceivedMessage receives responses,
        /// then builds the map. The one-second focus lock keeps input from acting as the scene
        /// opens.
        /// </summary>
        void Start()
        {
            Hub.fade.Begin(true);
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            Hub.game_world.OnRuntimeLoadedInSceneHelp(gameObject);
            Hub.game_proxy.AttachStub(this);

            Setting();
            SetFocusLock(1.0f);
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        /// <summary>
        /// Sized to match the nine nodes. Setting fills one entry per node.
        /// </summary>
        GameObject[] _focus_icon = new GameObject[9];
        List<Action> _focus_action = new List<Action>();
        bool _focus_lock = false;
        /// <summary>
        /// Index into _focus_action of the focused node. Setting leaves it at -1 when every stage
        /// is locked, and then Minus and PlusFocus do not move it and Confirm does nothing.
        /// </summary>
        int _focus_index = -1;
        int _focus_max = -1;
        float _axisx = 0.0f;
        float _axisy = 0.0f;

        /// <summary>
        /// The axes are cleared each frame so values from a frame that skipped input handling are
        /// not reused.
        /// </summary>
        void Update()
        {
            _axisx = 0.0f;
            _axisy = 0.0f;

            EscapeManager.instance.UpdateSceneBackKey();

            // Input is ignored while any escape entry is registered (an open popup) or during a
            // focus lock.
            if (EscapeManager.instance.Count() == 0 && _focus_lock == false)
            {
                if (GameOptionManager.instance.GetUIButtonDownConfirm())
                {
                    if (_focus_index >= 0 && _focus_index <= _focus_max)
                    {
                        _focus_action[_focus_index]();
                        SetFocusLock(0.3f);
                    }
                }

                // The D-pad is read first. The Horizontal and Vertical axes are used only when
                // both D-pad axes are exactly zero.
                _axisx = Input.GetAxisRaw("DPad X");
                _axisy = Input.GetAxisRaw("DPad Y");

                if (_axisx == 0f && _axisy == 0f)
                {
                    _axisx = Input.GetAxisRaw("Horizontal");
                    _axisy = Input.GetAxisRaw("Vertical");
                }

                // GetKey fires every frame while held. Because Minus and PlusFocus set a 0.3
                // second lock, holding the key steps focus about three times a second.
                if (Input.GetKey(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Left))
                    || _axisx < 0)
                {
                    MinusFocus();
                }

                if (Input.GetKey(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Right))
                    || _axisx > 0)
                {
                    PlusFocus();
                }

                // PageDown or LB go to the previous chapter, and PageUp or RB go to the next one.
                if (Input.GetKeyDown(KeyCode.PageDown) || GameOptionManager.instance.GetJoypadDown(GameOptionManager.JoypadIndex.LB))
                {
                    OnClickLeft();
                    SetFocusLock(0.3f);
                }

                if (Input.GetKeyDown(KeyCode.PageUp) || GameOptionManager.instance.GetJoypadDown(GameOptionManager.JoypadIndex.RB))
                {
                    OnClickRight();
                    SetFocusLock(0.3f);
                }
            }

            // Runs every frame, even while locked, so the focus icon always follows _focus_index.
            UpdateFocusIcon();
        }

        void UpdateFocusIcon()
        {
            for (int i = 0; i < _focus_icon.Length; i++)
            {
                if (_focus_icon[i] != null)
                {
                    _focus_icon[i].SetActive(i == _focus_index);
                }
            }
        }

        /// <summary>
        /// Only the focused node's flag tween runs. Every other node has its tween disabled and its
        /// flag scale reset to one, so it does not stay mid-animation.
        /// </summary>
        void UpdateFocusFlag()
        {
            if (_nodes != null)
            {
                for (int i = 0; i < _nodes.Count; i++)
                {
                    if (_nodes[i] != null)
                    {
                        if (i == _focus_index)
                        {
                            if (_nodes[i]._flag_tween.enabled == false)
                            {
                                _nodes[_focus_index]._flag_tween.enabled = true;
                            }
                        }
                        else
                        {
                            _nodes[i]._flag_tween.enabled = false;
                            _nodes[i]._flag_transform.localScale = Vector3.one;
                        }
                    }
                }
            }
        }

        void MinusFocus(bool set_lock = true)
        {
            // While the tutorial canvas has children, focus does not move and the flags are not
            // refreshed.
            if (GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Tutorial").transform.childCount > 0)
            {
                return;
            }

            if (_focus_index >= 0)
            {
                // Wraps downward. With _focus_max 3, focus at 0 becomes -1 and then 3.
                _focus_index -= 1;
                if (_focus_index < 0)
                {
                    _focus_index = _focus_max;
                }
                if (set_lock == true)
                {
                    SetFocusLock(0.3f);
                }
            }

            UpdateFocusFlag();
        }

        void PlusFocus(bool set_lock = true)
        {
            if (GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Tutorial").transform.childCount > 0)
            {
                return;
            }

            if (_focus_index >= 0)
            {
                // Wraps upward. With _focus_max 3, focus at 3 becomes 4 and then 0.
                _focus_index += 1;
                if (_focus_index > _focus_max)
                {
                    _focus_index = 0;
                }
                if (set_lock == true)
                {
                    SetFocusLock(0.3f);
                }
            }

            UpdateFocusFlag();
        }


        /// <summary>
        /// Each call schedules its own CancelLock without cancelling earlier ones, so the lock ends
        /// when the earliest pending CancelLock fires.
        /// </summary>
        void SetFocusLock(float time = 0.3f)
        {
            _focus_lock = true;
            Invoke("CancelLock", time);
        }

        void CancelLock()
        {
            _focus_lock = false;
        }

        void SaveLastChapter()
        {
            // Stores the shown chapter on the hero. Awake reads it back, so returning to the map
            // reopens this chapter.
            Hub.user._selected_hero._latest_chapter = _current_chapter;
        }

        /// <summary>
        /// Rebuilds the whole view for _current_chapter and the hero's playing difficulty. It is
        /// called from Start, on chapter change, and after a difficulty response.
        /// </summary>
        void Setting()
        {
            var selected_hero = Hub.user._selected_hero;

            // 챕터 생성
            if (_stage_obj != null)
            {
                // The previous chapter prefab is destroyed before the next one is loaded, so only
                // one chapter layout sits under _back_object.
                Destroy(_stage_obj);
                _stage_obj = null;
            }
            _stage_obj = AssetBundleManager.Load("04_world_map", _current_chapter._chapter_data.ChapterFile, false) as GameObject;
            Transform root = _stage_obj.transform;
            root.SetParent(_back_object.transform, false);

            // A nonzero Release value shows the normal title, and zero shows the locked title.
            bool chapter_all_clear = _current_chapter._chapter_data.Release != 0 ? true : false;

            if (chapter_all_clear == true)
            {
                _title_lock_obj.SetActive(false);
                _title_obj.SetActive(true);
            }
            else
            {
                _title_lock_obj.SetActive(true);
                _title_obj.SetActive(false);
            }

            // Focus state is cleared and refilled in the loop below, because the new chapter can
            // unlock a different set of stages.
            _focus_index = -1;
            _focus_max = -1;
            _focus_action.Clear();

            // Chapter is zero-based in data but shown one-based. Chapter 0, node 2 gives the label
            // "1-3".
            int chapter_no = _current_chapter._chapter_data.Chapter + 1;

            for (int i = 0; i < kBossStage + 1; i++)
            {
                // Node objects are named node_00 to node_08, which works because the index stays a
                // single digit.
                Transform node_tr = root.Find("node_set/node_0" + i);

                Transform open_object = node_tr.Find("node_open");
                if (_current_chapter._stage_state[selected_hero._playing_difficulty_level][i] == StageClearState.kLock)
                {
                    open_object.gameObject.SetActive(false);
                }
                else
                {
                    open_object.gameObject.SetActive(true);
                    // Every unlocked node raises both values, so focus starts on the highest
                    // unlocked stage. For example, with stages 0 to 4 open, both end at 4.
                    _focus_max = i;
                    _focus_index = i;
                }

                _focus_icon[i] = _nodes[i]._focus_object;
                _focus_action.Add(_nodes[i].OnClick);

                // The third argument is true only for the stage whose ID matches the hero's last
                // opened stage for the current difficulty.
                _nodes[i].Setting(node_tr, string.Format("{0}-{1}", chapter_no, i + 1), _current_chapter._chapter_data.StageID[i] == Hub.user._selected_hero._last_opened_stage_data_id_list[Hub.user._selected_hero._playing_difficulty_level] ? true : false, _current_chapter._stage_state[selected_hero._playing_difficulty_level][i]);
            }

            // 타워의 문 생성
            _gate_node.Setting(root.Find("node_dungeon_gate"), _current_chapter, SaveLastChapter);

            UpdateFocusFlag();

            // 챕터 이름 변경
            _chapter_name_text.text = _current_chapter._chapter_data.Name;

            // 챕터 넘어감에 따른 버튼 상태 갱신
            var chapters = Hub.data_mgr.GetChapterData();
            // The arrows are hidden on the first and last chapter, found by comparing against the
            // ends of the chapter data list.
            _left_arrow_object.SetActive(_current_chapter._chapter_data != chapters[0]);
            _right_arrow_object.SetActive(_current_chapter._chapter_data != chapters[chapters.Count - 1]);

            // 난이도 상태
            for (var i = 0; i < 4; i++)
            {
                // Levels up to and including the opened level count as unlocked. With
                // _opened_difficulty_level 1, Normal and Hard are open, and Extreme and Nightmare
                // are locked.
                if (i <= selected_hero._opened_difficulty_level)
                {
                    if (_difficulty_lock[i] != null)
                    {
                        _difficulty_lock[i].SetActive(false);
                    }
                    if (_difficulty_lock_alpha[i] != null)
                    {
                        _difficulty_lock_alpha[i].SetActive(false);
                    }

                    _difficulty_active_bg[i].SetActive(true);
                }
                else
                {
                    if (_difficulty_lock[i] != null)
                    {
                        _difficulty_lock[i].SetActive(true);
                    }
                    if (_difficulty_lock_alpha[i] != null)
                    {
                        _difficulty_lock_alpha[i].SetActive(true);
                    }
                    _difficulty_active_bg[i].SetActive(false);
                }

                if (i == selected_hero._playing_difficulty_level)
                {
                    _difficulty_chapter_name_bg[i].SetActive(true);
                    _difficulty_active[i].SetActive(true);
                    _difficulty_current_icon[i].SetActive(true);
                }
                else
                {
                    _difficulty_chapter_name_bg[i].SetActive(false);
                    _difficulty_active[i].SetActive(false);
                    _difficulty_current_icon[i].SetActive(false);
                }
            }

            // Keeps the game world's difficulty in step with the hero's playing level every time
            // the view is rebuilt.
            Hub.game_world.level_of_difficulty = (LevelOfDifficulty)selected_hero._playing_difficulty_level;

            // Rebuilding always closes the difficulty popup, which is how a confirmed change ends
            // up closing it.
            _difficulty_popup.SetActive(false);
        }

        /// <summary>
        /// Saves the chapter first so the map reopens on it after the stage info scene.
        /// </summary>
        void OnClickNode(int no)
        {
            SaveLastChapter();
            StageInfoScene.Set(GameMode.kStory, _current_chapter, no);
            Hub.scene_mgr.ChangeScene(SceneIndex.kStageInfo);
        }

        public void OnClickLeft()
        {
            if (GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Tutorial").transform.childCount > 0)
            {
                return;
            }

            if (_current_chapter._chapter_data.Chapter > 0)
            {
                Hub.fade.Begin(true);

                // The neighbouring chapter is found by using _chapter_data.Chapter as an index
                // into the hero's _chapters list.
                _current_chapter = Hub.user._selected_hero._chapters[_current_chapter._chapter_data.Chapter - 1];
                Setting();
            }
        }

        public void OnClickRight()
        {
            if (GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Tutorial").transform.childCount > 0)
            {
                return;
            }

            // Moves only when a later index exists in the hero's chapter list.
            if (_current_chapter._chapter_data.Chapter < Hub.user._selected_hero._chapters.Count - 1)
            {
                Hub.fade.Begin(true);

                _current_chapter = Hub.user._selected_hero._chapters[_current_chapter._chapter_data.Chapter + 1];
                Setting();
            }
        }

        int select_difficulty_level = 0;
        int playing_difficulty_level = 0;

        public void OnClickNormal()
        {
            // Normal needs no toast; it returns silently only if the opened level is negative.
            if (Hub.user._selected_hero._opened_difficulty_level < 0)
            {
                return;
            }

            select_difficulty_level = 0;
            RefreshSelectDifficult();
            // Normal and Hard confirm straight away, while Extreme and Nightmare only move the
            // highlight and wait for the confirm button.
            OnClickDifficultyConfirm();
        }

        public void OnClickHard()
        {
            if (Hub.user._selected_hero._opened_difficulty_level < 1)
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kGuideDifficultyCondition1));
                return;
            }

            select_difficulty_level = 1;
            RefreshSelectDifficult();
            OnClickDifficultyConfirm();
        }

        public void OnClickExreme()
        {
            if (Hub.user._selected_hero._opened_difficulty_level < 2)
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kGuideDifficultyCondition1));
                return;
            }

            select_difficulty_level = 2;
            RefreshSelectDifficult();
        }

        public void OnClickNightmare()
        {
            if (Hub.user._selected_hero._opened_difficulty_level < 3)
            {
                ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kGuideDifficultyCondition1));
                return;
            }

            select_difficulty_level = 3;
            RefreshSelectDifficult();
        }

        void RefreshSelectDifficult()
        {
            for (int i = 0; i < _difficulty_select.Length; i++)
            {
                if (select_difficulty_level == i)
                {
                    _difficulty_select[i].SetActive(true);
                }
                else
                {
                    _difficulty_select[i].SetActive(false);
                }
            }
        }

        // 난이도 선택 팝업에서 "취소"를 클릭 했을 때 호출
        public void OnClickDifficultyCancel()
        {
            _difficulty_popup.SetActive(false);
        }

        // 난이도 선택 팝업에서 "결정"을 클릭 했을 때 호출
        public void OnClickDifficultyConfirm()
        {
            if (Hub.user._selected_hero._playing_difficulty_level == select_difficulty_level)
            {
                _difficulty_popup.SetActive(false);
                return;
            }

            playing_difficulty_level = (int)select_difficulty_level;
            Hub.game_world.level_of_difficulty = (LevelOfDifficulty)playing_difficulty_level;

            Hub.game_proxy.ChangeStoryModeDifficultyLevel(playing_difficulty_level);
        }


        /// <summary>
        /// Toggles the popup and starts the highlight on the hero's current playing level.
        /// </summary>
        public void OnClickDifficulty()
        {
            _difficulty_popup.SetActive(!_difficulty_popup.activeSelf);
            select_difficulty_level = Hub.user._selected_hero._playing_difficulty_level;
            RefreshSelectDifficult();
        }

        /// <summary>
        /// Resets the skeleton, plays "2_push" once on track 0, and requests challenge mode half a
        /// second later.
        /// </summary>
        public void OnClickChallengeMap()
        {
            _challenge_map_skeleton_animation.skeleton.SetToSetupPose();
            _challenge_map_skeleton_animation.state.SetAnimation(0, "2_push", false);
            StartCoroutine(PushChallengeMap());
        }

        IEnumerator PushChallengeMap()
        {
            yield return new WaitForSeconds(.5f);
            Hub.game_proxy.EnterChallengeMode();
        }

        /// <summary>
        /// Any nonzero error code shows an error popup and counts as handled. Only the difficulty
        /// response is processed here; other message IDs return false.
        /// </summary>
        public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
        {
            if ((int)msg.error_code != 0)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
                return true;
            }

            if (msg.rmi_id == GameServer.RmiID.kChangeStoryModeDifficultyLevel)
            {
                Hub.fade.Begin(true);
                Hub.user._selected_hero._playing_difficulty_level = (int)playing_difficulty_level;

                // The chapter to show is taken from the last stage played at the new difficulty.
                // It comes from story stage data if that stage is found there, and otherwise from
                // abyss break data.
                int _stage_data_id = Hub.user._selected_hero._last_play_stage_data_id_list[playing_difficulty_level];

                stage_story_stage_difficulty_level_data stage_story_stage_difficulty_level_data = Hub.data_mgr.GetStoryStageData(_stage_data_id, Hub.user._selected_hero._playing_difficulty_level);
                if (stage_story_stage_difficulty_level_data != null)
                {
                    Hub.user._selected_hero._latest_chapter = Hub.user._selected_hero._chapters[stage_story_stage_difficulty_level_data.ChapterID];
                }
                else
                {
                    stage_abyssbreak_difficulty_level_data stage_abyssbreak_difficulty_level_data = Hub.data_mgr.GetAbyssBreakData(_stage_data_id, Hub.user._selected_hero._playing_difficulty_level);
                    Hub.user._selected_hero._latest_chapter = Hub.user._selected_hero._chapters[stage_abyssbreak_difficulty_level_data.ChapterID];
                }

                _current_chapter = Hub.user._selected_hero._latest_chapter;
                Setting();

                return true;
            }

            return false;
        }
    }
}
