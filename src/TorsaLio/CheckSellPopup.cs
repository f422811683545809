/*
 * Builds one confirmation dialog that serves six modes: selling materials, selling one item,
 * choosing a consumable quantity, bulk selling, bulk disassembly and crafting. Each static opener
 * loads the prefab and stores the inputs its mode needs. It then calls Setting, which shows only
 * that mode's sections and fills the texts and slider limits, and registers EscapeCancel with the
 * escape manager. Slider input flows through UpdateUI into _slider_count. OnClickOk turns that
 * count into a request through Hub.game_proxy, then runs the caller's callback and destroys the
 * popup. _is_escape_cancel_apply records whether the escape registration still needs a Pop when
 * the object is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;
using TorsaLio.UserData;

namespace TorsaLio
{
	public class CheckSellPopup : MonoBehaviour
	{
		/// <summary>
		/// Callback type for the crafting mode; passing the popup lets the handler read values such
		/// as _slider_count.
		/// </summary>
		public delegate void OnClickEvent(CheckSellPopup check_popup);

		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_check_sell";

		/// <summary>
		/// The mode picks which sections Setting shows and which request OnClickOk sends.
		/// UseConsumableItem has no branch in OnClickOk, so in that mode the result reaches the
		/// caller only through the callback and _slider_count.
		/// </summary>
		public enum PopupType
		{
			SellMaterials,
            SellItem,
			UseConsumableItem,
            SellItemMultiple,
			DisassembleItemMultiple,
			MixItemMultiple,
		}

		[Header("Root Object")]
		[SerializeField] private GameObject _title_obj = default;
        [SerializeField] private GameObject _info1_obj = default;
		[SerializeField] private GameObject _item_info_obj = default;
		[SerializeField] private GameObject _cost_obj = default;
		[SerializeField] private GameObject _slider_obj = default;
		[SerializeField] private GameObject _slider_cost_obj = default;

		[Header("Item Info")]
        [SerializeField] private Transform _icon_transform = default;
		[SerializeField] private Text _item_info_text = default;

		[Header("Text")]
        [SerializeField] private Text _title = default;
		[SerializeField] private Text _info1_text = default;
		[SerializeField] private Text _cost_text = default;
		[SerializeField] private Text _slider_count_text = default;
		[SerializeField] private Text _slider_cost_text = default;

		[Header("Slider")]
        [SerializeField] public Slider _slider = default;
		/// <summary>
		/// Holds the slider value truncated to int, refreshed by UpdateUI only in the three slider
		/// modes; in the other modes it keeps its default of 0.
		/// </summary>
		public int _slider_count { get; set; }

		PopupType _popup_type = default;

		private ExcelSheetData.item_grade_valueData _item_grade_sell_value_data = default;
		private ExcelSheetData.item_level_valueData _item_level_sell_value_data = default;

        /// <summary>
        /// Set only by Open; read by the SellMaterials, SellItem and UseConsumableItem modes.
        /// </summary>
        ItemBase _item = default;

        /// <summary>
        /// Set by the two bulk openers; Setting reads each icon's item for the grade warning and
        /// price total, and OnClickOk reads it to build the request.
        /// </summary>
        List<ItemIcon> _icon_list = default;

		/// <summary>
		/// Set only by OpenMixItemMultiple, where _make_count becomes the slider maximum.
		/// </summary>
		ItemIcon _icon = default;
		int _make_count = default;

        /// <summary>
        /// _click_ok runs after every mode's request in OnClickOk. _click_delegate runs only in
        /// MixItemMultiple, before _click_ok.
        /// </summary>
        System.Action _click_ok = default;
        OnClickEvent _click_delegate = default;

		private EscapeManager _escape_manager { get; set; }
		/// <summary>
		/// True while EscapeCancel is registered and still owed a Pop. EscapeCancel clears it, so
		/// OnDestroy skips the Pop on that path.
		/// </summary>
		private bool _is_escape_cancel_apply { get; set; }

		/// <summary>
		/// Opener for the single-item modes. For SellMaterials and UseConsumableItem the item must
		/// be a ConsumableItem, because Setting casts it. SetParent with false keeps the prefab's
		/// local layout under the popup canvas.
		/// </summary>
		public static CheckSellPopup Open(PopupType popup_type, ItemBase item, System.Action click_ok)    
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            CheckSellPopup popup = obj.GetComponent<CheckSellPopup>();
			popup.enabled = true;
            popup._item = item;
            popup._click_ok = click_ok;

			popup.Setting(popup_type);

			popup._is_escape_cancel_apply = true;
			popup._escape_manager = EscapeManager.instance;
        	popup._escape_manager.Push(popup.EscapeCancel);

			return popup;
        }

		/// <summary>
		/// Same sequence as Open, but stores a list of icons whose items drive the price total and
		/// the sell request.
		/// </summary>
		public static CheckSellPopup OpenSellItemMultiple(List<ItemIcon> icon_list, System.Action click_ok)    
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			CheckSellPopup popup = obj.GetComponent<CheckSellPopup>();
			popup.enabled = true;
			popup._icon_list = icon_list;
			popup._click_ok = click_ok;

			popup.Setting(PopupType.SellItemMultiple);

			popup._is_escape_cancel_apply = true;
			popup._escape_manager = EscapeManager.instance;
        	popup._escape_manager.Push(popup.EscapeCancel);

			return popup;
        }

		/// <summary>
		/// Same sequence for bulk disassembly; only the equipment items in the list reach the
		/// request.
		/// </summary>
		public static CheckSellPopup OpenDisassembleItemMultiple(List<ItemIcon> icon_list, System.Action click_ok)    
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            CheckSellPopup popup = obj.GetComponent<CheckSellPopup>();
			popup.enabled = true;
			popup._icon_list = icon_list;
			popup._click_ok = click_ok;

			popup.Setting(PopupType.DisassembleItemMultiple);

			popup._is_escape_cancel_apply = true;
			popup._escape_manager = EscapeManager.instance;
        	popup._escape_manager.Push(popup.EscapeCancel);

			return popup;
        }

		/// <summary>
		/// Crafting opener. make_count caps the slider, click_delegate runs after the MakeMaterial
		/// request, and _click_ok stays null in this mode.
		/// </summary>
		public static CheckSellPopup OpenMixItemMultiple(ItemIcon icon, int make_count, OnClickEvent click_delegate)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
			obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			CheckSellPopup popup = obj.GetComponent<CheckSellPopup>();
			popup.enabled = true;
			popup._icon = icon;
			popup._make_count = make_count;
			popup._click_delegate = click_delegate;

			popup.Setting(PopupType.MixItemMultiple);

			popup._is_escape_cancel_apply = true;
			popup._escape_manager = EscapeManager.instance;
        	popup._escape_manager.Push(popup.EscapeCancel);

			return popup;
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		private void Setting(PopupType popup_type)
		{
			// The mode's inputs must be stored before this runs, because each case reads _item,
			// _icon_list or _icon directly.
			_popup_type = popup_type;
			_item_grade_sell_value_data = DataManager.instance.GetItemGradeValueData(0);
			_item_level_sell_value_data = DataManager.instance.GetItemLevelValueData(0);

			// 초기화
			_title_obj.SetActive(false);
            _info1_obj.SetActive(false);
			_item_info_obj.SetActive(false);
			_cost_obj.SetActive(false);
			_slider_obj.SetActive(false);
			_slider_cost_obj.SetActive(false);

			// All six sections were hidden above, so each case turns on only the ones it uses.
			switch (_popup_type)
			{
                case PopupType.SellMaterials:
                    {
                        _title_obj.SetActive(true);
                        _item_info_obj.SetActive(true);
                        _slider_obj.SetActive(true);
                        _slider_cost_obj.SetActive(true);

                        // The number of stacked items with the same id is used both for the icon
                        // badge and as the slider maximum. The minimum of 1 means at least one
                        // item is sold.
                        ConsumableItem consumable_item = _item as ConsumableItem;
						int __count = consumable_item.GetSameIdCount();
						ItemIcon icon = ItemIcon.Create(_icon_transform, consumable_item);
						if (_item.IsConsumableTypeItem())
							icon.SetCount(__count);

						_item_info_text.text = consumable_item.GetName();
						_title.text = Hub.GetLang(GlobalText.kQuantitySell);

						_slider.minValue = 1;
						_slider.maxValue = __count;
                    }
					break;
                case PopupType.SellItem:
                    {
                        _title_obj.SetActive(true);
                        _info1_obj.SetActive(true);
                        _cost_obj.SetActive(true);

						_title.text = Hub.GetLang(GlobalText.kIndividualSell);
						_info1_text.text = Hub.GetLang(GlobalText.kItemSellMsg);

						// The n0 format adds group separators, e.g. 12500 shows as 12,500 in an
						// English culture.
						int sell_price = _item.GetSellPrice();
                        _cost_text.text = sell_price.ToString("n0");
                    }
					break;
                case PopupType.UseConsumableItem:
                    {
                        _title_obj.SetActive(true);
						_item_info_obj.SetActive(true);
						_slider_obj.SetActive(true);

                        ConsumableItem consumable_item = _item as ConsumableItem;
                        int __count = consumable_item.GetSameIdCount();
                        ItemIcon icon = ItemIcon.Create(_icon_transform, consumable_item);
                        if (_item.IsConsumableTypeItem())
                            icon.SetCount(__count);
                        icon.SetActiveNewThumbnail(false);

						_item_info_text.text = consumable_item.GetName();
						_title.text = Hub.GetLang(GlobalText.kQuantitySelect);

						// The minimum is 0 here, unlike the other slider modes, so a quantity of
						// zero can be chosen.
						_slider.minValue = 0;
						_slider.maxValue = __count;
                    }
						break;
                case PopupType.SellItemMultiple:
                    {
                        _title_obj.SetActive(true);
						_info1_obj.SetActive(true);
						_cost_obj.SetActive(true);

                        _title.text = Hub.GetLang(GlobalText.kSelectSell);
                        _info1_text.text = Hub.GetLang(GlobalText.kItemSellMsg);

                        // The loop stops at the first item whose grade is not kFirstOrder and
                        // compares at or above kSecondOrder. If one is found, a red warning line
                        // is appended under the message.
                        bool is_high_grade = false;

						for (int i = 0; i < _icon_list.Count; i++)
						{
							ExcelSheetData.ItemGradeType __item_grade_type = _icon_list[i].item.GetItemGradeType();

                            if (__item_grade_type != ExcelSheetData.ItemGradeType.kFirstOrder && __item_grade_type >= ExcelSheetData.ItemGradeType.kSecondOrder)
							{
								is_high_grade = true;
								break;
							}
						}

						if (is_high_grade)
						{
							_info1_text.text = string.Format("{0}\n<color=red>{1}</color>", _info1_text.text, Hub.GetLang(GlobalText.kAlertHighGrade));
						}

						// Consumables are priced per stack. For example, a consumable priced 30
						// with number 5 adds 150, and an equipment item priced 1200 adds 1200
						// once, giving 1,350.
						int __total_gold = 0;

						for (int i = 0; i < _icon_list.Count; i++)
						{
							int __sell_price = _icon_list[i].item.GetSellPrice();

                            if (_icon_list[i].item.IsConsumableTypeItem())
                            {
                                ConsumableItem consumable_item = _icon_list[i].item as ConsumableItem;
                                __total_gold += __sell_price * consumable_item.number;
                            }
                            else
                            {
								__total_gold += __sell_price;
                            }
						}

						_cost_text.text = __total_gold.ToString("n0");
                    }
					break;
                // This mode has no cost section; it shows only the message and the same high-grade
                // warning.
                case PopupType.DisassembleItemMultiple:
                    {
                        _title_obj.SetActive(true);
                        _info1_obj.SetActive(true);

                        _title.text = Hub.GetLang(GlobalText.kSelectedDisassemble);
                        _info1_text.text = Hub.GetLang(GlobalText.kConfirmDisassemble);

                        bool is_high_grade = false;

                        for (int i = 0; i < _icon_list.Count; i++)
                        {
                            ExcelSheetData.ItemGradeType __item_grade_type = _icon_list[i].item.GetItemGradeType();

                            if (__item_grade_type != ExcelSheetData.ItemGradeType.kFirstOrder && __item_grade_type >= ExcelSheetData.ItemGradeType.kSecondOrder)
                            {
                                is_high_grade = true;
                                break;
                            }
                        }

                        if (is_high_grade)
                        {
                            _info1_text.text = string.Format("{0}\n<color=red>{1}</color>", _info1_text.text, Hub.GetLang(GlobalText.kAlertHighGrade));
                        }
                    }
                    break;
				case PopupType.MixItemMultiple:
                    {
                        _title_obj.SetActive(true);
                        _item_info_obj.SetActive(true);
						_slider_obj.SetActive(true);
						_info1_obj.SetActive(true);

                        _title.text = Hub.GetLang(GlobalText.kMaterialTitle);
                        _info1_text.text = Hub.GetLang(GlobalText.kConfirmMakeItem);

						// The displayed name comes from the sheet data for the icon's data_id, not
						// from the item object.
						ExcelSheetData.itemData __item_data = Hub.data_mgr.GetItemData(_icon.item.data_id);

						ItemIcon __icon = ItemIcon.Create(_icon_transform, _icon.item);
						__icon.SetActiveNewThumbnail(false);
                        _item_info_text.text = __item_data.Name;
						_title.text = Hub.GetLang(GlobalText.kQuantitySelect);

						// The crafting quantity runs from 1 to make_count.
						_slider.minValue = 1;
						_slider.maxValue = _make_count;
                    }
					break;
			}

			// Runs once so the count and price texts match the slider's initial value before any
			// input.
			UpdateUI();
		}

        /// <summary>
        /// The count text shows the chosen value over the maximum, e.g. 3/10. Modes without a case
        /// here leave _slider_count untouched.
        /// </summary>
        public void UpdateUI()
        {
            switch (_popup_type)
            {
                case PopupType.SellMaterials:
                   {
                            _slider_count = (int)_slider.value;
                            _slider_count_text.text = string.Format("{0:N0}/<color=#CABFB7FF>{1:N0}</color>", _slider_count, _slider.maxValue);

                            // The sale total is the unit price times the chosen count, e.g. 50 × 3
                            // shows 150.
                            int __gold = _item.GetSellPrice();
                            _slider_cost_text.text = (__gold * _slider_count).ToString("n0");
                     }
                     break;
                case PopupType.UseConsumableItem:
                    {
                        _slider_count = (int)_slider.value;
                        _slider_count_text.text = string.Format("{0:N0}/<color=#CABFB7FF>{1:N0}</color>", _slider_count, _slider.maxValue);
                    }
                    break;
				case PopupType.MixItemMultiple:
                    {
						_slider_count = (int)_slider.value;
						_slider_count_text.text = string.Format("{0:N0}/<color=#CABFB7FF>{1:N0}</color>", _slider_count, _slider.maxValue);
                    }
					break;
            }
        }

		/// <summary>
		/// Handler for slider changes; it only refreshes the derived count and texts.
		/// </summary>
		public void OnValueChangedSlider()
		{
			UpdateUI();
		}

		/// <summary>
		/// Unity's Slider clamps assigned values to minValue and maxValue, so the minus, plus and
		/// max buttons cannot push the count out of range.
		/// </summary>
		public void OnClickMinus()
		{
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
		/// Sends the request for the current mode, calls _click_ok, then destroys the popup. The
		/// escape registration is released by OnDestroy, because the flag is still set on this
		/// path.
		/// </summary>
		public void OnClickOk()
		{
			switch (_popup_type)
			{
                case PopupType.SellMaterials:
                    {
                        // Hub's shared lists are reused as request buffers and cleared first, so
                        // entries from an earlier request are not sent again.
                        List<int> __data_id_list = Hub.consumable_item_list;
                        List<int> __count_list = Hub.consumable_item_count_list;

						__data_id_list.Clear();
						__count_list.Clear();

                        __data_id_list.Add(_item.data_id);
                        __count_list.Add(_slider_count);

                        Hub.game_proxy.SellConsumableItems(__data_id_list, __count_list);
                    }
                    break;
                case PopupType.SellItem:
                    {
                        // Only equipment and pet items send a request, with new empty lists for
                        // the unused arguments. Any other item type sends nothing but still runs
                        // the callback and closes.
                        if (_item.IsEquipTypeItem())
                        {
                            List<long> __item_id_list = Hub.item_list;

                            __item_id_list.Clear();
                            __item_id_list.Add(_item.item_id);

                            // SellItems takes equipment ids, consumable data ids, consumable
                            // counts and pet ids, in that order.
                            Hub.game_proxy.SellItems(__item_id_list, new List<int>(), new List<int>(), new List<long>());
                        }
                        else if (_item.IsPetTypeItem())
                        {
                            List<long> __pet_item_id_list = Hub.pet_item_list;

                            __pet_item_id_list.Clear();
                            __pet_item_id_list.Add(_item.item_id);

                            Hub.game_proxy.SellItems(new List<long>(), new List<int>(), new List<int>(), __pet_item_id_list);
                        }
                    }
					break;
                case PopupType.SellItemMultiple:
					{
						List<long> __item_id_list = Hub.item_list;
						List<long> __pet_item_id_list = Hub.pet_item_list;
						List<int> __data_id_list = Hub.consumable_item_list;
						List<int> __count_list = Hub.consumable_item_count_list;

						__item_id_list.Clear();
						__pet_item_id_list.Clear();
						__data_id_list.Clear();
						__count_list.Clear();

						// Each item goes into exactly one bucket by type. A consumable sells its
						// whole stack, using number as the count, which matches the total shown by
						// Setting.
						for (int i = 0; i < _icon_list.Count; i++)
						{
							if (_icon_list[i].item.IsEquipTypeItem())
                            {
                                __item_id_list.Add(_icon_list[i].item.item_id);
                            }
							else if (_icon_list[i].item.IsPetTypeItem())
							{
								__pet_item_id_list.Add(_icon_list[i].item.item_id);
							}
                            else if (_icon_list[i].item.IsConsumableTypeItem())
							{
								ConsumableItem __consumable_item = _icon_list[i].item as ConsumableItem;

								__data_id_list.Add(__consumable_item.data_id);
								__count_list.Add(__consumable_item.number);
							}
						}

						Hub.game_proxy.SellItems(__item_id_list, __data_id_list, __count_list, __pet_item_id_list);
                    }
                    break;
				case PopupType.DisassembleItemMultiple:
                    {
                        List<long> __item_id_list = Hub.item_list;

                        __item_id_list.Clear();

                        // Items that are not equipment are left out of the disassembly request.
                        for (int i = 0; i < _icon_list.Count; i++)
                        {
                            if (_icon_list[i].item.IsEquipTypeItem())
                            {
                                __item_id_list.Add(_icon_list[i].item.item_id);
                            }
                        }

                        Hub.game_proxy.DisassembleEquipmentItem(__item_id_list);
					}
					break;
                case PopupType.MixItemMultiple:
					// MakeMaterial takes its quantity from the slider, and the delegate runs right
					// after it, before Destroy.
					Hub.game_proxy.MakeMaterial(_icon.item.data_id, _slider_count);
					if (_click_delegate != null)
					{
						_click_delegate(this);
					}
					break;
			}

            if (_click_ok != null)
			{
				_click_ok();
			}

			Destroy(gameObject);
		}
        
		/// <summary>
		/// While the escape handler is registered, cancelling goes through the escape manager
		/// instead of destroying the popup directly. Once the flag is cleared, the popup destroys
		/// itself.
		/// </summary>
		public void OnClickCancel()
		{
			if (_is_escape_cancel_apply == true)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunCancel();
			}
		}

        void RunCancel()
        {
            Destroy(gameObject);
        }

		/// <summary>
		/// Handler pushed by every opener. Clearing the flag before destroying keeps OnDestroy from
		/// calling Pop on this path.
		/// </summary>
		void EscapeCancel()
		{
			_is_escape_cancel_apply = false;
			RunCancel();
		}

        /// <summary>
        /// Pop runs only when the popup is destroyed while its handler is still registered, as
        /// after OK.
        /// </summary>
        private void OnDestroy()
		{
			if (_is_escape_cancel_apply == true)
				EscapeManager.instance.Pop();
		}
	}
}
