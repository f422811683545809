/*
 * Shows the result of adding or changing a set option on an item. Open loads the prefab under the
 * Popup canvas, pushes EscapeClose onto the EscapeManager and calls Init. Init picks the success
 * text from is_change, plays the upgrade effect on the item icon, and reads the set option ID from
 * the pet or equipment subtype. When that ID is positive, it shows the option's emblem, name and
 * description. Closing follows the flag pattern: the button goes through EscapeManager.Run while
 * the flag is set, and OnDestroy pops the registration if the flag is still set.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using System;

using TorsaLio.GameServer;
using TorsaLio.UserData;
using ExcelSheetData;

namespace TorsaLio {
	/// <summary>
	/// アイテム強化の結果(セットオプション)
	/// </summary>
	public class AlchemyResultSetOptionPopup : MonoBehaviour
	{
		// パス
		const string kBundlePath = "03_town";
		// リソースパス
		private const string kResourcePath = "pop_alchemy_result_setoption";

		// 画像
		[SerializeField] private Transform	_icon_transform;
		// 成功テキスト
		[SerializeField] private Text		_success_text;		
		// 名前
		[SerializeField] private Text		_item_name_text;	
		// セットオプションのアイコン画像
		[SerializeField] private Image		_set_info_icon_image;
		// セットオプションのタイトル
		[SerializeField] private Text		_set_info_name_text;
		// セットオプションの内容
		[SerializeField] private Text		_set_info_desc_text;
		
		

		/// <summary>EscapeManager</summary>
		private EscapeManager				_escape_manager					{ get; set; }
		/// <summary>ESCAPE処理適用中.</summary>
		private bool						_is_escape_close_apply			{ get; set; }


		/// <summary>
		/// 武器のステータスを表示.
		/// </summary>
		public static AlchemyResultSetOptionPopup Open(ItemBase item, bool is_change)
		{
			// ダイアログ生成.
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			AlchemyResultSetOptionPopup evolution_complete_popup = obj.GetComponent<AlchemyResultSetOptionPopup>();
			
			// Escape連携
			evolution_complete_popup._is_escape_close_apply = true;
			evolution_complete_popup._escape_manager = EscapeManager.instance;
			evolution_complete_popup._escape_manager.Push(evolution_complete_popup.EscapeClose);

			evolution_complete_popup.Init(item, is_change);
			
			return evolution_complete_popup;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		private void Init(ItemBase item, bool is_change)
		{
			// 成功テキストを更新.
			if(is_change == true)
			{
				// When is_change is true the text reports a changed set option; otherwise it shows
				// the enchant success text.
				_success_text.text = Hub.GetLang(GlobalText.kNoticeSetOptionChange);
			}
			else
			{
				_success_text.text = Hub.GetLang(GlobalText.kMagicEnchantSuccess);
			}

			// アイコンの表示.
			ItemIcon item_icon = ItemIcon.Create(_icon_transform, item);
			item_icon.PlayUpgradeFX();
			// 名前の表示.
			_item_name_text.text = item.GetName();
			
			// セットオプションを表示.
			int set_option_id = 0;
			// The set option ID sits on the concrete subtype, so the item is cast to PetItem or
			// EquipmentItem by its pet flag.
			if(item.IsPetTypeItem() == true)
			{
				PetItem target = (item as PetItem);
				set_option_id = target.set_option_id;
			}
			else
			{
				EquipmentItem target = (item as EquipmentItem);
				set_option_id = target.set_option_id;;
			}

			// An ID of 0 or below leaves the set option icon, name and description as the prefab
			// has them.
			if(set_option_id > 0)
			{
				item_set_optionData set_option_data = Hub.data_mgr.GetItemSetOptionData(set_option_id);
				// The emblem sprite is looked up by the Icon name from the set option data.
				_set_info_icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetEmblemBundlePath(), set_option_data.Icon);

				_set_info_name_text.text = set_option_data.Name;
				// The description text is built from the whole set option record.
				_set_info_desc_text.text = EquipmentItem.GetSetItemStatDesc(set_option_data);
			}
		}

		/// <summary>
		/// イベント
		/// </summary>
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		/// <summary>
		/// 破棄された場合はEscape管理から外す.
		/// </summary>
		private void OnDestroy()
		{
			if(_is_escape_close_apply == true)
			{
				// Undoes the Push from Open when the popup dies without EscapeClose having cleared
				// the flag.
				EscapeManager.instance.Pop();
			}
		}

		/// <summary>
		/// 閉じるクリック.
		/// </summary>
		public void OnClickClose()
		{
			if(_is_escape_close_apply == true)
			{
				EscapeManager.instance.Run();
				return;
			}
			
			RunClose();
		}
		
		/// <summary>
		/// 閉じる実行.
		/// </summary>
		private void RunClose()
		{
			UnityEngine.Object.Destroy(gameObject);
		}

		/// <summary>
		/// エスケープで閉じる.
		/// </summary>
		private void EscapeClose()
		{
			// Cleared before destroying so OnDestroy does not pop the registration again.
			_is_escape_close_apply = false;
			RunClose();
		}
	}
}
