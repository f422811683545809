/*
 * Shows a confirmation popup for putting a rune on, or taking one off, a skill of the selected
 * hero, and runs the caller's callback if the player confirms. Open fills the equip layout,
 * comparing against the rune already in the slot when there is one. UnEquipOpen fills the unequip
 * layout with the removal cost in gold or ruby. Both push EscapeCancel to EscapeManager.
 * _is_escape_close_apply records that it is pushed, so OnClose hands closing to EscapeManager.Run
 * and OnDestroy pops only while it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;

namespace TorsaLio
{
	public class RuneEquipPopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_equip_rune";

		[SerializeField]
		private Text _popup_title;
		[SerializeField]
		private GameObject _one_rune;
		[SerializeField]
		private GameObject _two_rune;
		[Header("One")]
		[SerializeField]
		private Text _skill_name;
		[SerializeField]
		private Text _skill_desc;
		[SerializeField]
		private Image _skill_image;
		[Header("Two")]
		[SerializeField]
		private Text _skill_name_1;
		[SerializeField]
		private Text _skill_name_2;
		[SerializeField]
		private Image _skill_image_1;
		[SerializeField]
		private Image _skill_image_2;
		[SerializeField]
		private GameObject _skill_unequip_cost_frame;
		[SerializeField]
		private Text _skill_unequip_cost_title;
		[SerializeField]
		private Text _skill_unequip_cost_text;
		[SerializeField]
		private Image _skill_unequip_cost_image;
		[SerializeField]
		private Text _skill_equip_rune_text;

		/// <summary>
		/// Caller's confirm callback, may be null; Equip runs it before closing.
		/// </summary>
		private System.Action _equip_event;
		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_close_apply{ get; set; }

		public static void Open(int skill_id, int slot, int rune_id, System.Action click_ok = null)
		{
			GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			RuneEquipPopup popup = prefab.GetComponent<RuneEquipPopup>();
			Hub.game_world.OnRuntimeLoadedInScene( popup.gameObject );
			popup._equip_event = click_ok;
			popup.Init(skill_id, slot, rune_id);
		}

		public static void UnEquipOpen(int skill_id, int rune_id, System.Action click_ok = null)
		{
			GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			RuneEquipPopup popup = prefab.GetComponent<RuneEquipPopup>();
			Hub.game_world.OnRuntimeLoadedInScene( popup.gameObject );
			popup._equip_event = click_ok;
			popup.UnEquipInit(skill_id, rune_id);
		}

		private void Init(int skill_id, int slot, int rune_id)
		{
			// Default kept when the selected hero has no skill keyed by skill_id; the loop
			// overwrites it on a key match.
			UserData.Skill skill = new UserData.Skill();
			foreach (KeyValuePair<int, UserData.Skill> skill_data in Hub.user._selected_hero._skills)
			{
				if (skill_data.Key == skill_id)
				{
					skill = skill_data.Value;
				}
			}

			// slot indexes the skill's rune list directly and must be in range; a value above zero
			// means a rune already sits in that slot.
			int equip_id = skill.rune_data_id_list[slot];
			if (equip_id > 0)
			{
				// Two-rune layout: image 1 and name 1 show the rune being replaced, image 2 shows
				// the new rune_id.
				_one_rune.SetActive(false);
				_two_rune.SetActive(true);
				ItemIcon.Create(_skill_image_1.transform, equip_id, null, false, false);
				ItemIcon.Create(_skill_image_2.transform, rune_id, null, false, false);
				itemData remove_rune = Hub.data_mgr.GetItemData(equip_id);
				_skill_name_1.color = UserData.ItemBase.GetColor(remove_rune.ItemGrade);
				_skill_name_1.text = remove_rune.Name;
			}
			else
			{
				_one_rune.SetActive(true);
				_two_rune.SetActive(false);
				ItemIcon.Create(_skill_image.transform, rune_id, null, false, false);
			}
			Hub.data_mgr.GetHeroSkillData(skill_id);
			itemData rune_data = Hub.data_mgr.GetItemData(rune_id);
			// Both name fields get the new rune, so whichever layout is active shows the same name
			// and grade colour.
			_skill_name.text = _skill_name_2.text = rune_data.Name;
			_skill_name.color = _skill_name_2.color = UserData.ItemBase.GetColor(rune_data.ItemGrade);
			_skill_desc.text = rune_data.Description;

			_popup_title.text = Hub.GetLang(GlobalText.kEquipRune);
			// Equipping shows no cost, so the cost frame is hidden here and shown only by
			// UnEquipInit.
			_skill_unequip_cost_frame.SetActive(false);
			_skill_equip_rune_text.text = Hub.GetLang(GlobalText.kEquipRuneQA);

			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeCancel);
		}

		private void UnEquipInit(int skill_id, int rune_id)
		{
			_one_rune.SetActive(true);
			_two_rune.SetActive(false);

			Hub.data_mgr.GetHeroSkillData(skill_id);
			itemData skill_data = Hub.data_mgr.GetItemData(rune_id);
			_skill_name.text = skill_data.Name;
			_skill_name.color = UserData.ItemBase.GetColor(skill_data.ItemGrade);
			_skill_desc.text = skill_data.Description;

			_skill_unequip_cost_frame.SetActive(true);

			_popup_title.text = Hub.GetLang(GlobalText.kUnEquipRune);
			_skill_unequip_cost_title.text = string.Format("{0} {1}", Hub.GetLang(GlobalText.kUnEquip), Hub.GetLang(GlobalText.kCost));
			ItemIcon.Create(_skill_image.transform, rune_id, null, false, false);
			_skill_equip_rune_text.text = string.Format("{0}", Hub.GetLang(GlobalText.kConfirmUnequipRune));

			item_grade_valueData gold = DataManager.instance.GetItemGradeValueData(9);
			item_grade_valueData ruby = DataManager.instance.GetItemGradeValueData(10);
			// Grade values are indexed from zero while grades start at one: a grade 3 rune reads
			// GradeValue[2] from each table.
			long gold_value = gold.GradeValue[(int)skill_data.ItemGrade - 1];
			long ruby_value = ruby.GradeValue[(int)skill_data.ItemGrade - 1];
			// Gold is shown when its value is above zero; otherwise the ruby cost is shown, even
			// if that is zero too.
			if (gold_value > 0)
			{
				_skill_unequip_cost_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), AssetBundlePath.GetMoneyIconPath(CurrencyType.kGold));
				// The amount turns red when the player holds less than it; {0:n0} adds group
				// separators, so 12000 shows as 12,000 in an English culture.
				if (Hub.user.gold < gold_value)
				{
					_skill_unequip_cost_text.text = string.Format("<color=red>{0:n0}</color>", gold_value);
				}
				else
				{
					_skill_unequip_cost_text.text = string.Format("{0:n0}", gold_value);
				}
			}
			else
			{
				_skill_unequip_cost_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), AssetBundlePath.GetMoneyIconPath(CurrencyType.kRuby));
				if (Hub.user.ruby < ruby_value)
				{
					_skill_unequip_cost_text.text = string.Format("<color=red>{0:n0}</color>", ruby_value);
				}
				else
				{
					_skill_unequip_cost_text.text = string.Format("{0:n0}", ruby_value);
				}
			}

			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeCancel);
		}

		public void Equip()
		{
			// Runs the callback, then closes through the same path as the close button.
			if (_equip_event != null)
			{
				_equip_event.Invoke();
			}
			OnClose();
		}

		public void OnClose()
		{
			// While EscapeCancel is registered, closing is handed to EscapeManager.Run; otherwise
			// the popup is destroyed directly.
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Run();
				return;
			}
			RunCancel();
		}

		private void RunCancel()
		{
			Destroy( gameObject );
		}

		private void EscapeCancel()
		{
			// Cleared first so OnDestroy skips its Pop call.
			_is_escape_close_apply = false;
			RunCancel();
		}

		private void OnDestroy()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
