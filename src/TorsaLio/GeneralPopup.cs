/*
 * Builds reusable confirmation popups from one prefab. Each opener that builds a popup loads the
 * "pop_all" asset from the "98_popup" bundle, parents it under the Popup2 canvas node, fills in
 * the texts, the optional cost row and countdown, and stores the OK and cancel callbacks. It also
 * registers one escape handler with EscapeManager and raises the matching _is_escape_*_apply flag.
 * Button clicks made while that flag is set go through EscapeManager.Run. The Escape* handlers
 * clear the flag before running the callback and destroying the popup. OnDestroy pops the
 * EscapeManager entry only while a flag is still set, and the WaitFrame openers do the same setup
 * at the end of the frame through a coroutine.
 */
using System;
using System.Collections;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class GeneralPopup : MonoBehaviour
	{
		/// <summary>
		/// The bundle name and asset name that every opener passes to AssetBundleManager.Load.
		/// </summary>
		private const string kBundlePath = "98_popup";

		private const string kResourcePath = "pop_all";

		/// <summary>
		/// These widgets are assigned in the prefab; the openers toggle and fill them directly, so
		/// each one must be wired before any opener touches it.
		/// </summary>
		[SerializeField]
		private Image _backImage;

		[SerializeField]
		private Text _content_text;

		[SerializeField]
		private Text _time_text;

		[SerializeField]
		private Text _ok_text;

		[SerializeField]
		private Text _cancle_text;

		[SerializeField]
		private GameObject _time_object;

		[SerializeField]
		private GameObject _btn_frame;

		[SerializeField]
		private GameObject _ok_object;

		[SerializeField]
		private GameObject _cancle_object;

		[SerializeField]
		private GameObject _close_object;

		[SerializeField]
		private GameObject _cost_root_object;

		[SerializeField]
		private GameObject _gold_object;

		[SerializeField]
		private Text _gold_text;

		[SerializeField]
		private GameObject _ruby_object;

		[SerializeField]
		private Text _ruby_text;

		[SerializeField]
		private GameObject _pstone_object;

		[SerializeField]
		private Text _pstone_text;

		/// <summary>
		/// Seconds left on the countdown. Update only counts down while this is above zero, so a
		/// value of zero or less means the popup has no countdown.
		/// </summary>
		private float _timer;

		private GameObject _effect_obj;

		private GameObject _effect_obj1;

		/// <summary>
		/// Called by RunOk, RunCancle and RunClose before the popup is destroyed. A null callback
		/// means the button only closes the popup.
		/// </summary>
		private Action _click_ok;

		private Action _click_cancle;

		private Action _click_close;

		/// <summary>
		/// A static slot shared by all instances; CloseRaidDungeonAction sets it back to null.
		/// </summary>
		private static GameObject _raid_dungeon_popup;

		/// <summary>
		/// Set by the openers to EscapeManager.instance. The click and destroy paths call
		/// EscapeManager.instance directly instead.
		/// </summary>
		private EscapeManager _escape_manager
		{
			get;
			set;
		}

		/// <summary>
		/// True while this popup's EscapeOk handler is registered. EscapeOk clears it before
		/// running, so OnDestroy skips Pop for a handler that has already run.
		/// </summary>
		private bool _is_escape_ok_apply
		{
			get;
			set;
		}

		/// <summary>
		/// Same role as the OK flag, for the EscapeCancle handler that every two-button opener
		/// registers.
		/// </summary>
		private bool _is_escape_cancle_apply
		{
			get;
			set;
		}

		/// <summary>
		/// Same role, for EscapeClose. OnClickClose and OnDestroy both check it.
		/// </summary>
		private bool _is_escape_close_apply
		{
			get;
			set;
		}

		/// <summary>
		/// Shows a single OK button and hides the time row and the cancel button. If timer is
		/// positive, it dims the back image to alpha 0.3 and shows whole seconds, e.g. timer 5.9
		/// displays 5. It registers EscapeOk, so when the countdown expires, Update calls RunOk.
		/// </summary>
		public static void Open(string content_text, string ok_text, Action click_ok = null, float timer = 0f)
		{
			// SetParent with worldPositionStays false keeps the prefab's local position, rotation
			// and scale relative to the Popup2 node.
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component._time_object.SetActive(false);
			component._ok_object.SetActive(true);
			component._cancle_object.SetActive(false);
			component._content_text.text = content_text;
			component._ok_text.text = ok_text;
			component._timer = timer;
			if (component._timer > 0f)
			{
				component._backImage.color = new Color(component._backImage.color.r, component._backImage.color.g, component._backImage.color.b, 0.3f);
				component._time_object.SetActive(true);
				component._time_text.text = ((int)timer).ToString();
			}
			component._click_ok = click_ok;
			component._is_escape_ok_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(component.EscapeOk);
		}

		/// <summary>
		/// Gives the same result as the single-button Open, but the setup runs only after
		/// WaitForEndOfFrame. Until then, the popup shows the prefab's default widgets and has no
		/// escape handler registered.
		/// </summary>
		public static void OpenWaitFrame(string content_text, string ok_text, Action click_ok = null, float timer = 0f)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component.Init(component, content_text, ok_text, click_ok, timer);
		}

		/// <summary>
		/// The popup passed in is this same component. Because the coroutine runs on it, destroying
		/// the popup before the frame ends stops the coroutine, and nothing is pushed to
		/// EscapeManager.
		/// </summary>
		private void Init(GeneralPopup popup, string content_text, string ok_text, Action click_ok, float timer)
		{
			StartCoroutine(InitCorouine(popup, content_text, ok_text, click_ok, timer));
		}

		/// <summary>
		/// Mirrors the body of the single-button Open; keep the two in step when changing either
		/// one.
		/// </summary>
		private IEnumerator InitCorouine(GeneralPopup popup, string content_text, string ok_text, Action click_ok, float timer)
		{
			yield return new WaitForEndOfFrame();
			popup._time_object.SetActive(false);
			popup._ok_object.SetActive(true);
			popup._cancle_object.SetActive(false);
			popup._content_text.text = content_text;
			popup._ok_text.text = ok_text;
			popup._timer = timer;
			if (popup._timer > 0f)
			{
				popup._backImage.color = new Color(popup._backImage.color.r, popup._backImage.color.g, popup._backImage.color.b, 0.3f);
				popup._time_object.SetActive(true);
				popup._time_text.text = ((int)timer).ToString();
			}
			popup._click_ok = click_ok;
			popup._is_escape_ok_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeOk);
		}

		/// <summary>
		/// Shows both OK and cancel and registers EscapeCancle, so when the countdown expires it
		/// runs RunCancle rather than RunOk. If timer is zero or less, the time row keeps the
		/// prefab's state. The back image's alpha is never changed here, even when timer is
		/// positive.
		/// </summary>
		public static void Open(string content_text, string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null, float timer = 0f)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component._ok_object.SetActive(true);
			component._cancle_object.SetActive(true);
			component._content_text.text = content_text;
			component._ok_text.text = ok_text;
			component._cancle_text.text = cancle_text;
			component._timer = timer;
			if (component._timer > 0f)
			{
				component._time_object.SetActive(true);
				component._time_text.text = ((int)timer).ToString();
			}
			component._click_ok = click_ok;
			component._click_cancle = click_cancle;
			component._is_escape_cancle_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(component.EscapeCancle);
		}

		/// <summary>
		/// Deferred form of the two-button Open. Unlike that opener, its coroutine also dims the
		/// back image to alpha 0.3 when timer is positive.
		/// </summary>
		public static void OpenWaitFrame(string content_text, string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null, float timer = 0f)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component.Init(component, content_text, ok_text, cancle_text, click_ok, click_cancle, timer);
		}

		private void Init(GeneralPopup popup, string content_text, string ok_text, string cancle_text, Action click_ok, Action click_cancle, float timer)
		{
			StartCoroutine(InitCorouine(popup, content_text, ok_text, cancle_text, click_ok, click_cancle, timer));
		}

		/// <summary>
		/// Mirrors the two-button Open apart from the alpha change; keep the two in step.
		/// </summary>
		private IEnumerator InitCorouine(GeneralPopup popup, string content_text, string ok_text, string cancle_text, Action click_ok, Action click_cancle, float timer)
		{
			yield return new WaitForEndOfFrame();
			popup._ok_object.SetActive(true);
			popup._cancle_object.SetActive(true);
			popup._content_text.text = content_text;
			popup._ok_text.text = ok_text;
			popup._cancle_text.text = cancle_text;
			popup._timer = timer;
			if (popup._timer > 0f)
			{
				popup._time_object.SetActive(true);
				popup._time_text.text = ((int)timer).ToString();
				popup._backImage.color = new Color(popup._backImage.color.r, popup._backImage.color.g, popup._backImage.color.b, 0.3f);
			}
			popup._click_ok = click_ok;
			popup._click_cancle = click_cancle;
			popup._is_escape_cancle_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeCancle);
		}

		/// <summary>
		/// A two-button popup whose cost row shows only gold. The "n0" format groups thousands with
		/// no decimals, e.g. 12500 shows as 12,500 in an en-US culture.
		/// </summary>
		public static void OpenUseGold(string content_text, string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null, int use_gold = 0, float timer = 0f)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component._ok_object.SetActive(true);
			component._cancle_object.SetActive(true);
			component._content_text.text = content_text;
			component._ok_text.text = ok_text;
			component._cancle_text.text = cancle_text;
			component._cost_root_object.SetActive(true);
			component._gold_object.SetActive(true);
			component._ruby_object.SetActive(false);
			component._pstone_object.SetActive(false);
			component._gold_text.text = use_gold.ToString("n0");
			component._timer = timer;
			if (component._timer > 0f)
			{
				component._time_object.SetActive(true);
				component._time_text.text = ((int)timer).ToString();
				component._backImage.color = new Color(component._backImage.color.r, component._backImage.color.g, component._backImage.color.b, 0.3f);
			}
			component._click_ok = click_ok;
			component._click_cancle = click_cancle;
			component._is_escape_cancle_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(component.EscapeCancle);
		}

		/// <summary>
		/// Shows both the gold and the pstone cost and hides ruby; the other behaviour matches
		/// OpenUseGold.
		/// </summary>
		public static void OpenUseGoldAndPStone(string content_text, string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null, int use_gold = 0, int use_pstone = 0, float timer = 0f)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component._ok_object.SetActive(true);
			component._cancle_object.SetActive(true);
			component._content_text.text = content_text;
			component._ok_text.text = ok_text;
			component._cancle_text.text = cancle_text;
			component._cost_root_object.SetActive(true);
			component._gold_object.SetActive(true);
			component._ruby_object.SetActive(false);
			component._pstone_object.SetActive(true);
			component._gold_text.text = use_gold.ToString("n0");
			component._pstone_text.text = use_pstone.ToString("n0");
			component._timer = timer;
			if (component._timer > 0f)
			{
				component._time_object.SetActive(true);
				component._time_text.text = ((int)timer).ToString();
				component._backImage.color = new Color(component._backImage.color.r, component._backImage.color.g, component._backImage.color.b, 0.3f);
			}
			component._click_ok = click_ok;
			component._click_cancle = click_cancle;
			component._is_escape_cancle_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(component.EscapeCancle);
		}

		/// <summary>
		/// Shows the ruby and pstone cost and hides gold.
		/// </summary>
		public static void OpenUseRubyAndPStone(string content_text, string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null, int use_ruby = 0, int use_pstone = 0, float timer = 0f)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component._ok_object.SetActive(true);
			component._cancle_object.SetActive(true);
			component._content_text.text = content_text;
			component._ok_text.text = ok_text;
			component._cancle_text.text = cancle_text;
			component._cost_root_object.SetActive(true);
			component._gold_object.SetActive(false);
			component._ruby_object.SetActive(true);
			component._pstone_object.SetActive(true);
			component._ruby_text.text = use_ruby.ToString("n0");
			component._pstone_text.text = use_pstone.ToString("n0");
			component._timer = timer;
			if (component._timer > 0f)
			{
				component._time_object.SetActive(true);
				component._time_text.text = ((int)timer).ToString();
				component._backImage.color = new Color(component._backImage.color.r, component._backImage.color.g, component._backImage.color.b, 0.3f);
			}
			component._click_ok = click_ok;
			component._click_cancle = click_cancle;
			component._is_escape_cancle_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(component.EscapeCancle);
		}

		/// <summary>
		/// Shows only the pstone cost in the cost row.
		/// </summary>
		public static void OpenUsePStone(string content_text, string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null, int use_pstone = 0, float timer = 0f)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component._ok_object.SetActive(true);
			component._cancle_object.SetActive(true);
			component._content_text.text = content_text;
			component._ok_text.text = ok_text;
			component._cancle_text.text = cancle_text;
			component._cost_root_object.SetActive(true);
			component._gold_object.SetActive(false);
			component._ruby_object.SetActive(false);
			component._pstone_object.SetActive(true);
			component._pstone_text.text = use_pstone.ToString("n0");
			component._timer = timer;
			if (component._timer > 0f)
			{
				component._time_object.SetActive(true);
				component._time_text.text = ((int)timer).ToString();
				component._backImage.color = new Color(component._backImage.color.r, component._backImage.color.g, component._backImage.color.b, 0.3f);
			}
			component._click_ok = click_ok;
			component._click_cancle = click_cancle;
			component._is_escape_cancle_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(component.EscapeCancle);
		}

		/// <summary>
		/// Does nothing; no popup is loaded.
		/// </summary>
		public static void OpenGoldenBell()
		{
		}

		/// <summary>
		/// Resets the shared static slot. Nothing here destroys the object it referred to.
		/// </summary>
		private static void CloseRaidDungeonAction()
		{
			_raid_dungeon_popup = null;
		}

		/// <summary>
		/// A two-button popup with no countdown. It returns the component so the caller can later
		/// change it through SetTextField and ClosedButton. When click_ok is null, the OK button is
		/// hidden after setup and only cancel remains; EscapeCancle is registered in either case.
		/// </summary>
		public static GeneralPopup OpenCountingPopup(string content_text, string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null)
		{
			GameObject gameObject = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			GeneralPopup component = gameObject.GetComponent<GeneralPopup>();
			component._ok_object.SetActive(true);
			component._cancle_object.SetActive(true);
			component._content_text.text = content_text;
			component._ok_text.text = ok_text;
			component._cancle_text.text = cancle_text;
			component._timer = 0f;
			component._click_ok = click_ok;
			component._click_cancle = click_cancle;
			component._is_escape_cancle_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(component.EscapeCancle);
			if (component._click_ok == null)
			{
				component._ok_object.SetActive(false);
			}
			return component;
		}

		/// <summary>
		/// Hides both buttons without touching the callbacks or the escape registration. The popup
		/// stays open until something destroys it.
		/// </summary>
		public void ClosedButton()
		{
			_ok_object.SetActive(false);
			_cancle_object.SetActive(false);
		}

		public void SetTextField(string str)
		{
			_content_text.text = str;
		}

		/// <summary>
		/// Destroys the popup without running any callback. OnDestroy still pops the EscapeManager
		/// entry if a flag is set.
		/// </summary>
		public void OnClosed()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// While EscapeOk is registered, the click goes through EscapeManager.Run instead of
		/// calling RunOk directly; otherwise RunOk runs at once.
		/// </summary>
		public void OnClickOk()
		{
			if (_is_escape_ok_apply)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunOk();
			}
		}

		/// <summary>
		/// Runs the OK callback first, then destroys the popup. Destroy takes effect at the end of
		/// the frame, so code that runs later in the same frame still sees the object.
		/// </summary>
		private void RunOk()
		{
			if (_click_ok != null)
			{
				_click_ok();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// Clears the flag before RunOk, so OnDestroy does not call EscapeManager.Pop again after
		/// this handler has run.
		/// </summary>
		private void EscapeOk()
		{
			_is_escape_ok_apply = false;
			RunOk();
		}

		/// <summary>
		/// Routed the same way as OnClickOk, using the cancel flag and RunCancle.
		/// </summary>
		public void OnClickCancle()
		{
			if (_is_escape_cancle_apply)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunCancle();
			}
		}

		private void RunCancle()
		{
			if (_click_cancle != null)
			{
				_click_cancle();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// Clears the flag first for the same reason as EscapeOk.
		/// </summary>
		private void EscapeCancle()
		{
			_is_escape_cancle_apply = false;
			RunCancle();
		}

		/// <summary>
		/// Routed the same way as OnClickOk, using the close flag and RunClose.
		/// </summary>
		public void OnClickClose()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunClose();
			}
		}

		private void RunClose()
		{
			if (_click_close != null)
			{
				_click_close();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}

		private void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}

		public void OnClickCheck(int index)
		{
		}

		/// <summary>
		/// Passes the popup's GameObject to Hub.game_world.OnRuntimeLoadedInScene on its first
		/// frame.
		/// </summary>
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(base.gameObject);
		}

		/// <summary>
		/// Counts the timer down by frame time. When it reaches zero, it clamps to 0 and runs RunOk
		/// if the OK handler is registered, otherwise RunCancle. For example, a single-button Open
		/// with timer 3 confirms itself after about 3 seconds, while the two-button openers cancel.
		/// </summary>
		private void Update()
		{
			if (_timer > 0f)
			{
				_timer -= Time.deltaTime;
				if (_timer <= 0f)
				{
					_timer = 0f;
					// Calls RunOk or RunCancle directly rather than the Escape* handlers, which
					// leaves the flag set, so OnDestroy pops the escape entry.
					if (_is_escape_ok_apply)
					{
						RunOk();
					}
					else
					{
						RunCancle();
					}
				}
				// Still runs after RunOk or RunCancle because Destroy is deferred. The label shows
				// truncated seconds, so 2.4 displays 2 and it ends on 0.
				_time_text.text = ((int)_timer).ToString();
			}
		}

		/// <summary>
		/// Pops once if any flag is still set. This covers OnClosed, countdown expiry and an
		/// outside Destroy. After an Escape* handler has run, the flag is already false and nothing
		/// is popped.
		/// </summary>
		private void OnDestroy()
		{
			if (_is_escape_ok_apply || _is_escape_cancle_apply || _is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
