/*
 * Shows a tutorial tooltip. Open loads it under the tutorial canvas, sets the message alignment,
 * pushes EscapeClose on the EscapeManager, saves the current escape lock and unlocks escape. Each
 * frame, Update keeps the box visible and closes the tooltip when confirm is pressed. EscapeClose
 * clears the flag before RunClose ends the tutorial, restores the lock and destroys the object, so
 * OnDestroy pops the handler only if it never ran.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class ToolTipTutorial : MonoBehaviour
	{
		const string kBundlePath = "98_popup";
		const string kResourcePath = "pop_tooltip";
		[SerializeField]
		Button _button;
		[SerializeField]
		HorizontalLayoutGroup _horizontal_layout_group;
		[SerializeField]
		Text _msg;
		[SerializeField]
		GameObject _box;
		private void Update()
		{
			if (!_box.activeSelf)
			{
				_box.SetActive(true);
			}

			// This is checked every frame, so one confirm press closes the tooltip.
			if (GameOptionManager.instance.GetUIButtonDownConfirm())
			{
				OnClickDestroy();
			}
		}
		EscapeManager _escape_manager { get; set; }
		bool _is_escape_close_apply { get; set; }

		public static void Open(int text_id, int position_id)
		{

			var go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;

			go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Tutorial").transform, false);
			var component = go.GetComponent<ToolTipTutorial>();
			// position_id is cast directly to TextAnchor, whose values run from 0 (UpperLeft) to 8
			// (LowerRight); for example, 4 gives MiddleCenter.
			component._horizontal_layout_group.childAlignment = (TextAnchor)position_id;
			component._msg.text = Hub.data_mgr.GetScenarioText(text_id);

			component._is_escape_close_apply = true;
			component._escape_manager = EscapeManager.instance;

			component._escape_manager.Push(component.EscapeClose);
			//현재의 백업데이터를 백업하고 RestoreMode 처리
			EscapeManager.instance._is_escape_lock_backup = EscapeManager.instance._is_escape_lock;
			// Escape is unlocked while the tooltip is open; RunClose writes back the saved value.
			EscapeManager.instance.IsEscapeLock = false;
		}


        /// <summary>
        /// 창닫기 버튼
        /// </summary>
        public void OnClickDestroy()
        {
            // While the handler is pushed, the close goes through the EscapeManager instead of
            // tearing down directly.
            if (_is_escape_close_apply)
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
			//입력제한을 해제
			ScriptController.OnEndTutorial();

			//모드 리스토어
			EscapeManager.instance.IsEscapeLock = EscapeManager.instance._is_escape_lock_backup;
			Destroy(gameObject);
		}

		/// <summary>
		/// 이스케이프 위한 클로즈
		/// </summary>
		void EscapeClose()
		{
			// Cleared before RunClose destroys the object, so OnDestroy does not pop the escape
			// stack a second time.
			_is_escape_close_apply = false;
			RunClose();
		}


		/// <summary>
		/// 지울 때 이스케이프 보호 제거
		/// </summary>
		void OnDestroy()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}

	}

}
