/*
 * Builds a page of five skill slots for the selected hero, each with its rune slots, and drives
 * the job-change request chain with the game server. Create loads the prefab, stores the two click
 * callbacks and calls Skill_Setting. Skill_Setting picks the page's five entries from the class's
 * hero skill list and creates one SkillIcon plus several RuneIcons per slot. Clicks on icons are
 * forwarded to the stored callbacks; SelectSkill and SelectRune then move the highlight across all
 * icons. While attached to the game proxy, between Start and OnDestroy, ProcessReceivedMessage
 * steps through the server replies from starting the job-change stage to applying the changed
 * hero.
 */
using System.Collections.Generic;
using TorsaLio;
using TorsaLio.GameServer;
using TorsaLio.UserData;
using UnityEngine;
using UnityEngine.UI;
using Hero = TorsaLio.UserData.Hero;

namespace TorsaLio
{
    public class SkillFrame : BaseScene, TorsaLio.GameServer.Stub
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "skill_frame";
        [SerializeField] private GameObject _skill_frame;
        /// <summary>
        /// Five skill slot parents, indexed by a skill's position within the page (0 to 4).
        /// </summary>
        public List<Transform> _skill_transform_list = new List<Transform>();
        /// <summary>
        /// Rune slot parents, one list per skill slot. Skill_Setting uses three entries of the
        /// lists for slots 0 to 3 and two entries of _skill_rune_list_05 for slot 4.
        /// </summary>
        public List<Transform> _skill_rune_list_01 = new List<Transform>();
        public List<Transform> _skill_rune_list_02 = new List<Transform>();
        public List<Transform> _skill_rune_list_03 = new List<Transform>();
        public List<Transform> _skill_rune_list_04 = new List<Transform>();
        public List<Transform> _skill_rune_list_05 = new List<Transform>();
        
        [Header("Skill")][SerializeField] private Text _skill_class_text;

        /// <summary>
        /// Icons created by Skill_Setting, in page order. SelectSkill and SelectRune walk this list
        /// to move the highlight.
        /// </summary>
        private List<SkillIcon> _skill_icon_list = new List<SkillIcon>();
        /// <summary>
        /// RuneIcons created for each skill slot, kept in one list per slot so the selection
        /// methods can reach every rune icon on the page.
        /// </summary>
        private List<RuneIcon> _rune_info_list_01 = new List<RuneIcon>();
        private List<RuneIcon> _rune_info_list_02 = new List<RuneIcon>();
        private List<RuneIcon> _rune_info_list_03 = new List<RuneIcon>();
        private List<RuneIcon> _rune_info_list_04 = new List<RuneIcon>();
        private List<RuneIcon> _rune_info_list_05 = new List<RuneIcon>();

        private SkillIcon _selected_skill_icon = null;
        private RuneIcon _select_rune_icon = null;

        public delegate void OnClickSkillIcon(SkillIcon skill_icon);
        private OnClickSkillIcon _click_skillicon_delegate;
       
        public delegate void OnClickRuneIcon(RuneIcon icon);
        private OnClickRuneIcon _click_runeicon_delegate;

