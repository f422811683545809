/*
 * Lists every guild icon from the data tables and lets the player pick one, either while creating
 * a guild or when changing the current guild's icon. Init builds one GuildIcon entry per table
 * row. A click checks whether the hero already owns the icon, then opens GuildIconBuyPopup in
 * change or buy mode, or refuses paid, unowned icons in create mode. Before BuyGuildIcon is sent,
 * the price is checked against the matching balance. The popup is attached as a server stub from
 * Start until OnDestroy, so ProcessReceivedMessage can store the new ownership and rebuild the
 * list when the purchase response arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class GuildIconPopup : MonoBehaviour, GameServer.Stub
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_guild_icon";

		[SerializeField] private Transform			  _icon_content;

		/// <summary>
		/// Rebuilt by Init; holds the entries created under _icon_content.
		/// </summary>
		private List<GuildIcon>						  _guild_icon = new List<GuildIcon>();

		public delegate void OnClickEvent(GuildIconPopup guild_icon);
		/// <summary>
		/// Called with this popup when an icon change is confirmed; the caller reads
		/// GetSelectGuildIcon to learn which icon was chosen.
		/// </summary>
		private OnClickEvent _click_delegate = null;

		/// <summary>
		/// Set on every icon click before any sub-popup opens, and read later by OnClickChangeIcon
		/// and OnClickBuyIcon.
		/// </summary>
		private GuildIcon _select_guild_icon = null;

		/// <summary>
		/// True when opened through OpenCreate. In that mode buying is blocked, so only owned or
		/// free icons can be chosen.
		/// </summary>
		private bool _bCreate = false;

		/// <summary>
		/// Remembers which balance fell short, so the coroutines that run a frame later open the
		/// matching notice and shop.
		/// </summary>
		private NoticePopup.ShortageMode _short_mode;
		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_close_apply { get; set; }

		//====================================================================================
		public GuildIcon GetSelectGuildIcon() { return _select_guild_icon; }

		//====================================================================================
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			
			// Attached here and detached in OnDestroy, so server responses reach
			// ProcessReceivedMessage only while the popup exists.
			Hub.game_proxy.AttachStub(this);
		}
		//====================================================================================

		public static GuildIconPopup OpenCreate(OnClickEvent click_delegate)
		{
			GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			GuildIconPopup popup = go.GetComponent<GuildIconPopup>();
			popup._click_delegate = click_delegate;
			popup._is_escape_close_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeClose);
			
			popup._bCreate = true;
			popup.Init();
			
			return popup;
		}

		public static GuildIconPopup OpenChange(OnClickEvent click_delegate)
		{
			GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			GuildIconPopup popup = go.GetComponent<GuildIconPopup>();
			popup._click_delegate = click_delegate;
			popup._is_escape_close_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeClose);

			popup._bCreate = false;
			popup.Init();

			return popup;
		}
		//====================================================================================
		private void Init()
		{
			// Init runs again after a purchase response, so the old entries are dropped first.
			_guild_icon.Clear();

			// Unity defers Destroy to the end of the frame, so childCount stays stable during this
			// loop. The new entries created below are not among those destroyed.
			for (int i = 0; i < _icon_content.transform.childCount; i++) {
				Destroy(_icon_content.transform.GetChild(i).gameObject);
			}

			// Creates one entry per table row, in the dictionary's enumeration order.
			foreach (KeyValuePair<int, ExcelSheetData.guild_iconData> it in Hub.data_mgr.GetGuildIconData()) {
				_guild_icon.Add(GuildIcon.Create(_icon_content, it.Value, OnClickGuildIcon));
			}
		}
		//====================================================================================
		private void OnClickGuildIcon(GuildIcon guild_icon)
		{
			bool bPurcase = false;

			// Linear scan of the owned icon IDs; a duplicate ID does no harm because the flag is
			// only ever set to true.
			List<int> icon_list = Hub.user._selected_hero._guild_icon_list;

			for (int i = 0; i < icon_list.Count; i++) {
				if (icon_list[i] == guild_icon.GetGuildIconData().ID) {
					bPurcase = true;
				}
			}
			_select_guild_icon = guild_icon;

			// Owned icons open the change popup, and so do unowned free ones (CurrencyType kNone).
			// Paid, unowned icons get a refusal toast in create mode and the buy popup otherwise.
			if (bPurcase == true) {
				GuildIconBuyPopup.OpenChange(guild_icon.GetGuildIconData(), OnClickChangeIcon);
			}
			else {
				if (guild_icon.GetGuildIconData().CurrencyType == ExcelSheetData.CurrencyType.kNone) {
					GuildIconBuyPopup.OpenChange(guild_icon.GetGuildIconData(), OnClickChangeIcon);
				}
				else {
					if (_bCreate == true) {
						ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeIconFail));
					}
					else {
						GuildIconBuyPopup.OpenBuy(guild_icon.GetGuildIconData(), OnClickBuyIcon);
					}
				}
			}
		}

		private void OnClickChangeIcon(GuildIconBuyPopup icon_info)
		{
			if (_click_delegate != null) {
				_click_delegate(this);
			}
			// The toast reads the icon's name from _select_guild_icon, which was set by the click
			// that opened the buy popup.
			ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeIconChange),_select_guild_icon.GetGuildIconData().Name));
			// Closing waits for end of frame. GuildIconBuyPopup closes itself right after this
			// callback returns, so its close runs before this one.
			StartCoroutine(CloseDelay());
		}

		private IEnumerator CloseDelay()
		{
			yield return new WaitForEndOfFrame();
			OnClickClose();
		}

		private void OnClickBuyIcon(GuildIconBuyPopup icon_info)
		{
			// Each branch compares the price with the balance for its own currency. For example, a
			// 500 ruby icon with 300 ruby sets Ruby_Short and stops, while a price equal to the
			// balance passes. A currency not listed here skips every check.
			if (icon_info.GetGuildIconInfo().CurrencyType == ExcelSheetData.CurrencyType.kRuby && icon_info.GetGuildIconInfo().Price > (long)Hub.user.ruby) {
				_short_mode = NoticePopup.ShortageMode.Ruby_Short;
				ShortDelayPopup();
				return;
			}
			else if (icon_info.GetGuildIconInfo().CurrencyType == ExcelSheetData.CurrencyType.kGold && icon_info.GetGuildIconInfo().Price > (long)Hub.user.gold) {
				_short_mode = NoticePopup.ShortageMode.Gold_Short;
				ShortDelayPopup();
				return;
			}
			else if (icon_info.GetGuildIconInfo().CurrencyType == ExcelSheetData.CurrencyType.kMileage && icon_info.GetGuildIconInfo().Price > (long)Hub.user.mileage) {
				_short_mode = NoticePopup.ShortageMode.Mileage_Short;
				ShortDelayPopup();
				return;
			}
			else if (icon_info.GetGuildIconInfo().CurrencyType == ExcelSheetData.CurrencyType.kDimensionStone && icon_info.GetGuildIconInfo().Price > (long)Hub.user._selected_hero.dimension_stone) {
				_short_mode = NoticePopup.ShortageMode.Dimension_Stone_Short;
				ShortDelayPopup();
				return;
			}
			else if (icon_info.GetGuildIconInfo().CurrencyType == ExcelSheetData.CurrencyType.kTrophy && icon_info.GetGuildIconInfo().Price > (long)Hub.user._selected_hero.trophy) {
				_short_mode = NoticePopup.ShortageMode.Trophy_Short;
				ShortDelayPopup();
				return;
			}
			else if (icon_info.GetGuildIconInfo().CurrencyType == ExcelSheetData.CurrencyType.kTopaz && icon_info.GetGuildIconInfo().Price > (long)Hub.user.topaz) {
				_short_mode = NoticePopup.ShortageMode.Topaz_Short;
				ShortDelayPopup();
				return;
			}
			
			// The toast and the request go out together. Ownership is updated only when the
			// kBuyGuildIcon response arrives.
			ToastPopup.Open(string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeIconPurchase),_select_guild_icon.GetGuildIconData().Name));
			Hub.game_proxy.BuyGuildIcon(_select_guild_icon.GetGuildIconData().ID);
		}

		//====================================================================================
		public void ShortDelayPopup()
		{
			StartCoroutine(OpenShortPopup());
		}
		IEnumerator OpenShortPopup()
		{
			yield return new WaitForEndOfFrame();
			// Only the ruby and gold notices get ShortPopup as their callback, so only those two
			// can lead on to the shop; the other notices are passed null.
			if (_short_mode == NoticePopup.ShortageMode.Ruby_Short) {
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Ruby_Short, ShortPopup);
			}
			if (_short_mode == NoticePopup.ShortageMode.Gold_Short) {
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Gold_Short, ShortPopup);
			}
			if (_short_mode == NoticePopup.ShortageMode.Mileage_Short) {
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Mileage_Short, null);
			}
			if (_short_mode == NoticePopup.ShortageMode.Dimension_Stone_Short) {
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Dimension_Stone_Short, null);
			}
			if (_short_mode == NoticePopup.ShortageMode.Trophy_Short) {
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Dimension_Stone_Short, null);
			}
			if (_short_mode == NoticePopup.ShortageMode.Topaz_Short) {
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Topaz_Short, null);
			}
		}
		public void ShortPopup()
		{
			StartCoroutine(OpenShop());
		}
		IEnumerator OpenShop()
		{
			yield return new WaitForEndOfFrame();
			// Opens the header's top-up for ruby or gold; any other mode does nothing here.
			if (_short_mode == NoticePopup.ShortageMode.Ruby_Short) {
				SceneManager.instance.header_ui.OnClickAddruby();
			}
			if (_short_mode == NoticePopup.ShortageMode.Gold_Short) {
				SceneManager.instance.header_ui.OnClickAddGold();
			}
		}
		//====================================================================================
		public void OnClickClose()
		{
			if (_is_escape_close_apply) {
				// While the escape handler is registered, closing goes through the manager;
				// otherwise the popup is destroyed directly.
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
			// Detaching stops responses from reaching this popup after it is gone. Pop runs only
			// when EscapeClose never did.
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
				case GameServer.RmiID.kBuyGuildIcon:
					// Stores the new owned-icon list and user info, then rebuilds the entries, so
					// later clicks see the purchased icon as owned.
					Hub.user._selected_hero.SetGuildIconList(msg.cmd_result.guild_icon_list);
					Hub.user.SetUserInfo(msg.cmd_result.user);
					Init();
					return true;
			}

			// Returning false reports the message as not handled here.
			return false;
		}
	}
}
