/*
 * Buys extra inventory or preset slots. Open loads the prefab and calls Init with a slot type.
 * Init picks the store product and expansion item by index, sets the slider range from the item's
 * Stack minus the hero's current size, and pushes EscapeCancel onto the EscapeManager. Each slider
 * change recomputes the count and cost and refreshes the UI. OK sends the expansion request
 * through the game proxy and then destroys the popup. GetSlotMax gives other code the same Stack
 * cap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class ExpendInventoryPopup : MonoBehaviour
	{
		const string kBundlePath = "03_town";
		const string kResourcePath = "pop_expend_inventory";

		/// <summary>
		/// Parallel to _expend_item_id and indexed by (int)SlotType, so the order must match the
		/// enum: equipment, consumable, pet, item preset, skill preset.
		/// </summary>
		private static int[] _expend_product_id = new int[]
		{
			30210310,//장비
			30210320,//소비
			30210330,//펫
			30310401,
			30310402,
		};
		/// <summary>
		/// Each item's Stack value serves as the slot cap for its slot type.
		/// </summary>
		private static int[] _expend_item_id = new int[]
		{
			10310,//장비
			10320,//소비
			10330,//펫
			10401,
			10402,
		};
		public static void Open(SlotType type)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
			obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			obj.GetComponent<ExpendInventoryPopup>().Init(type);
		}

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}
		/// <summary>
		/// Returns the Stack of the expansion item for the given type, which is the same cap Init
		/// uses for the slider range.
		/// </summary>
		public static int GetSlotMax(SlotType type)
		{
			//global_data 정보 요청 -> 갱신
			Hub.data_mgr.GetGlobalData(); 
			return Hub.data_mgr.GetItemData(_expend_item_id[(int)type]).Stack;
		}

		/// <summary>
		/// These values index both id arrays, so a new value needs matching entries in each array.
		/// </summary>
		public enum SlotType
		{
			kEquipmentItemInventory,
			kConsumableItemInventory,
			kPetItemInvantory,
			kItemPreset,
            kSkillPreset,
		}
		[SerializeField] Text _question_text;
		[SerializeField] Text _count_text;
		[SerializeField] Text _cost_text;
		[SerializeField] GameObject _gold_icon;
		[SerializeField] GameObject _cristal_icon;
		[SerializeField] Slider _slider;
		[SerializeField] GameObject _slide_obj;
		[SerializeField] GameObject _expend_obj;
		[SerializeField] Image _ok_button_image;
		[SerializeField] GameObject[] _expend_icon;

		// 캐싱된 참조 데이터 - 다른 곳에서 쓰지 않는다.
		SlotType _type;
		ExcelSheetData.store_systemData _system_data;

		// 확장시킬 수치 / 요구 금액 / 유저가 가진 재화
		int _select_count;
		int _select_cost;
		uint _user_currency_point;

		// BACK KEY CHECK
		bool _is_escape_cancel_apply
		{
			get;
			set;
		}

		public void Init(SlotType type)
		{
			_type = type;
			// _select_count stays 0 until OnValueChangedSlider runs, and OnClickOk ignores a count
			// of 0.
			_select_count = 0;
			_select_cost = 0;
			UserData.Hero hero = Hub.user._selected_hero;
			Hub.data_mgr.GetGlobalData();
			_system_data = Hub.data_mgr.GetStoreSystemData(_expend_product_id[(int)type]);
			var item_data = Hub.data_mgr.GetItemData(_expend_item_id[(int)type]);
			_question_text.text = _system_data.Description;
			_gold_icon.SetActive(false);
			_cristal_icon.SetActive(false);
			_slider.value = 1;
			_slider.minValue = 1;
			_slide_obj.SetActive(true);
			_expend_obj.SetActive(true);
			// All expansion icons are hidden first, so that only the one the switch turns on is
			// visible.
			for (int i = 0; i < _expend_icon.Length; ++i)
			{
				_expend_icon[i].SetActive(false);
			}

			// The slider max is the remaining room. For example, a Stack of 200 with 150 slots
			// owned gives 50, with a minimum of 1. The preset types hide the slider and count rows
			// and fix the value at 1.
			int max_slot = item_data.Stack;
			switch (_type)
			{
				case SlotType.kEquipmentItemInventory:
					_slider.maxValue = max_slot - hero._item_inventory_size;
					_expend_icon[0].SetActive(true);
					break;
				case SlotType.kConsumableItemInventory:
					_slider.maxValue = max_slot - hero._consumable_inventory_size;
					_expend_icon[0].SetActive(true);
					break;
				case SlotType.kPetItemInvantory:
					_slider.maxValue = max_slot - hero._pet_inventory_size;
					_expend_icon[0].SetActive(true);
					break;
				case SlotType.kItemPreset:
					_slide_obj.SetActive(false);
					_expend_obj.SetActive(false);
					_slider.maxValue = max_slot - hero._preset_size;
					_slider.value = 1;
					_expend_icon[1].SetActive(true);
					break;
				case SlotType.kSkillPreset:
					_slide_obj.SetActive(false);
					_expend_obj.SetActive(false);
					_slider.maxValue = max_slot - hero._skill_preset_list.Count;
					_slider.value = 1;
					_expend_icon[2].SetActive(true);
					break;
			}
			UpdateUI();
			// BACK KEY CHECK
			_is_escape_cancel_apply = true;
			EscapeManager.instance.Push(EscapeCancel);
		}

		void UpdateUI()
		{
			// The currency source follows the store entry. Any other currency type leaves both
			// icons off and keeps the previously read balance, which starts at 0.
			if (_system_data.CurrencyType == ExcelSheetData.CurrencyType.kGold)
			{
				_gold_icon.SetActive(true);
				_user_currency_point = Hub.user.gold;
			}
			else if (_system_data.CurrencyType == ExcelSheetData.CurrencyType.kRuby)
			{
				_cristal_icon.SetActive(true);
				_user_currency_point = Hub.user.ruby;
			}

			_count_text.text = _select_count.ToString("n0");
			_cost_text.text = _select_cost.ToString("n0");
			_cost_text.color = Color.white;

			// The OK button is gray when nothing is selected. When the player is short, it is
			// white and the cost turns red; for example, 3 slots at a price of 100 cost 300,
			// against 250 owned.
			if (_select_count == 0)
			{
				_ok_button_image.color = Color.gray;
			}
			else if (_user_currency_point < _select_cost)
			{
				_ok_button_image.color = Color.white;
				_cost_text.color = Color.red;
			}
			else
			{
				_ok_button_image.color = Color.white;
			}
		}

		public void OnValueChangedSlider()
		{
			_select_count = (int)_slider.value;
			// Cost is the integer slider count times the store price.
			_select_cost = _select_count * _system_data.Price;
			UpdateUI();
		}

		public void OnClickMinus()
		{
			// Unity's Slider clamps its value to its range, so minus at the minimum and plus at
			// the maximum change nothing.
			_slider.value--;
		}

		public void OnClickPlus()
		{
			_slider.value++;
		}

		public void OnClickMax()
		{
			_slider.value = _slider.maxValue;
		}

		/// <summary>
		/// The same checks UpdateUI colours for now gate the request. Destroy then triggers
		/// OnDestroy, which pops EscapeCancel because the flag is still set.
		/// </summary>
		public void OnClickOk()
		{
			if (_select_count == 0)
			{
				return;
			}
			if (_user_currency_point < _select_cost)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNotEnoughGold));
				return;
			}
			Hub.game_proxy.ExpandInventorySlots(_expend_product_id[(int)_type], _select_count);
			Destroy(gameObject);
		}

		public void OnClickCancel()
		{
			if (_is_escape_cancel_apply)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				Destroy(gameObject);
			}
		}

		void RunCancel()
		{
			Destroy(gameObject);
		}

		/// <summary>
		/// Clears the flag before destroying so that OnDestroy skips its Pop.
		/// </summary>
		void EscapeCancel()
		{
			_is_escape_cancel_apply = false;
			RunCancel();
		}

		void OnDestroy()
		{
			if (_is_escape_cancel_apply)
			{
				EscapeManager.instance.Pop();
			}
		}
	}
}
