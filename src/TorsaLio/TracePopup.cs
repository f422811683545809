/*
 * Shows a text trace panel. The prefab is loaded from Resources once and cached, and its fonts are
 * refreshed before it is placed under the second popup canvas. Init stores the text and an
 * optional close callback and pushes EscapeClose on the EscapeManager. Closing runs the callback
 * before destroying the panel, and OnDestroy pops the handler only if it has not already run. The
 * alpha slider fades four graphics together.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TorsaLio
{
	public class TracePopup : MonoBehaviour
	{
		[SerializeField]
		Text _content_text;
		[SerializeField]
		Image _bg_image;
		[SerializeField]
		Text _button_text;
		[SerializeField]
		Image _button_image;
		[SerializeField]
		Slider _alpha_slider;

		static GameObject _prefab;

		System.Action _click_close;

		EscapeManager _escape_manager{ get; set; }
		bool _is_escape_close_apply{ get; set; }

		public static void Open( string content_text, System.Action click_close = null )
		{
			// Loaded only the first time; later opens reuse the cached prefab.
			if( _prefab == null )
			{
				_prefab = Resources.Load( "popup/pop_trace" ) as GameObject;
			}
			GameObject obj = GameObject.Instantiate< GameObject >( _prefab );
			AssetBundleManager.TextFontRefresh(obj);
			obj.transform.SetParent( GameObject.Find( "UI/Canvas2/max_size_guide/Canvas/Popup2" ).transform, false );
			obj.GetComponent< TracePopup >().Init( content_text, click_close );
		}
		void Init( string content_text, System.Action click_close )
		{
			_content_text.text = content_text;
			_is_escape_close_apply = true;
			_click_close  = click_close;
			// Starts fully opaque, matching the graphics' default alpha.
			_alpha_slider.value = 1.0f;

			EscapeManager.instance.Push( EscapeClose );
		}

		/// <summary>
		/// 창닫기 버튼
		/// </summary>
		public void OnClickClose()
		{
			if( _is_escape_close_apply )
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunClose();
			}
		}

		void RunClose()
		{
			// The callback runs before Destroy, while the panel still exists.
			if( _click_close != null )
			{
				_click_close();
			}
			Destroy( gameObject );
		}

		/// <summary>
		/// 이스케이프 위한 클로즈
		/// </summary>
		void EscapeClose()
		{
			// Cleared first so that OnDestroy does not pop the escape stack again after this
			// handler has run.
			_is_escape_close_apply = false;
			RunClose();
		}


		/// <summary>
		/// 지울 때 이스케이프 보호 제거
		/// </summary>
		void OnDestroy()
		{
			if( _is_escape_close_apply )
			{
				EscapeManager.instance.Pop();
			}
		}


		public void OnValueChangeAlpha()
		{
			// Each graphic fades to the slider value over 0.1 seconds, ignoring the time scale;
			// for example, 0.5 leaves all four graphics half transparent.
			_content_text.CrossFadeAlpha(_alpha_slider.value, 0.1f, true);
			_bg_image.CrossFadeAlpha(_alpha_slider.value, 0.1f, true);
			_button_text.CrossFadeAlpha(_alpha_slider.value, 0.1f, true);
			_button_image.CrossFadeAlpha(_alpha_slider.value, 0.1f, true);
		}
	}
}
