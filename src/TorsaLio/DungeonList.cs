/*
 * Builds one row of a dungeon selection list from a prefab in an asset bundle, fills it from
 * server dungeon info and two sheet-data lookups, and lets the player pick a level within the
 * unlocked group. Create loads and parents the row, runs Init and stores the click callback;
 * OnLevelBtn reads the stage data that Init stores. Level picks and row clicks both report through
 * the same callback with the row itself, and the owner reads the pick with GetSelectLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ExcelSheetData;

namespace TorsaLio
{
	// 던전 리스트 엘리먼트
	public class DungeonList : MonoBehaviour
	{
		// 리스트 엘리먼트는 프리팹으로 관리한다
		private const string kSlotBoxBundlePath = "04_dungeon";
		private const string kResourcePath = "dungeon_list";

		/// <summary>
		/// One-based level; starts at the stage data's GroupLevel and is changed only by
		/// OnLevelBtn.
		/// </summary>
		private int _select_level;
		
		public delegate void OnClickEvent( DungeonList raid_click );
		
		private OnClickEvent _click_delegate;

		[SerializeField]
		private Text _dungeon_name;

		[SerializeField]
		private GameObject[] _back_image = new GameObject[ 5 ];

		[SerializeField]
		private GameObject[] _level_active_icon = new GameObject[ 4 ];
		
		[SerializeField]
		private GameObject[] _level_value_icon = new GameObject[ 4 ];
		
		[SerializeField]
		private GameObject[] _level_lock_icon = new GameObject[ 4 ];

		[SerializeField]
		private GameObject[] _level_collider = new GameObject[ 4 ];
		
		[SerializeField]
		private GameObject _select_mark;

		private ExcelSheetData.stage_dungeon_listData _dungeon_list_data;

		private ExcelSheetData.stage_dungeonData _dungeon_stage_list_data;

		private GameServer.Dungeon _dungeon_info;

		public int GetSelectLevel()
		{
			return _select_level;
		}

		public ExcelSheetData.stage_dungeon_listData GetStageDungeonData()
		{
			return _dungeon_list_data;
		}

		public GameServer.Dungeon GetStageListInfo()
		{
			return _dungeon_info;
		}

		// Update is called once per frame
		void Update()
		{
			
		}

		// 슬롯 생성
		public static DungeonList Create( Transform parent, GameServer.Dungeon dungeon_info, int dungeon_index, OnClickEvent click_delegate )
		{
			GameObject obj = AssetBundleManager.Load( kSlotBoxBundlePath, kResourcePath, false ) as GameObject;

			// Passing false makes the row take the parent's local layout instead of keeping its
			// world position.
			obj.transform.SetParent( parent, false );
			
			DungeonList raid_box = obj.GetComponent<DungeonList>();

			raid_box.Init( dungeon_info, dungeon_index );
			raid_box._click_delegate = click_delegate;

			return raid_box;
		}

		// 초기화
		void Init( GameServer.Dungeon dungeon_info, int dungeon_index )
		{
			for( int i = 0; i < _back_image.Length; i++ )
			{
				_back_image[ i ].SetActive( i == dungeon_index );
			}

			ExcelSheetData.stage_dungeon_listData dungeon_list = Hub.data_mgr.GetDungeonListData( dungeon_info.dungeon_id );
			
			ExcelSheetData.stage_dungeonData dungeon_data = Hub.data_mgr.GetDungeonStageData( dungeon_info.dungeon_stage.challenge_stage_data_id );

			// When no list row matches the id, nothing is stored and the row keeps its prefab
			// state.
			if( dungeon_list != null )
			{
				_dungeon_info = dungeon_info;
				
				_dungeon_list_data = dungeon_list;
				
				_dungeon_stage_list_data = dungeon_data;

				_dungeon_name.text = dungeon_list.Name;

				// The default pick is the highest unlocked level.
				_select_level = dungeon_data.GroupLevel;

				GroupBtnSetting( dungeon_data.GroupLevel );
			}
		}

		/// <summary>
		/// Levels 1 to group_level are unlocked. With group_level 2, icons 0 and 1 lose their locks
		/// and get colliders, icon 1 is marked active, and icons 2 and 3 stay locked.
		/// </summary>
		private void GroupBtnSetting( int group_level )
		{
			for( int i = 0; i < _level_active_icon.Length; i++ )
			{
				_level_active_icon[ i ].SetActive( false );
				_level_lock_icon[ i ].SetActive( true );
				_level_value_icon[ i ].SetActive( true );
				_level_collider[ i ].SetActive( false );
				
				if( i == group_level-1 )
				{
					_level_active_icon[ i ].SetActive( true );
				}

				if( i < group_level )
				{
					_level_lock_icon[ i ].SetActive( false );
					_level_collider[ i ].SetActive( true );
					_level_value_icon[ i ].SetActive( true );
				}
			}
		}

		// 선택
		public void OnLevelBtn( int level )
		{
			// Levels above the unlocked group are ignored: with GroupLevel 2, OnLevelBtn(3)
			// changes nothing and fires no callback.
			if( _dungeon_stage_list_data.GroupLevel >= level )
			{
				_select_level = level;

				for( int i = 0; i < _level_active_icon.Length; i++ )
				{
					_level_active_icon[ i ].SetActive( false );
				
					if( i == level - 1 )
					{
						_level_active_icon[ i ].SetActive( true );
					}
				}
			
				if( _click_delegate != null )
				{
					_click_delegate( this );
				}
			}
		}

		public void OnClick()
		{
			if( _click_delegate != null )
			{
				_click_delegate( this );
			}
		}

		/// <summary>
		/// Turning the mark on enables every level collider, locked ones included, while OnLevelBtn
		/// still rejects levels above GroupLevel.
		/// </summary>
		public void SetSelectMark( bool flag )
		{
			_select_mark.SetActive( flag );
			
			for( int i = 0; i < _level_collider.Length; i++ )
			{
				_level_collider[ i ].SetActive( flag );
			}
		}
	}
}
