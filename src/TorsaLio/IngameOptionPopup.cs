/*
 * Shows the in-game options popup and keeps it in step with the option data held by
 * GameOptionManager. Open loads and parents the prefab, calls Init to build the resolution list,
 * then registers EscapeClose with the escape manager. Each toggle handler writes one field of the
 * shared option data, saves it and calls RefreshGameOption, which redraws all toggles from that
 * data rather than from the clicked button. Resolution and full-screen changes bypass the option
 * data and go straight to Unity's Screen. The _is_escape_close_apply flag decides whether closing
 * goes through the escape manager or destroys directly, and whether OnDestroy pops the escape
 * entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace TorsaLio
{
	public class IngameOptionPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_ingame_option";
		[Header("Game Option")]
		[SerializeField]
		private GameObject[] _game_frame_active;
		[SerializeField]
		private GameObject[] _effect_active;
		[SerializeField]
		private GameObject[] _sound_bgm_on_active;
		[SerializeField]
		private GameObject[] _sound_fx_on_active;
		[SerializeField]
		private GameObject[] _control_type_active;
		[SerializeField]
		private GameObject[] _control_lock_active;
		[SerializeField]
		private GameObject[] _blind_color_active;
		[SerializeField]
		private GameObject[] _battle_finish_vib_active;
		[SerializeField]
		private GameObject[] _wide_screen_active;
		[SerializeField]
		private GameObject _wide_screen_root;
		[SerializeField]
		private Text _resolution_text;
		[SerializeField]
		private GameObject _full_screen_check;
		/// <summary>
		/// Filled once by Init from Screen.resolutions; _str_resolutions holds a label for each
		/// entry at the same index, and _current_resolution_index points into both.
		/// </summary>
		private Resolution[] _resolutions;
		private string[] _str_resolutions;
		private int _current_resolution_index;
		/// <summary>
		/// True from Open until EscapeClose runs; EscapeClose is the only place that clears it.
		/// </summary>
		private bool _is_escape_close_apply
		{
			get;
			set;
		}
		private EscapeManager _escape_manager
		{
			get;
			set;
		}
		/// <summary>
		/// Parenting with worldPositionStays false keeps the prefab's local layout under the popup
		/// canvas. Init fills the UI before the escape entry is pushed and the flag is set to match
		/// it.
		/// </summary>
		public static void Open()
		{
			GameObject gameObject = AssetBundleManager.Load("98_popup", "pop_ingame_option", false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			IngameOptionPopup component = gameObject.GetComponent<IngameOptionPopup>();
			component.Init();
			component._is_escape_close_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(new Action(component.EscapeClose));
		}
		/// <summary>
		/// Labels each resolution as "width x height : index" and picks the entry that matches the
		/// current screen size. The loop does not stop at a match, so the last one wins: 1920x1080
		/// listed at indices 3 and 4 gives index 4. With no match the index stays 0.
		/// </summary>
		private void Init()
		{
			this._resolutions = Screen.resolutions;
			this._str_resolutions = new string[this._resolutions.Length];
			this._current_resolution_index = 0;
			for (int i = 0; i < this._str_resolutions.Length; i++)
			{
				this._str_resolutions[i] = string.Format("{0} x {1} : {2}", this._resolutions[i].width, this._resolutions[i].height, i);
				if (this._resolutions[i].width == Screen.width && this._resolutions[i].height == Screen.height)
				{
					this._current_resolution_index = i;
				}
			}
			this.RefreshGameOption();
		}
		private void RefreshGameOption()
		{
			if (Utill.IsUseWideOption())
			{
				this._wide_screen_root.SetActive(true);
			}
			else
			{
				this._wide_screen_root.SetActive(false);
			}
			// Indexed toggles show only the object whose index equals the stored value. For
			// example, _game_frame 2 shows element 2 and hides the rest, and a value outside the
			// array hides all of them.
			for (int i = 0; i < this._game_frame_active.Length; i++)
			{
				if (GameOptionManager.instance._option_data._game_frame == i)
				{
					this._game_frame_active[i].SetActive(true);
				}
				else
				{
					this._game_frame_active[i].SetActive(false);
				}
			}
			// Two-object toggles for bool options show element 0 when the option is true and
			// element 1 when it is false.
			if (GameOptionManager.instance._option_data._battle_finish_vib)
			{
				this._battle_finish_vib_active[0].SetActive(true);
				this._battle_finish_vib_active[1].SetActive(false);
			}
			else
			{
				this._battle_finish_vib_active[0].SetActive(false);
				this._battle_finish_vib_active[1].SetActive(true);
			}
			if (GameOptionManager.instance._option_data._sound_bgm_on)
			{
				this._sound_bgm_on_active[0].SetActive(true);
				this._sound_bgm_on_active[1].SetActive(false);
			}
			else
			{
				this._sound_bgm_on_active[0].SetActive(false);
				this._sound_bgm_on_active[1].SetActive(true);
			}
			if (GameOptionManager.instance._option_data._sound_fx_on)
			{
				this._sound_fx_on_active[0].SetActive(true);
				this._sound_fx_on_active[1].SetActive(false);
			}
			else
			{
				this._sound_fx_on_active[0].SetActive(false);
				this._sound_fx_on_active[1].SetActive(true);
			}
			for (int j = 0; j < this._control_type_active.Length; j++)
			{
				if (GameOptionManager.instance._option_data._control_type == j)
				{
					this._control_type_active[j].SetActive(true);
				}
				else
				{
					this._control_type_active[j].SetActive(false);
				}
			}
			for (int k = 0; k < this._control_lock_active.Length; k++)
			{
				if (GameOptionManager.instance._option_data._control_lock == k)
				{
					this._control_lock_active[k].SetActive(true);
				}
				else
				{
					this._control_lock_active[k].SetActive(false);
				}
			}
			// Int options with two objects do not share one mapping. For _blind_color and
			// _widescreen_on a value of 0 shows element 1, while for _effect_on 0 shows element 0.
			if (GameOptionManager.instance._option_data._blind_color == 0)
			{
				this._blind_color_active[0].SetActive(false);
				this._blind_color_active[1].SetActive(true);
			}
			else
			{
				this._blind_color_active[0].SetActive(true);
				this._blind_color_active[1].SetActive(false);
			}
			// Here 0 shows element 0 and any other value shows element 1.
			if (GameOptionManager.instance._option_data._effect_on == 0)
			{
				this._effect_active[0].SetActive(true);
				this._effect_active[1].SetActive(false);
			}
			else
			{
				this._effect_active[0].SetActive(false);
				this._effect_active[1].SetActive(true);
			}
			if (GameOptionManager.instance._option_data._widescreen_on == 0)
			{
				this._wide_screen_active[0].SetActive(false);
				this._wide_screen_active[1].SetActive(true);
			}
			else
			{
				this._wide_screen_active[0].SetActive(true);
				this._wide_screen_active[1].SetActive(false);
			}
			// The resolution label and full-screen check come from Screen state and Init's index,
			// not from the saved option data.
			this._resolution_text.text = this._str_resolutions[this._current_resolution_index];
			this._full_screen_check.SetActive(Screen.fullScreen);
		}
		/// <summary>
		/// Hands the popup's object to the game world when the component starts.
		/// </summary>
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(base.gameObject);
		}
		/// <summary>
		/// Stores the clicked index unchanged, saves the options and redraws all toggles.
		/// </summary>
		public void OnClickGameFrame(int index)
		{
			GameOptionManager.instance._option_data._game_frame = index;
			GameOptionManager.instance.Save();
			this.RefreshGameOption();
		}
		/// <summary>
		/// Index 0 turns vibration on and any other index turns it off, so 0 gives
		/// _battle_finish_vib true and 1 gives false. Both sound handlers use the same inversion.
		/// </summary>
		public void OnClickBattleFinishVib(int index)
		{
			GameOptionManager.OptionData option_data = GameOptionManager.instance._option_data;
			int is_on;
			if (index != 0)
			{
				is_on = 0;
			}
			else
			{
				is_on = 1;
			}
			option_data._battle_finish_vib = (is_on != 0);
			GameOptionManager.instance.Save();
			this.RefreshGameOption();
		}
		/// <summary>
		/// Saves before passing the new BGM state to SoundManager, which receives the value just
		/// stored.
		/// </summary>
		public void OnClickSoundBgm(int index)
		{
			GameOptionManager.OptionData option_data = GameOptionManager.instance._option_data;
			int is_on;
			if (index != 0)
			{
				is_on = 0;
			}
			else
			{
				is_on = 1;
			}
			option_data._sound_bgm_on = (is_on != 0);
			GameOptionManager.instance.Save();
			this.RefreshGameOption();
			SoundManager.instance.ControlVolumeBGM(GameOptionManager.instance._option_data._sound_bgm_on);
		}
		public void OnClickSoundFx(int index)
		{
			GameOptionManager.OptionData option_data = GameOptionManager.instance._option_data;
			int is_on;
			if (index != 0)
			{
				is_on = 0;
			}
			else
			{
				is_on = 1;
			}
			option_data._sound_fx_on = (is_on != 0);
			GameOptionManager.instance.Save();
			this.RefreshGameOption();
			SoundManager.instance.ControlVolumeFX(GameOptionManager.instance._option_data._sound_fx_on);
		}
		/// <summary>
		/// Only indexes from 0 up to and including the toggle array's length are stored. Any other
		/// index is ignored without saving.
		/// </summary>
		public void OnClickControlType(int index)
		{
			if (index >= 0 && index <= this._control_type_active.Length)
			{
				GameOptionManager.instance._option_data._control_type = index;
				GameOptionManager.instance.Save();
				this.RefreshGameOption();
			}
		}
		/// <summary>
		/// Accepts only 0 or 1, and copies the value to the game world's fixed_control_pad as well
		/// as to the saved options.
		/// </summary>
		public void OnClickControlLock(int index)
		{
			if (index >= 0 && index <= 1)
			{
				GameOptionManager.instance._option_data._control_lock = index;
				Hub.game_world.fixed_control_pad = index;
				GameOptionManager.instance.Save();
				this.RefreshGameOption();
			}
		}
		public void OnClickBlindColor(int index)
		{
			GameOptionManager.instance._option_data._blind_color = index;
			GameOptionManager.instance.Save();
			this.RefreshGameOption();
		}
		public void OnClickEffect(int index)
		{
			GameOptionManager.instance._option_data._effect_on = index;
			GameOptionManager.instance.Save();
			this.RefreshGameOption();
		}
		/// <summary>
		/// The new value is stored before the camera handler's RotationViewCamera call and saved
		/// after it.
		/// </summary>
		public void OnClickWideScreen(int index)
		{
			GameOptionManager.instance._option_data._widescreen_on = index;
			Hub.game_world.camera_handler.RotationViewCamera();
			GameOptionManager.instance.Save();
			this.RefreshGameOption();
		}
		/// <summary>
		/// Steps back with wrap-around and applies the result immediately; with 5 resolutions,
		/// index 0 becomes 4.
		/// </summary>
		public void OnClickResolutionPrev()
		{
			this._current_resolution_index--;
			if (this._current_resolution_index < 0)
			{
				this._current_resolution_index = this._resolutions.Length - 1;
			}
			this.SetResolution(this._current_resolution_index);
		}
		/// <summary>
		/// Steps forward with wrap-around; with 5 resolutions, index 4 becomes 0.
		/// </summary>
		public void OnClickResolutionNext()
		{
			this._current_resolution_index++;
			if (this._current_resolution_index > this._resolutions.Length - 1)
			{
				this._current_resolution_index = 0;
			}
			this.SetResolution(this._current_resolution_index);
		}
		public void OnClickResolutionFullScreen()
		{
			this.SetFullScreen(!Screen.fullScreen);
		}
		/// <summary>
		/// Updates the label and asks Unity for the size at that index, keeping the current
		/// full-screen mode.
		/// </summary>
		private void SetResolution(int resolution_index)
		{
			this._resolution_text.text = this._str_resolutions[resolution_index];
			Resolution resolution = this._resolutions[resolution_index];
			Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
		}
		/// <summary>
		/// The check mark follows the requested value directly instead of reading Screen.fullScreen
		/// back.
		/// </summary>
		private void SetFullScreen(bool is_fullscreen)
		{
			this._full_screen_check.SetActive(is_fullscreen);
			Screen.fullScreen = is_fullscreen;
		}
		/// <summary>
		/// While the escape entry is registered, closing is routed through EscapeManager.Run
		/// instead of destroying here.
		/// </summary>
		public void OnClickClose()
		{
			if (this._is_escape_close_apply)
			{
				EscapeManager.instance.Run();
				return;
			}
			this.RunClose();
		}
		private void RunClose()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		/// <summary>
		/// Clears the flag before destroying so that OnDestroy skips its Pop.
		/// </summary>
		private void EscapeClose()
		{
			this._is_escape_close_apply = false;
			this.RunClose();
		}
		/// <summary>
		/// Pops the escape entry only when the popup is destroyed without going through
		/// EscapeClose.
		/// </summary>
		private void OnDestroy()
		{
			if (this._is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
