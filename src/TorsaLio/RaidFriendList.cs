/*
 * One row in a list of multiplayer raid rooms. Create loads the row prefab from an asset bundle,
 * parents it, and stores the room and click delegate. Init then fills in the room number, host
 * nickname and stage name. A click passes the row itself to the delegate, and SelectMark toggles
 * its highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using TorsaLio;
using TorsaLio.UserData;

namespace TorsaLio
{
	public class RaidFriendList : MonoBehaviour
	{
		const string kSlotBoxBundlePath = "03_town";
		const string kResourcePath = "list_multiplay_friend";

		[SerializeField] private Text _raid_nubmer;
		[SerializeField] private Text _raid_nickname;
		[SerializeField] private Text _raid_stage_name;
		[SerializeField] private GameObject _select_mark;

		public delegate void OnClickEvent(RaidFriendList raid_friend_info);
		private OnClickEvent _click_delegate;
        /// <summary>
        /// Set in Init as index * 10000 and read through GetRoomIndex; for example, index 3 gives
        /// 30000.
        /// </summary>
        private int _room_index;

        public BMCommon.RoomDto _room_dto;

        public int GetRoomIndex()
        {
            return _room_index;
        }

		void Start()
		{
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            AssetBundleManager.TextFontRefresh(gameObject);
		}

		void Update()
		{

		}

		public static RaidFriendList Create(BMCommon.RoomDto room_dto, Transform parent, int index, RaidFriendList.OnClickEvent click_delegate)
		{
			var go = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
			// Passing false keeps the prefab's local layout under the new parent.
			go.transform.SetParent(parent, false);
			var comp = go.GetComponent<RaidFriendList>();
			comp._click_delegate = click_delegate;
			// _room_dto must be assigned before Init, which reads it.
			comp._room_dto = room_dto;
			comp.Init(index);
			return comp;
		}

		void Init(int index)
		{			
			_raid_nubmer.text = string.Format("{0}", _room_dto._room_number);
			_raid_nickname.text = _room_dto._super_peer_nickname;

            ExcelSheetData.stage_raidData raid_data = Hub.data_mgr.GetRaidStageData(_room_dto._stage_data_id);
            _raid_stage_name.text = raid_data.Name;

            _room_index = index * 10000;
        }

		public void OnClickRaidGroup()
		{
			// Clicks are ignored when no delegate was given.
			if (_click_delegate != null)
				_click_delegate(this);
		}

		public void SelectMark(bool mark)
		{
			_select_mark.gameObject.SetActive(mark);
		}
	}
}
