/*
 * Shows the result of a successful rune mix. Open loads the prefab and parents it under the UI
 * popup node. Init then fills the title, icon, name and description from the item table. Init also
 * pushes EscapeCancel to EscapeManager. Closing goes through EscapeManager.Run while the handler
 * is registered, and OnDestroy pops it only if the flag was never cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;

namespace TorsaLio
{
	public class RuneMixResultPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_skill_mix_result_(new)";

		[SerializeField]
		private Text _result_title;
		[SerializeField]
		private Text _result_desc;
		[SerializeField]
		private Transform _rune_icon_transform;
		[SerializeField]
		private Text _rune_name_text;
		[SerializeField]
		private Text _rune_name_desc;

		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_cancel_apply{ get; set; }
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene( gameObject );
		}

		public static RuneMixResultPopup Open(int rund_id)
		{
			GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			RuneMixResultPopup popup = prefab.GetComponent<RuneMixResultPopup>();
			popup.Init(rund_id);
			return popup;
		}

		public void Init(int rune_id)
		{
			_result_title.text = Hub.GetLang(GlobalText.kRuneProductSuccess);
			ItemIcon.Create(_rune_icon_transform, rune_id, null, false, false);
			itemData rune_data = Hub.data_mgr.GetItemData(rune_id);
			_rune_name_text.text = rune_data.Name;
			_rune_name_desc.text = rune_data.Description;
			
			// Marks the pushed handler as live for OnClickCancel and OnDestroy.
			_is_escape_cancel_apply = true;
			EscapeManager.instance.Push(EscapeCancel);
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
			// Cleared first so OnDestroy skips its Pop call.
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
