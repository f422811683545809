/*
 * One row of the material crafting list. GetMixItemList collects the craftable materials from the
 * material table, and UpdateItemMixInfo takes entry index from that list, works out how many can
 * be made from the hero's items, and fills icon, name, description, owned count, craftable count,
 * lock and grade mark. The list is rebuilt on each update, so callers must pass the same item_type
 * they used to count it. A click passes the row to the delegate from the latest update, and
 * SelectMark only toggles the highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 재료 제련 목록 한줄
    public class MixList : MonoBehaviour
    {
        [SerializeField] Image _item_icon;
        [SerializeField] Text _item_name_text;
        [SerializeField] Text _item_desc_text;
        [SerializeField] Text _item_count_text;
        [SerializeField] Text _mix_count;
        [SerializeField] GameObject _grade_object;
        /// <summary>
        /// Mark j is lit when the item grade's number is j + 1.
        /// </summary>
        [SerializeField] GameObject[] _grade_mark_object = new GameObject[6];
        [SerializeField] GameObject _lock;
        [SerializeField] GameObject _selected_mark_object;

        public delegate void OnClickEvent(MixList mix_list);
        OnClickEvent _click_delegate;

        int _item_id;

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            AssetBundleManager.TextFontRefresh(gameObject);
        }

        public int GetItemID()
        {
            return _item_id;
        }

        // 만들 수 있는 재료 (item_type 이 kNone 이면 전부)
        public static List<ExcelSheetData.item_materialData> GetMixItemList(ExcelSheetData.ItemType item_type)
        {
            List<ExcelSheetData.item_materialData> list = new List<ExcelSheetData.item_materialData>();
            foreach (var e in Hub.data_mgr.GetItemMaterialData())
            {
                // Entries whose first needed item id is 0 or less are treated as not craftable and
                // left out.
                if (e.Value.NeedsItemID[0] <= 0)
                    continue;
                if (item_type != ExcelSheetData.ItemType.kNone && e.Value.ItemType != item_type)
                    continue;
                list.Add(e.Value);
            }
            return list;
        }

        public void UpdateItemMixInfo(int index, ExcelSheetData.ItemType item_type, OnClickEvent click_delegate)
        {
            _click_delegate = click_delegate;

            UserData.Hero hero = Hub.user._selected_hero;
            ExcelSheetData.item_materialData material_data = GetMixItemList(item_type)[index];

            List<item_make_material> make_materials = new List<item_make_material>();
            // Only slots with a positive item id become requirements, each paired with the Num at
            // the same index.
            for (int j = 0; j < material_data.NeedsItemID.Length; j++)
            {
                if (material_data.NeedsItemID[j] > 0)
                {
                    item_make_material make_material = new item_make_material();
                    make_material.ItemID = material_data.NeedsItemID[j];
                    make_material.Num = material_data.Num[j];
                    make_materials.Add(make_material);
                }
            }
            // GetItemCount with the requirement list gives the craftable count; 0 keeps the count
            // white and shows the lock, while any value above 0 turns it cyan and hides the lock.
            int make_count = hero.GetItemCount(make_materials);

            _item_id = material_data.ItemID;
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(_item_id);
            _item_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
            _item_name_text.text = item_data.Name;
            _item_desc_text.text = item_data.Description;
            // The owned count uses n0 grouping, for example 12,000.
            _item_count_text.text = hero.GetConsumableItemCount(_item_id).ToString("n0");
            _mix_count.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kRuneCount), make_count);
            _mix_count.color = make_count > 0 ? Color.cyan : Color.white;
            _lock.SetActive(make_count > 0 ? false : true);

            // A normal grade shows no marks; otherwise only the mark at index grade number minus 1
            // is active, for example grade number 3 lights the third mark.
            if (item_data.ItemGrade == ExcelSheetData.ItemGradeType.kNormal)
            {
                _grade_object.SetActive(false);
            }
            else
            {
                _grade_object.SetActive(true);
                for (int j = 0; j < _grade_mark_object.Length; j++)
                {
                    _grade_mark_object[j].SetActive((int)item_data.ItemGrade - 1 == j);
                }
            }
        }

        public void OnClickMix()
        {
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }

        public void SelectMark(bool mark)
        {
            _selected_mark_object.SetActive(mark);
        }
    }
}
