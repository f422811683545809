/*
 * Builds skill-button layouts, one ControlSkillStruct per control type, and keeps them in step.
 * SetControlType moves the chosen layout's root under the active button parent, parks the others
 * under the root transform and moves the shared tween object into the chosen layout's super blank
 * case. The icon-creation and visibility methods act on every layout, so switching layouts later
 * shows the same icons and states. Update refreshes the key-label texts of the entry at index 2
 * from the game options each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TorsaLio
{
	/// <summary>
	/// One layout's UI references; slots are indexed 0 to kSkillSlotCount - 1, where slot 4 holds
	/// the super skill and slot 5 the boss skill.
	/// </summary>
	[Serializable]
	class ControlSkillStruct
	{
		/// <summary>
		/// Sets the default length of the per-slot arrays below.
		/// </summary>
		public const Int32 kSkillSlotCount = 6;
		public GameObject _root_skill_btn;
		public Transform[] _skill_transform = new Transform[kSkillSlotCount];
		public Transform _skill_attack_transform;
		public Transform _skill_shift_transform;
		public Transform _skill_boss_transform;
		public GameObject[] _skill_key_name_obj = new GameObject[kSkillSlotCount];
		public Text[] _skill_key_name_text = new Text[kSkillSlotCount];
		public GameObject _skill_key_text_root;
		public GameObject _skill_shift_name_obj;
		public Text _skill_shift_name_text;
		public GameObject _super_blank_case;
		//락 오브젝트.
		public GameObject[] _lock_obj = new GameObject[kSkillSlotCount];
		//락 텍스트.
		public Text[] _lock_level_obj = new Text[kSkillSlotCount];
	}

	/// <summary>
	/// 스킬 버튼.
	/// </summary>
	public class ControlSkillSet : MonoBehaviour
	{
		/// <summary>
		/// 슈퍼 스킬 사용 가능 여부.
		/// </summary>
		public Boolean _can_super_skill
		{
			get; set;
		}

		#region Variable.

		/// <summary>
		/// One entry per control type; the index is the value passed to SetControlType.
		/// </summary>
		[SerializeField]
		private ControlSkillStruct[] _control_struct = new ControlSkillStruct[2];
		/// <summary>
		/// Parent that holds the layouts that are not selected.
		/// </summary>
		[SerializeField]
		private Transform _root_trans;
		/// <summary>
		/// Parent that holds the selected layout.
		/// </summary>
		[SerializeField]
		private Transform _bt_set_trans;
		/// <summary>
		/// Tween object moved into the selected layout's super blank case.
		/// </summary>
		[SerializeField]
		private Transform _utweener_trans;

        /// <summary>
        /// Defaults to 0 until SetControlType is called; VisibleRooteSkillSet reads it.
        /// </summary>
        private Int32 _control_type;
        #endregion Variable

        #region Public Method.

        /// <summary>
        /// Reparents every layout, then shows only the selected one, and only if the game world
        /// allows skill buttons.
        /// </summary>
        public void SetControlType(Int32 control_type)
        {
            _control_type = control_type;

            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
				_control_struct[i]._root_skill_btn.name = "bt_skill_set";
				if (_control_type == i)
				{
					// Passing false keeps local position and scale, so the layout keeps its own
					// placement inside the new parent.
					_control_struct[i]._root_skill_btn.transform.SetParent(_bt_set_trans.transform, false);
				}
				else
				{
					_control_struct[i]._root_skill_btn.transform.SetParent(_root_trans.transform, false);
				}
			}

			for (Int32 i = 0; i < _control_struct.Length; ++i)
			{
				_control_struct[i]._root_skill_btn.SetActive((_control_type == i) && Hub.game_world.visible_skill_btn);
				_control_struct[i]._super_blank_case.SetActive(true);
			}

			// An index outside the array throws here, after the loops above have already moved
			// every root under _root_trans and hidden them.
			_utweener_trans.SetParent(_control_struct[control_type]._super_blank_case.transform, false);
			// Centers the tween object in its new parent.
			_utweener_trans.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		}

		/// <summary>
		/// 유닛의 스킬 슬롯에 스킬 아이콘 생성.
		/// </summary>
		/// <param name="slot"> 슬롯 위치. </param>
		/// <param name="skill_state"> 
		/// 스킬 정보. NULL일 경우 슬롯은 비어 있음. 
		/// </param>
		public void CreateUsedSkillIcon(Int32 slot, SkillState skill_state)
		{
            // Creates the icon in every layout, not just the selected one.
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                UsedSkillIcon.Create(_control_struct[i]._skill_transform[slot], skill_state, slot);
            }
		}

        /// <summary>
        /// 슈퍼 스킬 슬롯에 슈퍼 스킬 아이콘 생성.
        /// </summary>
        /// <param name="slot"> 슬롯 위치. </param>
        /// <param name="skill_state"> 
        /// 스킬 정보. NULL일 경우 슬롯은 비어 있음. 
        /// </param>
        public void CreateSuperSkillIcon(Int32 slot, SkillState skill_state)
		{
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                // The super icon also gets the layout's blank case, which SetControlType uses as
                // the tween's parent.
                SuperSkillIcon.Create(_control_struct[i]._skill_transform[slot], skill_state, _control_struct[i]._super_blank_case);
            }
		}

        /// <summary>
        /// 궁쌤 활성화.
        /// </summary>
        public void SetSuperSkillKeyNameActive(Boolean is_active)
		{
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                // Toggles the parent of slot 4, so the whole super-skill button shows or hides,
                // not only the icon.
                _control_struct[i]._skill_transform[4].parent.gameObject.SetActive(is_active);
                // Layouts may leave a key label unassigned, so it is null-checked.
                if (_control_struct[i]._skill_key_name_obj[4] != null)
                {
                    _control_struct[i]._skill_key_name_obj[4].SetActive(is_active);
                }
            }
        }

		public void ApTransform(Boolean is_active) { _utweener_trans.gameObject.SetActive(is_active); }

		/// <summary>
		/// 보스 스킬 활성화.
		/// </summary>
		public void BooSkillSetActive(Boolean is_active)
        {
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                _control_struct[i]._skill_boss_transform.gameObject.SetActive(is_active);
                // Slot 5's key label is paired with the boss transform.
                if (_control_struct[i]._skill_key_name_obj[5] != null)
                {
                    _control_struct[i]._skill_key_name_obj[5].SetActive( is_active );
                }
            }
        }

        /// <summary>
        /// 보스 스킬.
        /// </summary>
        public void CreateBossSkillIcon(Int32 slot, SkillState skill_state)
        {
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                BossSkillIcon.Create(_control_struct[i]._skill_transform[slot], skill_state);
            }
        }

        public void CreateShiftSkillIcon( SkillState skill_state, VirtualPad virtual_pad )
        {
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                ShiftSkillIcon.Create(_control_struct[i]._skill_shift_transform, skill_state, virtual_pad);
            }
        }

        public void VisibleRooteSkillSet(Boolean visible_skill_btn)
        {
            // Only affects the currently selected layout; the others stay hidden.
            _control_struct[_control_type]._root_skill_btn.SetActive(visible_skill_btn);
        }

        public void VisibleSkillAttack(Boolean is_active)
        {
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                _control_struct[i]._skill_attack_transform.gameObject.SetActive(is_active);
            }
        }

        /// <summary>
        /// 스킬.
        /// </summary>
        public void VisibleSkillActive(Boolean is_active)
        {
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                // Stops at Length - 1, so with 6 slots j runs 0 to 4 and the boss slot 5 is left
                // alone.
                for (Int32 j = 0; j < _control_struct[i]._skill_transform.Length - 1; ++j)
                {
                    _control_struct[i]._skill_transform[j].parent.gameObject.SetActive(is_active);
                    if (_control_struct[i]._skill_key_name_obj[j] != null)
                    {
                        // When the super skill is unavailable, slot 4's label is neither shown nor
                        // hidden, though its button still is.
                        if( _can_super_skill || j != 4 )
                            _control_struct[i]._skill_key_name_obj[j].SetActive(is_active);
                    }
                }
            }
        }

        /// <summary>
        /// 캐릭터 스위칭 스킬 Active 활성화.
        /// </summary>
        public void VisibleSkillShift(Boolean is_active)
        {
            for (Int32 i = 0; i < _control_struct.Length; ++i)
            {
                _control_struct[i]._skill_shift_transform.gameObject.SetActive(is_active);
                if (_control_struct[i]._skill_shift_name_obj != null)
                {
                    _control_struct[i]._skill_shift_name_obj.SetActive(is_active);
                }
            }
        }

        /// <summary>
        /// 던전 내 버튼 가이드 라벨 변경.
        /// </summary>
        private void Update()
        {
			// A button guide of 2 hides the key labels; any other value shows them and rewrites
			// their texts every frame.
			if (GameOptionManager.instance._option_data._button_guide == 2)
			{
				// The activeSelf checks avoid calling SetActive every frame when nothing changes.
				if (_control_struct[2]._skill_key_text_root.activeSelf == true )
				{
					_control_struct[2]._skill_key_text_root.SetActive(false);
				}
			}
			else
			{
                if (_control_struct[2]._skill_key_text_root.activeSelf == false )
                {
                    _control_struct[2]._skill_key_text_root.SetActive(true);
                }

				// Label order matches the slot order: dash label, then skills 1 to 4, super (slot
				// 4) and boss (slot 5).
				_control_struct[2]._skill_shift_name_text.text		= GameOptionManager.instance.GetSkillSettingText( GameOptionManager.JoypadSkill.Dash );
				_control_struct[2]._skill_key_name_text[0].text	= GameOptionManager.instance.GetSkillSettingText( GameOptionManager.JoypadSkill.Skill_1 );
				_control_struct[2]._skill_key_name_text[1].text	= GameOptionManager.instance.GetSkillSettingText( GameOptionManager.JoypadSkill.Skill_2 );
				_control_struct[2]._skill_key_name_text[2].text	= GameOptionManager.instance.GetSkillSettingText( GameOptionManager.JoypadSkill.Skill_3 );
				_control_struct[2]._skill_key_name_text[3].text	= GameOptionManager.instance.GetSkillSettingText( GameOptionManager.JoypadSkill.Skill_4 );
				_control_struct[2]._skill_key_name_text[4].text	= GameOptionManager.instance.GetSkillSettingText( GameOptionManager.JoypadSkill.Skill_Super );
				_control_struct[2]._skill_key_name_text[5].text	= GameOptionManager.instance.GetSkillSettingText( GameOptionManager.JoypadSkill.Skill_Boss );
			}
        }

		#endregion Public Method

		#region Private Method.
		#endregion Private Method.

	}
}
