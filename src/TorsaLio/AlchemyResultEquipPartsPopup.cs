/*
 * Shows the result of strengthening an equipment item: a title, an icon, the name, the grade, two
 * main stats, three random options and one fixed option. Open loads the prefab under the Popup
 * canvas and pushes EscapeClose onto the EscapeManager before calling Init to fill the fields. The
 * _is_escape_close_apply flag decides how the popup closes. While it is set, the close button
 * calls EscapeManager.Run, and OnDestroy pops the registration if the object is destroyed some
 * other way. EscapeClose clears the flag so that OnDestroy does not pop a second time.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;

namespace TorsaLio
{
	/// <summary>
	/// アイテム強化の結果(装備タイプ)
	/// </summary>
	public class AlchemyResultEquipPartsPopup : MonoBehaviour
	{
		// パス
		const string kBundlePath = "03_town";
		// リソースパス
		private const string kResourcePath = "pop_alchemy_result_equip_parts";

		// タイトルテキスト
		[SerializeField] private Text		_title_text;
		// 画像
		[SerializeField] private Transform	_icon_transform;
		// 名前
		[SerializeField] private Text		_item_name_text;
		// ランク
		[SerializeField] private Text		_grade_value_text;
		// 基礎ステータス名
		[SerializeField] private Text[]		_stat_name_text;
		// 基礎ステータス値
		[SerializeField] private Text[]		_stat_value_text;
		// Randomオプションのヘッダー画像
		[SerializeField] private Image[]	_random_option_head_icon;
		// Randomオプション
		[SerializeField] private Text[]		_random_option_text;
		// 固定オプションの画像
		[SerializeField] private Image		_static_option_icon_image;
		// 固定オプション
		[SerializeField] private Text		_static_option_text;

		/// <summary>EscapeManager</summary>
		private EscapeManager				_escape_manager					{ get; set; }
		/// <summary>ESCAPE処理適用中.</summary>
		private bool						_is_escape_close_apply			{ get; set; }



		/// <summary>
		/// 武器のステータスを表示.
		/// </summary>
		public static AlchemyResultEquipPartsPopup Open(EquipmentItem equipment_item, string title)
		{
			// ダイアログ生成.
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			AlchemyResultEquipPartsPopup evolution_complete_popup = obj.GetComponent<AlchemyResultEquipPartsPopup>();
			
			// Escape連携
			evolution_complete_popup._is_escape_close_apply = true;
			evolution_complete_popup._escape_manager = EscapeManager.instance;
			// Pushed before Init, so the registration exists even while the fields are still being
			// filled.
			evolution_complete_popup._escape_manager.Push(evolution_complete_popup.EscapeClose);

			evolution_complete_popup.Init(equipment_item,title);
			
			return evolution_complete_popup;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		private void Init(EquipmentItem equipment_item, string title)
		{
			_title_text.text = title; // タイトル.

			// アイコンの表示.
			ItemIcon icon = ItemIcon.Create(_icon_transform, equipment_item);
			// The upgrade effect plays on the new icon, and the "new" marker is hidden.
			icon.SetActiveNewThumbnail(false);
			icon.PlayUpgradeFX();
			// 名前の表示.
			_item_name_text.text = equipment_item.GetName();
			// ランクの表示.
			_grade_value_text.text = ItemBase.GetGradeText(equipment_item.GetItemGradeType());

			// 基礎ステータスを取得.
			string[] stat_name = new string[2];
			// The item fills these caller-made arrays in place. Only the names and progress values
			// are shown, in two rows.
			string[] progress_value = new string[2];
			string[] base_value = new string[2];
			equipment_item.GetMainStatInfo(stat_name, progress_value, base_value);
			// ステータス名を表示.
			for(int i = 0; i < 2; ++i)
			{
				// The loop assumes both stat text arrays have at least two entries.
				_stat_name_text[i].text = stat_name[i];
				_stat_value_text[i].text = progress_value[i];
			}

			// Randomオプションを表示.
			string[] random_option_name = new string[3];
			bool[] random_option_position = new bool[3];
			Color[] random_option_color = new Color[3];
			// Three option slots are filled in place. Each name goes to a text and each colour
			// tints the matching header icon.
			equipment_item.GetRandomOptionInfo(random_option_name, random_option_position, random_option_color);
			for(int i = 0; i < 3; ++i)
			{
				_random_option_text[i].text = random_option_name[i];
				_random_option_head_icon[i].color = random_option_color[i];
			}

			// 固定オプションを表示.
			string static_option_name;
			bool static_option_invert;
			// The colour is the return value; the name and the invert flag come back through out
			// parameters.
			Color static_option_color = equipment_item.GetSpecialOptionInfo(out static_option_name, out static_option_invert);
			_static_option_icon_image.color = static_option_color;
			_static_option_text.text = static_option_name;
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
			// Still set means the popup was destroyed without going through EscapeClose, so its
			// registration is popped here.
			if(_is_escape_close_apply == true)
			{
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
				// The pushed EscapeClose is run by the manager rather than being called directly.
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
			Object.Destroy(gameObject);
		}

		/// <summary>
		/// エスケープで閉じる.
		/// </summary>
		private void EscapeClose()
		{
			// Clearing the flag first makes OnDestroy skip its Pop on this path.
			_is_escape_close_apply = false;
			RunClose();
		}
	}
}
