/*
 * Drives one boss-skill button on the in-game HUD from a shared SkillState. Create instantiates
 * the icon prefab under a parent and calls Setting, which binds the skill, loads its sprite and
 * resets its cool time. After that, Update runs every frame. It compares the skill's step with the
 * step it saw last frame to tidy up visuals, then draws the current step, the cool time and any
 * block from MP or hero condition. It also turns key or joypad presses into OnPointerDown and
 * OnPointerUp, which set and clear Hub.game_world.active_skill_event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class BossSkillIcon : MonoBehaviour
    {
        const string kBundlePath = "05_ingame_hud";
        const string kResourcePath = "bt_boss_set";

        [SerializeField]
        Image _icon_image;
        [SerializeField]
        GameObject _active_state_object;
        [SerializeField]
        Image _cool_time_image;
        [SerializeField]
        Text _cool_time_text;

        [SerializeField]
        Spine.Unity.SkeletonAnimation _push_effect;
        [SerializeField]
        Spine.Unity.SkeletonAnimation _cooltime_effect;

        /// <summary>
        /// The skill whose _step and _cool_time this icon mirrors; it must be set by Setting before
        /// the first Update, or every frame dereferences null.
        /// </summary>
        SkillState _skill;
        /// <summary>
        /// Step seen on the previous frame, used to run one-time cleanup when the skill leaves a
        /// step.
        /// </summary>
        SkillStep _prev_step;

        public static void Create(Transform parent, SkillState skill)
        {
            GameObject item_obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            // The false argument keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            item_obj.transform.SetParent(parent, false);
            BossSkillIcon icon = item_obj.GetComponent<BossSkillIcon>();
            icon.Setting(skill);
        }

        void Setting(SkillState skill)
        {
            _skill = skill;
            // Starts at kReady so a skill that is already ready triggers no transition cleanup on
            // the first frame.
            _prev_step = SkillStep.kReady;

            ExcelSheetData.hero_skillData skill_data = Hub.data_mgr.GetHeroSkillData(skill._skill_data.ID);
            _icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroSkillIconBundlePath(), skill_data.File);
            _active_state_object.SetActive(true);
            _cool_time_image.enabled = false;
            _cool_time_text.enabled = false;
            _skill.ResetCoolTime(Hub.game_world.hero_entity, false);
        }

        void Update()
        {
            if (_skill._step != _prev_step)
            {
                // Switches on the step being left, not the new one: leaving kCoolTime plays the
                // "cooltime" finish effect once and hides the timer, and leaving kCasting or kCast
                // hides the active marker.
                switch (_prev_step)
                {
                    case SkillStep.kReady:
                        _cool_time_image.fillAmount = 1.0f;
                        break;

                    case SkillStep.kCasting:
                        _active_state_object.SetActive(false);
                        break;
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
                    // The remaining seconds are truncated and then increased by one, so 2.4 shows
                    // "3" and 0.3 shows "1"; the text never reads 0 while cooling.
                    _cool_time_text.text = ((int)_skill._cool_time + 1).ToString();
                    // The overlay fills in proportion to the time left, so 5 of 10 seconds gives
                    // 0.5 and the fill shrinks toward empty as cooling ends.
                    _cool_time_image.fillAmount = _skill._cool_time / _skill._skill_data.CoolingTime;
                    break;
                case SkillStep.kCasting:
                    break;
                case SkillStep.kCastingComplete:
                    break;
                case SkillStep.kCast:
                    break;
            }

            // Any non-ready step keeps the overlay on, whatever the switch above did.
            if (_skill._step != SkillStep.kReady)
                _cool_time_image.enabled = true;

            // Not enough MP shows a full overlay even when the skill is ready; this runs after the
            // step logic, so it overrides the cool-time fill.
            if (_skill._skill_data.MpUse > Hub.game_world.hero_entity.mp)
            {
                _cool_time_image.enabled = true;
                _cool_time_image.fillAmount = 1.0f;
            }

            // When the hero's unusual_condition entry at index 1 is anything but exactly 1, the
            // icon is dimmed fully; OnPointerDown refuses input under the same test.
            if (Hub.game_world.hero_entity.unusual_condition[1] != 1f)
            {
                _cool_time_image.enabled = true;
                _cool_time_image.fillAmount = 1.0f;
            }

            // The key comes from one of two sources: a fixed Hub key when edit-key setting is on,
            // otherwise the configured keyboard key or joypad button.
            if (Hub.instance._use_edit_key_setting == true)
            {
                if (Input.GetKeyDown(Hub.Skill_Boss))
                    OnPointerDown();

                if (Input.GetKeyUp(Hub.Skill_Boss))
                    OnPointerUp();
            }
            else
            {
                if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Skill_Boss)) || GameOptionManager.instance.GetJoypadDown(GameOptionManager.JoypadSkill.Skill_Boss))
                    OnPointerDown();

                if (Input.GetKeyUp(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Skill_Boss)) || GameOptionManager.instance.GetJoypadUp(GameOptionManager.JoypadSkill.Skill_Boss))
                    OnPointerUp();
            }
        }

        /// <summary>
        /// Acts only in kReady and only under the same condition test that dims the icon. It resets
        /// the hero's auto-skill, then publishes this skill as the active skill event and plays the
        /// push animation.
        /// </summary>
        public void OnPointerDown()
        {
            if (_skill._step == SkillStep.kReady)
            {
                if (Hub.game_world.hero_entity.unusual_condition[1] != 1f)
                    return;

                Hub.game_world.hero_entity.ResetAutoSkill();
                Hub.game_world.active_skill_event = _skill;
                _push_effect.state.SetAnimation(0, "push", false);
            }
        }

        public void OnPointerUp()
        {
            // Clears the active event on every release, even if the press was ignored.
            Hub.game_world.active_skill_event = null;
        }
    }
} //namespace TorsaLio
