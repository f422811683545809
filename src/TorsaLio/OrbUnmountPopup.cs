/*
 * Confirms removing an orb, with a cost in either rubies or gold plus a power-stone cost. Open
 * stores the callback and passes the three costs to Init. Init shows the orb's icon, name and
 * first option with its level color, then picks one currency row: rubies when the ruby cost is
 * above zero, otherwise gold when the gold cost is above zero. OnClickOk repeats these checks
 * against current balances in the same order. Each shortage opens a notice whose follow-up opens
 * the matching purchase screen at the end of the frame; if all checks pass, the callback runs and
 * the popup is destroyed.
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
	/// 宝珠取り外し確認ポップアップ
	/// </summary>
	public partial class OrbUnmountPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_orb_extract_carving";
		//--------------------------------------------------
		[SerializeField] private Transform _icon_transform;
		[SerializeField] private Text	_item_name;
		[SerializeField] private Text	_item_desc;
		//------------
		[SerializeField] private GameObject _cost_ruby;
		[SerializeField] private GameObject _cost_gold;
		[SerializeField] private Text	_cost_text;
		[SerializeField] private Text	_pstone_cost_text	= null;
		//--------------------------------------------------
		private int _use_ruby;
		private int _use_gold;
		private int _use_pstone_count;
		private uint _have_pstone_count;
		private bool _is_escape_close_apply { get; set; }       // エスケープバック押下で閉じる対応フラグ
		private System.Action _click_ok = null;
		//--------------------------------------------------
		public static void Open(UserData.ConsumableItem carving_item, int use_ruby, int use_gold, int use_pstone_count, System.Action click_ok = null)
		{
			var obj 	= (GameObject)AssetBundleManager.Load(kBundlePath, kResourcePath, false);
			var parent 	= GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup");	// CameraContinuousBlurコンポーネントのRenderer付きカメラで撮影されるようにUI下に配置
			obj.transform.SetParent(parent.transform, false);

			var inst = obj.GetComponent<OrbUnmountPopup>();
			inst._click_ok = click_ok;
			inst.Init(carving_item, use_ruby, use_gold, use_pstone_count);
		}
		//--------------------------------------------------
		private void Init(UserData.ConsumableItem carving_item, int use_ruby, int use_gold, int use_pstone_count)
		{
			// Only OptionID[0] of the orb's data is read, for both the level and the name.
			ItemIcon.Create(_icon_transform, carving_item.data_id);		// アイコン表示

			var data = Hub.data_mgr.GetItemData(carving_item.data_id);
			var level = Hub.data_mgr.GetOptionListLevel(data.OptionID[0]);
			var option_name = Hub.data_mgr.GetOptionListText(data.OptionID[0]);
			//-----
			_item_desc.text = string.Format("{0} (Lv.{1})", option_name, level);
			_item_desc.color = Hub.color_preset.GetOrbOptionLevelColor(level);
			_item_name.text = carving_item.GetName();
			//-----
			_use_ruby = use_ruby;
			_use_gold = use_gold;
			_use_pstone_count = use_pstone_count;

			// The held power stones are snapshotted here for display and reread in OnClickOk.
			_have_pstone_count = Hub.user.pstone;
			//-----
			if (_use_ruby > 0) {
				//-----
				if (_use_ruby > Hub.user.ruby) {
					// ルビー不足
					_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", Hub.user.ruby, _use_ruby);
				} else {
					// ルビー足りてる
					_cost_text.text = string.Format("{0:n0}/{1:n0}", Hub.user.ruby, _use_ruby);	// 1000単位区切り
				}
				// Rubies take precedence: when both costs are positive, only rubies are shown and
				// checked. When both are zero, neither branch runs and both rows keep their prefab
				// state.
				_cost_ruby.SetActive(true);
				_cost_gold.SetActive(false);
			} else if(_use_gold > 0) {
				//-----
				if (_use_gold > Hub.user.gold) {
					// ゴールド不足
					_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", Hub.user.gold, _use_gold);
				} else {
					// ゴールド足りてる
					_cost_text.text = string.Format("{0:n0}/{1:n0}", Hub.user.gold, _use_gold);	// 1000単位区切り
				}
				//-----
				_cost_ruby.SetActive(false);
				_cost_gold.SetActive(true);
			}
			//-----
			if (_use_pstone_count > _have_pstone_count) {
				// Unlike OrbSocketOpenPopup, every cost line here reads held/needed, e.g. 120/300
				// with 120 held and 300 needed, and red wraps the held value.
				_pstone_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", _have_pstone_count, _use_pstone_count);
			} else {
				_pstone_cost_text.text = string.Format("{0:n0}/{1:n0}", _have_pstone_count, _use_pstone_count);
			}
			//-----
			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeClose);
		}
		//--------------------------------------------------
		public void OnClickOk()
		{
			//-----
			if (_use_ruby > 0) {
				// Each shortage returns at once, so one click opens at most one notice, checked in
				// the order currency then power stones.
				if (_use_ruby > Hub.user.ruby) {
					// ルビー不足
					NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Ruby_Short, ShortPopupRuby);
					return;
				}
			} else if(_use_gold > 0) {
				if (_use_gold > Hub.user.gold) {
					// ゴールド不足
					NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Gold_Short, ShortPopupGold);
					return;
				}
			}
			// パワーストーンが足りているか
			_have_pstone_count = Hub.user.pstone;
			if (_use_pstone_count > _have_pstone_count) {
				NoticePopup.OpenShortageMode(NoticePopup.ShortageMode.Pstone_Short, ShortPopupPstone);
				return;
			}
			//---------
			if (_click_ok != null) {
				// The callback runs before Destroy, and since the flag is still set, the escape
				// entry is popped later in OnDestroy.
				_click_ok();
			}
			Destroy(gameObject);
		}
		private void ShortPopupRuby()
		{
			StartCoroutine(OpenShopRuby());
		}
		/// <summary>
		/// Each currency has its own follow-up and coroutine. Each waits for the end of the frame
		/// before opening that currency's purchase screen from the header.
		/// </summary>
		private IEnumerator OpenShopRuby()
		{
			yield return new WaitForEndOfFrame();
			SceneManager.instance.header_ui.OnClickAddruby();		// 直接開く
		}
		//--------------------------------------------------
		private void ShortPopupGold()
		{
			StartCoroutine(OpenShopGold());
		}
		private IEnumerator OpenShopGold()
		{
			yield return new WaitForEndOfFrame();
			SceneManager.instance.header_ui.OnClickAddGold();		// 直接開く
		}
		//--------------------------------------------------
		private void ShortPopupPstone()
		{
			StartCoroutine(OpenShopPstone());
		}
		private IEnumerator OpenShopPstone()
		{
			yield return new WaitForEndOfFrame();
			SceneManager.instance.header_ui.OnClickAddPstone();		// 直接開く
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
			if (_is_escape_close_apply) {
				EscapeManager.instance.Pop();
			}
		}
	}
}
