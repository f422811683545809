/*
 * Drives the world-map gate to a chapter's forbidden tower (abyss break): whether it shows,
 * whether it is open, and which floor it leads to. Setting parents the node, keeps the chapter and
 * a save callback, hides the gate when the chapter has no AbyssBreakID, and labels the next floor
 * counting from 1. OnClick repeats the open test for the selected hero's playing difficulty. It
 * then calls the save callback, records the forbidden-tower popup type, sets up the stage info
 * scene in abyss break mode with the chapter and floor, and changes scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 월드맵 금지된 탑(어비스 브레이크) 문
    public class TowerGateNode : MonoBehaviour
    {
        private const string kBundlePath = "04_world_map";
        private const string kResourcePath = "tower_gate_node";

        [SerializeField] private GameObject _open_object;
        [SerializeField] private GameObject _lock_object;
        [SerializeField] private Text _floor_text;

        private UserData.Chapter _chapter;
        private Action _save_last_chapter;

        public static TowerGateNode Create()
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            return obj.GetComponent<TowerGateNode>();
        }

        // 챕터의 보스 스테이지를 클리어하면 열린다.
        public static bool IsOpen(UserData.Chapter chapter, int difficulty_level)
        {
            // An AbyssBreakID of 0 or less means the chapter has no tower, so the gate is never
            // open.
            if (chapter._chapter_data.AbyssBreakID <= 0)
                return false;

            var stage_state = chapter._stage_state[difficulty_level];
            // The last stage in this difficulty's list is taken as the boss, and any grade from
            // kClear_D up opens the gate. The list must hold at least one stage.
            return stage_state[stage_state.Count - 1] >= StageClearState.kClear_D;
        }

        // 다음에 도전할 층 (0 부터)
        public static int GetFloor(UserData.Chapter chapter)
        {
            int floor = 0;
            if (chapter._abyss_break_state != null && chapter._abyss_break_state.clear_stage_data_id_list != null)
                floor = chapter._abyss_break_state.clear_stage_data_id_list.Count;

            // Caps the cleared-floor count at the last floor index. For example,
            // AbyssBreakLevelNum 10 with 12 cleared gives floor 9, shown as 10F. A level count of
            // 0 or 1 gives 0.
            return Mathf.Min(floor, Mathf.Max(0, chapter._chapter_data.AbyssBreakLevelNum - 1));
        }

        public void Setting(Transform node_transform, UserData.Chapter chapter, Action save_last_chapter)
        {
            transform.SetParent(node_transform, false);

            _chapter = chapter;
            _save_last_chapter = save_last_chapter;

            bool is_open = IsOpen(chapter, Hub.user._selected_hero._playing_difficulty_level);
            gameObject.SetActive(chapter._chapter_data.AbyssBreakID > 0);
            _open_object.SetActive(is_open);
            _lock_object.SetActive(!is_open);
            // The label adds 1 because GetFloor counts from 0.
            _floor_text.text = string.Format("{0}F", GetFloor(chapter) + 1);
        }

        public void OnClick()
        {
            // Uses the same test as Setting, so a locked gate does nothing on click.
            if (IsOpen(_chapter, Hub.user._selected_hero._playing_difficulty_level) == false)
                return;

            if (_save_last_chapter != null)
                _save_last_chapter();

            WorldMapScene.stage_popup_state = WorldMapScene.StagePopupType.kForbiddenTower;
            StageInfoScene.Set(GameMode.kAbyssBreak, _chapter, GetFloor(_chapter));
            Hub.scene_mgr.ChangeScene(SceneIndex.kStageInfo);
        }
    }
}
