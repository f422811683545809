/*
 * Lets the player pick a disassemble grade filter and then keep or discard the change. Setting
 * copies the shared filter data into _cancel_data before anything is edited. Grade clicks then
 * change the shared ItemDisassembleFilterData instance directly, so the choice is live before
 * saving. Save writes the file and calls ItemDisassemble.ApplyFilter, while cancel copies the
 * snapshot back without writing. Escape handling uses the same flag pattern as the options popup.
 */
using System;
using UnityEngine;
namespace TorsaLio
{
	public class ItemDisassembleFilterPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_item_disassemble_filter";
		[SerializeField]
		private GameObject[] _grade_select_obj;
		private ItemDisassemble _item_disassemble;
		private ItemDisassembleFilterData.Data _cancel_data = new ItemDisassembleFilterData.Data();
		private bool _is_escape_cancel_apply
		{
			get;
			set;
		}
		private EscapeManager _escape_manager
		{
			get;
			set;
		}
		public static ItemDisassembleFilterPopup Open(ItemDisassemble item_disassemble)
		{
			GameObject gameObject = AssetBundleManager.Load("98_popup", "pop_item_disassemble_filter", false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			ItemDisassembleFilterPopup component = gameObject.GetComponent<ItemDisassembleFilterPopup>();
			component.enabled = true;
			component.Setting(item_disassemble);
			component._is_escape_cancel_apply = true;
			component._escape_manager = EscapeManager.instance;
			component._escape_manager.Push(new Action(component.EscapeCancel));
			return component;
		}
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(base.gameObject);
		}
		private void Setting(ItemDisassemble item_disassemble)
		{
			this._cancel_data.Set(ItemDisassembleFilterData.Instance._data);
			this._item_disassemble = item_disassemble;
			this.UpdateUI();
		}
		private void UpdateUI()
		{
			for (int i = 0; i < this._grade_select_obj.Length; i++)
			{
				if (i == ItemDisassembleFilterData.Instance._data._filter_grade_index)
				{
					this._grade_select_obj[i].SetActive(true);
				}
				else
				{
					this._grade_select_obj[i].SetActive(false);
				}
			}
		}
		/// <summary>
		/// Only the in-memory shared data changes here; nothing is written until OnClickSave.
		/// </summary>
		public void OnClickGrade(int index)
		{
			ItemDisassembleFilterData.Instance._data._filter_grade_index = index;
			this.UpdateUI();
		}
		/// <summary>
		/// Destroys while the escape flag is still set, so OnDestroy pops the escape entry.
		/// </summary>
		public void OnClickSave()
		{
			ItemDisassembleFilterData.Instance.Save();
			this.Apply();
			UnityEngine.Object.Destroy(base.gameObject);
		}
		private void Apply()
		{
			this._item_disassemble.ApplyFilter();
		}
		public void OnClickCancel()
		{
			if (this._is_escape_cancel_apply)
			{
				EscapeManager.instance.Run();
				return;
			}
			this.RunCancel();
		}
		/// <summary>
		/// Restores the grade index captured in Setting, undoing every grade click since the popup
		/// opened.
		/// </summary>
		private void RunCancel()
		{
			ItemDisassembleFilterData.Instance._data.Set(this._cancel_data);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		/// <summary>
		/// Clears the flag before cancelling so that OnDestroy skips its Pop.
		/// </summary>
		private void EscapeCancel()
		{
			this._is_escape_cancel_apply = false;
			this.RunCancel();
		}
		private void OnDestroy()
		{
			if (this._is_escape_cancel_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
