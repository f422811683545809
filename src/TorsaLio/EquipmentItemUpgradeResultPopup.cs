/*
 * Shows the result of an equipment action in one popup whose prefab holds three panels: upgrade or
 * evolution, customize, and enchant. Open loads the prefab from an asset bundle and parents it
 * under the UI popup layer. The caller then invokes a Setting method, which turns on its panel,
 * fills texts from the item objects and data tables, and pushes EscapeClose onto the
 * EscapeManager. Button, back key and destruction are tied together by _is_escape_close_apply, so
 * OnDestroy pops the pushed handler only if EscapeClose has not run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class EquipmentItemUpgradeResultPopup : MonoBehaviour
	{
		const string kBundlePath = "03_town";
		const string kResourcePath = "pop_equipment_item_upgrade_result";

		public static EquipmentItemUpgradeResultPopup Open()
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
			// SetParent with worldPositionStays false keeps the prefab's local layout under the
			// popup container. The returned component's texts stay unfilled until a Setting method
			// is called.
			obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			return obj.GetComponent<EquipmentItemUpgradeResultPopup>();
		}

		/// <summary>
		/// Panel roots. Each Setting method activates exactly one of these three and hides the
		/// other two.
		/// </summary>
		[Header("Info Type")]
		[SerializeField] GameObject _info_upgrade;
		[SerializeField] GameObject _info_customize;
		[SerializeField] GameObject _info_enchant;
		[Header("Icon")]
		[SerializeField] Transform _icon_transform;
		/// <summary>
		/// Index 0 and 1 hold the two main stats. _stat_compare_text may be null or contain null
		/// entries, and SettingUpgrade skips those.
		/// </summary>
		[Header("Stat")]
		[SerializeField] Text[] _stat_name_text;
		[SerializeField] Text[] _stat_value_text;
		[SerializeField] Text[] _stat_compare_text;
		[Header("Grade & Exp")]
		[SerializeField] Text _grade_text;
		[SerializeField] Text _exp_vaule_text;
		[SerializeField] Slider _upgrade_exp_slider;
		/// <summary>
		/// Three slots each, filled from GetRandomOptionInfo. For every slot the open and lock
		/// icons are always set to opposite states.
		/// </summary>
		[Header("Random Option")]
		[SerializeField] Text[] _option_text;
		[SerializeField] GameObject[] _option_open_icon;
		[SerializeField] GameObject[] _option_lock_icon;
		[Header("Special Option")]
		[SerializeField] Text _special_option_text;
		[SerializeField] GameObject _special_option_open_icon;
		[SerializeField] GameObject _special_option_lock_icon;
		[Header("Message")]
		[SerializeField] Text _title_text;
		[SerializeField] Text _result_upgrade_message_text;
		[SerializeField] Text _result_customize_message_text;
		[Header("Customize")]
		[SerializeField] Transform _customize_icon_transform;
		[SerializeField] Text _customize_item_name_text;
		[SerializeField] Text[] _customize_option_text;
		[Header("Enchant")]
		[SerializeField] Transform _enchant_icon_transform;
		[SerializeField] Text _enchant_item_name_text;
		[SerializeField] Text _enchant_set_item_name_text;
		[SerializeField] Text _enchant_set_item_desc_text;

		UserData.Hero _hero;
		UserData.EquipmentItem _equipment_item;

		/// <summary>
		/// Caches EscapeManager.instance when a Setting method runs. OnDestroy and OnClickClose
		/// read the instance directly instead of this cache.
		/// </summary>
		EscapeManager _escape_manager
		{
			get;
			set;
		}
		/// <summary>
		/// True while EscapeClose is registered with the escape manager. EscapeClose clears it so
		/// that OnDestroy skips its Pop.
		/// </summary>
		bool _is_escape_close_apply
		{
			get;
			set;
		}

		public void SettingEnchant(UserData.EquipmentItem enchant_item)
		{
			_info_upgrade.SetActive(false);
			_info_customize.SetActive(false);
			_info_enchant.SetActive(true);

			var icon = ItemIcon.Create(_enchant_icon_transform, enchant_item);
			var data = Hub.data_mgr.GetItemData(enchant_item.data_id);
			_enchant_item_name_text.text = data.Name;

			_enchant_set_item_name_text.text = string.Format("<color=green>{0} :</color> <color=yellow>{1}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kMagicSetOption),Hub.data_mgr.GetItemSetOptionData(enchant_item.set_option_id).Name);
			_enchant_set_item_desc_text.text = UserData.EquipmentItem.GetSetItemStatDesc(Hub.data_mgr.GetItemSetOptionData(enchant_item.set_option_id));

			_title_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kMagicEnchantSuccess);
			// BACK KEY CLOSE
			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);
		}
		public void SettingCustomize(UserData.EquipmentItem before_item, UserData.EquipmentItem after_item)
		{
			_info_upgrade.SetActive(false);
			_info_customize.SetActive(true);
			_info_enchant.SetActive(false);

			var icon = ItemIcon.Create(_customize_icon_transform, after_item);
			var data = Hub.data_mgr.GetItemData(after_item.data_id);

			_customize_item_name_text.text = after_item.GetName();

			// Exactly three random option slots are read, so _customize_option_text must hold at
			// least three entries.
			string[] random_desc = new string[3];
			bool[] random_is_open = new bool[3];
			after_item.GetRandomOptionInfo(random_desc, random_is_open, null);
			for (int i = 0; i < 3; ++i)
			{
				_customize_option_text[i].text = random_desc[i];
			}

			// Counts the positions whose option id differs. For example, before [5,7,9] and after
			// [5,8,2] gives 2, which goes into the success message. A count of 0 shows the failed
			// title with an empty message.
			int change_count = 0;
			// Both lists are indexed by before_item's count, so after_item's list must be at least
			// as long.
			for (int i = 0; i < before_item.random_option_id_list.Count; ++i)
			{
				if (before_item.random_option_id_list[i] != after_item.random_option_id_list[i])
				{
					++change_count;
				}
			}

			if (change_count == 0)
			{
				_title_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kCustomizeFailed);
				_result_customize_message_text.text = "";
			}
			else
			{
				string message = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kCustomizeResultMsg), change_count);
				_title_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kCustomizeSuccess);
				_result_customize_message_text.text = message;
			}
			// BACK KEY CLOSE
			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);
		}

		public void SettingUpgrade(UserData.EquipmentItem before_item, UserData.EquipmentItem after_item, bool is_evolution)
		{
			_info_upgrade.SetActive(true);
			_info_customize.SetActive(false);
			_info_enchant.SetActive(false);

			var before_data = Hub.data_mgr.GetItemData(before_item.data_id);
			var after_data = Hub.data_mgr.GetItemData(after_item.data_id);

			// Every value shown below comes from the post-upgrade item, except the stat difference
			// and the message, which also use before_item.
			_equipment_item = after_item;

			// icon
			var icon = ItemIcon.Create(_icon_transform, _equipment_item);

			// main stat
			string[] cur_stat_name = new string[2];
			string[] cur_stat_value = new string[2];
			string[] cur_stat_stat_value = new string[2];
			before_item.GetMainStatInfo(cur_stat_name, cur_stat_value, cur_stat_stat_value);
			string[] new_stat_name = new string[2];
			string[] new_stat_value = new string[2];
			string[] new_stat_stat_value = new string[2];
			after_item.GetMainStatInfo(new_stat_name, new_stat_value, new_stat_stat_value);
			_stat_name_text[0].text = new_stat_name[0];
			_stat_name_text[1].text = new_stat_name[1];
			_stat_value_text[0].text = new_stat_value[0];
			_stat_value_text[1].text = new_stat_value[1];

			// The stat values arrive as formatted strings, so commas are stripped before
			// int.Parse. For example, "1,250" after and "1,200" before gives 50, which is shown as
			// "+50". Zero or a negative difference shows a grey dash. A value that is not an
			// integer once its commas are removed makes int.Parse throw.
			int[] diff_stat = new int[2];
			diff_stat[0] = int.Parse(new_stat_value[0].Replace(",", "")) - int.Parse(cur_stat_value[0].Replace(",", ""));
			diff_stat[1] = int.Parse(new_stat_value[1].Replace(",", "")) - int.Parse(cur_stat_value[1].Replace(",", ""));

			if (_stat_compare_text != null)
			{
				for (uint i = 0; i < 2; i++)
				{
					if (_stat_compare_text[i] != null)
					{
						if (diff_stat[i] > 0)
						{
							_stat_compare_text[i].text = string.Format("+{0:n0}", diff_stat[i]);
						}
						else
						{
							_stat_compare_text[i].text = "<color=#808080>-</color>";
						}
					}
				}
			}
			// grade & exp
			_grade_text.text = UserData.ItemBase.GetGradeText(_equipment_item.GetItemGradeType());
			// This is computed before the zero check. Float division by zero does not throw, and
			// the result is only used when the next-level requirement is non-zero. A requirement
			// of 0 counts as max level, which shows a full slider and "MAX".
			float exp_value = ((float)_equipment_item.exp / (float)_equipment_item.GetNextLevelExp());
			if (_equipment_item.GetNextLevelExp() == 0)
			{
				_upgrade_exp_slider.value = 1;
				_exp_vaule_text.text = "MAX";
			}
			else
			{
				_upgrade_exp_slider.value = exp_value;
				_exp_vaule_text.text = string.Format("{0}/{1}", _equipment_item.exp, _equipment_item.GetNextLevelExp());
			}
			// random option
			string[] random_desc = new string[3];
			bool[] random_is_open = new bool[3];
			_equipment_item.GetRandomOptionInfo(random_desc, random_is_open, null);
			for (int i = 0; i < 3; ++i)
			{
				_option_text[i].text = random_desc[i];
				_option_open_icon[i].SetActive(random_is_open[i]);
				_option_lock_icon[i].SetActive(!random_is_open[i]);
			}

			// special option
			string special_option_desc;
			bool special_option_open;
			_equipment_item.GetSpecialOptionInfo(out special_option_desc, out special_option_open);
			_special_option_text.text = special_option_desc;
			_special_option_open_icon.SetActive(special_option_open);
			_special_option_lock_icon.SetActive(!special_option_open);

			// message
			string message = "";
			if (is_evolution)
			{
				// Evolution adds the new-option line only when the grade number rises from below
				// 4. For example, 2 to 3 adds it, but 4 to 5 does not.
				if ((int)after_item.GetItemGradeType() > (int)before_item.GetItemGradeType() && (int)before_item.GetItemGradeType() < 4)
				{
					message += Hub.GetLang(ExcelSheetData.GlobalText.kNewOptionOpenMsg);
				}
			}
			else
			{
				// How many random option slots are compared depends on the upgraded item's grade
				// number: 0 below 1, then 1, 2, and 3 for grade 3 and above.
				int max_count = 0;
				if ((int)_equipment_item.GetItemGradeType() >= 3)
				{
					max_count = 3;
				}
				else if ((int)_equipment_item.GetItemGradeType() >= 2)
				{
					max_count = 2;
				}
				else if ((int)_equipment_item.GetItemGradeType() >= 1)
				{
					max_count = 1;
				}

				string[] before_random_desc = new string[3];
				bool[] before_random_is_open = new bool[3];
				before_item.GetRandomOptionInfo(before_random_desc, before_random_is_open, null);
				// Each compared slot whose description text changed appends one line, so two
				// changed slots give two lines separated by a newline.
				for (int i = 0; i < max_count; ++i)
				{
					if (before_random_desc[i].Equals(random_desc[i]) == false)
					{
						if (message.Length > 0)
						{
							message += "\n";
						}
						message += Hub.GetLang(ExcelSheetData.GlobalText.kUpgradeGoodOptoinMsg);
					}
				}

				// 옵션에 변화가 없고 경험치가 있을 경우
				if (message.Length == 0 && before_item.GetNextLevelExp() > 0)
				{
					// This checks before_item's requirement, so an item that was already at max
					// level before the upgrade gets no message.
					message = Hub.GetLang(ExcelSheetData.GlobalText.kUpgradeIncreaseExpMsg);
				}
			}

			// Title
			if (is_evolution)
			{
				_title_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kItemEvolutionSuccess);
			}
			else
			{
				_title_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kItemUpgradeSuccess);
			}
			_result_upgrade_message_text.text = message;
			// BACK KEY CLOSE
			_is_escape_close_apply = true;
			_escape_manager = EscapeManager.instance;
			_escape_manager.Push(EscapeClose);
		}

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}
		/// <summary>
		/// Runs on every destruction path, including RunClose from the button. It pops the handler
		/// only while the handler is still registered.
		/// </summary>
		void OnDestroy()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}

		/// <summary>
		/// While the handler is registered, the button goes through EscapeManager.Run instead of
		/// destroying the popup itself. Otherwise it destroys the popup immediately.
		/// </summary>
		public void OnClickClose()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunClose();
			}
		}

		private void RunClose()
		{
			Destroy(gameObject);
		}

		/// <summary>
		/// This is the handler each Setting method pushes. Clearing the flag before destroying
		/// keeps OnDestroy from calling Pop.
		/// </summary>
		private void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}
	}
}
