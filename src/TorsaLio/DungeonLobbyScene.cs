/*
 * Drives the on-screen controls of a dungeon lobby. It forwards virtual pad input to
 * Hub.game_world and fades the interface root in or out whenever the world's visible_interface
 * flag changes. It shows the public and start buttons only while the socket client reports itself
 * as super peer. Escape opens the pause popup when no other escape handler is active, and the
 * remaining handlers toggle the quick chat and the bell popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace TorsaLio
{
	public class DungeonLobbyScene : BaseScene
	{
#pragma warning disable
		[SerializeField]
		VirtualPad		_virtual_pad;
		[SerializeField]
		GameObject		_root_object;
		[SerializeField]
		uTools.uTweenAlpha	_alpha_tween;

		[SerializeField]
		GameObject		_quick_chat;

		[SerializeField]
		GameObject      _public_btn;
		[SerializeField]
		GameObject      _start_btn;

		[SerializeField]
		GameObject		_bell_btn;

		[SerializeField]
		GameObject		_bell_popup;

		[SerializeField]
		Image			_bell_backimg;
#pragma warning restore

		bool			_visible_interface;

		void Start()
		{
			// Starting from the opposite of the world flag forces the first Update to apply it,
			// which fades the root in if the interface should be visible.
			_visible_interface = !Hub.game_world.visible_interface;
			_virtual_pad.event_delegate = new VirtualPad.OnPadEvent(OnPadEvent);

			_root_object.SetActive(false);
		}

		void OnDestroy() { }

		void Update()
		{
			// Pauses only when escape is not locked and no other escape entry is pending. After
			// SkipEscape, the rest of Update waits for the next frame.
			if( Input.GetKeyDown( KeyCode.Escape ) && EscapeManager.instance.IsEscapeLock == false && EscapeManager.instance.Count() == 0 )
			{
				OnClickPause();
				EscapeManager.instance.SkipEscape();
				return;
			}

			if ( Hub.game_world.visible_interface != _visible_interface)
			{
				_visible_interface = Hub.game_world.visible_interface;

				if (_visible_interface)
				{
					_root_object.SetActive(true);
					_alpha_tween.Play(uTools.PlayDirection.Forward);
				}
				else
				{
					// The root stays active during the reverse fade, and OnFinishTween deactivates
					// it once the tween ends.
					_alpha_tween.Play(uTools.PlayDirection.Reverse);
				}
			}

			// Button visibility is checked only while the socket client exists, and SetActive is
			// called only when the current state differs.
			if (Hub.net_socket_client.proudnet_client != null)
			{
                if (Hub.net_socket_client.is_super_peer == false)
                {
					if(_public_btn.activeSelf == true)
                    {
						_public_btn.SetActive(false);
					}
					if(_start_btn.activeSelf == true)
                    {
						_start_btn.SetActive(false);
					}
				}
                else
                {
                    if(_public_btn.activeSelf == false)
                    {
						_public_btn.SetActive(true);
					}
					if(_start_btn.activeSelf == false)
                    {
						_start_btn.SetActive(true);
					}
				}
			}
			
		}

		void OnPadEvent(Vector2 dir)
		{
			Hub.game_world.joystick_dir = dir;
		}

		public void OnClickPause()
		{
			// The popup's continue result is passed to the pad's Phase.
			PauseConsolePopup.Open((continue_game) => _virtual_pad.Phase(continue_game));
		}

		public void OnFinishTween()
		{
			if (_visible_interface == false)
			{
				_root_object.SetActive(false);
			}
		}

		public void OnClickRaidStart()
		{
			// Hides every child of the popup container at this fixed scene path, then hides both
			// host buttons.
			var mwin_trans = GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform;
			for (int i = 0; i < mwin_trans.childCount; ++i)
				mwin_trans.GetChild(i).gameObject.SetActive(false);

			_public_btn.SetActive(false);
			_start_btn.SetActive(false);
		}

		//! 메신저 처리.
		//!---------------------
		public void OpenQuickChat()
        {
			_quick_chat.SetActive( !_quick_chat.activeSelf );
        }

		public void OnClickBell()
        {
			_bell_popup.SetActive(true);
			// Keeps the backdrop's color and sets its alpha to half.
			_bell_backimg.color = new Color(_bell_backimg.color.r, _bell_backimg.color.g, _bell_backimg.color.b, 0.5f);
        }

		public void OnBell_OkBtn()
        {
		}

		IEnumerator ViewBellBtn()
		{
			// When run as a coroutine, this shows the bell button after five seconds.
			yield return new WaitForSeconds(5f);
			_bell_btn.SetActive(true);
			yield break;
		}


		public void OnBell_NoBtn()
        {
			_bell_popup.SetActive(false);
		}

		public void SendChat(UnityEngine.UI.Text chat_text)
        {
			OpenQuickChat();
        }

	}
}
