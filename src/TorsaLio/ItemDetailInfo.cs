/*
 * Shows a detail panel for one item icon. Show stores the icon, activates the panel, fills it
 * through ApplyUI and pushes EscapeClose onto the EscapeManager stack. For equipment, ApplyUI sets
 * the lock sprite and sell button, builds a separate copy of the icon, and fills the name, two
 * main stats, grade and experience, three random options, the special option and the set option.
 * Other items only get a name, and their grade, experience and slider are cleared. Update watches
 * the equipment's lock flag and redraws the lock-dependent parts when it changes, while the escape
 * flag ties closing, OnDisable and the escape stack together.
 */
using TorsaLio.UserData;
using ExcelSheetData;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ItemDetailInfo : MonoBehaviour
    {
        [Header("Title")]
        [SerializeField]
        GameObject _lock_button;

        [SerializeField]
        Image _lock_image;

        [SerializeField]
        Text _name_text;

        [Header("Icon")]
        [SerializeField]
        Transform _icon_transform;

        [Header("Stat")]
        [SerializeField]
        Text[] _stat_name_text;
        [SerializeField]
        Text[] _stat_value_text;
        [SerializeField]
        Text[] _stat_compare_text;

        [Header("Grade & Exp")]
        [SerializeField]
        Text _grade_text;
        [SerializeField]
        Text _exp_vaule_text;
        [SerializeField]
        Slider _upgrade_exp_slider;

        [Header("Random Option")]
		[SerializeField]
        Text[] _option_text;

        [SerializeField]
        GameObject[] _option_open_icon;

        [SerializeField]
        GameObject[] _option_lock_icon;

        [Header("Special Option")]
        [SerializeField]
        Text _special_option_text;

        [SerializeField]
        GameObject _special_option_open_icon;

        [SerializeField]
        GameObject _special_option_lock_icon;

        [Header("Set Option")]
        [SerializeField]
        Text _set_option_name_text;

        [SerializeField]
        Text _set_option_description_text;

        [Header("Sell Button")]
        [SerializeField]
        Image _sell_button_image;

        [SerializeField]
        Text _sell_button_text;

        [SerializeField]
        GameObject _sell_button_collider;


        /// <summary>
        /// Copy of the item shown inside the panel, created by ApplyUI and destroyed before it
        /// builds a new one.
        /// </summary>
        private ItemIcon _popup_icon;
        /// <summary>
        /// Icon passed to Show; its item decides what the panel shows, and it is the argument given
        /// to every callback.
        /// </summary>
        private ItemIcon _item_icon = null;
        /// <summary>
        /// Non-null only when the shown item is equip-type; most of ApplyUI and all of Update
        /// depend on it.
        /// </summary>
        private EquipmentItem _equipment_item = null;

        /// <summary>
        /// Last lock state drawn; Update compares it with the item's flag to detect a change.
        /// </summary>
        private bool _is_lock = false;

        private Sprite _lock_close_icon;
        private Sprite _lock_open_icon;

        /// <summary>
        /// Set by SetEvent; each may be null, and every invocation checks for that.
        /// </summary>
        Action<ItemIcon> _equip_event = null;
        Action<ItemIcon> _item_upgrade_event = null;
        Action<ItemIcon> _item_lock_event = null;
        Action<ItemIcon> _item_close_event = null;

		/// <summary>
		/// True while EscapeClose is on the escape stack for this panel; it decides whether closing
		/// and OnDisable must pop that stack.
		/// </summary>
		private bool _is_escape_close_apply {get; set;} = false;

		/// <summary>
		/// A null callback is skipped, so the equip and lock buttons then do nothing and closing
		/// only hides the panel.
		/// </summary>
		public void SetEvent(Action<ItemIcon> equip_event, Action<ItemIcon> item_upgrade_event, Action<ItemIcon> item_lock_event, Action<ItemIcon> item_close_event)
        {
            this._equip_event = equip_event;
            this._item_upgrade_event = item_upgrade_event;
            this._item_lock_event = item_lock_event;
            this._item_close_event = item_close_event;
        }

        /// <summary>
        /// equip_item_list is passed through to the set option description and may be null. The
        /// flag is set and the escape entry pushed only after the UI is filled, so OnDisable knows
        /// to pop it.
        /// </summary>
        public void Show(ItemIcon item_icon, List<ItemBase> equip_item_list = null)
        {
            this._item_icon = item_icon;
            if (item_icon.item.IsEquipTypeItem())
            {
                this._equipment_item = item_icon.item as EquipmentItem;
            }
            else
            {
                this._equipment_item = null;
            }

            this.gameObject.SetActive(true);

            this.ApplyUI(equip_item_list);
            
            this._is_escape_close_apply = true;
            EscapeManager.instance.Push(EscapeClose);
        }

        /// <summary>
        /// When enabled, the button is white, its text takes a light warm colour and the collider
        /// is active; when disabled, both are grey and the collider is off. A missing image or text
        /// returns before the collider is touched.
        /// </summary>
        private void SellButtenActive(bool is_active)
        {
            if (this._sell_button_image == null || this._sell_button_text == null)
            {
                return;
            }

            if (is_active == true)
            {
                this._sell_button_image.color = Color.white;
                this._sell_button_text.color = new Color32(255, 239, 215, 255);
            }
            else
            {
                this._sell_button_image.color = Color.gray;
                this._sell_button_text.color = Color.gray;
            }

            this._sell_button_collider.SetActive(is_active);
        }

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
        }

        /// <summary>
        /// Does nothing without an icon, so Show must set _item_icon first.
        /// </summary>
        private void ApplyUI(List<ItemBase> equip_item_list = null)
        {
            if (this._item_icon == null)
            {
                return;
            }

            itemData itemdatatable = Hub.data_mgr.GetItemData(this._item_icon.item.data_id);

            // Locked items cannot be sold, and neither can unlocked items that are equipped; only
            // unlocked, unequipped items get an enabled sell button.
            if (this._equipment_item != null)
            {
                this._is_lock = this._equipment_item.is_lock;
                if (this._equipment_item.is_lock == true)
                {
                    this._lock_image.sprite = this._lock_close_icon;
                    this.SellButtenActive(false);
                }
                else
                {
                    if (this._lock_image != null)
                    {
                        this._lock_image.sprite = this._lock_open_icon;
                    }

                    if (this._equipment_item.IsEquip() == true)
                    {
                        this.SellButtenActive(false);
                    }
                    else
                    {
                        this.SellButtenActive(true);
                    }
                }

                // Destroying first lets repeated Show calls leave a single copy under
                // _icon_transform.
                if (this._popup_icon != null)
                {
                    Destroy(this._popup_icon.gameObject);
                }

                this._popup_icon = ItemIcon.Create(this._icon_transform, this._equipment_item, null, false, false, false);

                // The copy keeps its own thumbnail state unless the source has a thumbnail
                // switched off; a hidden lock thumbnail also hides the lock button.
                if (this._item_icon.is_equip_thumbnail_active == false)
                {
                    this._popup_icon.SetActiveEquipThumbnail(this._item_icon.is_equip_thumbnail_active);
                }

                if (this._item_icon.is_lock_thumbnail_active == false)
                {
                    this._popup_icon.SetActiveLockThumbnail(this._item_icon.is_lock_thumbnail_active);
                    this._lock_button.SetActive(false);
                }
            }

            // An item_id of 0 hides the lock button for any item kind, with a null check the
            // equipment branch above does not make.
            if(this._item_icon.item.item_id == 0)
            {
                if(this._lock_button != null)
                {
                    this._lock_button.SetActive(false);
                }
            }

            // With a skin model, the name has two lines: the item name coloured by the item's
            // grade, then "[skin label : model name]" coloured by the model's own grade. Each
            // colour tag is closed by its own </color>.
            if (this._equipment_item != null && this._equipment_item.model_id > 0)
            {
                item_equip_modelData equip_model = Hub.data_mgr.GetEquipModelData(this._equipment_item.model_id);
                string name = string.Format("{0}{1}</color>\n{2}[{3} : {4}]</color>", 
                    ItemBase.GetGradeColorTag(this._equipment_item.GetItemGradeType()), itemdatatable.Name, 
                    ItemBase.GetGradeColorTag(equip_model.ItemGrade), Hub.GetLang(GlobalText.kSkin), equip_model.Name);
                this._name_text.text = name;
            }
            else
            {
                this._name_text.text = this._item_icon.item.GetName();
            }

            if(this._equipment_item != null)
            {
				string[] stat_name_text = new string[2];
				string[] stat_value_text = new string[2];
                string[] compare_text_full = new string[2];

				// Two main stats. The first label check guards all of these writes, and the
				// compare texts are checked slot by slot.
				this._equipment_item.GetMainStatInfo(stat_name_text, stat_value_text, compare_text_full);

                if (this._stat_name_text != null && this._stat_name_text[0] != null)
                {
                    this._stat_name_text[0].text = stat_name_text[0];
                    this._stat_name_text[1].text = stat_name_text[1];

                    this._stat_value_text[0].text = stat_value_text[0];
                    this._stat_value_text[1].text = stat_value_text[1];

                    if (this._stat_compare_text != null)
                    {
                        if (this._stat_compare_text[0] != null)
                        {
                            this._stat_compare_text[0].text = compare_text_full[0];
                        }

                        if (this._stat_compare_text[1] != null)
                        {
                            this._stat_compare_text[1].text = compare_text_full[1];
                        }
                    }
                }

				if (this._grade_text != null)
				{
                    // Level 0 shows only the grade text; for example, level 3 gives the grade text
                    // followed by " Lv.3".
                    if (this._equipment_item != null && this._equipment_item.level > 0)
                    {
                        this._grade_text.text = ItemBase.GetGradeText(this._equipment_item.GetItemGradeType()) + " Lv." + this._equipment_item.level;
                    }
                    else
                    {
                        this._grade_text.text = ItemBase.GetGradeText(this._equipment_item.GetItemGradeType());
                    }

				}

				if (this._upgrade_exp_slider != null)
				{
                    // Level 0 empties the bar and the text. Otherwise, a next-level requirement of
                    // 0 means max level and shows a full bar with "MAX"; exp 30 of 120, for
                    // example, gives 0.25 and "30/120". The ratio is computed before that check,
                    // but a zero divisor raises no exception in double arithmetic, and the value
                    // goes unused in that case.
                    if (this._equipment_item.level == 0)
                    {
						this._upgrade_exp_slider.value = 0;
						this._exp_vaule_text.text = "";
					}
                    else
                    {
						double value = (double)this._equipment_item.exp / (double)this._equipment_item.GetNextLevelExp();
                        if (this._equipment_item.GetNextLevelExp() == 0)  //Max 
                        {
							this._upgrade_exp_slider.value = 1f;
							this._exp_vaule_text.text = "MAX";
						}
                        else
                        {
							this._upgrade_exp_slider.value = (float)value;
							this._exp_vaule_text.text = string.Format("{0}/{1}", this._equipment_item.exp, this._equipment_item.GetNextLevelExp());
						}
					}
				}



                // Three random option slots; each slot shows either its open icon or its lock
                // icon, never both.
                if (this._option_text != null && _option_text[0] != null)
                {
				    string[] option_text = new string[3];
                    bool[] option_open_icon = new bool[3];

				    this._equipment_item.GetRandomOptionInfo(option_text, option_open_icon, null);

				    for (int i = 0; i < 3; ++i)
				    {
				    	if (this._option_text != null && this._option_text[i] != null)
				    	{
						    this._option_text[i].text = option_text[i];

						    this._option_open_icon[i].SetActive(option_open_icon[i]);
						    this._option_lock_icon[i].SetActive(!option_open_icon[i]);
                        }
				    }
                }


                if (this._special_option_text != null)
                {
                    string option_text;
                    bool is_unlock;

                    // is_unlock picks between the open and lock icon in the same way as for the
                    // random options.
                    this._equipment_item.GetSpecialOptionInfo(out option_text, out is_unlock, true);

                    this._special_option_text.text = option_text;

                    if (this._special_option_open_icon != null)
                    {
                        this._special_option_open_icon.SetActive(is_unlock);
                        this._special_option_lock_icon.SetActive(!is_unlock);
                    }
                }

                if (this._set_option_name_text != null)
                {
                    // A positive set_option_id shows the set name and a description built from
                    // equip_item_list; otherwise only the label is shown, with the
                    // kNeedItemEnchantMsg text in grey.
                    if (this._equipment_item.set_option_id > 0)
                    {
                        this._set_option_name_text.text = string.Format("{0} : {1}", Hub.GetLang(GlobalText.kMagicSetOption), this._equipment_item.GetSetOptionName());
                        this._set_option_description_text.text = this._equipment_item.GetSetOptionStatDesc(equip_item_list);
                    }
                    else
                    {
                        this._set_option_name_text.text = Hub.GetLang(GlobalText.kMagicSetOption);
                        this._set_option_description_text.text = string.Format("<color=#808080>{0}</color>", Hub.GetLang(GlobalText.kNeedItemEnchantMsg)); ;
                    }
                }
            }
            else
            {
                // Non-equipment items need the grade text, exp text and slider assigned, since
                // this branch writes them without null checks.
                this._grade_text.text = "";
                this._exp_vaule_text.text = "";
                this._upgrade_exp_slider.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Polls every frame, but only acts when the item's lock flag differs from the last drawn
        /// one, for example after something outside the panel toggles it. The sell rule matches
        /// ApplyUI. Both icons redraw their thumbnails, so the list icon and the copy show the new
        /// lock state.
        /// </summary>
        private void Update()
        {
            if (this._equipment_item != null && this._is_lock != this._equipment_item.is_lock)
            {
                this._is_lock = this._equipment_item.is_lock;
                if (this._equipment_item.is_lock == true)
                {
                    this._lock_image.sprite = this._lock_close_icon;
                    this.SellButtenActive(false);
                }
                else
                {
                    this._lock_image.sprite = this._lock_open_icon;

                    if (this._equipment_item.IsEquip() == true)
                    {
                        this.SellButtenActive(false);
                    }
                    else
                    {
                        this.SellButtenActive(true);
                    }
                }

                if(this._item_icon != null)
                {
                    this._item_icon.ApplyThumbnail();
				}
				this._popup_icon.ApplyThumbnail();
            }
        }

		/// <summary>
		/// Pops the escape entry only while the flag says it is still pushed; EscapeClose clears
		/// the flag before hiding, so closing through it does not pop twice.
		/// </summary>
		private void OnDisable()
		{
            if(this._is_escape_close_apply == true)
            {
                EscapeManager.instance.Pop();
            }
		}

		/// <summary>
		/// While the escape entry is pushed, closing goes through the stack. If EscapeClose is on
		/// top, it runs directly. Otherwise the top entry is set aside, the next one is popped and
		/// run, and the set-aside entry is pushed back, which expects EscapeClose to sit right
		/// under the top. Without the entry, the panel just closes.
		/// </summary>
		public void OnClickClose()
        {
            if (this._is_escape_close_apply == true)
            {
                Action escape_item = EscapeManager.instance.Pop();
                if (escape_item != EscapeClose)
                {
                    EscapeManager.instance.Pop().Invoke();
                    EscapeManager.instance.Push(escape_item);
                }
                else
                {
                    escape_item();
                }
            }
            else
            {
				this.RunClose();
			}
        }

        /// <summary>
        /// Runs the close callback before hiding, so the callback still sees the panel active.
        /// </summary>
        private void RunClose()
        {
            if (this._item_close_event != null)
            {
                this._item_close_event(this._item_icon);
            }

            this.gameObject.SetActive(false);
        }

		private void EscapeClose()
		{
            this._is_escape_close_apply = false;
            this.RunClose();
		}

		public void OnClickEquip()
        {
            if(this._item_icon == null)
            {
                return;
            }

            if(this._equip_event != null)
            {
                this._equip_event(this._item_icon);
            }
        }

        /// <summary>
        /// Applies the same checks that disable the sell button, so non-equipment, equipped or
        /// locked items are ignored. OnClickClose is handed to the sell popup as its callback.
        /// </summary>
        public void OnClickSale()
        {
            if (this._item_icon == null)
            {
                return;
            }

            EquipmentItem equipItem = this._item_icon.item as EquipmentItem;
            if (equipItem == null || equipItem.IsEquip() == true || equipItem.is_lock == true)
            {
                return;
            }

            CheckSellPopup.Open(CheckSellPopup.PopupType.SellItem, equipItem, OnClickClose);
        }

        public void OnClickItemUpgrade()
        {
            if (this._item_icon == null)
            {
                return;
            }

            // The as-cast passes null for items that are not equipment.
            GoToSmithPopup.Open(this._item_icon.item as EquipmentItem);
        }

        /// <summary>
        /// Only forwards the icon; the lock sprite and sell button follow later through Update once
        /// the item's flag changes.
        /// </summary>
        public void OnClickLock()
        {
            if (this._item_lock_event != null)
            {
                this._item_lock_event(this._item_icon);
            }
        }
    }
}
