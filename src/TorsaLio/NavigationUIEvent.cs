/*
 * Moves keyboard and gamepad focus across a row or column of buttons and fires the focused
 * button's onClick callback on confirm. Update gates input on three locks: a short timed _lock
 * after each move or click, the shared static _static_lock, and an optional start delay. It also
 * does nothing while every button is inactive or the escape stack is deeper than
 * _escape_stack_count. _button, _focus_icon and onClick are indexed by the same focus index, so
 * their entries must line up.
 */
using UnityEngine;
using System.Collections;

namespace TorsaLio
{
public class NavigationUIEvent : MonoBehaviour {

	/// <summary>
	/// Update ignores input while EscapeManager holds more entries than this, so a menu opened on
	/// top takes over input.
	/// </summary>
	public int _escape_stack_count;

	public float _delay;

	public float _select_lock_time = 1.0f;
	public bool _vertical;
	public bool _horizontal = true;

	[System.Serializable]
	public class CallbackEvent : UnityEngine.Events.UnityEvent {}
	public CallbackEvent[] onClick;
	public GameObject[] _button;
	public GameObject[] _focus_icon;
	private int _focus_index = 0;

	private float _axisx = 0;
	private float _axisy = 0;

	private bool _lock = false;
	/// <summary>
	/// Shared by all instances; set from outside (InGameHud.StartLevelUp) and cleared when any
	/// instance is destroyed.
	/// </summary>
	public static bool _static_lock = false;

	private bool _delay_lock = false;

	void Start()
	{
		if(_delay > float.Epsilon) {
			_delay_lock = true;
			Invoke("OnEndDelay", _delay);
		}
	}

	void OnDestroy()
	{
		_static_lock = false;		
		_delay_lock = false;
	}

	void OnEndDelay()
	{
		_delay_lock = false;
	}

	// Update is called once per frame
	void Update () {
		_axisx = 0;
		_axisy = 0;

		if(IsAllInactiveButtons()) return;
		if(EscapeManager.instance.Count() > _escape_stack_count) return;

		if (!_lock && !_static_lock && !_delay_lock) {
			if(GameOptionManager.instance.GetUIButtonDownConfirm()) {
				// Confirm fires only when the focused item's focus icon is visible in the
				// hierarchy.
				if(_focus_index >= 0 && _focus_index < onClick.Length && _focus_icon[_focus_index].activeInHierarchy) {
					onClick[_focus_index].Invoke();
					SetLock(_select_lock_time);
				}
			}

			// D-pad input takes priority; the analog axes are read only when both D-pad axes are
			// zero.
			_axisx = Input.GetAxisRaw("DPad X");
			_axisy = Input.GetAxisRaw("DPad Y");

			//컨트롤 아날로그 이동
			if (_axisx == 0 && _axisy == 0) {
					_axisx = Input.GetAxisRaw ("Horizontal");
					_axisy = Input.GetAxisRaw ("Vertical");
			}

			// Each move sets a 0.3-second lock, so a held key or stick steps the focus about every
			// 0.3 seconds.
			if (_horizontal) {
				if (Input.GetKey (GameOptionManager.instance.GetKeyboardKeycode (GameOptionManager.KeyCodeIndex.Left)) || _axisx < 0) {
					MinusFocusCondition ();
				}
				if (Input.GetKey (GameOptionManager.instance.GetKeyboardKeycode (GameOptionManager.KeyCodeIndex.Right)) || _axisx > 0) {
					PlusFocusCondition ();
				}
			}

			if (_vertical) {
				if (Input.GetKey (GameOptionManager.instance.GetKeyboardKeycode (GameOptionManager.KeyCodeIndex.Up)) || _axisy > 0) {
					MinusFocusCondition ();
				}
				if (Input.GetKey (GameOptionManager.instance.GetKeyboardKeycode (GameOptionManager.KeyCodeIndex.Down)) || _axisy < 0) {
					PlusFocusCondition ();
				}
			}
		}

		UpdateFocusIcon();
	}

	// 버튼중에서 하나라도 active상태가 있으면 false
	bool IsAllInactiveButtons() {
		if(_button != null) {
			for(int i = 0; i < _button.Length; ++i) {
				if(_button[i].activeSelf) {
					return false;
				}
			}
		}
		return true;
	}

	void MinusFocusCondition() {
		if(_button == null || _button.Length == 0) {
			MinusFocus();
			return;
		}

		// Steps past inactive buttons. Update returns early when all buttons are inactive, so at
		// least one is active and the loop ends. Example: three buttons, focus 0, button 2
		// inactive: the steps go 0 to 2, then to 1, which is active.
		do {
			MinusFocus(false);
		}
		while(!_button[_focus_index].activeSelf);

		SetLock(0.3f);
	}

	void PlusFocusCondition() {
		if(_button == null || _button.Length == 0) {
			PlusFocus();
			return;
		}

		do {
			PlusFocus(false);
		}
		while(!_button[_focus_index].activeSelf);

		SetLock(0.3f);
	}


	void MinusFocus(bool set_lock = true) {
		_focus_index--;
		if(_focus_index < 0) {
			_focus_index = onClick.Length - 1;
		}

		if(set_lock) SetLock(0.3f);
	}

	void PlusFocus(bool set_lock = true) {
		_focus_index++;
		if(_focus_index > onClick.Length - 1) {
			_focus_index = 0;
		}

		if(set_lock) SetLock(0.3f);
	}

	void UpdateFocusIcon() {
		// If the focused button was hidden, focus jumps to the first active one.
		if(! _button[_focus_index].activeSelf) {
			for(int i = 0; i < _button.Length; ++i) {
				if(_button[i].activeSelf) {
					_focus_index = i;
					break;
				}
			}
		}
		for(int i = 0; i < _focus_icon.Length; ++i) {
			if(_static_lock || _delay_lock) {
				_focus_icon[i].SetActive(false);
			} else {
				_focus_icon[i].SetActive(i == _focus_index);
			}
		}
	}

	void SetLock (float time = 0.3f) {
		_lock = true;
		StartCoroutine(CancelLock(time));
	}

	/// <summary>
	/// Real-time wait, so the lock still expires while Time.timeScale is 0; overlapping calls each
	/// run their own coroutine, and whichever finishes first clears the lock.
	/// </summary>
	IEnumerator CancelLock(float time) {
		yield return new WaitForSecondsRealtime(time);
		_lock = false;
	}
}
}
