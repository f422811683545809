/*
 * Drives the HUD button for the shift (dash) skill. Create loads the prefab and Setting binds a
 * SkillState and VirtualPad. Update then runs every frame: it reacts when the skill's step
 * changes, draws the cooldown overlay and countdown, and reads the dash key or joypad. A press
 * calls OnPointerDown, which runs RunSkill only while the skill is ready, either after a short
 * coroutine delay or at once. RunSkill picks a skill by joystick direction, initializes the shared
 * SkillState and publishes it as Hub.game_world.active_skill_event. That event is cleared later,
 * either by the coroutine or by OnPointerUp.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class ShiftSkillIcon : MonoBehaviour
    {
        /// <summary>
        /// The bundle and prefab that Create loads.
        /// </summary>
        private const string kBundlePath = "05_ingame_hud";
        private const string kResourcePath = "bt_shift_set";

        [SerializeField] private Image _icon_image;
        [SerializeField] private GameObject _active_state_object;
        [SerializeField] private Image _cool_time_image;
        [SerializeField] private Text _cool_time_text;

        [SerializeField] private SkeletonAnimation _push_effect;
        [SerializeField] private SkeletonAnimation _cooltime_effect;

        private SkillState _skill;
        private VirtualPad _virtual_pad;

        /// <summary>
        /// The step seen on the previous frame. Comparing it with the current step detects
        /// transitions.
        /// </summary>
        SkillStep _prev_step;

        /// <summary>
        /// Returns nothing, so callers keep no reference to the icon.
        /// </summary>
        public static void Create(Transform parent, SkillState skill, VirtualPad virtual_pad)
        {
            GameObject icon_obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            icon_obj.transform.SetParent(parent, false);

            ShiftSkillIcon icon = icon_obj.GetComponent<ShiftSkillIcon>();
            icon.Setting(skill, virtual_pad);
        }

        private void Setting(SkillState skill, VirtualPad virtual_pad)
        {
            _skill = skill;
            _virtual_pad = virtual_pad;

            // Starting at kReady means no exit transition fires on the first frame if the skill is
            // already ready.
            _prev_step = SkillStep.kReady;

            _active_state_object.SetActive(true);
            _cool_time_image.enabled = false;
            _cool_time_text.enabled = false;
        }

        private void Update()
        {
            // Exit handling works on the step being left. Leaving kCast hides the active-state
            // object. Leaving kCoolTime plays "cooltime" once and hides the overlay and text.
            if (_skill._step != _prev_step)
            {
                switch (_prev_step)
                {
                    case SkillStep.kCast:
                        _active_state_object.SetActive(false);
                        break;
                    case SkillStep.kCoolTime:
                        _cooltime_effect.state.SetAnimation(0, "cooltime", false);
                        _cool_time_image.enabled = false;
                        _cool_time_text.enabled = false;
                        break;
                }
                _prev_step = _skill._step;
            }

            switch (_skill._step)
            {
                case SkillStep.kReady:
                    _cool_time_image.enabled = false;
                    _active_state_object.SetActive(true);
                    break;
                case SkillStep.kCoolTime:
                    _cool_time_image.enabled = true;
                    _cool_time_text.enabled = true;
                    // Shows the truncated remaining time plus one. For example, 2.4 seconds shows
                    // "3" and 0.3 seconds shows "1".
                    _cool_time_text.text = ((int)_skill._cool_time + 1).ToString();
                    // Fill is the remaining fraction of the full cooldown. For example, 2.4 of 6
                    // seconds gives 0.4.
                    _cool_time_image.fillAmount = _skill._cool_time / _skill._skill_data.CoolingTime;
                    break;
                case SkillStep.kCasting:
                    break;
                case SkillStep.kCastingComplete:
                    break;
                case SkillStep.kCast:
                    break;
            }

            if ((Hub.game_world.hero_entity.unusual_condition[(int)UnusualCondition.kFainting] != 1) ||
                (Hub.game_world.hero_entity.unusual_condition[(int)UnusualCondition.kFreeze] != 1))
            {
                _cool_time_image.enabled = true;
                _cool_time_image.fillAmount = 1;
            }

            // Keyboard and joypad input is read only when no guide is active (index 0) or during
            // the Mobility_Skill tutorial.
            if (TutorialPopup._guide_index == 0 || TutorialPopup._guide_index == (int)Tutorials.Mobility_Skill)
            {
                // With edited key settings the Hub.Skill_Back key is used. Otherwise the dash key
                // from GameOptionManager is used, or the joypad dash button.
                if (Hub.instance._use_edit_key_setting == true)
                {
                    if (Input.GetKeyDown(Hub.Skill_Back)) { OnPointerDown(); }
                    if (Input.GetKeyUp(Hub.Skill_Back)) { OnPointerUp(); }
                }
                else
                {
                    if (((Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Dash)) == true || GameOptionManager.instance.GetJoypadDown(GameOptionManager.JoypadSkill.Dash) == true)))
                    {
                        OnPointerDown();
                    }
                    if (((Input.GetKeyUp(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Dash)) == true || GameOptionManager.instance.GetJoypadUp(GameOptionManager.JoypadSkill.Dash) == true)))
                    {
                        OnPointerUp();
                    }
                }
            }
        }

        /// <summary>
        /// The default 0.05-second delay routes every press through DelayRunSkill. A delay of 0 or
        /// less would run the skill immediately.
        /// </summary>
        private float _delay = 0.05f;
        public void OnPointerDown()
        {
            // The ready check happens only at press time. The delayed RunSkill does not check it
            // again.
            if (_skill._step == SkillStep.kReady)
            {
                if (_delay > 0.0f)
                {
                    StartCoroutine(DelayRunSkill());
                }
                else
                {
                    RunSkill();
                }
            }
        }

        /// <summary>
        /// Re-entry guard: a press while a delayed run is pending starts a coroutine that does
        /// nothing.
        /// </summary>
        bool _ing = false;
        System.Collections.IEnumerator DelayRunSkill()
        {
            if(_ing == false)
            {
                _ing = true;
                yield return new WaitForSeconds(_delay);
                RunSkill();
                // The event stays published through two more end-of-frame points before it is
                // cleared and the guard reset.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                Hub.game_world.active_skill_event = null;
                _ing = false;
            }
        }

        private void RunSkill()
        {
            if (Hub.game_world.hero_entity.unusual_condition[(int)UnusualCondition.kFainting] != 1)
                return;

            if (Hub.game_world.hero_entity.unusual_condition[(int)UnusualCondition.kFreeze] != 1)
                return;

            // With no activated skill, if the hero is immortal or in the be-hit node, its movement
            // curve and behavior tree are cleared first.
            if(Hub.game_world.hero_entity.activated_skill == null)
            {
                if (Hub.game_world.hero_entity.is_immortal == true || Hub.game_world.hero_entity.behit_node_type == BehaviorNodeType.kBeHit)
                {
                    Hub.game_world.hero_entity.curve.ClearCurve();
                    Hub.game_world.hero_entity.behavior_tree.ClearNode();
                }
            }
            ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData(Hub.game_world.hero_entity.data_id);
            // The Shift array of the hero's data is indexed by joystick direction, so each
            // direction can map to a different shift skill.
            ExcelSheetData.skillData skill_data = Hub.data_mgr.GetSkillData(hero_data.Shift[_virtual_pad.GetJoyStickDir()]);

            // Reinitializes the shared SkillState with the chosen data and the kActiveShift spawn
            // type, then publishes it to the game world.
            _skill.Init(skill_data, (int)EffectSpawnType.kActiveShift);
            Hub.game_world.active_skill_event = _skill;

            _push_effect.state.SetAnimation(0, "push", false);

        }

        /// <summary>
        /// With the default positive delay this does nothing, and the coroutine clears the event
        /// instead. Only a delay of 0 or less clears the event on release.
        /// </summary>
        public void OnPointerUp()
        {
            if(!(_delay > 0.0f))
            {
                Hub.game_world.active_skill_event = null;
            }
        }
    }
}
