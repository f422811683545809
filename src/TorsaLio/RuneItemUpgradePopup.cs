/*
 * Shows a rune's name and item icon. Create loads the prefab, parents it under the UI popup node
 * and calls Setting with the rune. Unlike the other popups here, it pushes nothing to
 * EscapeManager, so it closes only through OnClose, which destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;

namespace TorsaLio
{
	public class RuneItemUpgradePopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "skill_rune_upgrade";

		[SerializeField]
		private Text _rune_item_name;
		[SerializeField]
		private Transform _rune_item_transform;
		private ItemIcon _rune_item;
		[SerializeField]
		private List<Transform> _rune_upgrade_info_transform = new List<Transform>();
		private List<ItemIcon> _rune_upgrade_info = new List<ItemIcon>();

		public static RuneItemUpgradePopup Create(UserData.ItemBase rune_item_info)
		{
			GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			RuneItemUpgradePopup popup = prefab.GetComponent<RuneItemUpgradePopup>();
			popup.Setting(rune_item_info);
			return popup;
		}

		public void Setting(UserData.ItemBase rune_item_info)
		{
			// The name comes from the item table via data_id, not from the ItemBase itself.
			_rune_item_name.text = string.Format("{0}", Hub.data_mgr.GetItemData(rune_item_info.data_id).Name);

			_rune_item = ItemIcon.Create(_rune_item_transform, null );
			_rune_item.Init( rune_item_info );
		}

		public void OnClose()
		{
			Destroy( gameObject );
		}
	}
}
