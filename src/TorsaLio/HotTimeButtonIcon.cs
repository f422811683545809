/*
 * Keeps a hot-time indicator in sync, every frame, with the selected hero's first hot-time buff.
 * The indicator is shown only when that buff's mode matches the last scene the scene manager
 * reports and the server clock has not yet reached the buff's end time. In every other case,
 * including a null or empty buff list, it is hidden.
 */
using System;
using UnityEngine;

namespace TorsaLio
{
    public class HotTimeButtonIcon : MonoBehaviour
    {
        [SerializeField] GameObject _hot_time_icon;

        // Use this for initialization
        void Start()
        {
            _hot_time_icon.SetActive(false);
        }

        void Update()
        {
            var list = Hub.user._selected_hero.HotTimeBuffList;
            if (list != null && list.Count > 0)
            {
                // Only the first buff in the list is considered; later entries never affect the
                // icon.
                var buff_list = list[0];
                var buff_data = Hub.data_mgr.GetStoreBuffData(buff_list.buff_id);
                var scene_type = Hub.scene_mgr._last_scene;
                bool is_show = false;

                // Mode is trimmed before a case-sensitive comparison, so surrounding whitespace in
                // the data is ignored. The challenge map scene counts for both SpiritIsland and
                // SkyAltar buffs.
                if (buff_data.Mode.Trim().Equals("Story"))
                {
                    if(scene_type == SceneIndex.kStory || scene_type == SceneIndex.kStageInfo)
                    {
                        is_show = true;
                    }
                }

                if (buff_data.Mode.Trim().Equals("SpiritIsland"))
                {
                    if(scene_type == SceneIndex.kChallengeMap || scene_type == SceneIndex.kSpiritIsland || scene_type == SceneIndex.kSpiritIslandStage)
                    {
                        is_show = true;
                    }
                }

				if (buff_data.Mode.Trim().Equals("SkyAltar"))
				{
                    if (scene_type == SceneIndex.kChallengeMap || scene_type == SceneIndex.kSkyAltar)
					{
						is_show = true;
					}
				}
                
                if (is_show == true)
                {
                    var today_time = Utill.NowServerTime();
                    var end_time = Utill.ConvertFromUnixTimestampServerGMT(buff_list.buff_end_time);

					// Both times come from the server-time helpers, so the comparison is made on
					// server time. Reaching the end time exactly counts as expired.
					if (today_time >= end_time)
                    {
                        _hot_time_icon.SetActive(false);
                        return;
                    }
                    else
                    {
                        _hot_time_icon.SetActive(true);
                    }
                }
                else
                {
                    _hot_time_icon.SetActive(false);
                }
            }
            else
            {
                _hot_time_icon.SetActive(false);
            }
        }
    }
}
