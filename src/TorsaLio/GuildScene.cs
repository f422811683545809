/*
 * Guild screen for a hero without a guild. Start asks for recommendations with an empty exclusion
 * list; recommendation and search replies store the guilds on the hero and rebuild the list rows.
 * Clicking a row asks for that guild's details, which GuildInfoPopup shows. Creating a guild
 * checks the name, lets the user pick an icon and then sends CreateGuild, whose reply closes this
 * popup and opens the guild inventory screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
	// 길드가 없을 때의 길드 화면: 추천/검색한 길드 목록, 길드 정보(가입 신청), 길드 만들기.
	public class GuildScene : BaseScene, GameServer.Stub
	{
		[SerializeField] private Transform _guild_list_content;
		[SerializeField] private GameObject _empty_object;
		[SerializeField] private InputField _search_input;

		[Header("Create")]
		[SerializeField] private InputField _create_name_input;
		[SerializeField] private InputField _create_description_input;

		/// <summary>
		/// The guilds shown now; a refresh excludes their ids.
		/// </summary>
		private List<Guild> _guild_list = new List<Guild>();
		private List<GuildList> _guild_list_nodes = new List<GuildList>();
		/// <summary>
		/// Fallback guild for the info popup when the reply carries none.
		/// </summary>
		private Guild _select_guild;

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Hub.game_proxy.AttachStub(this);
			Hub.game_proxy.SearchRecommendGuildList(new List<long>());
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		private void ShowList(List<Guild> guild_list)
		{
			// A null list becomes empty, so the loops run zero times and the empty placeholder
			// shows.
			_guild_list = guild_list ?? new List<Guild>();

			for (int i = 0; i < _guild_list_nodes.Count; i++)
				Destroy(_guild_list_nodes[i].gameObject);
			_guild_list_nodes.Clear();

			for (int i = 0; i < _guild_list.Count; i++)
				_guild_list_nodes.Add(GuildList.Create(_guild_list_content, _guild_list[i], OnClickGuild));

			// The placeholder is visible only when there are no guilds to list.
			_empty_object.SetActive(_guild_list.Count == 0);
		}

		// 다른 길드 추천 (지금 보이는 길드는 빼고)
		public void OnClickRefresh()
		{
			// Collects the ids of the guilds shown now, for example [11, 12].
			List<long> ignore_guild_id_list = new List<long>();
			for (int i = 0; i < _guild_list.Count; i++)
				ignore_guild_id_list.Add(_guild_list[i].guild_id);
			Hub.game_proxy.SearchRecommendGuildList(ignore_guild_id_list);
		}

		public void OnClickSearch()
		{
			// An empty search box sends nothing.
			if (string.IsNullOrEmpty(_search_input.text))
				return;
			Hub.game_proxy.SearchGuildList(_search_input.text);
		}

		private void OnClickGuild(GuildList guild_list)
		{
			_select_guild = guild_list.GetGuildInfo();
			Hub.game_proxy.RequestGuildInfo(_select_guild.guild_id);
		}

		public void OnClickCreate()
		{
			// An empty or forbidden name shows a toast and stops before the icon popup; the
			// description is not checked.
			if (string.IsNullOrEmpty(_create_name_input.text) || Hub.data_mgr.IsForbiddenWord(_create_name_input.text))
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kAlertIncorrectValue));
				return;
			}
			GuildIconPopup.OpenCreate(OnSelectCreateIcon);
		}

		private void OnSelectCreateIcon(GuildIconPopup guild_icon_popup)
		{
			// Name and description are read when an icon is picked, so edits made while the popup
			// was open are sent.
			Hub.game_proxy.CreateGuild(guild_icon_popup.GetSelectGuildIcon().GetGuildIconData().ID, _create_name_input.text, _create_description_input.text);
		}

		public bool ProcessReceivedMessage(ResponseMessage msg)
		{
			// Only the four guild lookup and create replies are handled; other ids return false.
			switch (msg.rmi_id)
			{
				case RmiID.kSearchRecommendGuildList:
				case RmiID.kSearchGuildList:
				case RmiID.kRequestGuildInfo:
				case RmiID.kCreateGuild:
					break;
				default:
					return false;
			}

			if (msg.error_code != Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			switch (msg.rmi_id)
			{
				case RmiID.kSearchRecommendGuildList:
				case RmiID.kSearchGuildList:
					// Both kinds of list reply replace the stored and shown list in the same way.
					Hub.user._selected_hero.SetGuildList(msg.cmd_result.guild_list, msg.cmd_result.applying_guild_id_list);
					ShowList(msg.cmd_result.guild_list);
					break;
				case RmiID.kRequestGuildInfo:
					GuildInfoPopup.Open(msg.cmd_result.guild ?? _select_guild, msg.cmd_result.guild_member_list, false);
					break;
				case RmiID.kCreateGuild:
					if (msg.cmd_result.user != null)
						Hub.user.SetUserInfo(msg.cmd_result.user, true);
					Hub.user._selected_hero.SetMyGuild(msg.cmd_result.guild, msg.cmd_result.guild_member_list, msg.cmd_result.guild_achievement_list, msg.cmd_result.weekly_refresh_time);
					// Closes this scene's popup before opening the guild inventory popup.
					GetComponent<GuildScenePopup>().RunClose();
					GuildInventoryScenePopup.Open();
					break;
			}
			return true;
		}
	}
}
