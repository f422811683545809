/*
 * Fills one row of an item collection list from the item at a given index, showing it greyed with
 * question-mark placeholders when local data does not mark it as collected. UpdateItem is the
 * whole path. It reuses or creates the row's icon and sets the name, then branches on the item
 * kind. Equipment shows two main stats at level 1 and at the global max level, plus special
 * options; pets show two stats plus options; consumables show one option text. After the branch it
 * sets the drop-point text and recolors the default labels, so every call rewrites these whatever
 * the kind.
 */
using TorsaLio.GameServer;
using TorsaLio.UserData;
using ExcelSheetData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ItemCollectionListItem : MonoBehaviour
    {
        /// <summary>
        /// Callback type that receives the item of a row.
        /// </summary>
        public delegate void OnClickEvent(ItemBase item);
        /// <summary>
        /// Replaced on every UpdateItem call with the delegate passed in.
        /// </summary>
        private ItemCollectionListItem.OnClickEvent _collection_delegate;

        [SerializeField]
        Transform _icon_transform;

        [SerializeField]
        Text _item_name;

        [SerializeField]
        Text[] _equipment_stat_text;

        [SerializeField]
        Text[] _equipment_stat_value_lv1;

        [SerializeField]
        Text[] _equipment_stat_value_lvMax;

        [SerializeField]
        Text[] _equipment_option_text;

        [SerializeField]
        Text[] _pet_stat_text;

        [SerializeField]
        Text[] _pet_option_text;

        [SerializeField]
        Text[] _pet_stat_sr_value;

        [SerializeField]
        Text _orb_option_text;

        [SerializeField]
        Text _quicklink_text;

        [SerializeField]
        Text[] _defaults_text;

        /// <summary>
        /// Created on the first UpdateItem call under _icon_transform and reused by later calls, so
        /// a recycled row keeps a single icon object.
        /// </summary>
        private ItemIconSimple _item_icon_simple;

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
        }

        /// <summary>
        /// An item counts as hidden when LocalData does not report its data_id as collected; each
        /// call reads LocalData again, so every check within one UpdateItem sees the current state.
        /// </summary>
        private bool IsHiddenItem(ItemBase item)
        {
            return !LocalData.IsCollectedOpenItem(item.data_id);
        }

        /// <summary>
        /// count indexes collection_item_bases, and an index outside the list throws before
        /// anything is written. Only the branch matching the item kind writes its own fields, so
        /// the fields of other kinds keep whatever an earlier call left in them.
        /// </summary>
        public void UpdateItem(int count, List<ItemBase> collection_item_bases, ItemCollectionListItem.OnClickEvent collection_delegate)
        {
            this._collection_delegate = collection_delegate;
            ItemBase item = collection_item_bases[count];

            // The hidden or normal variant is chosen both when creating and when re-initialising,
            // so the icon follows the item's current collected state.
            if (this._item_icon_simple == null)
            {
                if (IsHiddenItem(item))
                {
                    this._item_icon_simple = ItemIconSimple.CreateHidden(this._icon_transform, item);
                }
                else
                {
                    this._item_icon_simple = ItemIconSimple.Create(this._icon_transform, item);
                }
            }
            else
            {
                if (IsHiddenItem(item))
                {
                    this._item_icon_simple.InitHidden(item);
                }
                else
                {
                    this._item_icon_simple.Init(item);
                }
            }

            // Hidden items show GetNameText wrapped in a grey rich-text tag; collected items show
            // GetName.
            if (IsHiddenItem(item))
            {
                this._item_name.text = string.Format("<color=grey>{0}</color>", item.GetNameText());
            }
            else
            {
                this._item_name.text = item.GetName();
            }

            if (item.IsEquipTypeItem())
            {
                // Equip-type items are expected to be EquipmentItem instances; otherwise the
                // as-cast yields null and the next call cannot run.
                EquipmentItem equipitem = item as EquipmentItem;
                itemData table_item = Hub.data_mgr.GetItemData(equipitem.data_id);
                // Two slots, one per main stat. The name and compare arrays are shared by both
                // GetMainStatInfo calls, so the max-level call's names are the ones shown.
                string[] stat_name_text = new string[2];
                string[] stat_value_text_lv1 = new string[2];
                string[] stat_value_text_lv1_max = new string[2];
                string[] compare_text_full = new string[2];

                
                equipitem.GetMainStatInfo(table_item, 1, equipitem.grade, stat_name_text, stat_value_text_lv1, compare_text_full);
                // Same table row and grade as the call above, with the level taken from the global
                // EquipMaxLv, so the two value arrays differ only by level.
                equipitem.GetMainStatInfo(table_item, Hub.data_mgr.GetGlobalData().EquipMaxLv, equipitem.grade, stat_name_text, stat_value_text_lv1_max, compare_text_full);

                if (IsHiddenItem(item))
                {
                    // The loop runs over the two stat slots, so each of the three equipment text
                    // arrays needs at least two entries.
                    for (int jj = 0; jj < stat_name_text.Length; jj++)
                    {
                        this._equipment_stat_text[jj].text = "<color=grey>???</color>";
                        this._equipment_stat_value_lv1[jj].text = "<color=grey>?</color>";
                        this._equipment_stat_value_lvMax[jj].text = "<color=grey>?</color>";
                    }
                }
                else
                {
                    for (int jj = 0; jj < stat_name_text.Length; jj++)
                    {
                        this._equipment_stat_text[jj].text = stat_name_text[jj];
                        this._equipment_stat_value_lv1[jj].text = stat_value_text_lv1[jj];
                        this._equipment_stat_value_lvMax[jj].text = stat_value_text_lv1_max[jj];
                    }
                }
                

                // Options come from the item's data_id, and the loop is driven by the UI slots.
                // For example, with three slots and one option, slot 0 is shown and slots 1 and 2
                // are hidden. Hidden items still reveal how many options exist but replace each
                // text with the unknown label.
                List<string> steam_option = new List<string>();
                EquipmentItem.GetSpecialOptionInfoSteam(steam_option, item.data_id);
                for (int j = 0; j < this._equipment_option_text.Length; j++)
                {
                    if (j < steam_option.Count)
                    {
                        this._equipment_option_text[j].gameObject.SetActive(true);
                        if (IsHiddenItem(item))
                        {
                            this._equipment_option_text[j].text = string.Format("<color=grey>{0}</color>", Hub.GetLang(GlobalText.kSteamUnknown));
                        }
                        else
                        {
                            this._equipment_option_text[j].text = steam_option[j];
                        }
                    }
                    else
                    {
                        this._equipment_option_text[j].gameObject.SetActive(false);
                    }
                }
            }
            else if(item.IsPetTypeItem())
            {
                PetItem petitem = item as PetItem;
                // Six slots are filled but only the first two are shown, so each pet UI array
                // needs at least two entries.
                string[] stat_name_text = new string[6];
                string[] stat_value_text = new string[6];
                string[] compare_text_full = new string[6];

                petitem.GetMainStatInfo(stat_name_text, stat_value_text, compare_text_full);

                if (IsHiddenItem(item))
                {
                    for (int jj = 0; jj < 2; jj++)
                    {
                        this._pet_stat_text[jj].text = "<color=grey>???</color>";
                        this._pet_stat_sr_value[jj].text = "<color=grey>?</color>";
                    }
                }
                else
                {
                    for (int jj = 0; jj < 2; jj++)
                    {
                        this._pet_stat_text[jj].text = stat_name_text[jj];
                        this._pet_stat_sr_value[jj].text = stat_value_text[jj];
                    }
                }

                List<string> steam_option = new List<string>();
                // Same slot rule as for equipment, but the options come from the pet instance
                // rather than from a data_id.
                petitem.GetSpecialOptionInfoSteam(steam_option);
                for (int j = 0; j < this._pet_option_text.Length; j++)
                {
                    if (j < steam_option.Count)
                    {
                        this._pet_option_text[j].gameObject.SetActive(true);
                        if (IsHiddenItem(item))
                        {
                            this._pet_option_text[j].text = string.Format("<color=grey>{0}</color>", Hub.GetLang(GlobalText.kSteamUnknown));
                        }
                        else
                        {
                            this._pet_option_text[j].text = steam_option[j];
                        }
                    }
                    else
                    {
                        this._pet_option_text[j].gameObject.SetActive(false);
                    }
                }

            }
            else if(item.IsConsumableTypeItem())
            {
                itemData table_item = Hub.data_mgr.GetItemData(item.data_id);

                // Only the first OptionID entry is used, so the table row must hold at least one.
                int GdListIndex = table_item.OptionID[0];
                Hub.data_mgr.GetOptionListLevel(GdListIndex);
                string text = Hub.data_mgr.GetOptionListText(GdListIndex);


                if (IsHiddenItem(item))
                {
                    this._orb_option_text.text = string.Format("<color=grey>{0}</color>", Hub.GetLang(GlobalText.kSteamUnknown));
                }
                else
                {
                    this._orb_option_text.text = text;
                }
            }

            // A missing drop-point row sets the quick-link text to empty instead of keeping a
            // previous item's text.
            text_drop_pointData textdropdata = Hub.data_mgr.GetTextDropPointData(item.data_id);
            if (textdropdata != null)
            {
                this._quicklink_text.text = textdropdata.Text;
            }
            else
            {
                this._quicklink_text.text = "";
            }


            // Set on every call so a reused row does not keep the grey of a hidden item once that
            // item is collected.
            for (int i = 0; i < this._defaults_text.Length; ++i)
            {
                if (IsHiddenItem(item))
                {
                    this._defaults_text[i].color = Color.grey;
                }
                else
                {
                    this._defaults_text[i].color = Color.white;
                }
            }

            
        }

        public void OnClickCollection()
        {

        }
    }
}
