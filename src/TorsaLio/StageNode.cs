/*
 * Builds one world-map stage node from an asset bundle and shows its lock state, clear grade and
 * current-stage flag. Create loads the boss or normal prefab and stores the stage index and click
 * callback. Setting must then run to parent the node and record the state that OnClick checks. A
 * click on a locked node is ignored; otherwise the callback receives the stored index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 월드맵 스테이지 노드
    public class StageNode : MonoBehaviour
    {
        private const string kBundlePath = "04_world_map";
        private const string kResourcePath = "stage_node";
        private const string kBossResourcePath = "stage_node_boss";

        [SerializeField] private Text _name_text;
        [SerializeField] private GameObject _lock_object;
        [SerializeField] private GameObject _open_object;
        // 클리어 등급 D, C, B, A, S
        [SerializeField] private GameObject[] _clear_grade_object = new GameObject[5];

        // 현재 진행중인 스테이지 깃발
        public Transform _flag_transform;
        public uTools.uTweener _flag_tween;
        // 패드/키보드 선택 표시
        public GameObject _focus_object;

        private int _index;
        private Action<int> _click_delegate;
        /// <summary>
        /// The node starts locked, so a node that never gets Setting ignores clicks.
        /// </summary>
        private StageClearState _state = StageClearState.kLock;

        public static StageNode Create(int index, Action<int> click_delegate, bool is_boss)
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, is_boss ? kBossResourcePath : kResourcePath, false) as GameObject;

            StageNode node = obj.GetComponent<StageNode>();
            // Create writes the index and callback straight into the loaded object's component,
            // and OnClick later hands this index back to the caller.
            node._index = index;
            node._click_delegate = click_delegate;

            return node;
        }

        public void Setting(Transform node_transform, string name, bool is_current, StageClearState state)
        {
            transform.SetParent(node_transform, false);

            _state = state;
            _name_text.text = name;

            bool is_lock = state == StageClearState.kLock;
            _lock_object.SetActive(is_lock);
            _open_object.SetActive(!is_lock);

            // The clear state becomes an index into the five grade objects, counted from kClear_D.
            // For example, kClear_D gives 0 and shows only the D mark. A state whose offset falls
            // outside 0 to Length-1 matches no slot, so every grade mark stays hidden.
            int grade = (int)state - (int)StageClearState.kClear_D;
            for (int i = 0; i < _clear_grade_object.Length; i++)
            {
                _clear_grade_object[i].SetActive(i == grade);
            }

            _flag_transform.gameObject.SetActive(is_current);
            // The pad/keyboard focus mark is always hidden on setup.
            _focus_object.SetActive(false);
        }

        public void OnClick()
        {
            if (_state == StageClearState.kLock)
                return;

            if (_click_delegate != null)
            {
                _click_delegate(_index);
            }
        }
    }
}
