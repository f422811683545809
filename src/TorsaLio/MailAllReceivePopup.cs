/*
 * Shows the list of mail just received in bulk. Open loads and parents the prefab, then Init sizes
 * the limited scroll controller from the hero's received-mail list and pushes a close handler on
 * the escape manager. The popup attaches itself as a server stub in Start and detaches in
 * OnDestroy, which also pops the escape handler if EscapeClose has not cleared the flag. Closing
 * asks the server for a fresh mail list before destroying the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using TorsaLio.CalraroPlugin;

namespace TorsaLio
{
	public class MailAllReceivePopup : MonoBehaviour, GameServer.Stub
	{
		const string kBundlePath = "98_popup";
		const string kResourcePath = "pop_mail_all_receive";

		[Header("Scroll")]
		[SerializeField] private GameObject _mail_receive_infinite_scroll_obj;
		private InfiniteScroll _mail_receive_infinite_scroll;

		private MailReceiveControllerLimited _mail_receive_controller_limited;

		void Awake()
		{
			// Both components come from the same scroll object, and Init depends on them.
			_mail_receive_infinite_scroll = _mail_receive_infinite_scroll_obj.GetComponent<InfiniteScroll>();
			_mail_receive_controller_limited = _mail_receive_infinite_scroll_obj.GetComponent<MailReceiveControllerLimited>();
		}

		void Start()
		{
			Hub.game_proxy.AttachStub(this);
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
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
			obj.transform.SetParent(UnityEngine.GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);

			MailAllReceivePopup popup = obj.GetComponent<MailAllReceivePopup>();

			popup.Init();
		}

		private void Init()
		{
			SetReceiveMailSetting();

			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);
		}

		public void SetReceiveMailSetting()
		{
			// The limit must be set before the scroll's Init. It is the number of entries in the
			// hero's received-mail list.
			_mail_receive_controller_limited.max = Hub.user._selected_hero._get_mail_list.Count;
			_mail_receive_infinite_scroll.Init();
		}

		public void OnClickClose()
		{
			if (_is_escape_close_apply)
				EscapeManager.instance.Run();
			else
				RunClose();
		}

		void RunClose()
		{
			// MailPopup handles the resulting kGetMailList response and rebuilds its tabs.
			Hub.game_proxy.GetMailList();
			Destroy(gameObject);
		}

		void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			// Any error is shown and reported as handled. Because the switch has no cases, every
			// other message returns false.
			if (msg.error_code != GameServer.ErrorCode.kNone)
			{
				NoticePopup.OpenError(msg.error_code, msg.error_msg, null);
				return true;
			}

			switch (msg.rmi_id)
			{
			}
			return false;
		}
	}
}
