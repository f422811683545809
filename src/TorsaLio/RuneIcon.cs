/*
 * Builds and drives a rune slot icon from a prefab loaded out of the "98_popup" bundle, in a large
 * or a small variant. Each static factory parents the loaded object, stores the click callback
 * where one is given, then either calls one of the three RuneSetting overloads or sets the
 * empty-slot state itself. Every view has a normal half and a special half. Skill-based setups
 * pick the half from the skill's type (kActive or kSuper), and rune-based ones pick it from the
 * item type (kRune or kKingRune). Select, UnSelect and OnClick then act on whatever state the
 * factory left behind.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class RuneIcon : MonoBehaviour
    {
        /// <summary>
        /// The _normal_* fields belong to the half used for kActive skills and kRune items, and the
        /// _special_* fields to the half for kSuper skills and kKingRune items. The icon images are
        /// switched on only once a rune sprite has been assigned.
        /// </summary>
        [SerializeField]
        Image _normal_icon_image;
        [SerializeField]
        Image _special_icon_image;

        [SerializeField]
        GameObject _normal_selected_object;
        [SerializeField]
        GameObject _special_selected_object;

        /// <summary>
        /// Plus markers appear on slots that have no rune yet, and are hidden again when a rune
        /// sprite is shown.
        /// </summary>
        [SerializeField]
        GameObject _normal_plus_obj;
        [SerializeField]
        GameObject _special_plus_obj;

        /// <summary>
        /// These are the root objects of the two halves; code that picks a half turns one on and
        /// the other off.
        /// </summary>
        [SerializeField]
        GameObject _normal_obj;
        [SerializeField]
        GameObject _special_obj;

        const string kSlotBoxBundlePath = "98_popup";
        const string kResourcePath = "RuneIcon";
        const string kResourcePathSmall = "RuneIcon_small";

        /// <summary>
        /// This is null when a factory gets no callback, and in that case OnClick does nothing.
        /// </summary>
        Action<RuneIcon> _click_event;

        /// <summary>
        /// This holds the raw slot number cast to the enum. C# allows any int in that cast, so
        /// slotindex hands back exactly the number the factory received, even outside 0 to 4.
        /// </summary>
        Rune_Slot_Type _rune_slot_type;

        /// <summary>
        /// This stays null for icons built by the rune_id factories, which never set a skill.
        /// </summary>
        UserData.Skill _skill;
        int _skill_index;
        /// <summary>
        /// The value -1 means no rune. It stays -1 for empty icons and skillindex-built icons, and
        /// also when the slot lies past the end of the skill's rune list.
        /// </summary>
        int _rune_index = -1;

        public UserData.Skill skill
        {
            get { return _skill; }
        }

        public int slotindex
        {
            get { return (int)_rune_slot_type; }
        }

        public int rune_id
        {
            get { return _rune_index; }
        }

        public enum Rune_Slot_Type
        {
            Rune_slot_01,
            Rune_slot_02,
            Rune_slot_03,
            Rune_slot_04,
            Rune_slot_05
        }

        /// <summary>
        /// Looks up the skill's data on every call to decide which selection highlight to show. It
        /// needs _skill to be set, so it applies only to icons built from a skill or a skill index.
        /// A skill type other than kActive or kSuper changes nothing.
        /// </summary>
        public void Select()
        {
            ExcelSheetData.skillData data = Hub.data_mgr.GetSkillData(_skill.data_id);
            if(data.SkillType == ExcelSheetData.SkillType.kActive)
            {
                _normal_selected_object.SetActive(true);
            }
            if (data.SkillType == ExcelSheetData.SkillType.kSuper)
            {
                _special_selected_object.SetActive(true);
            }
        }
        /// <summary>
        /// Mirror of Select that hides the same highlight, using the same per-call skill type
        /// lookup.
        /// </summary>
        public void UnSelect()
        {
            ExcelSheetData.skillData data = Hub.data_mgr.GetSkillData(_skill.data_id);
            if (data.SkillType == ExcelSheetData.SkillType.kActive)
            {
                _normal_selected_object.SetActive(false);
            }
            if (data.SkillType == ExcelSheetData.SkillType.kSuper)
            {
                _special_selected_object.SetActive(false);
            }
        }
        public static RuneIcon Create(Transform parent, UserData.Skill skill, int slotindex, Action<RuneIcon> click_event)
        {
            // The loaded object is parented with worldPositionStays false, so it keeps its prefab
            // local layout under the new parent rather than its world position.
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(parent, false);

            RuneIcon item = obj.GetComponent<RuneIcon>();
            item._click_event = click_event;
            // RuneSetting reads the skill's rune list at slotindex to choose between a rune sprite
            // and the plus marker.
            item.RuneSetting(skill,slotindex);

            return item;
        }

        public static RuneIcon Create(Transform parent, int skillindex, int slotindex,  Action<RuneIcon> click_event)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(parent, false);

            RuneIcon item = obj.GetComponent<RuneIcon>();
            item._click_event = click_event;
            // This only records a placeholder skill holding the id, plus the slot. No half, sprite
            // or marker is switched, so the prefab's default look is shown.
            item.RuneSetting(skillindex, slotindex);

            return item;
        }

        /// <summary>
        /// Display-only factory: it stores no click callback and no skill, so only rune_id and the
        /// item-type look are set.
        /// </summary>
        public static RuneIcon Create(Transform parent, int rune_id)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(parent, false);

            RuneIcon item = obj.GetComponent<RuneIcon>();
            item.RuneSetting(rune_id);

            return item;
        }

        public static RuneIcon CreateEmpty(Transform parent, UserData.Skill skill, int slotindex, Action<RuneIcon> click_event)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(parent, false);

            RuneIcon item = obj.GetComponent<RuneIcon>();
            item._click_event = click_event;
            // For an empty slot, the skill and slot are set directly and _rune_index stays -1.
            // Only the plus marker of the matching half is turned on, while the half roots keep
            // their prefab state.
            item._skill = skill;
            item._rune_slot_type = (Rune_Slot_Type)slotindex;

            ExcelSheetData.skillData data = Hub.data_mgr.GetSkillData(skill.data_id);
            if (data.SkillType == ExcelSheetData.SkillType.kActive)
            {
                item._normal_plus_obj.SetActive(true);
            }
            if (data.SkillType == ExcelSheetData.SkillType.kSuper)
            {
                item._special_plus_obj.SetActive(true);
            }

            return item;
        }

        /// <summary>
        /// Same flow as the large factories but from the RuneIcon_small prefab; the callback may be
        /// omitted.
        /// </summary>
        public static RuneIcon CreateSmall(Transform parent, UserData.Skill skill, int slotindex, Action<RuneIcon> click_event = null)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePathSmall) as GameObject;
            obj.transform.SetParent(parent, false);

            RuneIcon item = obj.GetComponent<RuneIcon>();
            item._click_event = click_event;
            item.RuneSetting(skill, slotindex);

            return item;
        }

        public static RuneIcon CreateSmall(Transform parent, int skillindex, int slotindex, Action<RuneIcon> click_event)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePathSmall) as GameObject;
            obj.transform.SetParent(parent, false);

            RuneIcon item = obj.GetComponent<RuneIcon>();
            item._click_event = click_event;
            item.RuneSetting(skillindex, slotindex);

            return item;
        }

        public static RuneIcon CreateSmall(Transform parent, int rune_id)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePathSmall) as GameObject;
            obj.transform.SetParent(parent, false);

            RuneIcon item = obj.GetComponent<RuneIcon>();
            item.RuneSetting(rune_id);

            return item;
        }

        public static RuneIcon CreateSmallEmpty(Transform parent, UserData.Skill skill, int slotindex, Action<RuneIcon> click_event = null)
        {
            GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePathSmall) as GameObject;
            obj.transform.SetParent(parent, false);

            RuneIcon item = obj.GetComponent<RuneIcon>();
            item._click_event = click_event;
            item._skill = skill;
            item._rune_slot_type = (Rune_Slot_Type)slotindex;

            // Unlike CreateEmpty, the small empty icon also switches the half roots, so it does
            // not depend on the prefab's defaults for them.
            ExcelSheetData.skillData data = Hub.data_mgr.GetSkillData(skill.data_id);
            if (data.SkillType == ExcelSheetData.SkillType.kActive)
            {
                item._normal_obj.SetActive(true);
                item._special_obj.SetActive(false);
                item._normal_plus_obj.SetActive(true);
            }
            if (data.SkillType == ExcelSheetData.SkillType.kSuper)
            {
                item._normal_obj.SetActive(false);
                item._special_obj.SetActive(true);
                item._special_plus_obj.SetActive(true);
            }

            return item;
        }

        void RuneSetting(UserData.Skill skill, int slotindex)
        {
            _skill = skill;
            _rune_slot_type = (Rune_Slot_Type)slotindex;
            // Example: with a rune list of 2 ids and slotindex 3, the result is -1. The block
            // below is then skipped, leaving the images and plus markers as the prefab had them.
            _rune_index = skill.rune_data_id_list.Count > slotindex ? skill.rune_data_id_list[slotindex] : -1;

            ExcelSheetData.skillData data = Hub.data_mgr.GetSkillData(skill.data_id);
            if (data.SkillType == ExcelSheetData.SkillType.kActive)
            {
                _normal_obj.SetActive(true);
                _special_obj.SetActive(false);
            }
            if (data.SkillType == ExcelSheetData.SkillType.kSuper)
            {
                _normal_obj.SetActive(false);
                _special_obj.SetActive(true);
            }

            // An id above 0 gets the item's sprite from the icon bundle chosen by its item class,
            // and the plus is hidden. An id of 0 or below counts as an empty slot and shows the
            // plus of the skill's half.
            if (skill.rune_data_id_list.Count > slotindex)
            {
                if (skill.rune_data_id_list[slotindex] > 0)
                {
                    ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(skill.rune_data_id_list[slotindex]);
                    if (data.SkillType == ExcelSheetData.SkillType.kActive)
                    {
                        _normal_icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
                        _normal_icon_image.gameObject.SetActive(true);
                        _normal_plus_obj.SetActive(false);
                    }
                    if (data.SkillType == ExcelSheetData.SkillType.kSuper)
                    {
                        _special_icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
                        _special_icon_image.gameObject.SetActive(true);
                        _special_plus_obj.SetActive(false);
                    }
                }
                else
                {
                    if (data.SkillType == ExcelSheetData.SkillType.kActive)
                    {
                        _normal_plus_obj.SetActive(true);
                    }
                    if (data.SkillType == ExcelSheetData.SkillType.kSuper)
                    {
                        _special_plus_obj.SetActive(true);
                    }
                }
            }
        }

        void RuneSetting(int skillindex, int slotindex)
        {
            // Builds a fresh Skill with only data_id set, so Select and UnSelect can still look up
            // the skill type. Nothing reads the rune list of this object.
            UserData.Skill skill = new UserData.Skill();
            skill.data_id = skillindex;
            _skill = skill;
            _rune_slot_type = (Rune_Slot_Type)slotindex;
        }

        /// <summary>
        /// Chooses the half by item type rather than skill type; an item of any other type sets
        /// only _rune_index.
        /// </summary>
        void RuneSetting(int rune_id)
        {
            _rune_index = rune_id;

            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(rune_id);
            if (item_data.ItemType == ExcelSheetData.ItemType.kRune)
            {
                _normal_obj.SetActive(true);
                _special_obj.SetActive(false);
                _normal_icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
                _normal_icon_image.gameObject.SetActive(true);
                _normal_plus_obj.SetActive(false);
            }
            if (item_data.ItemType == ExcelSheetData.ItemType.kKingRune)
            {
                _normal_obj.SetActive(false);
                _special_obj.SetActive(true);
                _special_icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetItemIconBundlePath((int)item_data.Class), item_data.File);
                _special_icon_image.gameObject.SetActive(true);
                _special_plus_obj.SetActive(false);
            }
        }

        /// <summary>
        /// Hands this icon to the stored callback, so the receiver can read skill, slotindex and
        /// rune_id from it.
        /// </summary>
        public void OnClick()
        {
            if (_click_event != null)
            {
                _click_event(this);
            }
        }
    }
}
