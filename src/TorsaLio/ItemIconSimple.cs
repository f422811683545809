/*
 * Builds a simple item slot from the slot_box_item_simple prefab in the 91_etc bundle and fills it
 * from a user item. Create loads the prefab, parents it and calls Init, which picks the icon
 * sprite by item type, shows the grade frame with a single mark and sets the level label.
 * CreateHidden and InitHidden use the same prefab but show only the hidden image. Each Init call
 * overwrites the visibility that the other one set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ItemIconSimple : MonoBehaviour
    {
        private const string kSlotBoxBundlePath = "91_etc";
        private const string kResourcePath = "slot_box_item_simple";

        [SerializeField]
        private Image _icon_image;

        [SerializeField]
        private Image _hidden_image;

        [SerializeField]
        private GameObject _grade_object;

        [SerializeField]
        private GameObject[] _grade_mark_object;

        [SerializeField]
        private Text _level_text;

        private UserData.ItemBase _item;

        /// <summary>
        /// Loads a new copy of the prefab and parents it with worldPositionStays false, so it keeps
        /// the prefab's local layout under parent. The prefab must carry an ItemIconSimple
        /// component.
        /// </summary>
        public static ItemIconSimple Create(Transform parent, UserData.ItemBase item)
        {
            var obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
            obj.transform.SetParent(parent, false);

            var item_icon_simple = obj.GetComponent<ItemIconSimple>();
            item_icon_simple.Init(item);

            return item_icon_simple;
        }

        /// <summary>
        /// A null item clears the sprite and hides the grade frame. In every case the icon image
        /// ends visible and the hidden image hidden, which undoes an earlier InitHidden.
        /// </summary>
        public void Init(UserData.ItemBase item)
        {
            _item = item;

            if (_item != null)
            {
                // The table row supplies the item type, file name and class used for the sprite
                // lookup.
                var table_item = Hub.data_mgr.GetItemData(_item.data_id);

                // 아이콘
                if (table_item.ItemType == ExcelSheetData.ItemType.kPet)
                {
                    _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetServantIconBundlePath(), table_item.File);
                }
                else if (item.data_id == 10210)   // 식사 아이템
                {
                    // The sprite name is built from the selected hero's class: index is the class
                    // value minus one, so a class value of 3 gives icon_10212_food.
                    var hero_class = Hub.user._selected_hero._hero_data.Class;
                    var index = ((int)hero_class) - 1;

                    _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), $"icon_1021{index}_food");
                }
                else
                {
                    _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)table_item.Class), table_item.File);
                }

                // 테두리
                if (UserData.ItemBase.IsGradeHide(item.GetItemGradeType()))
                {
                    _grade_object.SetActive(false);
                }
                else
                {
                    _grade_object.SetActive(true);

                    // Only the mark whose index equals the grade value minus one is switched on. A
                    // grade value of 2 lights element 1, and a value outside the array leaves all
                    // marks off.
                    for (int i = 0; i < _grade_mark_object.Length; ++i)
                    {
                        if ((int)item.GetItemGradeType() - 1 == i)
                        {
                            _grade_mark_object[i].SetActive(true);
                        }
                        else
                        {
                            _grade_mark_object[i].SetActive(false);
                        }
                    }
                }

                if (_item.IsEquipTypeItem())
                {
                    var equipment_item = item as global::TorsaLio.UserData.EquipmentItem;

                    // At level 5 this shows Lv. followed by 5 in size-16 rich text, while a level
                    // of 0 or less shows nothing.
                    _level_text.text = equipment_item.level > 0 ? string.Format("Lv.<size=16>{0}</size>", equipment_item.level) : "";
                }
                else if (_item.IsPetTypeItem())
                {
                    // Pet items and all other non-equipment items show no level.
                    _level_text.text = "";
                }
                else
                {
                    _level_text.text = "";
                }
            }
            else
            {
                // 아이콘
                _icon_image.sprite = null;
                _grade_object.SetActive(false);
            }

            _icon_image.gameObject.SetActive(true);
            _hidden_image.gameObject.SetActive(false);
        }

        /// <summary>
        /// Same prefab as Create, but set up as a hidden slot that stores the item without showing
        /// its icon, grade or level.
        /// </summary>
        public static ItemIconSimple CreateHidden(Transform parent, UserData.ItemBase item)
        {
            var obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
            obj.transform.SetParent(parent, false);

            var item_icon_simple = obj.GetComponent<ItemIconSimple>();
            item_icon_simple.InitHidden(item);

            return item_icon_simple;
        }

        /// <summary>
        /// Opposite visibility to Init: the icon is off, the hidden image is on, the grade frame is
        /// off and the level text is cleared.
        /// </summary>
        public void InitHidden(UserData.ItemBase item)
        {
            _item = item;

            _icon_image.gameObject.SetActive(false);
            _hidden_image.gameObject.SetActive(true);
            _grade_object.SetActive(false);
            _level_text.text = "";
        }
    }
}
