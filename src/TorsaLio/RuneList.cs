/*
 * Drives one rune card from the "03_town" list_rune_card prefab, which serves several modes: a
 * skill slot entry (Create or CreateEmpty), a display-only card (Create with a rune id), an equip
 * list row (UpdateRuneEquipInfo) and a mix list row (UpdateRuneMixInfo). Each mode sets which of
 * the whole-card, equip and unequip buttons are active, and may store the delegate that
 * OnClickSkillRune invokes with this card. The card fills its icon, name, description and grade
 * marks from item data looked up by rune id. Callers then read the chosen rune, skill, slot and
 * mix index back through the getters, while SetRankerView, SetUnEquip, OnMakeCountUpdate and the
 * mark setters adjust a card after setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class RuneList : MonoBehaviour
    {
        [SerializeField]
        Image _rune_info_icon;
        [SerializeField]
        Text _rune_name_text;
        [SerializeField]
        Text _rune_desc_text;
        [SerializeField]
        Text _rune_count_text;

        [SerializeField]
        GameObject _grade_object;
        /// <summary>
        /// There is one mark per grade above normal. An ItemGrade whose int value is k lights
        /// element k-1 and hides the rest; a grade value beyond the array's length lights none.
        /// </summary>
        [SerializeField]
        GameObject[] _grade_mark_object = new GameObject[6];

        /// <summary>
        /// The mix modes show this lock when the hero's count for the rune is 0.
        /// </summary>
        [SerializeField]
        GameObject _lock;

        [SerializeField]
        Text _rune_id_text;
        [SerializeField]
        Text _no_equip_rune_text;
        [SerializeField]
        GameObject _new_icon;

        [SerializeField]
        GameObject _btn_all;
        [SerializeField]
        GameObject _btn_equip;
        [SerializeField]
        GameObject _btn_unequip;
        [SerializeField]
        GameObject _icon_plus;
        [SerializeField]
        Text _mix_count;
        [SerializeField]
        GameObject _selected_mark_object;

        const string kSlotBoxBundlePath = "03_town";
        const string kResourcePath = "list_rune_card";

        public delegate void OnClickEvent(RuneList rune_list);
        /// <summary>
        /// OnClickSkillRune invokes this delegate; it stays null for display-only cards.
        /// </summary>
        OnClickEvent _click_delegate;

        /// <summary>
        /// _mix_index is the row index last passed to the index-based UpdateRuneMixInfo.
        /// _save_index keeps the same value so the no-argument overload can restore it.
        /// </summary>
        int _mix_index;
        int _rune_id;
        int _skill_slot;
        UserData.Skill _skill;
        /// <summary>
        /// Set by Init; SetRankerView and SetUnEquip treat a false value as an empty slot.
        /// </summary>
        bool _equip;

        int _save_index;

        bool ranker_view_flag = false;
        public int GetMixIndex()
        {
            return _mix_index;
        }

        public int GetRuneID()
        {
            return _rune_id;
        }

        public int GetSkillSlot()
        {
            return _skill_slot;
        }

        public UserData.Skill GetSkillInfo()
        {
            return _skill;
        }

        /// <summary>
        /// Once Unity starts the card, it is handed to Hub.game_world.OnRuntimeLoadedInScene and
        /// its text fonts are refreshed through AssetBundleManager.
        /// </summary>
        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            AssetBundleManager.TextFontRefresh(gameObject);
        }

        /// <summary>
        /// Ranker view hides the whole-card button. For an empty slot it also swaps in the no-rune
        /// message and hides the plus icon.
        /// </summary>
        public void SetRankerView()
        {
            _btn_all.SetActive(false);

            if (!_equip)
            {
                _no_equip_rune_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kAlertNoUsedRune);
                _icon_plus.SetActive(false);
            }
        }

        /// <summary>
        /// Turns the card into an unequip row. Empty slots lose every button and show the no-rune
        /// message, while equipped ones show only the unequip button.
        /// </summary>
        public void SetUnEquip()
        {
            _btn_all.SetActive(false);

            if (!_equip)
            {
                _no_equip_rune_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kAlertNoUsedRune);
                _icon_plus.SetActive(false);
                _btn_equip.SetActive(false);
                _btn_unequip.SetActive(false);
                return;
            }

            _btn_equip.SetActive(false);
            _btn_unequip.SetActive(true);
        }

        public static RuneList Create(Transform parent, UserData.Skill skill, int slot, int rune_id, OnClickEvent click_delegate, bool equip = false)
        {
            // Parented with worldPositionStays false, so the card keeps its prefab local layout.
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;

            obj.transform.SetParent(parent, false);

            RuneList rune_list_script = obj.GetComponent<RuneList>();
            rune_list_script._click_delegate = click_delegate;
            rune_list_script.Init( skill,  slot, rune_id,  equip);

            return rune_list_script;
        }

        /// <summary>
        /// Display-only card: Init(int) turns all buttons off and never sets the delegate, skill or
        /// slot.
        /// </summary>
        public static RuneList Create(Transform parent, int rund_id)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;

            obj.transform.SetParent(parent, false);

            RuneList rune_list_script = obj.GetComponent<RuneList>();
            rune_list_script.Init(rund_id);

            return rune_list_script;
        }

        public static RuneList CreateEmpty(Transform parent, UserData.Skill skill, int slot, OnClickEvent click_delegate)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;

            obj.transform.SetParent(parent, false);

            RuneList rune_list_script = obj.GetComponent<RuneList>();
            rune_list_script._click_delegate = click_delegate;
            // Rune id 0 takes Init's empty branch, so the card shows the no-equip text.
            rune_list_script.Init(skill,  slot, 0, false);

            return rune_list_script;
        }
        /// <summary>
        /// Resets the buttons to the whole-card button only and hides the mix count before filling
        /// the card. An id of 0 or below clears name and description, hides the grade marks and
        /// shows the no-equip text.
        /// </summary>
        void Init(UserData.Skill skill, int slot = 0, int rune_id = 0, bool equip = false)
        {
            _btn_all.SetActive(true);
            _btn_equip.SetActive(false);
            _btn_unequip.SetActive(false);
            _mix_count.gameObject.SetActive(false);
            
            _skill = skill;

            _rune_id = rune_id;
            _skill_slot = slot;
            _equip = equip;

            if (rune_id > 0)
            {
                ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(rune_id);
                _rune_info_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
                _rune_name_text.text = item_data.Name;
                _rune_desc_text.text = item_data.Description;
                _no_equip_rune_text.gameObject.SetActive(false);

                // Normal grade hides the whole mark group. Example: an ItemGrade whose int value
                // is 3 turns on _grade_mark_object[2] and turns the others off.
                if (item_data.ItemGrade == ExcelSheetData.ItemGradeType.kNormal)
                {
                    _grade_object.SetActive(false);
                }
                else
                {
                    _grade_object.SetActive(true);
                    for (int i = 0; i < _grade_mark_object.Length; i++)
                    {
                        if ((int)item_data.ItemGrade - 1 == i)
                        {
                            _grade_mark_object[i].SetActive(true);
                        }
                        else
                        {
                            _grade_mark_object[i].SetActive(false);
                        }
                    }
                }
            }
            else
            {
                string no_message = Hub.GetLang(ExcelSheetData.GlobalText.kNeedRuneSet);
                _rune_name_text.text = "";
                _rune_desc_text.text = "";
                _grade_object.SetActive(false);
                _no_equip_rune_text.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Shows the same item display as the skill-based Init but stores nothing. For ids of 0 or
        /// below it leaves the texts and marks as they are.
        /// </summary>
        void Init(int rune_id)
        {
            _btn_all.SetActive(false);
            _btn_equip.SetActive(false);
            _btn_unequip.SetActive(false);
            _mix_count.gameObject.SetActive(false);

            if (rune_id > 0)
            {
                ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(rune_id);
                _rune_info_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
                _rune_name_text.text = item_data.Name;
                _rune_desc_text.text = item_data.Description;
                _no_equip_rune_text.gameObject.SetActive(false);

                if (item_data.ItemGrade == ExcelSheetData.ItemGradeType.kNormal)
                {
                    _grade_object.SetActive(false);
                }
                else
                {
                    _grade_object.SetActive(true);
                    for (int i = 0; i < _grade_mark_object.Length; i++)
                    {
                        if ((int)item_data.ItemGrade - 1 == i)
                        {
                            _grade_mark_object[i].SetActive(true);
                        }
                        else
                        {
                            _grade_mark_object[i].SetActive(false);
                        }
                    }
                }
            }
        }

        public void OnClickSkillRune()
        {
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }

        /// <summary>
        /// Equip list row: only the equip button and the count text are shown, and the given
        /// delegate replaces any earlier one.
        /// </summary>
        public void UpdateRuneEquipInfo(int index, ExcelSheetData.ItemType item_type, OnClickEvent click_delegate)
        {
            _btn_all.SetActive(false);
            _btn_equip.SetActive(true);
            _btn_unequip.SetActive(false);
            _new_icon.SetActive(false);

            _click_delegate = click_delegate;

            int item_id = 0;
            int item_count = 0;
            int i = 0;

            // Walks the selected hero's consumable runes of item_type in enumeration order and
            // keeps the entry at position index; for example, index 2 takes the third entry. If
            // index is past the end, item_id stays 0 and item 0 is looked up.
            foreach (var e in Hub.user._selected_hero.GetRuneConsumableItemList(item_type) )
            {
                if (i == index)
                {
                    item_id = e.Value.data_id;
                    item_count = e.Value.number;
                }             
                i++;
            }

            _rune_id = item_id;
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(item_id);
            _rune_info_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
            _rune_name_text.text = item_data.Name;
            _rune_desc_text.text = item_data.Description;
            _rune_count_text.gameObject.SetActive(true);
            _rune_count_text.text = item_count.ToString();
            _no_equip_rune_text.gameObject.SetActive(false);

            if (item_data.ItemGrade == ExcelSheetData.ItemGradeType.kNormal)
            {
                _grade_object.SetActive(false);
            }
            else
            {
                _grade_object.SetActive(true);
                for (int j = 0; j < _grade_mark_object.Length; j++)
                {
                    if ((int)item_data.ItemGrade - 1 == j)
                    {
                        _grade_mark_object[j].SetActive(true);
                    }
                    else
                    {
                        _grade_mark_object[j].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Mix list row for position index among the rune recipes of the given grade; the given
        /// delegate replaces any earlier one.
        /// </summary>
        public void UpdateRuneMixInfo(int index, ExcelSheetData.ItemGradeType item_grade_type, OnClickEvent click_delegate)
        {
            _btn_all.SetActive(true);
            _btn_equip.SetActive(false);
            _btn_unequip.SetActive(false);
            _mix_count.gameObject.SetActive(true);

            _click_delegate = click_delegate;

            UserData.Hero hero = Hub.user._selected_hero;

            int item_id = 0;
            _save_index = index;

            Dictionary<int, ExcelSheetData.item_runeData> item_rune_data = Hub.data_mgr.GetItemRuneData();
            Dictionary<int, ExcelSheetData.item_runeData> item_rune_data_option = new Dictionary<int, ExcelSheetData.item_runeData>();

            int i = 0;

            // kNormal keeps every entry of the item rune table, while any other grade keeps only
            // entries whose ItemID item has that grade.
            if (item_grade_type == ExcelSheetData.ItemGradeType.kNormal)
            {
                foreach (var e  in item_rune_data)
                {
                    ExcelSheetData.itemData itemData = Hub.data_mgr.GetItemData(e.Value.ItemID);
                    item_rune_data_option.Add(e.Key, e.Value);
                }
            }
            else
            {
                foreach (var e in item_rune_data)
                {
                    ExcelSheetData.itemData itemData = Hub.data_mgr.GetItemData(e.Value.ItemID);

                    if(item_grade_type == itemData.ItemGrade)
                        item_rune_data_option.Add(e.Key, e.Value);
                }
            }

            // hero.RuneMixSort reorders the filtered table, and index counts positions in that
            // order, the same way UpdateRuneEquipInfo does.
            Dictionary<int, ExcelSheetData.item_runeData> item_rune_data_option2 = hero.RuneMixSort(item_rune_data_option);

            foreach (var e in item_rune_data_option2)
            {
                if (i == index)
                {
                    item_id = e.Value.ItemID;
                }
                i++;
            }

            ExcelSheetData.item_runeData item_rune_data2 = Hub.data_mgr.GetItemRuneData(item_id);
            List<item_make_material> make_materials = new List<item_make_material>();
            // NeedsItemID and Num are read as parallel arrays at the same position, so Num must be
            // at least as long. Ids of 0 or below are skipped, so only real materials reach
            // hero.GetItemCount.
            for (int j = 0; j < item_rune_data2.NeedsItemID.Length; j++)
            {
                if (item_rune_data2.NeedsItemID[j] > 0)
                {
                    item_make_material make_material = new item_make_material();
                    make_material.ItemID = item_rune_data2.NeedsItemID[j];
                    make_material.Num = item_rune_data2.Num[j];
                    make_materials.Add(make_material);
                }
            }
            int rune_count = hero.GetItemCount(make_materials);

            _rune_id = item_id;
            _mix_index = index;
            _rune_id_text.text = item_id.ToString();
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(item_id);
            _rune_info_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
            _rune_name_text.text = item_data.Name;
            _rune_desc_text.text = item_data.Description;
            _no_equip_rune_text.gameObject.SetActive(false);
            // The count fills the kRuneCount text. Any count above 0 colours it cyan and hides the
            // lock, while 0 shows the lock with white text.
            _mix_count.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kRuneCount), rune_count);
            _mix_count.color = rune_count > 0 ? Color.cyan : Color.white;
            _lock.SetActive(rune_count > 0 ? false : true);

            if (item_data.ItemGrade == ExcelSheetData.ItemGradeType.kNormal)
            {
                _grade_object.SetActive(false);
            }
            else
            {
                _grade_object.SetActive(true);
                for (int j = 0; j < _grade_mark_object.Length; j++)
                {
                    if ((int)item_data.ItemGrade - 1 == j)
                    {
                        _grade_mark_object[j].SetActive(true);
                    }
                    else
                    {
                        _grade_mark_object[j].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the count and display for the rune already stored in _rune_id, keeping the
        /// current delegate and restoring _mix_index from _save_index. This relies on the
        /// index-based overload having run first to choose that rune.
        /// </summary>
        public void UpdateRuneMixInfo()
        {
            _btn_all.SetActive(true);
            _btn_equip.SetActive(false);
            _btn_unequip.SetActive(false);
            _mix_count.gameObject.SetActive(true);


            UserData.Hero hero = Hub.user._selected_hero;

            ExcelSheetData.item_runeData item_rune_data2 = Hub.data_mgr.GetItemRuneData(_rune_id);
            List<item_make_material> make_materials = new List<item_make_material>();
            for (int j = 0; j < item_rune_data2.NeedsItemID.Length; j++)
            {
                if (item_rune_data2.NeedsItemID[j] > 0)
                {
                    item_make_material make_material = new item_make_material();
                    make_material.ItemID = item_rune_data2.NeedsItemID[j];
                    make_material.Num = item_rune_data2.Num[j];
                    make_materials.Add(make_material);
                }
            }
            int rune_count = hero.GetItemCount(make_materials);

            _mix_index = _save_index;
            _rune_id_text.text = _rune_id.ToString();
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(_rune_id);
            _rune_info_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
            _rune_name_text.text = item_data.Name;
            _rune_desc_text.text = item_data.Description;
            _no_equip_rune_text.gameObject.SetActive(false);
            _mix_count.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kRuneCount), rune_count);
            _mix_count.color = rune_count > 0 ? Color.cyan : Color.white;
            _lock.SetActive(rune_count > 0 ? false : true);

            if (item_data.ItemGrade == ExcelSheetData.ItemGradeType.kNormal)
            {
                _grade_object.SetActive(false);
            }
            else
            {
                _grade_object.SetActive(true);
                for (int j = 0; j < _grade_mark_object.Length; j++)
                {
                    if ((int)item_data.ItemGrade - 1 == j)
                    {
                        _grade_mark_object[j].SetActive(true);
                    }
                    else
                    {
                        _grade_mark_object[j].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Applies a count computed elsewhere, with the same text, colour and lock rules as the mix
        /// setup.
        /// </summary>
        public void OnMakeCountUpdate(int rune_counts)
        {
            _mix_count.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kRuneCount), rune_counts);
            _mix_count.color = rune_counts > 0 ? Color.cyan : Color.white;
            _lock.SetActive(rune_counts > 0 ? false : true);
        }

        public void SelectMark(bool mark)
        {
            _selected_mark_object.gameObject.SetActive(mark);
        }
        /// <summary>
        /// Turns the whole-card button object on or off, the same object the setup modes switch.
        /// </summary>
        public void SelectCollider(bool mark)
        {
            _btn_all.SetActive(mark);
        }
        public void SetNewMark(bool flag)
        {
            _new_icon.SetActive(flag);
        }
    }
}
