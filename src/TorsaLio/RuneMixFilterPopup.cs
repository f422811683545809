/*
 * Shows a rune filter popup with category and grade toggles whose on state is mirrored onto marker
 * objects. Open loads the prefab, enables the component, labels the grade buttons, stores the
 * close callback and pushes EscapeCancel to EscapeManager. Save runs the callback and then closes
 * like Cancel. Closing goes through EscapeManager.Run while the handler is registered, and
 * destroys the popup directly otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;

namespace TorsaLio
{
	public class RuneMixFilterPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_rune_sort_(new)";

		[SerializeField]
		private GameObject[] _category_select_obj;
		[SerializeField]
		private GameObject[] _grade_select_obj;
		[SerializeField]
		private Text[] _grade_text;
		[SerializeField]
		private Text[] _grade_active_text;
		/// <summary>
		/// UpdateUI indexes these by the marker arrays, so those arrays may hold at most 2 and 6
		/// entries.
		/// </summary>
		private bool[] _category_flag = new bool[2];
		private bool[] _filter_grade_flag = new bool[6];

		private ItemSell _item_sell;
		private System.Action _click_close;
		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_cancel_apply{ get; set; }

		public static RuneMixFilterPopup Open(System.Action click_close)
		{
			GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			RuneMixFilterPopup popup = prefab.GetComponent<RuneMixFilterPopup>();
			popup.enabled = true;
			
			popup._click_close = click_close;
			popup.Setting();

			popup._is_escape_cancel_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeCancel);
			return popup;
		}

		private void Start()
		{
			// Runs before the popup's first frame update, after Open has already filled it.
			Hub.game_world.OnRuntimeLoadedInScene( gameObject );
		}

		private void Setting()
		{
			for(int i = 0; i < _grade_text.Length; ++i)
			{
				// Label i names grade i + 1, so the first label shows grade 1.
				_grade_text[ i ].text = string.Format("{0} ▼", UserData.ItemBase.GetGradeText((ItemGradeType)(1+i)));
			}
			for(int i = 0; i < _grade_active_text.Length; ++i)
			{
				_grade_active_text[ i ].text = string.Format("{0} ▼", UserData.ItemBase.GetGradeText((ItemGradeType)(1+i)));
			}
			UpdateUI();
		}

		private void UpdateUI()
		{
			for(int i = 0; i < _category_select_obj.Length; ++i)
			{
				_category_select_obj[ i ].SetActive(_category_flag[ i ]);
			}
			for(int i = 0; i < _grade_select_obj.Length; ++i)
			{
				_grade_select_obj[ i ].SetActive(_filter_grade_flag[ i ]);
			}
		}

		public void OnClickCategory(int index)
		{
		}

		public void OnClickGrade(int index)
		{
			// Index 0 never toggles, so its marker stays off.
			if(index == 0)
			{
				return;
			}
			_filter_grade_flag[ index ] = !_filter_grade_flag[ index ];
			UpdateUI();
		}

		public void OnClickSave()
		{
			if(_click_close != null)
			{
				_click_close();
			}
			OnClickCancel();
		}

		public void OnClickCancel()
		{
			if(_is_escape_cancel_apply)
			{
				EscapeManager.instance.Run();
				return;
			}
			RunCancel();
		}

		private void RunCancel()
		{
			Destroy( gameObject );
		}

		private void EscapeCancel()
		{
			_is_escape_cancel_apply = false;
			RunCancel();
		}

		private void OnDestroy()
		{
			if(_is_escape_cancel_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
