/*
 * Shows a confirmation popup for using one item. OpenQuestion loads the prefab, parents it under
 * the popup canvas, stores the OK callback and calls Init to fill the icon and texts. Init also
 * pushes a close handler on the escape manager. Every close path ends in Destroy, and OnDestroy
 * pops that handler unless EscapeClose has already cleared the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TorsaLio
{
	public class ItemUsePopup : MonoBehaviour
	{
		const string kBundlePath = "03_town";
		const string kResourcePath = "pop_item_use";
		/// <summary>
		/// True from Init until EscapeClose runs; OnDestroy pops the escape handler only while it
		/// is still set.
		/// </summary>
		bool _is_escape_close_apply { get; set; }

		[SerializeField]
		private Transform _item_icon_root;
		[SerializeField]
		private Text _item_name_text;
		[SerializeField]
		private Text _title_text;
		[SerializeField]
		private Text _message_text;


		System.Action _click_ok;

		public static void OpenQuestion(UserData.ItemBase item, System.Action click_ok = null)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;

			obj.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			ItemUsePopup popup = obj.GetComponent<ItemUsePopup>();
			popup._click_ok = click_ok;
			popup.Init(item);
		}

		private void Init(UserData.ItemBase item)
		{
			ItemIcon.Create(_item_icon_root, item);

			// 아이템 이름
			_item_name_text.text = item.GetName();
			// 타이틀
			_title_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kUseItem);
			_message_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kConfirmUseItem);

			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeClose);
		}

		public void OnClickOk()
		{
			// The callback may be null. Destroying here leaves the flag set, so OnDestroy pops the
			// handler pushed in Init.
			_click_ok?.Invoke();
			Destroy(gameObject);
		}

		public void OnClickClose()
		{
			// While the escape handler is registered, closing goes through the escape manager;
			// otherwise the popup destroys itself directly.
			if (_is_escape_close_apply)
				EscapeManager.instance.Run();
			else
				RunClose();
		}

		void RunClose()
		{
			Destroy(gameObject);
		}

		void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		void OnDestroy()
		{
			if (_is_escape_close_apply)
				EscapeManager.instance.Pop();
		}
	}
}
