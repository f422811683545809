/*
 * Drives the achievement screen: a tabbed list shown through an infinite scroll, reward claims
 * sent to the game server, and Steam stats and achievements. Awake registers this scene as a stub
 * on Hub.game_proxy and creates the Steam callbacks, Update pumps Steam callbacks and requests
 * current stats, and Start fetches the scroll components before Init selects tab 0. A click on one
 * frame or on claim-all fills the reward collections and sends RequestAchievementReward.
 * ProcessReceivedMessage reads those same collections and _all_get when the response arrives, so
 * they must stay unchanged between the request and its reply.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using Steamworks;

namespace TorsaLio
{
	public class AchievementScene : BaseScene, GameServer.Stub
	{
		[HeaderAttribute("Tab")]
		[SerializeField] private GameObject[] _tab_active = new GameObject[5];
		[SerializeField] private GameObject[] _tab_new = new GameObject[5];
		[SerializeField] private Text[] _tab_name = new Text[5];

		[SerializeField] private Text _daily_refresh_time;
		[SerializeField] private Text _weekly_refresh_time;
		[SerializeField] private GameObject _finish_view;

		[SerializeField] private GameObject _achievement_infinite_scroll_obj;
		private InfiniteScroll _achievement_infinite_scroll;
		private AchievementControllerLimited _achievement_controller_limited;
		private System.Action<bool> _virtual_pad_event = null;

		private Dictionary<int, int> _achievement_reward_list = new Dictionary<int, int>();
		private List<int> _achievement_reward_get_list = new List<int>();

		/// <summary>
		/// Stats are requested once: if Steam is not initialized the flag is set so no request is
		/// made; otherwise it takes RequestCurrentStats' result, so a false return retries next
		/// frame.
		/// </summary>
		private void Update()
		{
			// Run Steam client callbacks
			SteamAPI.RunCallbacks();

			if (!m_bRequestedStats)
			{
				// Is Steam loaded? If not, we can't get stats.
				if (!SteamManager.Initialized)
				{
					m_bRequestedStats = true;
					return;
				}
			
				// If yes, request our stats.
				m_bRequestedStats = SteamUserStats.RequestCurrentStats();
			}
		}
		private void Awake()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Hub.game_proxy.AttachStub(this);
			// The game id is kept to fill the UserStatsReceived_t that OnUserStatsStored builds
			// for itself.
			m_GameID = new CGameID(SteamUtils.GetAppID());
			m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
			m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
			m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

			m_bRequestedStats = false;
			m_bStatsValid = false;
		}

		private void OnUserStatsReceived(UserStatsReceived_t pCallback)
		{
			if (!SteamManager.Initialized)
				return;

			// Only an OK result marks stats valid; each achievement key k is read as
			// "ACHIEVEMENT_k" and "stat_k", e.g. key 3 gives "ACHIEVEMENT_3" and "stat_3".
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				m_bStatsValid = true;

				// load achievements
				foreach (var ach in Hub.data_mgr.GetAchievementData())
				{
					bool ret;
					string achievementIndex = "ACHIEVEMENT_" + ach.Key;
					string statIndex = "stat_" + ach.Key;
					SteamUserStats.GetAchievement(achievementIndex, out ret);

					int stat = 0;
					SteamUserStats.GetStat(statIndex, out stat);
				}
			}
		}
		private void OnUserStatsStored(UserStatsStored_t pCallback)
		{
			// On InvalidParam a UserStatsReceived_t with OK and this game id is built and passed
			// straight to OnUserStatsReceived to read the values again.
			if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				
				UserStatsReceived_t pCallback2;
				pCallback2 = new UserStatsReceived_t();
				pCallback2.m_eResult = EResult.k_EResultOK;
				pCallback2.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(pCallback2);
			}
		}

		private void OnAchievementStored(UserAchievementStored_t pCallback)
		{ 
		}


		public void OnClickSteamAchievementReset()
		{
			// Passing true resets achievements as well as stats on Steam; the server-side
			// achievements are then cleared too.
			SteamUserStats.ResetAllStats(true);

			GameServer.AchievementManager.AchievementClear();
		}

		private void Start()
		{
			// These components must be fetched before Init, because OnClickTab reaches
			// SettingAchievementList, which uses both.
			_achievement_infinite_scroll = _achievement_infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_achievement_controller_limited = _achievement_infinite_scroll_obj.GetComponent<AchievementControllerLimited>();

			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Init();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		private void Init()
		{
			Hub.in_game_hud.Release();

			OnClickTab(0);

			CheckTabGetAchievement();

			// The finish-view toggle is restored from the hero's saved flag.
			_finish_view.SetActive(Hub.user._selected_hero.Achievement_FinishView);
		}
		void CheckTabGetAchievement()
		{
			for (int i = 0; i < 5; i++)
			{
				// Tab i shows its marker when the hero reports something for 1-based tab i + 1.
				_tab_new[i].SetActive(Hub.user._selected_hero.AchevementGetCheck(i + 1));
			}
		}

		private Steamworks.CGameID m_GameID;
		private bool m_bRequestedStats;
		private bool m_bStatsValid;
		private bool m_bStoreStats;

		protected Callback<UserStatsReceived_t> m_UserStatsReceived; 
		protected Callback<UserStatsStored_t> m_UserStatsStored; 
		protected Callback<UserAchievementStored_t> m_UserAchievementStored;

		/// <summary>
		///	Steam
		/// </summary>
		public void UnlockSteamAchievement(string ID)
		{
			// The current unlock state lands in the shared unlockTest field, and the achievement
			// is set and stored only when not already unlocked.
			TestSteamAchievement(ID);
			if (!unlockTest)
			{
				SteamUserStats.SetAchievement(ID);
				SteamUserStats.StoreStats();
			}
		}
		/// <summary>
		/// Shared by UnlockSteamAchievement and GetSteamAchievementStatus; each refreshes it before
		/// reading.
		/// </summary>
		bool unlockTest;
		void TestSteamAchievement(string ID)
		{
			SteamUserStats.GetAchievement(ID, out unlockTest);
		}

		bool GetSteamAchievementStatus(string ID)
		{
			TestSteamAchievement(ID);
			return unlockTest;
		}
		void GetAchievementIcon(string ID)
		{
			SteamUserStats.GetAchievementIcon(ID);
		}

		private int _select_tab;
		private bool _all_get;
		public void OnClickTab(int tab)
		{
			_select_tab = tab;

			for(int i = 0; i < _tab_active.Length; i++)
			{
				_tab_active[i].SetActive( tab == i );
			}

			SettingAchievementList(tab);
		}

		public void SettingAchievementList(int tab)
		{
			// max is set to the row count before TabSetting and the scroll's Init, and the click
			// handler is attached again after them.
			List<ExcelSheetData.achievementData> data = Hub.user._selected_hero.GetAchievementListData(tab + 1);
			_achievement_controller_limited.max = data.Count;
			_achievement_controller_limited.TabSetting(tab + 1);
			_achievement_infinite_scroll.Init();
			_achievement_controller_limited.EventSetting(OnClickEvent);
		}

		void OnClickEvent(AchievementList frame)
		{
			// A single claim: the dictionary maps start id to rewarded id, and the get list holds
			// only that rewarded id, read as element 0 in the response.
			_achievement_reward_list.Clear();
			_achievement_reward_get_list.Clear();
			_all_get = false;

			_achievement_reward_list.Add(frame.achievement.start_achievement_id, frame.achievement.rewarded_achievement_id);
			_achievement_reward_get_list.Add(frame.achievement.rewarded_achievement_id);

			Hub.game_proxy.RequestAchievementReward(_achievement_reward_list);
		}

		public void OnClickAllRequest()
		{
			_achievement_reward_list.Clear();
			_achievement_reward_get_list.Clear();
			_all_get = true;

			// Only entries with a rewarded_achievement_id above zero are claimable; a repeated
			// start_achievement_id would make Dictionary.Add throw.
			List<GameServer.Achievement> list = Hub.user._selected_hero.GetAchevementTabList(_select_tab + 1);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].rewarded_achievement_id > 0)
				{
					_achievement_reward_list.Add(list[i].start_achievement_id, list[i].rewarded_achievement_id);
					_achievement_reward_get_list.Add(list[i].rewarded_achievement_id);
				}
			}

			// With nothing to claim no request is sent and a toast is shown instead.
			if(_achievement_reward_list.Count > 0)
				Hub.game_proxy.RequestAchievementReward(_achievement_reward_list);
			else
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNoGetAchievement));
		}

		public void OnClickFinishView()
		{
			// The flag is flipped, then the current tab is rebuilt so the list follows the new
			// setting.
			Hub.user._selected_hero.Achievement_FinishView = !Hub.user._selected_hero.Achievement_FinishView;
			_finish_view.SetActive(Hub.user._selected_hero.Achievement_FinishView);
			OnClickTab(_select_tab);
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			// Any error is shown and reported as handled, whatever the message id.
			if (msg.error_code != GameServer.ResultCode.kSuccess)
			{
				NoticePopup.OpenError(msg.error_code, msg.error_msg);
				return true;
			}

			if (msg.rmi_id == GameServer.RmiID.kRequestAchievementReward)
			{
				if (_all_get == false)
				{
					// The single reward's item name and count are shown, e.g. an item named Potion
					// with RewardNum 3 appears as "Potionx3".
					ExcelSheetData.achievementData achievement_data = Hub.data_mgr.GetAchievementData(_achievement_reward_get_list[0]);
					ExcelSheetData.itemData reward = Hub.data_mgr.GetItemData(achievement_data.RewardID);

					ToastPopup.Open($"{string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kGetAchievementReward))}\n<color=#ffa200>{reward.Name}x{achievement_data.RewardNum}</color>");

					Hub.user._selected_hero.SetAchievement(msg.cmd_result.achievement_list);
					OnClickTab(_select_tab);
					CheckTabGetAchievement();
				}
				else
				{
					// For claim-all, the popup receives every rewarded id gathered in
					// OnClickAllRequest.
					AchievementRewardPopup.Open(_achievement_reward_get_list);

					Hub.user._selected_hero.SetAchievement(msg.cmd_result.achievement_list);
					OnClickTab(_select_tab);
					CheckTabGetAchievement();
				}
				// After either branch, user info, hero and inventory are replaced from the
				// response; other message ids return false, meaning not handled here.
				Hub.user.SetUserInfo(msg.cmd_result.user, true);
				Hub.user._selected_hero.Init(msg.cmd_result.hero);
				Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);
				return true;
			}

			return false;
		}
	}
}
