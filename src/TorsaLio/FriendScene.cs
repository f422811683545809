/*
 * Shows one of four friend lists, chosen by tab. Each tab change sends that tab's list request,
 * and the reply rebuilds rows through ShowList. Row buttons and the "all" buttons send actions
 * that depend on the current tab. Replies to those actions update user data and request the
 * current list again, so the rows redraw from the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
	// 친구: 친구 목록(선물, 삭제), 받은 신청(수락, 거절), 보낸 신청(취소), 추천(신청, 검색).
	public class FriendScene : BaseScene, GameServer.Stub
	{
		/// <summary>
		/// The values double as indexes into _tab_objs and come from the UI as ints in OnClickTab.
		/// </summary>
		public enum Tab
		{
			kFriend = 0,
			kReceiving,
			kSending,
			kRecommend,
		}

		[SerializeField] private GameObject[] _tab_objs;
		[SerializeField] private Transform _content;
		[SerializeField] private GameObject _friend_node_prefab;
		[SerializeField] private Text _count_text;
		[SerializeField] private GameObject _empty_object;
		[SerializeField] private InputField _search_input;

		private Tab _tab = Tab.kFriend;
		private List<Friend> _friend_list = new List<Friend>();
		private List<GameObject> _nodes = new List<GameObject>();

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Hub.game_proxy.AttachStub(this);
			OnClickTab((int)Tab.kFriend);
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		// "모두" 버튼이 보낼 친구 번호: 친구 탭은 선물할 수 있는 친구만
		public static List<long> GetAllTargetIdList(Tab tab, List<Friend> friend_list)
		{
			List<long> list = new List<long>();
			for (int i = 0; i < friend_list.Count; i++)
			{
				// Example: on the friend tab with three friends, where only one can receive a
				// present, one id is returned; on any other tab all three are returned.
				if (tab != Tab.kFriend || friend_list[i].is_possible_to_give_present)
					list.Add(friend_list[i].friend_hero_id);
			}
			return list;
		}

		public void OnClickTab(int tab)
		{
			_tab = (Tab)tab;
			for (int i = 0; i < _tab_objs.Length; i++)
				_tab_objs[i].SetActive(i == tab);

			// The rows are not cleared here; they are replaced when the list reply arrives.
			RequestList();
		}

		private void RequestList()
		{
			switch (_tab)
			{
				case Tab.kFriend: Hub.game_proxy.EnterFriend(); break;
				case Tab.kReceiving: Hub.game_proxy.ReceivingFriendRequestList(); break;
				case Tab.kSending: Hub.game_proxy.SendingFriendRequestList(); break;
				case Tab.kRecommend: Hub.game_proxy.SearchRecommendFriendList(); break;
			}
		}

		private void ShowList(List<Friend> friend_list)
		{
			// A null list is shown as empty, with the empty object and a count of 0.
			_friend_list = friend_list ?? new List<Friend>();

			for (int i = 0; i < _nodes.Count; i++)
				Destroy(_nodes[i]);
			_nodes.Clear();

			for (int i = 0; i < _friend_list.Count; i++)
			{
				Friend friend = _friend_list[i];
				GameObject node = Instantiate(_friend_node_prefab, _content, false);
				node.SetActive(true);
				node.transform.Find("nickname").GetComponent<Text>().text = friend.battle_hero != null ? friend.battle_hero.nickname : "";
				node.transform.Find("level").GetComponent<Text>().text = friend.battle_hero != null ? string.Format("Lv.{0}", friend.battle_hero.level) : "";
				// The time shown is the gap between the current server time and the friend's last
				// play.
				node.transform.Find("time").GetComponent<Text>().text = Utill.ConvertFriendTimeString(Utill.SendServerTime() - friend.latest_play_time);
				node.transform.Find("button").GetComponent<Button>().onClick.AddListener(() => OnClickFriendButton(friend));
				node.transform.Find("button_sub").GetComponent<Button>().onClick.AddListener(() => OnClickFriendSubButton(friend));
				// On the friend tab the main button is hidden for friends who cannot take a
				// present now; other tabs always show it.
				node.transform.Find("button").gameObject.SetActive(_tab != Tab.kFriend || friend.is_possible_to_give_present);
				// The sub button exists only for delete on the friend tab and reject on the
				// receiving tab.
				node.transform.Find("button_sub").gameObject.SetActive(_tab == Tab.kFriend || _tab == Tab.kReceiving);
				_nodes.Add(node);
			}

			_empty_object.SetActive(_friend_list.Count == 0);
			// Only the friend tab shows the count against MaxFriendNum.
			_count_text.text = _tab == Tab.kFriend ? string.Format("{0}/{1}", _friend_list.Count, Hub.data_mgr.GetGlobalData().MaxFriendNum) : _friend_list.Count.ToString();
		}

		// 친구: 선물, 받은 신청: 수락, 보낸 신청: 취소, 추천: 신청
		private void OnClickFriendButton(Friend friend)
		{
			switch (_tab)
			{
				case Tab.kFriend: Hub.game_proxy.GivePresentToFriend(new List<long> { friend.friend_hero_id }); break;
				case Tab.kReceiving: Hub.game_proxy.AcceptFriendRequest(friend.friend_hero_id); break;
				case Tab.kSending: Hub.game_proxy.CancelFriendRequest(friend.friend_hero_id); break;
				case Tab.kRecommend:
					// The id is recorded on the hero before the request is sent.
					Hub.user._selected_hero._send_recommend_friend_list.Add(friend.friend_hero_id);
					Hub.game_proxy.SendFriendRequest(friend.friend_hero_id);
					break;
			}
		}

		// 친구: 삭제, 받은 신청: 거절
		private void OnClickFriendSubButton(Friend friend)
		{
			if (_tab == Tab.kFriend)
				Hub.game_proxy.DeleteFriendRequest(friend.friend_hero_id);
			else if (_tab == Tab.kReceiving)
				Hub.game_proxy.RejectFriendRequest(friend.friend_hero_id);
		}

		public void OnClickAll()
		{
			List<long> id_list = GetAllTargetIdList(_tab, _friend_list);
			// An empty list sends nothing.
			if (id_list.Count == 0)
				return;

			switch (_tab)
			{
				case Tab.kFriend: Hub.game_proxy.GivePresentToFriend(id_list); break;
				case Tab.kReceiving: Hub.game_proxy.AcceptAllFriendRequest(id_list); break;
				case Tab.kSending: Hub.game_proxy.CancelAllFriendRequest(id_list); break;
				case Tab.kRecommend: Hub.game_proxy.SendAllFriendRequest(id_list); break;
			}
		}

		public void OnClickRejectAll()
		{
			// Reject-all works only on the receiving tab, and only when it has entries.
			if (_tab == Tab.kReceiving && _friend_list.Count > 0)
				Hub.game_proxy.RejectAllFriendRequest(GetAllTargetIdList(_tab, _friend_list));
		}

		public void OnClickSearch()
		{
			// Empty input sends no search.
			if (string.IsNullOrEmpty(_search_input.text))
				return;
			Hub.game_proxy.SearchReserveFriend(_search_input.text);
		}

		public bool ProcessReceivedMessage(ResponseMessage msg)
		{
			// Relies on the friend reply ids lying in one range from kEnterFriend to
			// kSearchReserveFriend.
			if (msg.rmi_id < RmiID.kEnterFriend || msg.rmi_id > RmiID.kSearchReserveFriend)
				return false;

			if (msg.error_code != Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			switch (msg.rmi_id)
			{
				case RmiID.kEnterFriend:
					Hub.user._selected_hero.SetMyFriend(msg.cmd_result.friend_list);
					ShowList(msg.cmd_result.friend_list);
					break;
				case RmiID.kReceivingFriendRequestList:
					ShowList(msg.cmd_result.receiving_friend_request_list);
					break;
				case RmiID.kSendingFriendRequestList:
					ShowList(msg.cmd_result.sending_friend_request_list);
					break;
				case RmiID.kSearchRecommendFriendList:
					ShowList(msg.cmd_result.recommend_friend_list);
					break;
				case RmiID.kSearchReserveFriend:
					// Setting the tab to kRecommend makes the row buttons and later refreshes act
					// as the recommend tab for the search result.
					_tab = Tab.kRecommend;
					ShowList(msg.cmd_result.recommend_friend != null ? new List<Friend> { msg.cmd_result.recommend_friend } : null);
					break;
				default:
					// Action replies land here; user data is updated when present, and the current
					// tab's list is requested again.
					if (msg.cmd_result.user != null)
						Hub.user.SetUserInfo(msg.cmd_result.user, true);
					RequestList();
					break;
			}
			return true;
		}
	}
}
