/*
 * One row in the raid group list, shown either unlocked with its background image or locked with
 * an unlock condition. Create loads the prefab, parents it and runs Init. Init decides the lock
 * state from three things: the hero's first last-opened stage ID, a chapter clear count and the
 * list of cleared raid stages. It then writes the lock text. Clicks pass the row to the delegate,
 * and GetRaidGroupData returns the data Init stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using TorsaLio;
using TorsaLio.UserData;

namespace TorsaLio
{
	public class RaidGroupList : MonoBehaviour
	{
		const string kSlotBoxBundlePath = "04_raid";
		const string kResourcePath = "list_raid_group";

		[SerializeField] private List<Image> _back_image = new List<Image>();
		[SerializeField] private GameObject _lock_back;                                 //잠겨있는 상자배경
		[SerializeField] private GameObject _info_object;								//인포오브젝트

		[SerializeField] private Text _raid_group_title;								//그룹이름 타이틀
		[SerializeField] private Text _raig_group_lock_title;							//그룹이름 락타이틀
		[SerializeField] private GameObject _event_flag;								//이벤트 플래그

		[SerializeField] private Text _time_event_text;                                 //이벤트 남은시간

		[SerializeField] private GameObject _select_mark;								//선택 표시
		[SerializeField] private GameObject _select_none;								//미선택 왼쪽표시
		[SerializeField] private GameObject _time_frame;                                // 시간체크 오브젝트

		[SerializeField] private Text _openchapter_text;                                //오픈 조건챕터 텍스트
		[SerializeField] private Text _openchapter_lock_text;                           //잠겼을 때 표시될  조건챕터 텍스트

		[SerializeField] private GameObject _colider_object;                            //코리젼 오브젝트

		/// <summary>
		/// Filled in Init from GameServer.LocalData.GetRaidStageList and searched there for this
		/// group's RaidID.
		/// </summary>
		List<int> _opened_raid_group_list;
		public delegate void OnClickEvent(RaidGroupList raid_group_info);
		OnClickEvent _click_delegate;
		GameServer.RaidGroup _select_raid_group;
		ExcelSheetData.stage_raid_listData _select_raid_group_list_data;
		int _select_raid_group_slot;
		bool _time_reset_send;

        public int GetRaidSlot()
        {
            return _select_raid_group_slot;
        }

        public GameServer.RaidGroup GetRaidGroup()
        {
            return _select_raid_group;
        }

        public ExcelSheetData.stage_raid_listData GetRaidGroupData()
        {
            return _select_raid_group_list_data;
        }

        void Start()
		{
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			AssetBundleManager.TextFontRefresh(gameObject);
		}

		void Update()
		{

		}

		/// <summary>
		/// Asks the current scene's RaidScene, when the scene has one, to queue a request for this
		/// row using _select_raid_group.raid_data_id.
		/// </summary>
		void EnqueueRequestRaidGroup()
		{
			RaidScene raid_scene = Hub.scene_mgr.current_scene.GetComponent<RaidScene>();
			if (raid_scene != null)
				raid_scene.EnqueueRequestRaidGroup(this, _select_raid_group.raid_data_id);
		}

		public static RaidGroupList Create(Transform parent, ExcelSheetData.stage_raid_listData raid_group_info, RaidGroupList.OnClickEvent click_delegate)
		{
			var go = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
			go.transform.SetParent(parent, false);
			var comp = go.GetComponent<RaidGroupList>();
			comp._click_delegate = click_delegate;
			comp.Init(raid_group_info);
			return comp;
		}

		void Init(ExcelSheetData.stage_raid_listData raid_group_info)
		{			
			_raid_group_title.text = _raig_group_lock_title.text =  raid_group_info.Name;
			_opened_raid_group_list = GameServer.LocalData.GetRaidStageList();
			// The chapter comes from the first last-opened stage ID. For example, 305 gives 305 /
			// 100 = 3, and since 305 % 100 = 5 is below 9, first_chapter drops to 2. An ID of 309
			// keeps 3.
			int pre_chapter_data_id = Hub.user._selected_hero._last_opened_stage_data_id_list[0];
			int first_chapter = pre_chapter_data_id / 100;
			if (pre_chapter_data_id % 100 < 9)
			{
				first_chapter -= 1;
			}

			// A group whose OpenChapter is above first_chapter is locked: the lock background is
			// on, and the info object, every background image and the collider object are off.
			if (raid_group_info.OpenChapter > first_chapter)
			{
				_lock_back.SetActive(true);
				_info_object.SetActive(false);
				for (int i = 0; i < _back_image.Count; i++)
				{
					_back_image[i].gameObject.SetActive(false);
				}
				_colider_object.SetActive(false);
			}
			else 
			{
				_lock_back.SetActive(false); 
				_info_object.SetActive(true);
				_time_frame.SetActive(false);
                for (int i = 0; i < _back_image.Count; i++)
                {
					// ImageIDX is matched one-based: ImageIDX 2 activates _back_image[1] and hides
					// the rest. A value outside 1..Count hides them all.
					if (raid_group_info.ImageIDX == i + 1)
					{
						_back_image[i].gameObject.SetActive(true);
					}
					else 
					{
						_back_image[i].gameObject.SetActive(false);
					}
                }
				_colider_object.SetActive(true);

				// When OpenRaid is -1, the row stays unlocked only if the chapter at index
				// OpenChapter - 1 has an s clear count of exactly 9 at the hero's current
				// difficulty. Otherwise the row falls back to the same locked layout as above.
				if (raid_group_info.OpenRaid == -1)
				{
					bool is_all_cleared = false;

					UserData.Chapter chapter_data = Hub.user._selected_hero._chapters[raid_group_info.OpenChapter - 1];
					if (chapter_data != null && chapter_data._s_clear_count[Hub.user._selected_hero._playing_difficulty_level] == 9)
					{
						is_all_cleared = true;
					}

					if (is_all_cleared == false)
					{
						_lock_back.SetActive(true);
						_info_object.SetActive(false);
						for (int i = 0; i < _back_image.Count; i++)
						{
							_back_image[i].gameObject.SetActive(false);
						}
						_colider_object.SetActive(false);
					}
				}
				// With a positive OpenRaid, the row stays unlocked only if this group's RaidID
				// appears in _opened_raid_group_list.
				if (raid_group_info.OpenRaid > 0)
				{
					bool is_cleared = false;
					for (int i = 0; i < _opened_raid_group_list.Count; i++)
					{
						if (_opened_raid_group_list[i] == raid_group_info.RaidID)
						{
							is_cleared = true;
						}
					}
					if (is_cleared == false)
					{
						_lock_back.SetActive(true);
						_info_object.SetActive(false);
						for (int i = 0; i < _back_image.Count; i++)
						{
							_back_image[i].gameObject.SetActive(false);
						}
						_colider_object.SetActive(false);
					}
				}
			}
			
			// These steps run for locked and unlocked rows alike.
			_select_raid_group_list_data = raid_group_info;
            _select_none.gameObject.SetActive(false);
			_event_flag.SetActive(false);

			// For a positive OpenRaid, the lock text names that raid stage and appends the
			// raid-clear text. Otherwise, including -1 and 0, the chapter-clear format string
			// receives OpenChapter.
			if (raid_group_info.OpenRaid > 0)
			{
				ExcelSheetData.stage_raidData raid_stage_data = Hub.data_mgr.GetRaidStageData(raid_group_info.OpenRaid);
				_openchapter_lock_text.text = string.Format("[{0}] {1}", raid_stage_data.Name, Hub.GetLang(ExcelSheetData.GlobalText.kRaidClearText));
			}
			else
			{
				_openchapter_lock_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kSteamClearChapterNormal), raid_group_info.OpenChapter);
			}
		}

		public void OnClickRaidGroup()
		{
			if (_click_delegate != null)
				_click_delegate(this);
		}

		public void SelectMark(bool mark)
		{
			_select_mark.gameObject.SetActive(mark);
		}

        public void StartTimeTick()
        {
            _time_reset_send = false;
        }
	}
}
