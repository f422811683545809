/*
 * Shows one skill as a card with its icon, its name and its equipped rune slots, and reports
 * clicks to a callback. Create loads the prefab under a parent, stores the callback and calls
 * UpdateIcon. UpdateIcon keeps the skill for skill_info and lays out the card according to the
 * skill type in its hero skill data. The rune slots mirror the skill's rune id list through
 * RuneIcon, and OnClickSelect only toggles the highlight object.
 */
using TorsaLio;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class SkillRuneFrame : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "skill_rune_frame_(new)";

        /// <summary>
        /// Three slot parents for active skills and two for super skills, indexed by rune slot
        /// position.
        /// </summary>
        [SerializeField] private Transform[] _rune_equip_normal_info_list = new Transform[3];
        [SerializeField] private Transform[] _rune_equip_special_info_list = new Transform[2];

        [SerializeField] private Text _name_text;
        [SerializeField] private GameObject _select_obj;

        [SerializeField] private GameObject _normal_back;
        [SerializeField] private GameObject _special_back;
        [SerializeField] private Image _skill_icon;
        [SerializeField] private GameObject _rune_normal_obj;
        [SerializeField] private GameObject _rune_special_obj;
        
        public TorsaLio.UserData.Skill skill_info
        {
            get { return _skill; }
        }

        /// <summary>
        /// Set by UpdateIcon and exposed read-only through skill_info, so the click receiver can
        /// tell which skill the card shows.
        /// </summary>
        private TorsaLio.UserData.Skill _skill;
        
        public delegate void OnClickEvent(SkillRuneFrame rune);
        private OnClickEvent _click_delegate;

        public static SkillRuneFrame Create(Transform parent, TorsaLio.UserData.Skill skill, OnClickEvent click)
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            
            obj.transform.SetParent(parent, false);

            SkillRuneFrame frame = obj.GetComponent<SkillRuneFrame>();
            frame._click_delegate = click;
            
            frame.UpdateIcon(skill);
            return frame;
        }

        void UpdateIcon(TorsaLio.UserData.Skill skill_info)
        {
            _skill = skill_info;
            
            ExcelSheetData.hero_skillData hero_skill_data = Hub.data_mgr.GetHeroSkillData(skill_info.data_id);
            
            // Any type other than kActive gets the special background and rune group. Rune icons
            // below, however, are created only for kActive and kSuper.
            if (hero_skill_data.SkillType == ExcelSheetData.SkillType.kActive)
            {
                _normal_back.SetActive(true);
                _special_back.SetActive(false);
                _rune_normal_obj.SetActive(true);
                _rune_special_obj.SetActive(false);
            }
            else
            {
                _normal_back.SetActive(false);
                _special_back.SetActive(true);
                _rune_normal_obj.SetActive(false);
                _rune_special_obj.SetActive(true);
            }

            _skill_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroSkillIconBundlePath(),
                    hero_skill_data.File);
            
            //장착된 룬
            for (int i = 0; i < skill_info.rune_data_id_list.Count; i++)
            {
                // A positive id draws the equipped rune in its slot, and zero or less draws an
                // empty slot. For super skills, only indices below the two special slots are drawn
                // empty. For example, {0, 7, 0} on an active skill leaves slots 0 and 2 empty, and
                // slot 1 shows rune 7.
                if (skill_info.rune_data_id_list[i] > 0)
                {
                    if (hero_skill_data.SkillType == ExcelSheetData.SkillType.kActive)
                    {
                        RuneIcon.CreateSmall(_rune_equip_normal_info_list[i], skill_info, i);
                    }

                    if (hero_skill_data.SkillType == ExcelSheetData.SkillType.kSuper)
                    {
                        RuneIcon.CreateSmall(_rune_equip_special_info_list[i], skill_info, i);
                    }
                }
                else
                {
                    if (hero_skill_data.SkillType == ExcelSheetData.SkillType.kActive)
                    {
                        RuneIcon.CreateSmallEmpty(_rune_equip_normal_info_list[i], skill_info, i);
                    }

                    if (hero_skill_data.SkillType == ExcelSheetData.SkillType.kSuper && i < _rune_equip_special_info_list.Length)
                    {
                        RuneIcon.CreateSmallEmpty(_rune_equip_special_info_list[i], skill_info, i);
                    }
                }
            }

            hero_skill_data = Hub.data_mgr.GetHeroSkillData(skill_info.data_id);
            _name_text.text = hero_skill_data.Name;
        }

        /// <summary>
        /// Passes this card to the stored delegate. Without a delegate, clicks do nothing.
        /// </summary>
        public void OnClick()
        {
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }

        /// <summary>
        /// Called with true or false to show or clear this card's highlight.
        /// </summary>
        public void OnClickSelect(bool bselect)
        {
            _select_obj.SetActive(bselect);
        }
    }
}
