/*
 * Shows a popup of achievement rewards and ties its closing to the shared EscapeManager. Open
 * loads the prefab under the Popup canvas, lets Init add one AchievementRewardList row per
 * achievement ID, and then pushes EscapeClose onto the manager. While that registration is active,
 * the close button goes through EscapeManager.Run rather than destroying the popup directly.
 * EscapeClose clears the flag before destroying the object.
 */
using UnityEngine;
using System.Collections.Generic;
using TorsaLio.GameServer;
using TorsaLio.UserData;

namespace TorsaLio {
	/// <summary>
	/// アチーブメント報酬.
	/// </summary>
	public class AchievementRewardPopup : MonoBehaviour {

		/// <summary>
		/// EscapeManager.
		/// </summary>
		private EscapeManager _escape_manager	{ get; set; }

		/// <summary>
		/// ESCAPE処理適用中.
		/// </summary>
		private bool _is_escape_close_apply		{ get; set; }
		
		// ローカルリソースパス
		private const string kBundlePath		= "03_town";
		private const string kResourcePath		= "pop_achievement_reward";
		
		/// <summary>生成するアイテムスロット.</summary>
		[SerializeField] private Transform _content_transform;

		private void Start()
		{
			// Hands the freshly loaded object to the game world for its scene-load handling.
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}
		
		/// <summary>
		/// 表示.
		/// </summary>
		public static void Open (List<int> reward_list)
		{
			GameObject game_object = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			game_object.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			AchievementRewardPopup	category = game_object.GetComponent<AchievementRewardPopup>();
			category.Init(reward_list);
			
			// Escape連携
			category._is_escape_close_apply		= true;
			category._escape_manager			= EscapeManager.instance;
			// Registered after Init, so the rows already exist by the time an escape action can
			// close the popup.
			category._escape_manager.Push(category.EscapeClose);
		}

		public void Init(List<int> reward_list)
		{
			for(int i = 0; i < reward_list.Count; i++)
			{
				var achievement_data = Hub.data_mgr.GetAchievementData(reward_list[i]);
				// Each row is parented under _content_transform, so rows appear in the same order
				// as the reward list.
				AchievementRewardList reward = AchievementRewardList.Create(_content_transform,achievement_data);
			}
		}

		/// <summary>
		/// 閉じるクリック.
		/// </summary>
		public void OnClickClose()
		{
			// The manager runs the pushed EscapeClose, which keeps its stack in step with this
			// popup.
			if(_is_escape_close_apply)
			{
				EscapeManager.instance.Run();
				return;
			}
			
			RunClose();
		}

		/// <summary>
		/// 閉じる実行.
		/// </summary>
		private void RunClose()
		{
			Destroy(gameObject);
		}

		/// <summary>
		/// エスケープで閉じる.
		/// </summary>
		private void EscapeClose()
		{
			// Cleared first so later close requests no longer route through the manager.
			_is_escape_close_apply = false;
			RunClose();
		}
	}
}
