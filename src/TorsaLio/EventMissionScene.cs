/*
 * Shows event mission groups and their missions. On Start it attaches as a stub and sends an enter
 * request; the reply fills the group and achievement lists, then tabs and mission rows are
 * rebuilt. Reward requests go out with a start-to-rewarded id map. Their reply updates user and
 * inventory and sends a fresh enter request, so the screen is always redrawn from the enter reply.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
	// 이벤트 미션: 진행중인 미션 그룹 탭, 그룹의 미션 목록(진행도, 보상 받기, 모두 받기).
	public class EventMissionScene : BaseScene, GameServer.Stub
	{
		[SerializeField] private Transform _group_tab_content;
		[SerializeField] private GameObject _group_tab_prefab;
		[SerializeField] private Transform _mission_content;
		[SerializeField] private GameObject _mission_node_prefab;
		[SerializeField] private Text _group_name_text;
		[SerializeField] private Text _group_time_text;

		/// <summary>
		/// Server progress for the groups and missions; null lists in a reply are stored as empty.
		/// </summary>
		private List<MissionGroup> _group_list = new List<MissionGroup>();
		private List<MissionAchievement> _achievement_list = new List<MissionAchievement>();
		private List<GameObject> _nodes = new List<GameObject>();
		private List<GameObject> _group_tabs = new List<GameObject>();
		/// <summary>
		/// 0 means no group is selected yet; ShowGroupTabs then picks the first active group.
		/// </summary>
		private int _select_group_id;

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			// The stub is attached before the request, so the reply reaches
			// ProcessReceivedMessage.
			Hub.game_proxy.AttachStub(this);
			Hub.game_proxy.EnterMissionAchievement();
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			// Detaching stops replies arriving after the scene is gone.
			Hub.game_proxy.DetachStub(this);
		}

		// 미션 데이터의 서버 진행 정보
		public static MissionAchievement FindAchievement(List<MissionAchievement> list, ExcelSheetData.mission_achievementData data)
		{
			// The first pass matches a mission by its own id, as either the current or the
			// rewardable achievement.
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].reference_achievement_id == data.ID || list[i].rewarded_achievement_id == data.ID)
					return list[i];
			}
			// The fallback matches by the chain's start quest, so missions later in a chain still
			// find their progress.
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].start_achievement_id == data.StartQuest)
					return list[i];
			}
			return null;
		}

		// 그룹에서 받을 보상 (시작 미션 번호 -> 보상 미션 번호)
		public static Dictionary<int, int> GetRewardList(List<MissionAchievement> achievement_list, List<ExcelSheetData.mission_achievementData> mission_list)
		{
			Dictionary<int, int> reward_list = new Dictionary<int, int>();
			for (int i = 0; i < mission_list.Count; i++)
			{
				MissionAchievement achievement = FindAchievement(achievement_list, mission_list[i]);
				// Only claimable achievements are added, and one per start id. Example: two
				// missions of one chain that both resolve to start 100 and rewarded 102 give the
				// single entry {100: 102}.
				if (achievement != null && achievement.rewarded_achievement_id > 0 && reward_list.ContainsKey(achievement.start_achievement_id) == false)
					reward_list.Add(achievement.start_achievement_id, achievement.rewarded_achievement_id);
			}
			return reward_list;
		}

		private void ShowGroupTabs()
		{
			for (int i = 0; i < _group_tabs.Count; i++)
				Destroy(_group_tabs[i]);
			_group_tabs.Clear();

			for (int i = 0; i < _group_list.Count; i++)
			{
				MissionGroup group = _group_list[i];
				// Groups outside their event time get no tab.
				if (Utill.IsActiveInTime(group.event_start, group.event_end) == false)
					continue;

				GameObject tab = Instantiate(_group_tab_prefab, _group_tab_content, false);
				tab.SetActive(true);
				tab.transform.Find("name").GetComponent<Text>().text = Hub.data_mgr.GetMissionListData(group.group_id).Name;
				tab.GetComponent<Button>().onClick.AddListener(() => SelectGroup(group.group_id));
				_group_tabs.Add(tab);

				// Only the first shown group is picked, and only when nothing is selected yet.
				if (_select_group_id == 0)
					_select_group_id = group.group_id;
			}
		}

		private void SelectGroup(int group_id)
		{
			_select_group_id = group_id;

			for (int i = 0; i < _nodes.Count; i++)
				Destroy(_nodes[i]);
			_nodes.Clear();
			// Group 0 leaves the mission list empty and keeps the previous name and time text.
			if (group_id == 0)
				return;

			ExcelSheetData.mission_listData group_data = Hub.data_mgr.GetMissionListData(group_id);
			_group_name_text.text = group_data.Name;
			_group_time_text.text = string.Format("{0} ~ {1}", group_data.EventStart, group_data.EventEnd);

			foreach (ExcelSheetData.mission_achievementData data in Hub.data_mgr.GetMissionAchievementListData(group_id))
			{
				MissionAchievement achievement = FindAchievement(_achievement_list, data);
				// A mission can be claimed when its achievement has a rewarded id above 0.
				bool is_can_reward = achievement != null && achievement.rewarded_achievement_id > 0;

				GameObject node = Instantiate(_mission_node_prefab, _mission_content, false);
				node.SetActive(true);
				node.transform.Find("name").GetComponent<Text>().text = data.Name;
				node.transform.Find("desc").GetComponent<Text>().text = data.Description;
				// Progress and reward show only the first entry of QuestParam, RewardID and
				// RewardNum.
				node.transform.Find("progress").GetComponent<Text>().text = string.Format("{0}/{1}", achievement != null ? achievement.achievement_param : 0, data.QuestParam[0]);
				ItemIcon.Create(node.transform.Find("reward"), data.RewardID[0], null, false, false, false).SetCount(data.RewardNum[0]);
				// The complete mark appears only when the mission is cleared and nothing is left
				// to claim.
				node.transform.Find("complete").gameObject.SetActive(achievement != null && achievement.is_clear && is_can_reward == false);
				Button button = node.transform.Find("button").GetComponent<Button>();
				button.gameObject.SetActive(is_can_reward);
				if (is_can_reward)
					button.onClick.AddListener(() => RequestReward(new Dictionary<int, int> { { achievement.start_achievement_id, achievement.rewarded_achievement_id } }));
				_nodes.Add(node);
			}
		}

		public void OnClickAllReward()
		{
			Dictionary<int, int> reward_list = GetRewardList(_achievement_list, Hub.data_mgr.GetMissionAchievementListData(_select_group_id));
			// With nothing to claim, a toast is shown and no request is sent.
			if (reward_list.Count == 0)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNoGetAchievement));
				return;
			}
			RequestReward(reward_list);
		}

		private void RequestReward(Dictionary<int, int> reward_list)
		{
			Hub.game_proxy.RequestMissionAchievementReward(reward_list);
		}

		public bool ProcessReceivedMessage(ResponseMessage msg)
		{
			if (msg.rmi_id != RmiID.kEnterMissionAchievement && msg.rmi_id != RmiID.kRequestMissionAchievementReward)
				return false;

			if (msg.error_code != Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			if (msg.rmi_id == RmiID.kRequestMissionAchievementReward)
			{
				Hub.user.SetUserInfo(msg.cmd_result.user, true);
				Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);
				// Re-entering fetches fresh progress, and that reply redraws the tabs and rows.
				Hub.game_proxy.EnterMissionAchievement();
				return true;
			}

			Hub.user._selected_hero.SetEventMission(msg.cmd_result.mission_group_list, msg.cmd_result.mission_achievement_list);
			_group_list = msg.cmd_result.mission_group_list ?? new List<MissionGroup>();
			_achievement_list = msg.cmd_result.mission_achievement_list ?? new List<MissionAchievement>();
			// ShowGroupTabs runs first because it may set _select_group_id, which SelectGroup then
			// uses.
			ShowGroupTabs();
			SelectGroup(_select_group_id);
			return true;
		}
	}
}