        /// <summary>
        /// Registers this frame with the game proxy so that server replies reach
        /// ProcessReceivedMessage. OnDestroy detaches it again.
        /// </summary>
        void Start()
        {
            Hub.game_proxy.AttachStub(this);
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        /// <summary>
        /// Callers receive a frame already filled for the page numbered framecount. The two
        /// delegates receive the icons the user clicks.
        /// </summary>
        public static SkillFrame Create(Transform parent, ExcelSheetData.heroData hero_data, int framecount,  OnClickSkillIcon skillicon_delegate, OnClickRuneIcon runeicon_delegate )
        {
            GameObject skillframe_obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;

            skillframe_obj.transform.SetParent(parent, false);

            SkillFrame skillframe = skillframe_obj.GetComponent<SkillFrame>();
            skillframe._click_skillicon_delegate = skillicon_delegate;
            skillframe._click_runeicon_delegate = runeicon_delegate;
            skillframe.Skill_Setting(hero_data, framecount);
            return skillframe;
        }

        void Skill_Setting(ExcelSheetData.heroData hero_data,int framecount)
        {
            // Only the skill icon list is reset before rebuilding. The rune icon lists keep
            // whatever entries they already hold.
            _skill_icon_list.Clear();

            _skill_frame.SetActive(true);
            Hero hero = Hub.user._selected_hero;

            // The list is indexed by absolute position, so it needs at least (framecount + 1) * 5
            // entries for the requested page.
            List<ExcelSheetData.hero_skillData> hero_skill_list = Hub.data_mgr.GetHeroSkillDataList(hero_data.Class);

            _skill_class_text.text = Hub.user._selected_hero._hero_data.Name;

            // Page framecount covers list indices from framecount * 5 up to, but not including,
            // (framecount + 1) * 5. For framecount 1 that is indices 5 to 9, shown in slots 0 to
            // 4.
            int rangstart = framecount * 5;
            int rangend = (framecount + 1) * 5;

            int skill_icon_frame_id = 0;
            for (int i = rangstart; i < rangend; i++)
            {
                // An entry whose ID is zero or less leaves its slot empty. skill_icon_frame_id
                // still advances, so later skills keep their slot positions.
                if (hero_skill_list[i].ID > 0)
                {
                    // A skill the hero owns is shown from its Skill object, with its equipped
                    // runes, and is unlocked. Otherwise a placeholder built from the data id is
                    // shown locked.
                    if (hero._skills.ContainsKey(hero_skill_list[i].ID))
                    {
                        _skill_icon_list.Add(SkillIcon.Create(_skill_transform_list[skill_icon_frame_id], hero._skills[hero_skill_list[i].ID], OnClickSkill));

                        // Slots 0 to 3 each take three rune icons, one per slot index j, stored in
                        // the list that belongs to that skill slot.
                        for (int j = 0; j < 3; j++)
                        {
                            if (skill_icon_frame_id == 0)
                            {
                                _rune_info_list_01.Add(RuneIcon.Create(_skill_rune_list_01[j], hero._skills[hero_skill_list[i].ID],j, OnClickRune));
                            }
                            else if (skill_icon_frame_id == 1)
                            {
                                _rune_info_list_02.Add(RuneIcon.Create(_skill_rune_list_02[j], hero._skills[hero_skill_list[i].ID], j, OnClickRune));
                            }
                            else if (skill_icon_frame_id == 2)
                            {
                                _rune_info_list_03.Add(RuneIcon.Create(_skill_rune_list_03[j], hero._skills[hero_skill_list[i].ID], j, OnClickRune));
                            }
                            else if (skill_icon_frame_id == 3)
                            {
                                _rune_info_list_04.Add(RuneIcon.Create(_skill_rune_list_04[j], hero._skills[hero_skill_list[i].ID], j, OnClickRune));
                            }
                        }
                        // Only the last skill slot (index 4) takes rune icons in this loop, and it
                        // takes two.
                        for (int j = 0; j < 2; j++)
                        {
                            if (skill_icon_frame_id == 4)
                            {
                                _rune_info_list_05.Add(RuneIcon.Create(_skill_rune_list_05[j], hero._skills[hero_skill_list[i].ID], j, OnClickRune));
                            }
                        }

                        // Owned skills are flagged to display without the lock overlay.
                        _skill_icon_list[_skill_icon_list.Count - 1].lock_view = false;
                    }
                    else
                    {
                        // The overload that takes only an id creates a new Skill carrying that id,
                        // so the icon can still resolve the skill's data.
                        _skill_icon_list.Add(SkillIcon.Create(_skill_transform_list[skill_icon_frame_id], hero_skill_list[i].ID, OnClickSkill));

                        for (int j = 0; j < 3; j++)
                        {
                            if (skill_icon_frame_id == 0)
                            {
                                _rune_info_list_01.Add(RuneIcon.Create(_skill_rune_list_01[j], hero_skill_list[i].ID, j, OnClickRune));
                            }
                            else if (skill_icon_frame_id == 1)
                            {
                                _rune_info_list_02.Add(RuneIcon.Create(_skill_rune_list_02[j], hero_skill_list[i].ID, j, OnClickRune));
                            }
                            else if (skill_icon_frame_id == 2)
                            {
                                _rune_info_list_03.Add(RuneIcon.Create(_skill_rune_list_03[j], hero_skill_list[i].ID, j, OnClickRune));
                            }
                            else if (skill_icon_frame_id == 3)
                            {
                                _rune_info_list_04.Add(RuneIcon.Create(_skill_rune_list_04[j], hero_skill_list[i].ID, j, OnClickRune));
                            }
                        }
                        for (int j = 0; j < 2; j++)
                        {
                            if (skill_icon_frame_id == 4)
                            {
                                _rune_info_list_05.Add(RuneIcon.Create(_skill_rune_list_05[j], hero_skill_list[i].ID, j, OnClickRune));
                            }
                        }

                        // Skills the hero does not own are flagged as locked.
                        _skill_icon_list[_skill_icon_list.Count - 1].lock_view = true;
                    }
                }

                // Advances for every entry in the range, whether the slot is filled or not, so the
                // slot index is always i - rangstart.
                skill_icon_frame_id += 1;
            }
        }

        /// <summary>
        /// The delegate runs before the icon is stored as the selected one.
        /// </summary>
        void OnClickSkill(SkillIcon icon)
        {
            if (_click_skillicon_delegate != null)
            {
                _click_skillicon_delegate(icon);
            }
            _selected_skill_icon = icon;
        }

        void OnClickRune(RuneIcon icon)
        {
            if (_click_runeicon_delegate != null)
            {
                _click_runeicon_delegate(icon);
            }
            _select_rune_icon = icon;
        }

        /// <summary>
        /// Highlights each skill icon whose skill_data_id matches and clears every other skill icon
        /// and every rune icon. The result is that only the chosen skill stays highlighted.
        /// </summary>
        public void SelectSkill(int skill_id)
        {
            for (int i = 0; i < _skill_icon_list.Count; i++)
            {
                if (_skill_icon_list[i].skill_data_id == skill_id)
                {
                    _skill_icon_list[i].Select();
                }
                else
                {
                    _skill_icon_list[i].UnSelect();
                }
            }

            for (int i = 0; i < _rune_info_list_01.Count; i++)
            {
                _rune_info_list_01[i].UnSelect();
            }
            for (int i = 0; i < _rune_info_list_02.Count; i++)
            {
                _rune_info_list_02[i].UnSelect();
            }
            for (int i = 0; i < _rune_info_list_03.Count; i++)
            {
                _rune_info_list_03[i].UnSelect();
            }
            for (int i = 0; i < _rune_info_list_04.Count; i++)
            {
                _rune_info_list_04[i].UnSelect();
            }
            for (int i = 0; i < _rune_info_list_05.Count; i++)
            {
                _rune_info_list_05[i].UnSelect();
            }
        }

        /// <summary>
        /// Clears every skill icon highlight. A rune icon is highlighted only when its skill's
        /// data_id equals rune_id and its slotindex equals slotindex; every other rune icon is
        /// cleared.
        /// </summary>
        public void SelectRune(int slotindex, int rune_id)
        {
            for (int i = 0; i < _skill_icon_list.Count; i++)
            {
                _skill_icon_list[i].UnSelect();
            }

            for (int i = 0; i < _rune_info_list_01.Count; i++)
            {
                if (_rune_info_list_01[i].skill.data_id == rune_id &&
                    _rune_info_list_01[i].slotindex == slotindex)
                {
                    _rune_info_list_01[i].Select();
                }
                else
                {
                    _rune_info_list_01[i].UnSelect();
                }
            }
            for (int i = 0; i < _rune_info_list_02.Count; i++)
            {
                if (_rune_info_list_02[i].skill.data_id == rune_id &&
                    _rune_info_list_02[i].slotindex == slotindex)
                {
                    _rune_info_list_02[i].Select();
                }
                else
                {
                    _rune_info_list_02[i].UnSelect();
                }
            }
            for (int i = 0; i < _rune_info_list_03.Count; i++)
            {
                if (_rune_info_list_03[i].skill.data_id == rune_id &&
                    _rune_info_list_03[i].slotindex == slotindex)
                {
                    _rune_info_list_03[i].Select();
                }
                else
                {
                    _rune_info_list_03[i].UnSelect();
                }
            }
            for (int i = 0; i < _rune_info_list_04.Count; i++)
            {
                if (_rune_info_list_04[i].skill.data_id == rune_id &&
                    _rune_info_list_04[i].slotindex == slotindex)
                {
                    _rune_info_list_04[i].Select();
                }
                else
                {
                    _rune_info_list_04[i].UnSelect();
                }
            }
            for (int i = 0; i < _rune_info_list_05.Count; i++)
            {
                if (_rune_info_list_05[i].skill.data_id == rune_id &&
                    _rune_info_list_05[i].slotindex == slotindex)
                {
                    _rune_info_list_05[i].Select();
                }
                else
                {
                    _rune_info_list_05[i].UnSelect();
                }
            }
        }

        public void OnClickChangeJob(int hero_id)
        {
            // The level check uses the selected hero's own data row. hero_id is used only as the
            // argument of the server request.
            ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id);
            // A ChangeJobLV of zero or less returns here without sending a request.
            if (hero_data.ChangeJobLV <= 0)
            {
                return;
            }

            // The request is sent once the hero's level reaches ChangeJobLV. With ChangeJobLV 30,
            // a level-30 hero sends it and a level-29 hero does nothing.
            if (hero_data.ChangeJobLV <= Hub.user._selected_hero._level)
            {
                Hub.game_proxy.StartChangeJobStage(hero_id);
            }
        }

        /// <summary>
        /// Returns true when this frame handled the message and false for RMI ids it does not
        /// handle. Any error reply is shown as an error notice and counts as handled, whatever its
        /// RMI id.
        /// </summary>
        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            if (msg.error_code != TorsaLio.GameServer.ErrorCode.Success)
            {
                NoticePopup.OpenError( (int)msg.error_code, msg.error_msg);
                return true;
            }

            switch (msg.rmi_id)
            {
                // Each successful reply triggers the next step. Starting the stage leads to ending
                // it with success, and ending it leads to the job-change request. The job-change
                // reply reinitialises the selected hero from the returned data and returns to the
                // previous scene.
                case RmiID.kStartChangeJobStage:
                    {
                        bool bsuccess = true;
                        Hub.game_proxy.EndChangeJobStage(bsuccess);
                    }
                    return true;
                case RmiID.kEndChangeJobStage:
                    {
                        bool bsuccess = true;
                        Hub.game_proxy.ChangeJob(bsuccess);
                    }
                    return true;
                case RmiID.kChangeJob:
                    {
                        Hub.user._selected_hero.Init(msg.cmd_result.hero);
                        Hub.scene_mgr.BackScene();
                    }
                    return true;
            }
            return false;
        }
    }
}
