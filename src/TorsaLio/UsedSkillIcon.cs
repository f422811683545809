/*
 * Shows a numbered skill slot button on the in-game HUD and fires its skill from pointer, keyboard
 * or joypad. Create loads the button prefab, stores the skill and slot, sets the icon only when a
 * skill is present, and hides the cooldown overlay. Update is skipped for an empty slot; otherwise
 * it redraws the ready mark, cooldown fill and seconds, and reads the key and pad button at the
 * slot's offset. Press sets the game world's active skill event when the skill is ready and the
 * hero is not silenced; release clears it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 스킬 슬롯(1~4)의 버튼: 쿨타임을 보이고, 키를 누르면 스킬을 쓴다. 스킬이 없으면 빈 슬롯.
    public class UsedSkillIcon : MonoBehaviour
    {
        private const string kBundlePath = "05_ingame_hud";
        private const string kResourcePath = "bt_skill";

        [SerializeField] private Image _icon_image;
        [SerializeField] private GameObject _active_state_object;
        [SerializeField] private Image _cool_time_image;
        [SerializeField] private Text _cool_time_text;

        private SkillState _skill;
        private int _slot;

        public static void Create(Transform parent, SkillState skill, int slot)
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            obj.transform.SetParent(parent, false);

            UsedSkillIcon icon = obj.GetComponent<UsedSkillIcon>();
            icon._skill = skill;
            icon._slot = slot;

            bool has_skill = skill != null && skill._skill_data != null;
            // An empty slot keeps the button but hides its icon image.
            icon._icon_image.enabled = has_skill;
            if (has_skill)
            {
                ExcelSheetData.hero_skillData skill_data = Hub.data_mgr.GetHeroSkillData(skill._skill_data.ID);
                icon._icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroSkillIconBundlePath(), skill_data.File);
            }
            icon._cool_time_image.enabled = false;
            icon._cool_time_text.enabled = false;
        }

        void Update()
        {
            if (_skill == null || _skill._skill_data == null)
                return;

            bool cool_time = _skill._step == SkillStep.kCoolTime;
            _active_state_object.SetActive(_skill._step == SkillStep.kReady);
            // The dark overlay also shows when the skill is off cooldown but its MpUse exceeds the
            // hero's current MP.
            _cool_time_image.enabled = cool_time || _skill._skill_data.MpUse > Hub.game_world.hero_entity.mp;
            _cool_time_text.enabled = cool_time;
            // Fill is the remaining fraction; for example, 3.2 of 8 seconds left gives 0.4. The
            // divisor is at least 1, so a zero cooling time never divides by zero.
            _cool_time_image.fillAmount = cool_time ? _skill._cool_time / Mathf.Max(_skill._skill_data.CoolingTime, 1.0f) : 1.0f;
            if (cool_time)
                _cool_time_text.text = ((int)_skill._cool_time + 1).ToString();

            // The slot is an offset from Skill_1 in both enums, so slot 0 maps to Skill_1 and slot
            // 3 to Skill_4.
            GameOptionManager.KeyCodeIndex key = GameOptionManager.KeyCodeIndex.Skill_1 + _slot;
            GameOptionManager.JoypadSkill pad = GameOptionManager.JoypadSkill.Skill_1 + _slot;
            if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(key)) || GameOptionManager.instance.GetJoypadDown(pad))
                OnPointerDown();
            if (Input.GetKeyUp(GameOptionManager.instance.GetKeyboardKeycode(key)) || GameOptionManager.instance.GetJoypadUp(pad))
                OnPointerUp();
        }

        public void OnPointerDown()
        {
            // Unlike the super button, no AP gauge is needed. A silence value of 1 means not
            // silenced.
            if (_skill != null && _skill._step == SkillStep.kReady && Hub.game_world.hero_entity.unusual_condition[(int)UnusualCondition.kSilence] == 1f)
            {
                Hub.game_world.hero_entity.ResetAutoSkill();
                Hub.game_world.active_skill_event = _skill;
            }
        }

        public void OnPointerUp()
        {
            // Release clears the event even when the press did nothing.
            Hub.game_world.active_skill_event = null;
        }
    }
}
