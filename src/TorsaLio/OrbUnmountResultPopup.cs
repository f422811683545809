/*
 * Shows the orb that was removed. Open loads and parents the prefab, and Init fills the icon, name
 * and first-option text colored by its level, then registers EscapeClose on the escape stack.
 * There is no OK callback: the popup only closes, through the same flag-guarded escape path as the
 * other orb popups.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace TorsaLio
{
	/// <summary>
	/// 宝珠取り外し結果のポップアップ
	/// </summary>
	public partial class OrbUnmountResultPopup :MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_orb_extract_carving_result";
		//--------------------------------------------------
		[SerializeField] private Transform _icon_transform;
		[SerializeField] private Text _item_name;
		[SerializeField] private Text _item_desc;
		//--------------------------------------------------
		private bool _is_escape_close_apply { get; set; }       // エスケープバック押下で閉じる対応フラグ
		//--------------------------------------------------
		public static void Open(UserData.ConsumableItem carving_item)
		{
			var obj = (GameObject)AssetBundleManager.Load(kBundlePath, kResourcePath, false);
			var parent = GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup");	// CameraContinuousBlurコンポーネントのRenderer付きカメラで撮影されるようにUI下に配置
			obj.transform.SetParent(parent.transform, false);

			var inst = obj.GetComponent<OrbUnmountResultPopup>();
			inst.Init(carving_item);
		}
		//--------------------------------------------------
		private void Init(UserData.ConsumableItem carving_item)
		{
			ItemIcon.Create(_icon_transform, carving_item.data_id);		// アイコン表示
			
			var data = Hub.data_mgr.GetItemData(carving_item.data_id);
			// Only the first option ID is used, for both the level and the name.
			var level = Hub.data_mgr.GetOptionListLevel(data.OptionID[0]);
			var option_name = Hub.data_mgr.GetOptionListText(data.OptionID[0]);
			_item_desc.text = string.Format("{0} (Lv.{1})", option_name, level);
			_item_desc.color = Hub.color_preset.GetOrbOptionLevelColor(level);
			_item_name.text = carving_item.GetName();
			//-----
			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeClose);
		}
		//--------------------------------------------------
		public void OnClickClose()
		{
			// While the flag is set, the close button defers to EscapeManager.Run rather than
			// destroying directly.
			if (_is_escape_close_apply) {
				EscapeManager.instance.Run();
				return;
			}
			RunClose();
		}
		private void RunClose()
		{
			Destroy(gameObject);
		}
		private void EscapeClose()
		{
			// エスケープの処理を上書きしたため二重に発生しないようにする
			_is_escape_close_apply = false;
			RunClose();
		}
		//--------------------------------------------------
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}
		private void OnDestroy()
		{
			// EscapeClose clears the flag before destroying, so this Pop runs only for other
			// destruction paths.
			if (_is_escape_close_apply) {
				EscapeManager.instance.Pop();
			}
		}
	}
}
