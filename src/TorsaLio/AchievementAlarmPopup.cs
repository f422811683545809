/*
 * Shows a timed banner for up to three cleared achievements. Open destroys any banner still held
 * in the shared static _game_object, loads a new prefab from the asset bundle, parents it under
 * the Broadcast canvas and passes the achievement ID list to Init. Init hides every slot, then
 * fills the first slots in list order with a category label, the achievement name and an icon, and
 * restarts the timer. Update then adds frame time each frame and destroys the banner once the
 * timer passes _destroy_time.
 */
using UnityEngine;

using UnityEngine.UI;
using System.Collections.Generic;

using TorsaLio.UserData;
using ExcelSheetData;

namespace TorsaLio {
	/// <summary>
	/// アチーブメントアラーム
	/// achievement_clear_list: クリアリスト(achievementData::ID)
	/// </summary>
	public class AchievementAlarmPopup : MonoBehaviour
	{
		// パス
		private const string kBundlePath = "98_popup";
		// リソースパス
		private const string kResourcePath = "pop_achievement_alarm";
		
		// メッセージ
		[SerializeField] private GameObject[]	_alarm_list;
		[SerializeField] private GameObject[]	_achievement_frame_list;		// イベントフレーム
		[SerializeField] private GameObject[]	_mission_achievement_frame_list;// ミッションフレーム
		[SerializeField] private Text[] 		_alarm_name;		/// 名前
		[SerializeField] private Text[] 		_alarm_desc;		/// 説明文
		[SerializeField] private Image[] 		_alarm_image;		/// アイコン
		/// <summary>
		/// Lifetime in seconds; Update destroys the banner on the first frame where the accumulated
		/// deltaTime exceeds this value.
		/// </summary>
		public float 	 	_destroy_time;					    /// 消滅時間
		
		/// <summary>オブジェクト情報</summary>
		static GameObject _game_object;

		[SerializeField] private Text _msg_text;
		
		private float _delete_time;				/// 削除時間
		private bool _delete_Flag;				/// 削除フラグ
	
		/// <summary>
		/// 解放
		/// </summary>
		public static void Open
		(
			List<int> achievement_clear_list
		)
		{	
			// The static field keeps at most one banner alive, so a second Open replaces the first
			// instead of stacking.
			if (_game_object != null)
			{
				// 破棄
				Destroy(_game_object);
			}

			// アセットバンドルのロード
			_game_object = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;

			// 親の設定
			_game_object.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Broadcast").transform, false);

			// 初期処理
			_game_object.GetComponent<AchievementAlarmPopup>().Init(achievement_clear_list);
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		private void Init(List<int> achievement_clear_list)
		{
			// Slots to fill, capped at three: 5 IDs gives 3 and 2 IDs gives 2. The slot arrays
			// need at least this many entries.
			int set = 0;

			if(achievement_clear_list.Count > 0)
			{
				if(achievement_clear_list.Count > 2)
				{
					set = 3;
				}
				else
				{
					set = achievement_clear_list.Count;
				}
			}
			
			for (int i = 0; i < _alarm_list.Length ;i ++)
			{
				_alarm_list[i].SetActive(false);
			}

			int _index = 0;
			for (int i = 0; i < set ; i++)
			{
				_alarm_list[_index].SetActive(true);

				_achievement_frame_list[_index].SetActive(true);
				_mission_achievement_frame_list[_index].SetActive(false);

				achievementData achievement_data = null;
				achievement_data = Hub.data_mgr.GetAchievementData(achievement_clear_list[i]);

				// Only categories 1 to 5 set a label, so any other category keeps whatever text
				// the prefab slot already holds.
				if(achievement_data.Category == 1)
				{
					_alarm_name[_index].text = Hub.GetLang(GlobalText.kAchieveGroup01);
				}
				if(achievement_data.Category == 2)
				{
					_alarm_name[_index].text = Hub.GetLang(GlobalText.kAchieveGroup02);
				}
				if(achievement_data.Category == 3)
				{
					_alarm_name[_index].text = Hub.GetLang(GlobalText.kAchieveGroup03);
				}
				if(achievement_data.Category == 4)
				{
					_alarm_name[_index].text = Hub.GetLang(GlobalText.kAchieveGroup04);
				}
				if(achievement_data.Category == 5)
				{
					_alarm_name[_index].text = Hub.GetLang(GlobalText.kAchieveGroup05);
				}

				_alarm_desc[_index].text = achievement_data.Name;

				// The icon sprite is named by the achievement ID as a plain string, so ID 105
				// loads the sprite "105".
				_alarm_image[_index].sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), string.Format("{0}", achievement_data.ID));
				_index++;
			}

			// Resetting here restarts the countdown from the moment the list is shown.
			_delete_time = 0f;
			_delete_Flag = true;
		}
		
		/// <summary>
		/// 更新処理
		/// </summary>
		void Update()
		{
			_delete_time += Time.deltaTime;
			if(_destroy_time < _delete_time)
			{
				// 削除
				_delete_Flag = false;
				Destroy (_game_object);
			}
		}
	}
}
