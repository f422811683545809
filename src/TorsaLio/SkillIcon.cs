/*
 * Displays one skill as an icon prefab, showing its sprite, name, lock, level requirement, equip
 * mark and selection highlight, plus a press-and-hold description tooltip and a timed effect. Both
 * Create overloads load the prefab under a parent, store a click callback and a Skill, and call
 * UpdateIcon. UpdateIcon reads the skill's two data rows and the selected hero. For a skill the
 * hero lacks, a new Skill holding only the data id stands in. Afterwards callers change the
 * highlight, equip and new marks through small setters, and SetTooltipMode switches the icon from
 * click input to tooltip input.
 */
using System;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class SkillIcon : MonoBehaviour
    {
        private const string kBundlePath = "91_etc";
        private const string kResourcePath = "skill_icon";
        private const string kTooltipBundlePath = "98_popup";
        private const string kTooltipPath = "pop_tooltip";
        [SerializeField] private GameObject _use_object;
        [SerializeField] private GameObject _not_use_object;
        [SerializeField] private Image _icon_image;
        [SerializeField] private GameObject _selected_object;
        [SerializeField] private GameObject _lock_object;
        [SerializeField] private Text _lock_level;
        [SerializeField] private GameObject _equip_object;
        [SerializeField] private GameObject _name_object;
        [SerializeField] private GameObject _new_object;

        [Header("SkillEffect")][SerializeField]
        private Transform _skill_effect_transform;

        [SerializeField] private GameObject _skill_effect;

        [Header("Tooltip")][SerializeField]
        private Transform _tooltip_transform;
        [SerializeField] private GameObject _click_collider;
        [SerializeField] private GameObject _tooltip_collider;

        /// <summary>
        /// The displayed skill. For the id-only overload this is a fresh Skill with only data_id
        /// set.
        /// </summary>
        private Skill _skill = null;
        
        private int _skill_data_id = 0;
        private int _servant_base_id = 0;

        private bool _name_view = false;
        /// <summary>
        /// Read by UpdateIcon to show or hide the lock overlay.
        /// </summary>
        private bool _lock_view = false;

        private Action<SkillIcon> _click_event = null;
        
        private GameObject _tooltip_obj = null;
        private GameObject _effect_obj = null;

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
        }

        public Skill skill
        {
            get { return _skill; }
            set { _skill = value; }
        }

        public int skill_data_id
        {
            get { return _skill_data_id; }
            set { _skill_data_id = value; }
        }

        public bool name_view
        {
            get { return _name_view; }
            set { _name_view = value; }
        }

        public bool lock_view
        {
            get { return _lock_view; }
            set { _lock_view = value; }
        }

        /// <summary>
        /// Read by SkillDetailInfo, which hides its rune slots for boss skills.
        /// </summary>
        public bool is_boss_skill { get; set; }

        /// <summary>
        /// Overload for a skill the caller already holds. skill must not be null, because its
        /// data_id is read here.
        /// </summary>
        public static SkillIcon Create(Transform parent, Skill skill, Action<SkillIcon> click_event = null)
        {
            GameObject icon_obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;

            icon_obj.transform.SetParent(parent, false);

            SkillIcon icon = icon_obj.GetComponent<SkillIcon>();

            icon._click_event = click_event;
            icon._skill = skill;
            icon._skill_data_id = skill.data_id;
            icon.UpdateIcon();

            return icon;
        }

        /// <summary>
        /// Overload for a skill known only by id. A new Skill carries the id so that UpdateIcon and
        /// the tooltip code can read _skill.data_id.
        /// </summary>
        public static SkillIcon Create(Transform parent, int skill_data_id, Action<SkillIcon> click_event)
        {
            GameObject icon_obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;

            icon_obj.transform.SetParent(parent, false);

            SkillIcon icon = icon_obj.GetComponent<SkillIcon>();

            icon._click_event = click_event;
            
            Skill new_skill = new Skill();
            new_skill.data_id = skill_data_id;
            
            icon._skill = new_skill;
            icon._skill_data_id = skill_data_id;
            icon.UpdateIcon();

            return icon;
        }

        public void SetServantBaseID(int base_id)
        {
            _servant_base_id = base_id;
            UpdateIcon();
        }

        public void UpdateIcon()
        {
            ExcelSheetData.skillData skill_data = Hub.data_mgr.GetSkillData(_skill.data_id);
            ExcelSheetData.hero_skillData hero_skill_data = Hub.data_mgr.GetHeroSkillData(_skill.data_id);

            // A Release value above zero shows the usable variant of the icon; otherwise the
            // unusable variant is shown.
            if (hero_skill_data.Release > 0)
            {
                _use_object.SetActive(true);
                _not_use_object.SetActive(false);
            }
            else
            {
                _use_object.SetActive(false);
                _not_use_object.SetActive(true);
            }

            _name_object.SetActive(name_view);
            
            Hero selected_hero = Hub.user._selected_hero;
            if (_skill != null)
            {
                bool equip = false;
                // Marks the icon as equipped when any non-null entry of the selected hero's
                // equipped-skill array has the same data id.
                for (int i = 0; i < selected_hero._equip_skill_list.Length; i++)
                {
                    if (selected_hero._equip_skill_list[i] != null &&selected_hero._equip_skill_list[i].data_id == _skill.data_id)
                    {
                        equip = true;
                    }
                }

                _equip_object.gameObject.SetActive(equip);
                _lock_object.SetActive(lock_view);

                // The level label appears only while the skill's OpenLV exceeds the hero's level.
                // With OpenLV 20, a level-15 hero sees "Lv.20" and a level-20 hero sees no label.
                if (hero_skill_data.OpenLV > selected_hero._level)
                {
                    _lock_level.text = "Lv." + hero_skill_data.OpenLV.ToString();
                    _lock_level.gameObject.SetActive(true);
                }
                else
                {
                    _lock_level.gameObject.SetActive(false);
                }

                ExcelSheetData.skillData selected_skill_data = Hub.data_mgr.GetSkillData(skill.data_id);
            }
            else
            {
                _equip_object.gameObject.SetActive(false);
                ExcelSheetData.skillData selected_skill_data = Hub.data_mgr.GetSkillData(_skill_data_id);

                hero_skill_data = Hub.data_mgr.GetHeroSkillData(_skill.data_id);
                _lock_object.SetActive(lock_view);
            }

            _name_object.GetComponent<Text>().text = hero_skill_data.Name;
            _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroSkillIconBundlePath(),
                hero_skill_data.File);

            // Every redraw clears the selection highlight, so Select must be called again after
            // UpdateIcon.
            _selected_object.SetActive(false);
        }

        public void Select()
        {
            _selected_object.SetActive(true);
        }

        public void UnSelect()
        {
            _selected_object.SetActive(false);
        }

        public void SetEquipObject(bool active)
        {
            _equip_object.SetActive(active);
        }

        public void SetNewView(bool flag)
        {
            _new_object.SetActive(flag);
        }

        public void OnClick()
        {
            if (_click_event != null)
                _click_event(this);
        }

        /// <summary>
        /// Only one effect plays at a time. The instance is destroyed after two seconds; after
        /// that, Unity's overloaded null comparison treats _effect_obj as null, so the effect can
        /// play again.
        /// </summary>
        public void SkillEffect()
        {
            if (_effect_obj != null)
            {
                return;
            }

            _effect_obj = ResourceManager.Load(_skill_effect) as GameObject;

            _effect_obj.transform.SetParent(_skill_effect_transform, false);

            GameObject.Destroy(_effect_obj, 2);
        }

        /// <summary>
        /// Tooltip mode hides the highlight and the lock, and swaps the click collider for the
        /// tooltip collider so that input reaches the tooltip handlers.
        /// </summary>
        public void SetTooltipMode()
        {
            _selected_object.SetActive(false);
            _lock_object.SetActive(false);
            _click_collider.SetActive(false);
            _tooltip_collider.SetActive(true);
        }

        /// <summary>
        /// A press while a tooltip object still exists does nothing. OnClickReleaseTooltip hides
        /// the tooltip and destroys it 0.2 seconds later, after which a new press can create one
        /// again.
        /// </summary>
        public void OnClickPressTooltip()
        {
            if (_tooltip_obj != null)
            {
                return;
            }

            _tooltip_obj =
                AssetBundleManager.Load(kTooltipBundlePath, kTooltipPath) as GameObject;

            _tooltip_obj.transform.SetParent(_tooltip_transform, false);
            uTools.uTweenPosition temp = _tooltip_obj.GetComponent<uTools.uTweenPosition>();

            Vector3 v = temp.cachedRectTransform.transform.localPosition;

            // Forces the tooltip image's alpha to 1 so it starts fully opaque.
            Color c = _tooltip_obj.gameObject.GetComponent<Image>().color;
            c.a = 1;
            _tooltip_obj.gameObject.GetComponent<Image>().color = c;

            if (_skill_data_id > 0)
            {
                ExcelSheetData.hero_skillData hero_skill_data = Hub.data_mgr.GetHeroSkillData(_skill.data_id);

                _tooltip_obj.GetComponent<ItemTooltipPopup>().StringSetting(hero_skill_data.Description);
            }

            // When _skill is set, this overwrites the text from the block above with the
            // description of the same skill.
            if (_skill != null)
            {
                ExcelSheetData.hero_skillData hero_skill_data = Hub.data_mgr.GetHeroSkillData(_skill.data_id);

                _tooltip_obj.GetComponent<ItemTooltipPopup>().StringSetting(hero_skill_data.Description);
            }

            // The tooltip rises 10 units from its prefab's local position over 0.3 seconds,
            // starting from tween factor 0.
            temp.duration = 0.3f;
            temp.factor = 0;
            temp.SetCurrentValueToStart();
            temp.from = new Vector3(v.x, v.y, v.z);
            temp.to = new Vector3(v.x, v.y + 10, v.z);
            temp.Play(uTools.PlayDirection.Forward);
        }

        /// <summary>
        /// Expects OnClickPressTooltip to have created the tooltip object.
        /// </summary>
        public void OnClickReleaseTooltip()
        {
            _tooltip_obj.gameObject.SetActive(false);

            GameObject.Destroy(_tooltip_obj, 0.2f);
        }
    }
}
