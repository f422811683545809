/*
 * Shows the arena reward info popup: a row of tabs and a list of ten reward icons rebuilt for the
 * selected tab index. Open loads and parents the popup and builds tab 0. Start links each tab to
 * OnClickTab and marks tab 0 selected, and a click updates every tab's selection and rebuilds the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ArenaRewardInfoPopup : MonoBehaviour
    {
        private const string kBundlePath = "09_arena";
        private const string kResourcePath = "arena_ranking_info_popup";

        [SerializeField]
        private System.Collections.Generic.List<TabButton> _tab_button_list = new System.Collections.Generic.List<TabButton>();

        [SerializeField]
        private Transform _reward_list_transform;

        private System.Collections.Generic.List<Arena_rewardIcon> _arena_reward_icon = new System.Collections.Generic.List<Arena_rewardIcon>();



        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < _tab_button_list.Count; ++i)
            {
                _tab_button_list[i].Setting(i, OnClickTab);
                _tab_button_list[i].SetSelected(0);
            }
        }

        public static void Open()
        {
            GameObject popup_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            popup_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            ArenaRewardInfoPopup popup = popup_prefab.GetComponent<ArenaRewardInfoPopup>();
            popup.Setting(0);
            popup.enabled = true;
        }

        private void Setting(int index)
        {

            // Unity's Destroy takes effect at the end of the frame, so childCount stays the same
            // during this loop and every old icon is removed.
            for (int i = 0; i < _reward_list_transform.transform.childCount; i++)
            {
                Destroy(_reward_list_transform.transform.GetChild(i).gameObject);
            }

            for (int i = 0; i < 10; ++i)
            {
                // Each icon gets its row position i and the tab index.
                _arena_reward_icon.Add(Arena_rewardIcon.Create(_reward_list_transform, i, index));
            }
        }

        void OnClickTab(int id)
        {
            // Every tab receives the selected id, so each one can set its own highlighted state.
            for (int j = 0; j < _tab_button_list.Count; ++j)
            {
                _tab_button_list[j].SetSelected(id);
            }
            Setting(id);
        }

        public void OnClose()
        {
            Destroy(gameObject);
        }
    }
}
