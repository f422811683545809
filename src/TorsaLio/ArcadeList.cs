/*
 * Shows one arcade group row. Create loads the prefab and stores the click callback, and Init
 * fills the title, picks the background image and starts the timer. Each frame, UpdateTime shows
 * the time left until the group closes or next opens. Once that time runs out, it asks the current
 * ArcadeScene to request fresh group data. When the data arrives, StartTimeTick swaps in the
 * updated group and resumes the countdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	// 아케이드 그룹 목록 한줄
	public class ArcadeList : MonoBehaviour
	{
		const string kSlotBoxBundlePath = "04_raid";
		const string kResourcePath = "list_arcade_group";

		[SerializeField] private List<Image> _back_image = new List<Image>();
		[SerializeField] private Text _arcade_group_title;								//그룹이름 타이틀
		[SerializeField] private GameObject _select_mark;								//선택 표시
		[SerializeField] private GameObject _time_frame;                                // 시간체크 오브젝트
		[SerializeField] private Text _time_text;                                       // 남은시간
		[SerializeField] private GameObject _open_mark;                                 // 입장 가능 표시

		public delegate void OnClickEvent(ArcadeList arcade_group_info);
		OnClickEvent _click_delegate;
		GameServer.ArcadeGroup _select_arcade_group;
		ExcelSheetData.stage_arcade_listData _select_arcade_group_list_data;
		/// <summary>
		/// Set after one refresh request, so the request goes out once instead of every frame,
		/// until StartTimeTick clears the flag.
		/// </summary>
		bool _time_reset_send;

		public GameServer.ArcadeGroup GetArcadeGroup()
		{
			return _select_arcade_group;
		}

		public ExcelSheetData.stage_arcade_listData GetArcadeGroupData()
		{
			return _select_arcade_group_list_data;
		}

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			AssetBundleManager.TextFontRefresh(gameObject);
		}

		void Update()
		{
			UpdateTime();
		}

		// 열려있으면 종료까지, 아니면 다음 시작까지 남은 시간. 시간이 다 되면 그룹 정보를 다시 받는다.
		void UpdateTime()
		{
			if (_select_arcade_group == null)
				return;

			bool is_open = Utill.IsActiveInTime(_select_arcade_group.arcade_start_time, _select_arcade_group.arcade_end_time);
			// While the group is open the countdown targets its end time; otherwise it targets the
			// planned start time.
			long target_time = is_open ? _select_arcade_group.arcade_end_time : _select_arcade_group.arcade_plan_start_time;

			_open_mark.SetActive(is_open);
			// A target of zero or less means there is no time to count down to, so the timer is
			// hidden.
			if (target_time <= 0)
			{
				_time_frame.SetActive(false);
				return;
			}

			_time_frame.SetActive(true);
			TimeSpan ts = Utill.GetDDayTimeSpan(target_time);
			float remain = (float)ts.TotalSeconds;
			_time_text.text = Utill.ConvertTimeString(remain);

			if (remain <= 0f && _time_reset_send == false)
			{
				_time_reset_send = true;
				EnqueueRequestArcadeGroup();
			}
		}

		void EnqueueRequestArcadeGroup()
		{
			ArcadeScene arcade_scene = Hub.scene_mgr.current_scene.GetComponent<ArcadeScene>();
			// The request is sent only when the current scene is an arcade scene.
			if (arcade_scene != null)
				arcade_scene.EnqueueRequestArcadeGroup(this, _select_arcade_group.arcade_data_id);
		}

		public static ArcadeList Create(Transform parent, GameServer.ArcadeGroup arcade_group, ExcelSheetData.stage_arcade_listData arcade_group_info, ArcadeList.OnClickEvent click_delegate)
		{
			var go = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
			go.transform.SetParent(parent, false);
			var comp = go.GetComponent<ArcadeList>();
			comp._click_delegate = click_delegate;
			comp.Init(arcade_group, arcade_group_info);
			return comp;
		}

		void Init(GameServer.ArcadeGroup arcade_group, ExcelSheetData.stage_arcade_listData arcade_group_info)
		{
			_select_arcade_group = arcade_group;
			_select_arcade_group_list_data = arcade_group_info;

			_arcade_group_title.text = arcade_group_info.Name;
			for (int i = 0; i < _back_image.Count; i++)
			{
				// ImageIDX counts from 1, so ImageIDX 2 shows only the second image. A value of 0,
				// or one past the end of the list, shows no image.
				_back_image[i].gameObject.SetActive(arcade_group_info.ImageIDX == i + 1);
			}
			_select_mark.SetActive(false);
			_time_reset_send = false;
			UpdateTime();
		}

		public void OnClickArcadeGroup()
		{
			if (_click_delegate != null)
				_click_delegate(this);
		}

		public void SelectMark(bool mark)
		{
			_select_mark.SetActive(mark);
		}

		// 그룹 정보를 다시 받은 후 (ResetArcadeGroup) 시간 표시를 다시 시작한다.
		public void StartTimeTick()
		{
			List<GameServer.ArcadeGroup> group_list = Hub.user._selected_hero._arcade_group_list;
			for (int i = 0; i < group_list.Count; i++)
			{
				// The group is matched by data id. If no match is found, the old group data is
				// kept.
				if (group_list[i].arcade_data_id == _select_arcade_group.arcade_data_id)
				{
					_select_arcade_group = group_list[i];
					break;
				}
			}
			// Clearing the flag lets the next expiry send a new request.
			_time_reset_send = false;
			UpdateTime();
		}
	}
}
