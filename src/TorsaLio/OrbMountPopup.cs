/*
 * Shows a confirmation popup for mounting an orb, with its gold cost. Open loads the prefab from
 * an asset bundle, parents it under the Canvas2 popup node, stores the OK callback and calls Init.
 * Init fills the icon, name, first option with its level color and the cost, then sets the escape
 * flag and pushes EscapeClose onto EscapeManager. OnClickOk checks gold again at click time and
 * either offers the gold shop or runs the callback and destroys the popup. OnDestroy pops the
 * escape entry only while the flag is still set, and EscapeClose clears that flag before
 * destroying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace TorsaLio
{
	/// <summary>
	/// 宝珠装着の確認ポップアップ
	/// </summary>
	public partial class OrbMountPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_orb_carving";
		//--------------------------------------------------
		[SerializeField] private Transform	_icon_transform;
		[SerializeField] private Text		_item_name;
		[SerializeField] private Text		_item_desc;
		[SerializeField] private Text		_cost_text;
		[SerializeField] private Text		_msg_text;
		//--------------------------------------------------
		private int _use_gold;

		private bool _is_escape_close_apply { get; set; }       // エスケープバック押下で閉じる対応フラグ
		public static void Open(UserData.ConsumableItem carving_item, int use_gold, string msg, System.Action click_ok = null)
		{
			var obj 	= (GameObject)AssetBundleManager.Load(kBundlePath, kResourcePath, false);
			var parent 	= GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup");	// CameraContinuousBlurコンポーネントのRenderer付きカメラで撮影されるようにUI下に配置
			obj.transform.SetParent(parent.transform, false);

			var inst = obj.GetComponent<OrbMountPopup>();
			inst._click_ok = click_ok;
			inst.Init(carving_item, use_gold, msg);
		}
		//--------------------------------------------------
		private void Init(UserData.ConsumableItem carving_item, int use_gold, string msg)
		{
			ItemIcon.Create(_icon_transform, carving_item.data_id);		// アイコン表示

			var data = Hub.data_mgr.GetItemData(carving_item.data_id);
			// Only OptionID[0] is read, for both the level and the name, so the item needs at
			// least one option ID.
			var level = Hub.data_mgr.GetOptionListLevel(data.OptionID[0]);
			var option_name = Hub.data_mgr.GetOptionListText(data.OptionID[0]);
			var msg_option_lv = string.Format("{0} (Lv.{1})", option_name, level);
			//-----
			_item_name.text = carving_item.GetName();
			_item_desc.text = msg_option_lv;
			_item_desc.color = Hub.color_preset.GetOrbOptionLevelColor(level);
			// The cost is kept for OnClickOk. A cost equal to the held gold counts as enough; only
			// a larger one is shown in red, e.g. 12000 as 12,000 in a comma-grouping culture.
			_use_gold = use_gold;
			//-----
			if (use_gold > Hub.user.gold) {
				// ゴールド不足
				_cost_text.text = string.Format("<color=red>{0:n0}</color>", use_gold);
			} else {
				// ゴールド足りてる
				_cost_text.text = use_gold.ToString("n0");	// 1000単位区切り
			}
			_msg_text.text = msg;

			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeClose);
		}
		//--------------------------------------------------
		private System.Action _click_ok = null;
		public void OnClickOk()
		{
			// On a shortage the popup stays open and ShortPopup is handed to the notice as its
			// follow-up.
			if (_use_gold > Hub.user.gold) {
				// ゴールド不足
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Gold_Short, ShortPopup);
				return;
			}
			//---------
			if (_click_ok != null) {
				_click_ok();
			}
			// The OK path leaves the escape flag set, so OnDestroy pops this popup's escape entry.
			Destroy(gameObject);
		}
		private void ShortPopup()
		{
			StartCoroutine(OpenShop());
		}
		private IEnumerator OpenShop()
		{
			// Waits until the end of the frame before opening the gold purchase screen from the
			// header.
			yield return new WaitForEndOfFrame();
			SceneManager.instance.header_ui.OnClickAddGold();		// 直接開く
		}
		//--------------------------------------------------
		public void OnClickClose()
		{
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
			if (_is_escape_close_apply) {
				EscapeManager.instance.Pop();
			}
		}
	}
}
