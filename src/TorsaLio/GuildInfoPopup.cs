/*
 * Shows one guild's icon, name, member count, score, notice and ranked member list. A join,
 * pending or leave button is chosen from the hero's own guild state. Open loads the prefab under
 * the popup canvas, registers EscapeClose with the EscapeManager and calls Init. Start attaches
 * the popup as a server stub, so responses to the join, leave and hero-info requests sent by its
 * buttons are handled in ProcessReceivedMessage. A successful join records the application and
 * closes the popup; clicking a member opens that hero's info popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class GuildInfoPopup : MonoBehaviour, GameServer.Stub
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_guild_info";

		[SerializeField] private Image   _guild_icon;
		[SerializeField] private Text    _guild_name;
		[SerializeField] private Text    _guild_member_number;
		[SerializeField] private Text    _guild_score;
		[SerializeField] private Text    _guild_notice;
		[SerializeField] private Transform   _guild_member_content;

		[SerializeField] private GameObject _guild_join_btn;
		[SerializeField] private GameObject _guild_leave_btn;
		[SerializeField] private GameObject _guild_process_btn;

		/// <summary>
		/// Holds one node per member, in sorted order.
		/// </summary>
		private List<GuildMemberNode> _guild_mebmer_list = new List<GuildMemberNode>();

		/// <summary>
		/// Kept so the buttons and response handlers know which guild to join, name or record.
		/// </summary>
		private GameServer.Guild _guild_info;

		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_close_apply { get; set; }

		//====================================================================================
		private void Start()
		{
			Hub.game_proxy.AttachStub(this);

			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}
		//====================================================================================
		public static GuildInfoPopup Open(GameServer.Guild guild_info, List<GameServer.GuildMember> guild_member_list, bool leave = true)
		{
			GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			GuildInfoPopup popup = go.GetComponent<GuildInfoPopup>();
			popup._is_escape_close_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeClose);
			
			popup.Init(guild_info, guild_member_list, leave);
			
			return popup;
		}
		//====================================================================================
		private int GuildMemberSort(GameServer.GuildMember x, GameServer.GuildMember y)
		{
			// Orders by score descending, then by guild_class ascending. For example, scores 80
			// and 50 put 80 first; on equal scores, class 1 comes before class 2. Equal on both
			// returns 0.
			if (x.score > y.score)
				return -1;
			else if (x.score < y.score)
				return 1;
			else {
				if (x.guild_class < y.guild_class)
					return -1;
				else if (x.guild_class > y.guild_class)
					return 1;
			}
			return 0;
		}

		//====================================================================================
		private void Init(GameServer.Guild guild_info, List<GameServer.GuildMember> guild_member_list, bool leave)
		{
			// List.Sort works in place, so the caller's list is reordered as well.
			guild_member_list.Sort(GuildMemberSort);

			ExcelSheetData.guild_iconData data = Hub.data_mgr.GetGuildIconData(guild_info.icon);
			_guild_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildIconBundlePath(), data.IconFile);
			_guild_name.text = guild_info.guild_name;
			// Shows the member count against the table maximum; for example, 12 members and a
			// maximum of 30 gives 12/30.
			_guild_member_number.text = string.Format("{0}/{1}", guild_info.member_number, Hub.data_mgr.GetGuildGlobalData().GuildMemberMax);
			_guild_score.text = string.Format("{0}", guild_info.score);
			if (guild_info.notice.Length > 0) {
				_guild_notice.text = guild_info.notice;
			}
			else {
				_guild_notice.text = ("");
			}
			
			_guild_info = guild_info;

			// All three buttons start hidden, and at most one is turned on below.
			_guild_join_btn.SetActive(false); 	
			_guild_process_btn.SetActive(false); 
			_guild_leave_btn.SetActive(false); 

			// With leave false, no button is shown at all, leaving the popup view-only.
			if (leave == false) {
				_guild_leave_btn.SetActive(false);
				_guild_process_btn.SetActive(false);
				_guild_join_btn.SetActive(false);
			}
			else {
				// A hero already in a guild only gets the leave button, whichever guild is
				// displayed.
				if (Hub.user._selected_hero._my_guild_info != null) {
					_guild_leave_btn.SetActive(true);
				}else {
					bool bProcess = false;

					List<long> info_list = Hub.user._selected_hero._applying_guild_id_list;

					// If this guild's id is among the hero's pending applications, the pending
					// button shows instead of join.
					for (int i = 0; i < info_list.Count; i++) {
						if (info_list[i] == _guild_info.guild_id) {
							bProcess = true;
						}
					}
					if (bProcess == true) {
						_guild_process_btn.SetActive(true);
					}else {
						_guild_join_btn.SetActive(true);
					}
				}
			}

			_guild_mebmer_list.Clear();
			// Unity defers Destroy to the end of the frame, so this loop removes only the old
			// nodes, not the ones created below.
			for (int i = 0; i < _guild_member_content.transform.childCount; i++) {
				Destroy(_guild_member_content.transform.GetChild(i).gameObject);
			}
			
			for (int i = 0; i < guild_member_list.Count; i++) {
				// Ranks are 1-based positions in the sorted list.
				_guild_mebmer_list.Add(GuildMemberNode.Create(_guild_member_content, i + 1, guild_member_list[i] ,OnClickGuildMemberInfo));
			}

		}

		public void OnClickGuildJoin()
		{
			// The outcome arrives as kSendJoinGuild in ProcessReceivedMessage.
			Hub.game_proxy.SendJoinGuild(_guild_info.guild_id);
		}
		//====================================================================================

		public void OnClickGuildLeave()
		{
			// Asks for confirmation first; only the Yes callback sends LeaveGuild.
			GeneralPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kConfirmGuildExiting), _guild_info.guild_name)
			, Hub.GetLang(ExcelSheetData.GlobalText.kYes), Hub.GetLang(ExcelSheetData.GlobalText.kNo), GuildLeaveOKBtn);

		}

		private void GuildLeaveOKBtn()
		{
			Hub.game_proxy.LeaveGuild();
		}
		private void OnClickGuildMemberInfo(GuildMemberNode guild_member_info)
		{
			// The reply arrives as kRequestHero, which opens RankHeroInfoPopup with the returned
			// hero.
			Hub.game_proxy.RequestHero(guild_member_info.GetGuildMemberInfo().hero_id);
		}
		//====================================================================================
		public void OnClickClose()
		{
			// While the escape handler is registered, closing goes through the manager; otherwise
			// the popup is destroyed directly.
			if (_is_escape_close_apply) {
				EscapeManager.instance.Run();
			} else {
				RunClose();
			}
		}
		//====================================================================================
		private void RunClose()
		{
			Destroy(gameObject);
		}
		//====================================================================================
		private void EscapeClose()
		{
			// Clears the flag so that OnDestroy skips Pop once this handler has run.
			_is_escape_close_apply = false;
			RunClose();
		}
		//====================================================================================
        private void OnDestroy()
        {
			// Detaches from the proxy, then pops only if EscapeClose never ran.
			Hub.game_proxy.DetachStub(this);
            if (_is_escape_close_apply) {
                EscapeManager.instance.Pop();
            }
        }
		//====================================================================================
		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			// Any error response is shown and reported as handled, whatever its rmi_id.
			if (msg.error_code != GameServer.ErrorCode.OK) {
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			switch(msg.rmi_id) {
				case GameServer.RmiID.kRequestHero:
					RankHeroInfoPopup.Open(msg.cmd_result.battle_hero, true, null);
					return true;
				case GameServer.RmiID.kSendJoinGuild:
					// Adds the guild id locally, so reopening this popup for the same guild shows
					// the pending button. The popup then closes.
					Hub.user._selected_hero.SetAddApplyingGuild(_guild_info.guild_id);
					ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeNewSignUp),_guild_info.guild_name));
					OnClickClose();
					return true;
				case GameServer.RmiID.kLeaveGuild:
					// Only shows a toast with the hero's nickname; the popup stays open and no
					// guild data is changed here.
					ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeMemberExiting), Hub.user._selected_hero._nickname));
					
					return true;
			}
			
			return false;
		}
	}
}
