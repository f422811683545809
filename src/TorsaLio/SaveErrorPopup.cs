/*
 * Shows a save-error notice whose only action quits the application. Open builds the popup only
 * while the static _prefab is null, so later calls do nothing once it has loaded. Its text comes
 * from system language keys. The OK button, the escape handler and any bound keyboard or joypad
 * input all end in Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class SaveErrorPopup : MonoBehaviour
	{
		[SerializeField] private Text _title_text;		
		[SerializeField] private Text _content_text;		
		[SerializeField] private Text _button_text;

		private static GameObject _prefab;
		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_apply { get; set; }

		public static void Open()
		{
			if(_prefab == null)
			{
				// _prefab doubles as the guard: once set, later Open calls skip everything below.
				_prefab = Resources.Load("popup/pop_save_error") as GameObject;

				GameObject go = GameObject.Instantiate(_prefab);
				AssetBundleManager.TextFontRefresh( go );
				// Parented under its own node in Canvas2 rather than the shared popup node.
				go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/SaveErrorPopup").transform, false);
				SaveErrorPopup popup = go.GetComponent<SaveErrorPopup>();
				popup._title_text.text = LanguageManager.instance.GetSystemLang( SystemLangKey.kNotice );
				popup._content_text.text = LanguageManager.instance.GetSystemLang( SystemLangKey.kSaveError );
				popup._button_text.text = LanguageManager.instance.GetSystemLang( SystemLangKey.kQuit );

				popup._is_escape_apply = true;
				popup._escape_manager = EscapeManager.instance;
				popup._escape_manager.Push(popup.EscapeOk);
			}
		}
		
		private void Update()
		{
			// Checks 24 keyboard bindings and then 8 joypad inputs each frame; the first pressed
			// one quits.
			for (int i = 0; i < 24; i++)
			{
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode((GameOptionManager.KeyCodeIndex)i)))
				{
					RunOk();
					return;
				}
			}
			for (int i = 0; i < 8; i++)
			{
				if (GameOptionManager.instance.GetJoypadDown((GameOptionManager.JoypadIndex)i))
				{
					RunOk();
					return;
				}
			}
		}

		public void OnClickOk()
		{
			if(_is_escape_apply)
			{
				EscapeManager.instance.Run();
				return;
			}
			RunOk();
		}

		private void RunOk()
		{
			Application.Quit();
		}

		private void EscapeOk()
		{
			_is_escape_apply = false;
			RunOk();
		}
	}
}
