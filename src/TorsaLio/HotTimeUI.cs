/*
 * Displays the name, description and a live hh:mm:ss countdown for a hot-time buff, and hides
 * itself when the buff does not apply or runs out. Open decides visibility and stores the end
 * time. Update runs only while the object is active; it re-renders the countdown each frame from
 * that stored time and deactivates the panel once no time remains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    public class HotTimeUI : MonoBehaviour
    {
        [SerializeField] Text _time_text;
        [SerializeField] Text _name_text;
        [SerializeField] Text _detail_text;

		/// <summary>
		/// Set only when Open decides to show the panel; Update and GetAmountTimeText both read it.
		/// </summary>
		DateTime _buff_end_time;

        public void Open(List<Buff> buff_list, SceneIndex scene_idx)
        {
			// As with the button icon, only the first buff in the list is used.
			if (buff_list != null && buff_list.Count > 0)
			{
				Open(buff_list[0].buff_id, buff_list[0].buff_end_time, scene_idx);
			}
			else
			{
				gameObject.SetActive(false);
			}
        }

        public void Open(int buff_id, long buff_end_time, SceneIndex scene_idx)
        {
			var today_time = Utill.NowServerTime();
			var end_time = Utill.ConvertFromUnixTimestampServerGMT(buff_end_time);

			// Expiry is checked before the buff data is looked up, so an expired buff hides the
			// panel in every scene.
			if (today_time >= end_time)
            {
                gameObject.SetActive(false);
                return;
            }

			var buff_data = Hub.data_mgr.GetStoreBuffData(buff_id);

			bool is_show = false;
			// In town the panel shows for any buff mode; other scenes need the mode to match, by
			// the same rules as HotTimeButtonIcon.
			if (scene_idx == SceneIndex.kTown)
			{
				is_show = true;
			}

			if (buff_data.Mode.Trim().Equals("Story"))
			{
				if (scene_idx == SceneIndex.kStory || scene_idx == SceneIndex.kStageInfo)
				{
					is_show = true;
				}
			}

			if (buff_data.Mode.Trim().Equals("SpiritIsland"))
			{
				if(scene_idx == SceneIndex.kChallengeMap || scene_idx == SceneIndex.kSpiritIsland || scene_idx == SceneIndex.kSpiritIslandStage)
				{
					is_show = true;
				}
			}

			if (buff_data.Mode.Trim().Equals("SkyAltar"))
			{
                if (scene_idx == SceneIndex.kChallengeMap || scene_idx == SceneIndex.kSkyAltar)
				{
					is_show = true;
				}
			}
            
            if (is_show == true)
            {
				_buff_end_time = end_time;
                _name_text.text = buff_data.Name;
                _detail_text.text = buff_data.Description;
                
                double total_seconds;
                _time_text.text = GetAmountTimeText(out total_seconds);
                gameObject.SetActive(true);
            }
			else
			{
                gameObject.SetActive(false);
			}
        }

        void Update()
        {
            double total_seconds;

            _time_text.text = GetAmountTimeText(out total_seconds);
			// Once the panel is inactive, Update stops running, so the countdown resumes only
			// after another Open call.
			if (total_seconds <= 0)
			{
				gameObject.SetActive(false);
			}
        }

        string GetAmountTimeText(out double total_seconds)
        {
			var amount_time = _buff_end_time - Utill.NowServerTime();

            total_seconds = amount_time.TotalSeconds;
            // Only the Hours, Minutes and Seconds components are printed, so a remaining span of 1
            // day 2 h 3 min 4 s shows as "02:03:04".
            return String.Format("{0:00}:{1:00}:{2:00}", amount_time.Hours, amount_time.Minutes, amount_time.Seconds);
        }
    }
}
