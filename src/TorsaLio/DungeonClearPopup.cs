/*
 * Shows a reward notice after a dungeon clear and stops the background music. It closes itself
 * five seconds later by running the caller's callback and destroying the popup. Open sets the
 * text, the callback and the timer, and Update counts the timer down to trigger the close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.UserData;

namespace TorsaLio
{
    public class DungeonClearPopup : MonoBehaviour
	{        
		private const string kBundlePath = "98_popup";
        private const string kResourcePath = "05_raid_clear";

        [SerializeField]
        Text _info_text = default;

        [SerializeField]
		Transform _reward_node_parent = default;

		System.Action _click_ok = default;

		public static void Open(List<Reward> reward_list, RaidRewardPair dungeon_raid_reward_pair, System.Action click_ok)
		{
			Hub.sound_mgr.StopBGM(0f);

            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			DungeonClearPopup popup = obj.GetComponent<DungeonClearPopup>();

            popup._info_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kNoticeRewardToPost);

            popup._click_ok = click_ok;
            popup._timer = 5f;
		}

        /// <summary>
        /// _timer stays 0 until Open sets it, so nothing happens before then. When it drops to 0 or
        /// below, OnClick runs once; the timer then stays non-positive, so it never fires again.
        /// </summary>
        void Update()
        {
            if (_timer > 0)
            {
                _timer -= Time.deltaTime;
                if (_timer <= 0)
                {
                    OnClick();
                }
            }
        }

        float _timer = default;

        void OnClick()
		{
			if (_click_ok != null)
			{
				_click_ok();
			}

			Destroy(gameObject);
		}
	}
}
