/*
 * Confirms opening an orb socket on an equipment item, priced in a polishing material and power
 * stones. Open loads and parents the prefab, stores the OK callback and calls Init. Init looks up
 * both costs from grade tables by the item's grade, reads current holdings, and shows each as
 * cost/held with the cost in red when short. OnClickOk rejects a material shortage with a toast,
 * and a power-stone shortage with a notice that can lead to the purchase screen. Otherwise it runs
 * the callback and destroys itself, and escape handling uses the same flag and stack entry as the
 * other popups.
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
	/// 宝珠スロット解放ポップアップ
	/// </summary>
	public partial class OrbSocketOpenPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_orb_socket_extend";
		private const int orb_meterial_id = 50001;	// 宝珠用の磨き砂の実アイテムID
		//--------------------------------------------------
		[SerializeField] private Transform _icon_transform;
		[SerializeField] private Text	_orb_material_cost_text	= null;
		[SerializeField] private Text	_pstone_cost_text		= null;
		//--------------------------------------------------
		private int _use_orb_material;
		private int _have_orb_material_count;
		private int _use_pstone_count;
		private uint _have_pstone_count;
		private bool _is_escape_close_apply { get; set; }       // エスケープバック押下で閉じる対応フラグ
		private Action _click_ok = null;
		//--------------------------------------------------
		public static void Open(UserData.EquipmentItem equipment_item, Action click_ok = null)
		{
			var obj 	= (GameObject)AssetBundleManager.Load(kBundlePath, kResourcePath, false);
			var parent 	= GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup");	// CameraContinuousBlurコンポーネントのRenderer付きカメラで撮影されるようにUI下に配置
			obj.transform.SetParent(parent.transform, false);

			var inst = obj.GetComponent<OrbSocketOpenPopup>();
			inst._click_ok = click_ok;
			inst.Init(equipment_item);
		}
		//--------------------------------------------------
		private void Init(UserData.EquipmentItem equipment_item)
		{
			// The material icon is clickable, and OnClickNeedIcon opens a centered detail tooltip
			// for it.
			ItemIcon.Create(_icon_transform, orb_meterial_id, OnClickNeedIcon);		// アイコン表示

			var item_grade_value_data = DataManager.instance.GetItemGradeValueData(15);	// 宝珠磨き砂使用数
			// Grade type is 1-based and GradeValue is 0-based, e.g. grade 3 reads GradeValue[2].
			_use_orb_material = item_grade_value_data.GradeValue[(int)equipment_item.GetItemGradeType() - 1];
			item_grade_value_data = DataManager.instance.GetItemGradeValueData(16);			// 宝珠パワーストーン使用数
			_use_pstone_count = item_grade_value_data.GradeValue[(int)equipment_item.GetItemGradeType() - 1];

			// Material is counted on the selected hero and power stones on the user. Both are
			// snapshots taken at open time.
			_have_orb_material_count = Hub.user._selected_hero.GetConsumableItemCount(orb_meterial_id);
			_have_pstone_count = Hub.user.pstone;

			if (_use_orb_material > _have_orb_material_count) {
				_orb_material_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", _use_orb_material, _have_orb_material_count);
			} else {
				_orb_material_cost_text.text = string.Format("{0:n0}/{1:n0}", _use_orb_material, _have_orb_material_count);
			}

			// The int cost and the uint holding are both promoted to long, so the comparison is
			// exact for any values.
			if (_use_pstone_count > _have_pstone_count) {
				_pstone_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", _use_pstone_count, _have_pstone_count);
			} else {
				_pstone_cost_text.text = string.Format("{0:n0}/{1:n0}", _use_pstone_count, _have_pstone_count);
			}

			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeClose);
		}
		private void OnClickNeedIcon(ItemIcon item_icon)
		{
			// 詳細表示
			ItemDetailInfoAllPopup.OpenTooltipCenter(item_icon.item);
		}
		//--------------------------------------------------
		public void OnClickOk()
		{
			// 磨き砂が足りているか
			if (_use_orb_material > _have_orb_material_count) {
				// 宝珠磨き砂が足りていないのでメッセージ表示
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeSocketOpenFail));
				return;
			}
			// パワーストーンが足りているか
			_have_pstone_count = Hub.user.pstone;
			if (_use_pstone_count > _have_pstone_count) {
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Pstone_Short, ShortPopup);
				return;
			}
			//---------
			if (_click_ok != null) {
				_click_ok();
			}
			Destroy(gameObject);
		}
		public void ShortPopup()
		{
			StartCoroutine(OpenShop());
		}
		private IEnumerator OpenShop()
		{
			// Waits for the end of the frame before opening the power-stone purchase screen from
			// the header.
			yield return new WaitForEndOfFrame();
			SceneManager.instance.header_ui.OnClickAddPstone();		// 直接開く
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
			// The Pop runs only if the flag is still set, and EscapeClose clears it before
			// destroying.
			if (_is_escape_close_apply) {
				EscapeManager.instance.Pop();
			}
		}
	}
}
