/*
 * Guild screen for a hero who has a guild. On Start it registers as a server message stub and
 * sends EnterGuild, whose reply stores the guild and member list, fills the header texts and
 * rebuilds the current tab. The member and achievement tabs build their rows at once from local
 * data, while the request and ranking tabs send a request and build rows when the reply arrives,
 * all tracked in _nodes. Management replies pass one shared error check and then, in the default
 * case, reload everything with another EnterGuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
	// 내 길드 화면: 길드원(정보, 승급/강등, 추방), 길드 업적(보상), 가입 신청(수락/거절), 길드 랭킹, 공지/탈퇴.
	public class GuildInventoryScene : BaseScene, GameServer.Stub
	{
		/// <summary>
		/// Values equal the tab button indices and the positions in _tab_objs, because OnClickTab
		/// casts the int straight to Tab.
		/// </summary>
		public enum Tab
		{
			kMember = 0,
			kAchievement,
			kRequest,
			kRanking,
		}

		[SerializeField] private GameObject[] _tab_objs;
		[SerializeField] private Transform _list_content;
		[SerializeField] private Text _guild_name_text;
		[SerializeField] private Text _guild_score_text;
		[SerializeField] private Text _guild_member_count_text;
		[SerializeField] private Text _guild_notice_text;
		[SerializeField] private InputField _notice_input;

		private Tab _tab = Tab.kMember;
		private Guild _guild;
		private List<GuildMember> _member_list = new List<GuildMember>();
		/// <summary>
		/// Row objects of whichever tab is shown; every tab switch and list reply destroys them
		/// before building new ones.
		/// </summary>
		private List<GameObject> _nodes = new List<GameObject>();
		/// <summary>
		/// The member last clicked; promote and kick act on it, and it stays null until a member
		/// row is clicked, which IsCanManage refuses.
		/// </summary>
		private GuildMember _select_member;

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			// The stub is attached before EnterGuild is sent, so this object is registered when
			// the reply comes back.
			Hub.game_proxy.AttachStub(this);
			Hub.game_proxy.EnterGuild();
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		// 내 길드원 정보
		public static GuildMember FindMember(List<GuildMember> member_list, long hero_id)
		{
			// Linear search by hero id; returns null when no member matches.
			for (int i = 0; i < member_list.Count; i++)
			{
				if (member_list[i].hero_id == hero_id)
					return member_list[i];
			}
			return null;
		}

		// 길드원을 관리할 수 있는가: 내 등급이 그 길드원보다 높아야 한다 (LORD 가 가장 높다).
		public static bool IsCanManage(GuildMember me, GuildMember member)
		{
			// A smaller GuildClass value counts as a higher rank here, so equal ranks, oneself, a
			// null side or a NONE class all return false.
			return me != null && member != null && me.hero_id != member.hero_id && me.guild_class != GuildClass.NONE && me.guild_class < member.guild_class;
		}

		public void OnClickTab(int tab)
		{
			// A value outside the enum shows no tab object and builds no rows, though the old rows
			// are still cleared.
			_tab = (Tab)tab;
			for (int i = 0; i < _tab_objs.Length; i++)
				_tab_objs[i].SetActive(i == tab);

			// Rows are cleared for every tab, including request and ranking, which are filled
			// later from their replies.
			ClearNodes();
			switch (_tab)
			{
				case Tab.kMember:
					// Rank numbers start at 1 in the order of the member list.
					for (int i = 0; i < _member_list.Count; i++)
						_nodes.Add(GuildMemberList.Create(_list_content, i + 1, _member_list[i], OnClickMember).gameObject);
					break;
				case Tab.kAchievement:
					foreach (var pair in Hub.data_mgr.GetGuildAchievementData())
						_nodes.Add(GuildAchievementList.Create(_list_content, pair.Value, OnClickAchievement).gameObject);
					break;
				case Tab.kRequest:
					Hub.game_proxy.RequestJoinGuildList();
					break;
				case Tab.kRanking:
					// _guild is set only by the EnterGuild reply, so this tab needs that reply
					// first.
					Hub.game_proxy.RequestGuildRankingList(_guild.guild_id);
					break;
			}
		}

		private void ClearNodes()
		{
			for (int i = 0; i < _nodes.Count; i++)
				Destroy(_nodes[i]);
			_nodes.Clear();
		}

		private void RefreshGuildInfo()
		{
			_guild_name_text.text = _guild.guild_name;
			// "n0" adds group separators, for example 1234567 shows as "1,234,567".
			_guild_score_text.text = _guild.score.ToString("n0");
			_guild_member_count_text.text = _guild.member_number.ToString();
			_guild_notice_text.text = _guild.notice;
		}

		private void OnClickMember(GuildMemberList guild_member_list)
		{
			_select_member = guild_member_list.GetGuildMemberInfo();
			// The RequestHero reply opens the hero popup; the member stays selected for later
			// promote or kick.
			Hub.game_proxy.RequestHero(_select_member.hero_id);
		}

		private void OnClickAchievement(GuildAchievementList guild_achievement_list)
		{
			GuildAchievement achievement = guild_achievement_list.GetGuildAchievementInfo();
			// Only achievements that are cleared and not yet rewarded send a request; clicks on
			// others do nothing.
			if (achievement == null || achievement.is_clear == false || achievement.is_take_reward)
				return;
			Hub.game_proxy.TakeGuildQuestReward(new List<int> { guild_achievement_list.GetGuildAchievementData().ID });
		}

		private void OnClickRequestOk(GuildRequestList guild_request_list)
		{
			Hub.game_proxy.AcceptJoinGuild(guild_request_list.GetGuildJoinMemberInfo().join_guild_id);
		}

		private void OnClickRequestNo(GuildRequestList guild_request_list)
		{
			Hub.game_proxy.RejectJoinGuild(guild_request_list.GetGuildJoinMemberInfo().join_guild_id);
		}

		private void OnClickRequestHeroInfo(GuildRequestList guild_request_list)
		{
			Hub.game_proxy.RequestHero(guild_request_list.GetGuildJoinMemberInfo().hero_id);
		}

		public void OnClickPromote(bool is_promotion)
		{
			// My own entry is looked up again on each click, so the rank check uses the latest
			// member list.
			GuildMember me = FindMember(_member_list, Hub.user._selected_hero._hero_id);
			if (IsCanManage(me, _select_member))
				Hub.game_proxy.ChangeGuildMemberClass(_select_member.hero_id, is_promotion);
		}

		public void OnClickKickOut()
		{
			GuildMember me = FindMember(_member_list, Hub.user._selected_hero._hero_id);
			if (IsCanManage(me, _select_member))
				Hub.game_proxy.KickOutGuild(_select_member.hero_id);
		}

		public void OnClickChangeNotice()
		{
			// Sends the current icon and description unchanged along with the new notice text.
			Hub.game_proxy.ChangeGuildInfo(GuildInfoType.NOTICE, _guild.icon, _guild.description, _notice_input.text);
		}

		// 탈퇴는 길드 정보 팝업에서 (GuildInfoPopup 이 LeaveGuild 를 보낸다)
		public void OnClickGuildInfo()
		{
			GuildInfoPopup.Open(_guild, _member_list, true);
		}

		public bool ProcessReceivedMessage(ResponseMessage msg)
		{
			// Guild replies fall through to the shared handling below, RequestHero is handled
			// alone, and any other id returns false.
			switch (msg.rmi_id)
			{
				case RmiID.kEnterGuild:
				case RmiID.kRequestJoinGuildList:
				case RmiID.kRequestGuildRankingList:
				case RmiID.kTakeGuildQuestReward:
				case RmiID.kAcceptJoinGuild:
				case RmiID.kRejectJoinGuild:
				case RmiID.kChangeGuildMemberClass:
				case RmiID.kKickOutGuild:
				case RmiID.kChangeGuildInfo:
				case RmiID.kLeaveGuild:
					break;
				case RmiID.kRequestHero:
					// A failed RequestHero returns false without an error popup, unlike the guild
					// replies.
					if (msg.error_code != Error.kSuccess)
						return false;
					RankHeroInfoPopup.Open(msg.cmd_result.battle_hero, true, null);
					return true;
				default:
					return false;
			}

			// Any guild reply with an error shows the server's message and stops there.
			if (msg.error_code != Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			switch (msg.rmi_id)
			{
				case RmiID.kEnterGuild:
					// The hero's guild data is stored even when guild is null; a null guild then
					// closes this screen.
					Hub.user._selected_hero.SetMyGuild(msg.cmd_result.guild, msg.cmd_result.guild_member_list, msg.cmd_result.guild_achievement_list, msg.cmd_result.weekly_refresh_time);
					if (msg.cmd_result.guild == null)
					{
						Destroy(gameObject);
						return true;
					}
					_guild = msg.cmd_result.guild;
					// A null member list becomes empty so the member tab and FindMember can
					// iterate it.
					_member_list = msg.cmd_result.guild_member_list ?? new List<GuildMember>();
					RefreshGuildInfo();
					// Rebuilds whichever tab was open, so reloads after management actions keep
					// the user on that tab.
					OnClickTab((int)_tab);
					break;
				case RmiID.kRequestJoinGuildList:
					ClearNodes();
					if (msg.cmd_result.join_guild_list != null)
					{
						for (int i = 0; i < msg.cmd_result.join_guild_list.Count; i++)
							_nodes.Add(GuildRequestList.Create(_list_content, msg.cmd_result.join_guild_list[i], OnClickRequestOk, OnClickRequestNo, OnClickRequestHeroInfo).gameObject);
					}
					break;
				case RmiID.kRequestGuildRankingList:
					ClearNodes();
					if (msg.cmd_result.guild_ranking_list != null)
					{
						for (int i = 0; i < msg.cmd_result.guild_ranking_list.Count; i++)
							_nodes.Add(GuildRankingList.Create(_list_content, msg.cmd_result.guild_ranking_list[i], null).gameObject);
					}
					break;
				case RmiID.kLeaveGuild:
					// Clears the hero's guild info and destroys the screen; this is the only
					// success case that returns false.
					Hub.user._selected_hero.SetMyGuildInfo(null);
					Destroy(gameObject);
					return false;
				default:
					// Reward, accept, reject, class change, kick and info change replies land
					// here: user data is updated when sent, then EnterGuild reloads the screen.
					if (msg.cmd_result.user != null)
						Hub.user.SetUserInfo(msg.cmd_result.user, true);
					Hub.game_proxy.EnterGuild();
					break;
			}
			return true;
		}
	}
}
