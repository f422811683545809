/*
 * Shows the repeat-battle popup in one of two modes. One is a start panel with the energy cost.
 * The other is a playing panel that counts down five seconds and then invokes the start callback.
 * Both factories load the prefab, parent it under the UI popup node, store the callback and push
 * EscapeClose to EscapeManager. Cancelling pauses the countdown and opens a confirm dialog.
 * Confirming clears the game world's repeat flag and destroys the popup, while declining pushes
 * the handler again. _is_escape_close_apply tracks whether a handler is pushed, so Pop runs only
 * while the flag is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;

namespace TorsaLio
{
	public class RepeatBattlePopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_adventure_auto_start";

		[SerializeField]
		private GameObject _repeat_battle_object;
		[SerializeField]
		private GameObject _playing_object;
		[SerializeField]
		private Image _start_energy_icon;
		[SerializeField]
		private Text _start_energy_text;
		[SerializeField]
		private GameObject[] _on_object_list;
		[SerializeField]
		private Text _reset_time;
		private System.Action _click_start;
		private System.Action _click_cancel;
		private bool _reset_flag = false;
		/// <summary>
		/// Countdown in seconds. Update subtracts frame time only while _reset_flag is set, and
		/// restores 5 only after firing, so a paused countdown resumes from what is left.
		/// </summary>
		private float _timer = 5.0f;
		private bool[] _type_flag = new bool[4];
		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_close_apply { get; set; }

		public static RepeatBattlePopup Create(int energy, Action click_start)
		{
			GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			RepeatBattlePopup popup = prefab.GetComponent<RepeatBattlePopup>();
			Hub.game_world.OnRuntimeLoadedInScene( popup.gameObject );
			popup._click_start = click_start;
			popup.Setting(energy);
			return popup;
		}

		private void Setting(int energy)
		{
			_repeat_battle_object.SetActive(true);
			_playing_object.SetActive(false);
			// Marks the handler pushed next as live, so the cancel path and OnDestroy know to pop
			// it.
			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);

			_start_energy_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), AssetBundlePath.GetModeKeyPath(SceneIndex.kStory));
			_start_energy_text.text = energy.ToString();
		}

		/// <summary>
		/// Toggles one check slot; slot indexes the four-entry flag array and _on_object_list
		/// directly, so it must be 0 to 3.
		/// </summary>
		public void OnClickCheck(int slot)
		{
			_type_flag[slot] = !_type_flag[slot];
			_on_object_list[slot].SetActive(_type_flag[slot]);
		}

		public static RepeatBattlePopup CreatePlaying(Action click_start)
		{
			GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			RepeatBattlePopup popup = prefab.GetComponent<RepeatBattlePopup>();
			Hub.game_world.OnRuntimeLoadedInScene( popup.gameObject );
			popup._click_start = click_start;
			popup.PlayingSetting();
			return popup;
		}

		public void OnClickRepeatPlayingCancel()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
				_is_escape_close_apply = false;
			}
			// The handler is popped before the dialog opens. Confirming runs RepeatBattleCancel,
			// and declining runs RepeatBattleClose, which pushes it again.
			GeneralPopup.Open(Hub.GetLang(GlobalText.kConfirmStopAutoplay), Hub.GetLang(GlobalText.kConfirm), Hub.GetLang(GlobalText.kCancel), RepeatBattleCancel, RepeatBattleClose, 0f);
			// Pauses the countdown while the dialog is up without resetting _timer.
			_reset_flag = false;
		}

		private void RepeatBattleClose()
		{
			// Resumes counting only in playing mode; in start mode the playing object is inactive,
			// so the flag stays false.
			_reset_flag = _playing_object.activeSelf;
			_is_escape_close_apply = true;
			_escape_manager.Push(EscapeClose);
		}

		private void RepeatBattleCancel()
		{
			Hub.game_world.is_repeat_battle = false;
			_reset_flag = false;
			RunClose();
		}

		private void PlayingSetting()
		{
			_repeat_battle_object.SetActive(false);
			_playing_object.SetActive(true);
			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);

			// Starts the countdown that Update drives.
			_reset_flag = true;
		}

		private void Update()
		{
			if (_reset_flag == true)
			{
				_timer -= Time.deltaTime;
				// Shows whole seconds rounded up: with 4.3 left it shows 5, with 0.2 left it shows
				// 1.
				_reset_time.text = string.Format(Hub.GetLang(GlobalText.kSecondsUnit), (int)_timer + 1);
				// Fires once the timer drops below zero. The flag is cleared and the timer reset
				// first, so the callback runs once per countdown.
				if (_timer < 0.0f)
				{
					_reset_flag = false;
					_timer = 5.0f;
					if (_click_start != null)
					{
						_click_start.Invoke();
					}
				}
			}
		}

		public void OnClose()
		{
			Destroy(gameObject);
		}

		private void RunClose()
		{
			Destroy(gameObject);
		}

		private void EscapeClose()
		{
			// Cleared first so OnClickRepeatPlayingCancel skips its Pop call on this path.
			_is_escape_close_apply = false;
			OnClickRepeatPlayingCancel();
		}

		private void OnDestroy()
		{
			// Pops only while a handler is still marked as registered.
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
