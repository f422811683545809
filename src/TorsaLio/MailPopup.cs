/*
 * Runs the mailbox popup, which has three tabs: hero mail, user mail and message mail. Open loads
 * the prefab and Init hands the town virtual pad to _virtual_pad_event and pushes a close handler
 * on the escape manager. Each tab handler records the tab and calls SetMailSetting, which recounts
 * the hero's lists, sizes the scroll controller and wires row clicks to OnClickEvent. Taking mail
 * sends TakeMail; the kTakeMail response updates the user, then either opens MailAllReceivePopup
 * or shows a toast and requests the list again. The kGetMailList response refreshes the mail and
 * reselects a tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using TorsaLio.CalraroPlugin;

namespace TorsaLio
{
	public class MailPopup : MonoBehaviour, GameServer.Stub
	{
		const string kBundlePath = "98_popup";
		const string kResourcePath = "pop_mail_(new)";

		[SerializeField]
		private Text _default_message_text;
		[SerializeField]
		private GameObject _mail_controller;

		[SerializeField]
		private Text _user_mail_box_text;

		[SerializeField]
		private GameObject _hero_tab_active;
		[SerializeField]
		private GameObject _cash_tab_active;
        [SerializeField]
        private GameObject _message_tab_active;

		[SerializeField]
		private GameObject _hero_tab_new;
		[SerializeField]
		private GameObject _cash_tab_new;
        [SerializeField]
        private GameObject _message_tab_new;

		[SerializeField]
		private Text _hero_tab_count;
		[SerializeField]
		private Text _cash_tab_count;
        [SerializeField]
        private Text _message_tab_count;

		[SerializeField]
		private GameObject _all_get_btn;

		[Header("Scroll")]
		[SerializeField] private GameObject _mail_infinite_scroll_obj;
		private InfiniteScroll _mail_infinite_scroll;

		private MailControllerLimited _mail_controller_limited;

		private List<MailFrame> _mail_icon = new List<MailFrame>();

		/// <summary>
		/// Holds the town scene's virtual pad Phase method. It is called with false in Init and
		/// with true in RunClose, and it stays null outside a TownScene.
		/// </summary>
		System.Action<bool> _virtual_pad_event;

		void Awake()
		{
			_mail_infinite_scroll = _mail_infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_mail_controller_limited = _mail_infinite_scroll_obj.GetComponent<MailControllerLimited>();
			// Unlike the other popups, this one registers itself in Awake rather than Start.
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		void Start()
		{
			Hub.game_proxy.AttachStub(this);
			_user_mail_box_text.text = string.Format("{0} {1}", Hub.GetLang(GlobalText.kPostAccount), Hub.GetLang(GlobalText.kPostBox));
		}

		void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
			if (_is_escape_close_apply)
				EscapeManager.instance.Pop();
		}

		EscapeManager _escape_manager { get; set; }
		bool _is_escape_close_apply { get; set; }

		public static void Open()
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
			obj.transform.SetParent(UnityEngine.GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

			MailPopup popup = obj.GetComponent<MailPopup>();
			popup.Init();
		}

		public void Init()
		{
            if (SceneManager.instance.current_scene is TownScene)
                _virtual_pad_event = ((TownScene)SceneManager.instance.current_scene)._virtualPad.Phase;
            else
                _virtual_pad_event = null;

            _virtual_pad_event?.Invoke(false);

			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);
		}

		public enum Mail_Tab
		{
			Hero_Tab,
			User_Tab,
			Message_Tab,
		}

		/// <summary>
		/// Defaults to Hero_Tab, value 0, until a tab handler or a kGetMailList response sets it.
		/// </summary>
		Mail_Tab _mail_tab;

		public void OnTabItem()
		{
			_hero_tab_active.SetActive(true);
			_cash_tab_active.SetActive(false);
			_message_tab_active.SetActive(false);

			// The all-receive button is shown on the hero and user tabs and hidden on the message
			// tab.
			_all_get_btn.SetActive(true);
			//all 버튼 활성화

			_mail_tab = Mail_Tab.Hero_Tab;
			SetMailSetting();
		}

		public void OnTabCash()
		{
            _hero_tab_active.SetActive(false);
            _cash_tab_active.SetActive(true);
            _message_tab_active.SetActive(false);

            _all_get_btn.SetActive(true);
            //all 버튼 활성화

            _mail_tab = Mail_Tab.User_Tab;
            SetMailSetting();
		}

        public void OnTabMessage()
        {
            _hero_tab_active.SetActive(false);
            _cash_tab_active.SetActive(false);
            _message_tab_active.SetActive(true);

            _all_get_btn.SetActive(false);
            //all 버튼 off

            _mail_tab = Mail_Tab.Message_Tab;
            SetMailSetting();
        }

		/// <summary>
		/// Recounts all three tabs on every call, because the badges and counts for every tab are
		/// refreshed, not only the current one.
		/// </summary>
		public void SetMailSetting()
		{
            int message_mail_count = 0;
            int hero_mail_count = 0;
            int user_mail_count = 0;

            List<Mail> mails = Hub.user._selected_hero._mail;
            List<Mail> message_mails = Hub.user._selected_hero._message_mail;
            // This loop counts every entry, so the result equals message_mails.Count.
            for (int i = 0; i < message_mails.Count; i++)
            {
                message_mail_count++;
            }
            for (int i = 0; i < mails.Count; i++)
            {
                // A hero_id of 0 or more counts as hero mail and exactly -1 counts as user mail.
                // Other negative ids, for example -2, fall in neither tab.
                if (mails[i].hero_id >= 0)
                    hero_mail_count++;
                else if (mails[i].hero_id == -1)
                    user_mail_count++;
            }

            // Only the current tab decides the scroll limit and whether the empty-box text shows.
            // For example, 0 hero mails on the hero tab gives max 0 and shows the text.
            switch (_mail_tab)
            {
                case Mail_Tab.Hero_Tab:
                    _mail_controller_limited.max = hero_mail_count;
                    _default_message_text.gameObject.SetActive(hero_mail_count == 0 ? true : false);
                    break;

                case Mail_Tab.User_Tab:
                    _mail_controller_limited.max = user_mail_count;
                    _default_message_text.gameObject.SetActive(user_mail_count == 0 ? true : false);
                    break;

                case Mail_Tab.Message_Tab:
                    _mail_controller_limited.max = message_mail_count;
                    _default_message_text.gameObject.SetActive(message_mail_count == 0 ? true : false);
                    break;

               default:
                    break;
            }

            _hero_tab_count.text = hero_mail_count.ToString();
            _cash_tab_count.text = user_mail_count.ToString();
            _message_tab_count.text = message_mail_count.ToString();

            _hero_tab_new.gameObject.SetActive(hero_mail_count > 0 ? true : false);
            _cash_tab_new.gameObject.SetActive(user_mail_count > 0 ? true : false);
            _message_tab_new.gameObject.SetActive(message_mail_count > 0 ? true : false);

            // The cast passes 0, 1 or 2 from the enum order. OnClickEvent compares a frame's tab
            // with 2 to detect message mail.
            _mail_controller_limited.TabSetting((int)_mail_tab);
            _mail_infinite_scroll.Init();

            // The click handler is set again after each scroll Init, so rebuilt rows report to
            // OnClickEvent.
            _mail_controller_limited.EventSetting(OnClickEvent);
		}

		void OnClickEvent(MailFrame mailframe)
		{
            // The item lookup runs for every click, but only the non-message branch uses it.
            var itemdata = Hub.data_mgr.GetItemData(mailframe.mail_data.reward.data_id);

			List<long> mail_list = new List<long>();

            // Message mail, tab 2, is taken without checking for a reward item. Other mail is
            // taken only when its reward data_id matches item data, and otherwise a toast is
            // shown.
            if(mailframe._mail_tab == 2)
            {
                mail_list = new List<long>();
                mail_list.Add(mailframe.mail_data.mail_id);
                Hub.game_proxy.TakeMail(mail_list);
            }
            else
            {
                if (itemdata == null)
                {
                    ToastPopup.Open("No Receive Mail");
                }
                else
                {
                    mail_list = new List<long>();
                    mail_list.Add(mailframe.mail_data.mail_id);
                    Hub.game_proxy.TakeMail(mail_list);
                }
            }
		}

		public void OnClickClose()
		{
			if (_is_escape_close_apply)
				EscapeManager.instance.Run();
			else
				RunClose();
		}

		public void OnClickAllReceive()
		{
			List<long> mail_list = new List<long>();
			List<Mail> mails = Hub.user._selected_hero._mail;

			for (int i = 0; i < mails.Count; i++)
			{
                // Collects the ids of mail on the current tab whose reward has item data. Hero
                // mail needs hero_id above 0 and user mail needs -1. On the message tab neither
                // check matches, so the list stays empty.
                if (_mail_tab == Mail_Tab.Hero_Tab && mails[i].hero_id > 0 && Hub.data_mgr.GetItemData(mails[i].reward.data_id) != null)
                {
                    mail_list.Add(mails[i].mail_id);
                }

                if (_mail_tab == Mail_Tab.User_Tab && mails[i].hero_id == -1 && Hub.data_mgr.GetItemData(mails[i].reward.data_id) != null)
                {
                    mail_list.Add(mails[i].mail_id);
                }
			}

			// One request carries all ids. When the response lists more than one id, it opens
			// MailAllReceivePopup.
			if (mail_list.Count > 0)
			{
				Hub.game_proxy.TakeMail(mail_list);
			}
			else
			{
				ToastPopup.Open(Hub.GetLang(GlobalText.kNoGetMail));
			}
		}

		void RunClose()
		{
            // Gives the pad back before destroying, pairing with the false call in Init.
            _virtual_pad_event?.Invoke(true);

            // NewCheck only runs when the current scene object has a TownScene component.
            TorsaLio.TownScene tc = Hub.scene_mgr.current_scene.GetComponent<TownScene>();

            if (tc != null)
                tc.NewCheck();

            Destroy(gameObject);
		}

		void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}

        public void OnClickRefresh()
        {
            // The new list arrives as a kGetMailList response and is handled below.
            CalraroPluginManager.instance.PlayerInfo();
			Hub.game_proxy.GetMailList();
		}

        public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
        {
            // Errors are shown and reported as handled, so no case below runs for a failed
            // request.
            if (msg.error_code != GameServer.ErrorCode.kNone)
            {
                NoticePopup.OpenError(msg.error_code, msg.error_msg, null);
                return true;
            }

            switch (msg.rmi_id)
            {
                case RmiID.kGetMailList:
                    // The response lists are added first, because SetMailSetting and the counts
                    // below read them.
                    Hub.user._selected_hero.AddMailList(msg.cmd_result.mail_list);
                    SetMailSetting();
                    int hero_mail = 0;
                    int user_mail = 0;
                    int message_mail = 0;
                    for (int i = 0; i < Hub.user._selected_hero._mail.Count; i++)
                    {
                        if (Hub.user._selected_hero._mail[i].hero_id >= 0)
                            hero_mail++;
                        else if (Hub.user._selected_hero._mail[i].hero_id == -1)
                            user_mail++;
                    }
                    message_mail = Hub.user._selected_hero._message_mail.Count;


                    // Stays on the current tab if it has mail; otherwise moves to the first
                    // non-empty tab in a fixed order, or stays when all are empty. These are
                    // separate ifs, so after a switch the check for the new tab also runs and
                    // reselects it. For example, on Hero_Tab with 0 hero and 2 user mails,
                    // OnTabCash runs twice.
                    if (_mail_tab == Mail_Tab.Hero_Tab)
                    {
                        if (hero_mail > 0)
                            OnTabItem();
                        else if (user_mail > 0)
                            OnTabCash();
                        else if (message_mail > 0)
                            OnTabMessage();
                        else
                            OnTabItem();
                    }

                    if (_mail_tab == Mail_Tab.User_Tab)
                    {
                        if (user_mail > 0)
                            OnTabCash();
                        else if (hero_mail > 0)
                            OnTabItem();
                        else if (message_mail > 0)
                            OnTabMessage();
                        else
                            OnTabCash();
                    }

                    if (_mail_tab == Mail_Tab.Message_Tab)
                    {
                        if (message_mail > 0)
                            OnTabMessage();
                        else if (hero_mail > 0)
                            OnTabItem();
                        else if (user_mail > 0)
                            OnTabCash();
                        else
                            OnTabMessage();
                    }
                    return true;

                case RmiID.kTakeMail:
                    // The user, hero and inventory are updated from the response before any toast
                    // or list request.
                    Hub.user.SetUserInfo(msg.cmd_result.user);
                    Hub.user._selected_hero.Init(msg.cmd_result.hero);
                    Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);

                    // With several ids, the taken mail is deleted locally and the bulk-result
                    // popup opens. With one id, the mail is left in the list until the GetMailList
                    // reply below replaces the view.
                    if (msg.cmd_result.take_mail_id_list.Count > 1)
                    {
                        Hub.user._selected_hero.DeleteMailList(msg.cmd_result.take_mail_id_list);
                        MailAllReceivePopup.Open();
                    }

                    else
                    {
                        for (int j = 0; j < Hub.user._selected_hero._mail.Count; j++)
                        {
                            if (Hub.user._selected_hero._mail[j].mail_id == msg.cmd_result.take_mail_id_list[0])
                            {
                                var itemdata = Hub.data_mgr.GetItemData(Hub.user._selected_hero._mail[j].reward.data_id);
                                // The reward amount uses n0 grouping, so a num of 12000 shows as
                                // 12,000.
                                ToastPopup.Open(string.Format("{0}\n<color=#ffa200>{1} x {2:n0}</color>", Hub.GetLang(GlobalText.kGetMailReward), itemdata.Name, Hub.user._selected_hero._mail[j].reward.num));
                            }
                        }

                        for (int i = 0; i < Hub.user._selected_hero._message_mail.Count; i++)
                        {
                            if (Hub.user._selected_hero._message_mail[i].mail_id == msg.cmd_result.take_mail_id_list[0])
                            {
                                ToastPopup.Open(Hub.GetLang(GlobalText.kNoticeCheckMassage));
                            }
                        }

                        // Takes the single-mail path through the kGetMailList case above to
                        // rebuild the tabs.
                        Hub.game_proxy.GetMailList();
                    }
                    return true;
            }

            // Messages with other rmi ids are left unhandled.
            return false;
        }
    }
}
