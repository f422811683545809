/*
 * Fills a skill detail panel from a SkillIcon's skill and its two data-sheet rows, and ties the
 * panel's lifetime to EscapeManager's stack. Show must come first: it stores the icon, activates
 * the panel, builds the UI through ApplyUI, pushes EscapeClose and sets _is_escape_close_apply.
 * Rune slots are filled through RuneIcon, with OnClickRuneInfo as their click handler. Closing
 * always ends in RunClose, which invokes the callback given to SetEvent and hides the panel. The
 * flag decides whether the escape-stack entry still has to be popped, either by OnClickClose or by
 * OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio;
using TorsaLio.UserData;

namespace TorsaLio
{
    public class SkillDetailInfo : MonoBehaviour
    {
        /// <summary>
        /// Three slot parents for active skills and two for super skills. ApplyUI indexes them by
        /// rune slot position, so each array must cover every slot index that the skill's rune list
        /// reaches for that type.
        /// </summary>
        [SerializeField] private Transform[] _skillinfo_normal_rune_list = new Transform[3];
        [SerializeField] private Transform[] _skillinfo_special_rune_list = new Transform[2];
        [SerializeField] private Text _skillinfo_name;
        [SerializeField] private Image _skillinfo_icon;

        [SerializeField] private Text _skillinfo_normal_attack;
        [SerializeField] private Text _skillinfo_magic_attack;
        [SerializeField] private Text _skillinfo_use_mp;
        [SerializeField] private Text _skillinfo_cooltime;
        [SerializeField] private Text _skillinfo_desc;

        [SerializeField] private GameObject _skillinfo_normal_rune_frame;
        [SerializeField] private GameObject _skillinfo_special_rune_frame;

        [SerializeField] private Text _skillinfo_setrune_name;
        [SerializeField] private Text _skillinfo_setrune_desc;

        [SerializeField] private Text _equip_rune_title;
        [SerializeField] private Text _rune_info_not;
        private SkillIcon _skill_icon;

        private Action<SkillIcon> _close_event;
        /// <summary>
        /// True while EscapeClose sits on EscapeManager's stack for this panel. It is set in Show
        /// and cleared in EscapeClose before the panel hides.
        /// </summary>
        private bool _is_escape_close_apply { get; set; }

        /// <summary>
        /// The callback receives the shown SkillIcon when the panel closes. Without it, RunClose
        /// only hides the panel.
        /// </summary>
        public void SetEvent(Action<SkillIcon> close_event)
        {
            _close_event = close_event;
        }
        
        public void Show(SkillIcon skill_icon)
        {
            _skill_icon = skill_icon;
            gameObject.SetActive(true);
            ApplyUI();

            _is_escape_close_apply = true;
            // Registers EscapeClose on EscapeManager's stack. The entry leaves the stack again
            // through OnClickClose or OnDisable.
            EscapeManager.instance.Push(EscapeClose);
        }

        void ApplyUI()
        {
            TorsaLio.UserData.Skill skill = _skill_icon.skill;
            // Both rows are looked up by the same data id. skillData supplies the numbers and the
            // skill type, and hero_skillData supplies the name, the icon file and the description.
            ExcelSheetData.skillData skill_data = Hub.data_mgr.GetSkillData(skill.data_id);
            ExcelSheetData.hero_skillData hero_skill_data = Hub.data_mgr.GetHeroSkillData(skill.data_id);

            _skillinfo_name.text = hero_skill_data.Name;
            _skillinfo_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroSkillIconBundlePath(),
                hero_skill_data.File);

            _skillinfo_normal_attack.text = skill_data.AttackDamageAdd.ToString();
            _skillinfo_magic_attack.text = skill_data.SpellDamageAdd.ToString();
            _skillinfo_use_mp.text = skill_data.MpUse.ToString();
            _skillinfo_cooltime.text = skill_data.CoolingTime.ToString();
            _skillinfo_desc.text = hero_skill_data.Description;

            // Only kActive and kSuper switch the frames. For any other type, both frames keep
            // whatever active state they already had.
            if (skill_data.SkillType == ExcelSheetData.SkillType.kActive)
            {
                _skillinfo_normal_rune_frame.SetActive(true);
                _skillinfo_special_rune_frame.SetActive(false);
            }

            if (skill_data.SkillType == ExcelSheetData.SkillType.kSuper)
            {
                _skillinfo_normal_rune_frame.SetActive(false);
                _skillinfo_special_rune_frame.SetActive(true);
            }

            // A skill with no rune entries at all gets every slot of its type drawn empty: three
            // slots for active skills, two for super skills.
            if (skill.rune_data_id_list.Count == 0)
            {
                if (skill_data.SkillType == ExcelSheetData.SkillType.kActive)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        RuneIcon.CreateSmallEmpty(_skillinfo_normal_rune_list[i], skill, i, OnClickRuneInfo);
                    }
                }

                if (skill_data.SkillType == ExcelSheetData.SkillType.kSuper)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        RuneIcon.CreateSmallEmpty(_skillinfo_special_rune_list[i], skill, i, OnClickRuneInfo);
                    }
                }
            }
            else
            {
                // Each entry fills the slot at the same index. A positive id draws the equipped
                // rune, and zero or less draws an empty slot. For a super skill with entries {5,
                // 0, 0}, slot 0 shows rune 5 and slot 1 is empty. Index 2 is skipped by the length
                // check, because only two special slots exist.
                for (int i = 0; i < skill.rune_data_id_list.Count; i++)
                {
                    if (skill.rune_data_id_list[i] > 0)
                    {
                        if (skill_data.SkillType == ExcelSheetData.SkillType.kActive)
                        {
                            RuneIcon.CreateSmall(_skillinfo_normal_rune_list[i], skill, i, OnClickRuneInfo);
                        }

                        if (skill_data.SkillType == ExcelSheetData.SkillType.kSuper)
                        {
                            RuneIcon.CreateSmall(_skillinfo_special_rune_list[i], skill, i, OnClickRuneInfo);
                        }
                    }
                    else
                    {
                        if (skill_data.SkillType == ExcelSheetData.SkillType.kActive)
                        {
                            RuneIcon.CreateSmallEmpty(_skillinfo_normal_rune_list[i], skill, i, OnClickRuneInfo);
                        }

                        if (skill_data.SkillType == ExcelSheetData.SkillType.kSuper && i < _skillinfo_special_rune_list.Length)
                        {
                            RuneIcon.CreateSmallEmpty(_skillinfo_special_rune_list[i], skill, i, OnClickRuneInfo);
                        }
                    }
                }
            }

            // Boss skills show no rune slots. Both frames are hidden after being filled, the
            // set-rune texts are cleared, and _rune_info_not is shown in place of the equip title.
            if (_skill_icon.is_boss_skill)
            {
                _skillinfo_normal_rune_frame.SetActive(false);
                _skillinfo_special_rune_frame.SetActive(false);

                _skillinfo_setrune_name.text = "";
                _skillinfo_setrune_desc.text = "";
                _equip_rune_title.gameObject.SetActive(false);
                _rune_info_not.gameObject.SetActive(true);
            }
            else
            {
                _equip_rune_title.gameObject.SetActive(true);
                _rune_info_not.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Slots whose rune_id is zero or less are ignored. A filled slot opens the rune info
        /// popup, parented to the clicked icon's transform.
        /// </summary>
        public void OnClickRuneInfo(RuneIcon rune_icon)
        {
            if (rune_icon.rune_id > 0)
            {
                Transform popup_parent = rune_icon.transform;
                SkillEnchantRuneInfoPopup.Open(rune_icon, popup_parent, 2);
            }
        }

        /// <summary>
        /// If the panel is disabled while its escape entry is still registered, that entry is
        /// popped here. This keeps the stack from holding a handler for a hidden panel.
        /// </summary>
        private void OnDisable()
        {
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Pop();
            }
        }

        /// <summary>
        /// When the escape entry is registered, the top action is popped and compared with
        /// EscapeClose. If it matches, it runs, which clears the flag and closes the panel.
        /// Otherwise another handler sits above this panel's entry: the next entry is popped and
        /// invoked, and the first action is pushed back on top.
        /// </summary>
        public void OnClickClose()
        {
            if (_is_escape_close_apply)
            {
                Action action = EscapeManager.instance.Pop();
                if (action != EscapeClose)
                {
                    EscapeManager.instance.Pop()();
                    EscapeManager.instance.Push(action);
                }
                else
                {
                    action();
                }
            }
            else
            {
                RunClose();
            }
        }

        void RunClose()
        {
            // The close callback runs before the panel is hidden, so it still sees the panel
            // active.
            if (_close_event != null)
                _close_event(_skill_icon);

            if (gameObject != null)
                gameObject.SetActive(false);
        }

        void EscapeClose()
        {
            // The flag is cleared first so that the OnDisable triggered by hiding the panel does
            // not pop the stack a second time. OnClickClose has already popped this entry before
            // calling here.
            _is_escape_close_apply = false;
            RunClose();
        }
    }
}
