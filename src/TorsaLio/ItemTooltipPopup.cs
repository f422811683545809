/*
 * Fills a tooltip that shows either a plain string or an item summary, switching between two child
 * panels. The item overloads set the name, class text and class colour, and create the item icon.
 * Class text is white when the selected hero's class matches the item's class or when the item's
 * class is the enum default, and red otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ItemTooltipPopup : MonoBehaviour
    {
        [Header("Object")]
        [SerializeField]
        GameObject _string_obj;
        [SerializeField]
        GameObject _item_obj;

        [Header("String")]
        [SerializeField]
        Text _string_text;

        [Header("Item")]
        [SerializeField]
        Text _name_text;
        [SerializeField]
        Text _lv_text;
        [SerializeField]
        Text _class_text;
        [SerializeField]
        Text _defance_text;
        [SerializeField]
        Slider _exp_slider;
        [SerializeField]
        Text _stat_text;
        [SerializeField]
        GameObject _option_line;
        [SerializeField]
        Text _option_text;
        [SerializeField]
        GameObject _set_line;
        [SerializeField]
        Text _setname_text;
        [SerializeField]
        Text _setdesc_text;
        [SerializeField]
        Transform _icon_transform;

        public void StringSetting(string tooltip_text)
        {
            // Only one of the two panels is visible at a time.
            _string_obj.SetActive(true);
            _item_obj.SetActive(false);

            _string_text.text = tooltip_text;

        }

        public void ItemSetting(ExcelSheetData.itemData item_data)
        {
            _string_obj.SetActive(false);
            _item_obj.SetActive(true);

            UserData.Hero now_hero = Hub.user._selected_hero;

            _name_text.text = item_data.Name;
            _class_text.text = Hub.GetLang(UserData.ItemBase.GetClassText(item_data.Class));
            // Compares against the class of the hero currently selected on the user, not a hero
            // passed in.
            _class_text.color = now_hero._hero_data.Class == item_data.Class ? Color.white : Color.red;
            // The default ClassType value overrides the red colour, so such items never show as a
            // class mismatch.
            if (item_data.Class == default(ExcelSheetData.ClassType))
                _class_text.color = Color.white;
                
            // For bare item data, the defence text and exp slider are hidden.
            _defance_text.gameObject.SetActive(false);
            _exp_slider.gameObject.SetActive(false);
            ItemIcon.Create(_icon_transform, item_data.ID);
        }

        /// <summary>
        /// Reads the name from the item instance and the class from its data row. It sets no panel
        /// visibility and leaves the defence text and slider as they are, so those states come from
        /// the prefab or an earlier call.
        /// </summary>
        public void ItemSetting(UserData.ItemBase item)
        {
            UserData.Hero now_hero = Hub.user._selected_hero;
            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(item.data_id);

            _name_text.text = item.GetName();
            _class_text.text = Hub.GetLang(UserData.ItemBase.GetClassText(item_data.Class));
            if (now_hero._hero_data.Class == item_data.Class)
                _class_text.color = Color.white;
            else
                _class_text.color = Color.red;

            if (item_data.Class == default(ExcelSheetData.ClassType))
                _class_text.color = Color.white;

            ItemIcon.Create(_icon_transform, item);
        }
    }
}
