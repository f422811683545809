/*
 * Shows the outcome of mounting an orb on an equipment item. Open loads and parents the prefab,
 * calls Init with the item before and after the operation, then sets the escape flag, pushes
 * EscapeClose onto EscapeManager and returns the instance. Init shows the icon and plays its
 * upgrade FX, then fills the name, up to three random options, the special option and one row per
 * orb slot. Any slot whose orb ID differs from the before item gets a NEW mark. Closing follows
 * the same flag-guarded escape pattern as the other orb popups.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace TorsaLio
{
	/// <summary>
	/// 宝珠装着結果のポップアップ
	/// </summary>
	public partial class OrbMountResultPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_orb_carving_result";
		//--------------------------------------------------
		[Header("[Item]")]
		[SerializeField] private Transform	_icon_transform;
		[SerializeField] private Text		_item_name_text;
		[Header("Random Option")]
		[SerializeField] private Text[]		_option_text	= null;
		[SerializeField] private Image[]	_option_open_icon	= null;
		[Header("Special Option")]
		[SerializeField] private Image		_special_option_open_image	= null;
		[SerializeField] private Text		_special_option_text		= null;
		[Header("Orb Option")]
		[SerializeField] private GameObject[]	_orb_slot;
		[SerializeField] private GameObject[]	_orb_carving;
		[SerializeField] private Image[]		_orb_carving_color_1;
		[SerializeField] private Image[]		_orb_carving_color_2;
		[SerializeField] private Text[]			_orb_option_text;
		[SerializeField] private GameObject[]	_new_mark;
		//--------------------------------------------------
		private EscapeManager _escape_manager { get; set; }     // エスケープバック押下で閉じる対応フラグ
		private bool _is_escape_close_apply { get; set; }       // ↑↓色々上書きで閉じるので対応できるように持つ
		//--------------------------------------------------
		public static OrbMountResultPopup Open(UserData.EquipmentItem before_item, UserData.EquipmentItem after_item)
		{
			var obj = (GameObject)AssetBundleManager.Load(kBundlePath, kResourcePath, false);
			// Unlike the orb confirmation popups, this one is parented under UI/Canvas rather than
			// UI/Canvas2.
			var parent = GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup");	// CameraContinuousBlurコンポーネントのRenderer付きカメラで撮影されるようにUI下に配置
			obj.transform.SetParent(parent.transform, false);

			var inst = obj.GetComponent<OrbMountResultPopup>();
			inst.Init(before_item, after_item);
			// Escape registration follows Init, so if Init throws, nothing is pushed onto the
			// escape stack.
			inst._is_escape_close_apply = true;
			inst._escape_manager = EscapeManager.instance;
			inst._escape_manager.Push(inst.EscapeClose);
			return inst;
		}
		//--------------------------------------------------
		private void Init(UserData.EquipmentItem before_item, UserData.EquipmentItem after_item)
		{
			var single_item_icon = ItemIcon.Create(_icon_transform, after_item);
			single_item_icon.PlayUpgradeFX();

			_item_name_text.text = after_item.GetName();

			// The block runs only if the first text slot is assigned. Each index is checked again
			// inside because the prefab may hold fewer than three texts.
			if (_option_text != null && _option_text[0] != null) {
				// ランダムオプション
				var option_text = new string[3];
				var is_active = new bool[] { false, false, false };
				var text_color = new Color[3];
				// The three arrays are filled in place. The open icon is colored only for active
				// options.
				after_item.GetRandomOptionInfo(option_text, is_active, text_color);
				for (var i = 0; i < 3; ++i) {
					if (_option_text != null && _option_text[i] != null) {
						// 強化前に1つ説明文が消えるなどあるので
						// 数が合わなくなったときでもエラーにならないようにする
						_option_text[i].text = option_text[i];
						_option_open_icon[i].gameObject.SetActive(is_active[i]);
						if (is_active[i]) {
							_option_open_icon[i].color = text_color[i];
						}
					}
				}
			}

			if (_special_option_text != null) {
				// スペシャルオプション
				string msg_option;
				bool is_option_active;
				var msg_option_color = after_item.GetSpecialOptionInfo(out msg_option, out is_option_active, false);
				_special_option_open_image.color = msg_option_color;
				_special_option_text.text = msg_option;
			}

			// オーブ
			for (var i = 0; i < _new_mark.Length; ++i) {
				_new_mark[i].SetActive(false);
			}

			if (after_item.orb_slot_num > 0) {
				for (var i = 0; i < _orb_slot.Length; ++i) {
					// Slots at or above orb_slot_num are hidden. Below it, an orb_list value above
					// zero means an orb is mounted.
					if (i < after_item.orb_slot_num) {
						// 装着可能
						_orb_slot[i].SetActive(true);
						if (after_item.orb_list[i] > 0) {
							// 装着済み
							_orb_carving[i].SetActive(true);

							// Worked case: 50010205 / 100 is 500102, % 100 is 2, and minus 1 gives
							// kind index 1.
							var kind = (after_item.orb_list[i] / 100 % 100) - 1;	// 50010000とかで格納されているのでその2桁目(kindIdx)を取得して-1
							var orb_color = Hub.color_preset.GetOrbKindColor(kind);
							_orb_carving_color_1[i].color = orb_color;
							_orb_carving_color_2[i].color = orb_color;
							var orb_inventory_data = Hub.data_mgr.GetItemData(after_item.orb_list[i]);
							//-----
							if (orb_inventory_data != null) {
								var orb_option_level = Hub.data_mgr.GetOptionListLevel(orb_inventory_data.OptionID[0]);
								var orb_option_name = Hub.data_mgr.GetOptionListText(orb_inventory_data.OptionID[0]);
								_orb_option_text[i].text = string.Format("{0} : {1} (Lv.{2})", orb_inventory_data.Name, orb_option_name, orb_option_level);
								_orb_option_text[i].color = Hub.color_preset.GetOrbOptionLevelColor(orb_option_level);
							} else {
								// Missing item data shows the literal text "null" with the level-0
								// color.
								_orb_option_text[i].text = "null";
								_orb_option_text[i].color = Hub.color_preset.GetOrbOptionLevelColor(0);
							}
							//-----
							// 変わっていたら NEW! 表示
							if (before_item.orb_list[i] != after_item.orb_list[i]) {
								_new_mark[i].SetActive(true);
							}
						} else {
							// 空き
							_orb_carving[i].SetActive(false);
							_orb_option_text[i].text = Hub.GetLang(ExcelSheetData.GlobalText.kEmptySocket);
							_orb_option_text[i].color = Hub.color_preset.GetOrbOptionLevelColor(0);
						}
					} else {
						// 装着不可能
						_orb_slot[i].SetActive(false);
					}
				}
			}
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
		//--------------------------------------------------
		public void OnClickClose()
		{
			// While the flag is set, closing goes through EscapeManager.Run instead of destroying
			// directly.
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
	}
}
