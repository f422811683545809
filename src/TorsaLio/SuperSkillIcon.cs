/*
 * Shows the super skill button in the in-game HUD and fires the super skill from pointer, keyboard
 * or joypad. Create shows the blank case when there is no skill. Only when a skill exists does it
 * load the button prefab and set its icon from the hero skill table. Each frame, Update lights the
 * ready mark and sends the bound key's press and release to the same handlers the pointer uses,
 * which set or clear the game world's active skill event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 슈퍼 스킬 버튼: 스킬이 없으면 빈 케이스만 보인다.
    public class SuperSkillIcon : MonoBehaviour
    {
        private const string kBundlePath = "05_ingame_hud";
        private const string kResourcePath = "bt_super_set";

        [SerializeField] private Image _icon_image;
        [SerializeField] private GameObject _active_state_object;

        private SkillState _skill;

        public static void Create(Transform parent, SkillState skill, GameObject super_blank_case)
        {
            bool has_skill = skill != null && skill._skill_data != null;
            // The blank case is visible exactly when there is no skill, so no button object is
            // created for an empty slot.
            super_blank_case.SetActive(!has_skill);
            if (!has_skill)
                return;

            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            obj.transform.SetParent(parent, false);

            SuperSkillIcon icon = obj.GetComponent<SuperSkillIcon>();
            icon._skill = skill;
            // The icon sprite comes from the hero skill table row whose id matches the skill's
            // data id.
            ExcelSheetData.hero_skillData skill_data = Hub.data_mgr.GetHeroSkillData(skill._skill_data.ID);
            icon._icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroSkillIconBundlePath(), skill_data.File);
        }

        void Update()
        {
            _active_state_object.SetActive(IsReady());

            if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Skill_Super)) || GameOptionManager.instance.GetJoypadDown(GameOptionManager.JoypadSkill.Skill_Super))
                OnPointerDown();
            if (Input.GetKeyUp(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Skill_Super)) || GameOptionManager.instance.GetJoypadUp(GameOptionManager.JoypadSkill.Skill_Super))
                OnPointerUp();
        }

        // 쿨타임이 끝나고 AP 게이지가 찼을 때
        private bool IsReady()
        {
            // Ready needs the skill in kReady and the hero's AP gauge at kMaxApGage or above,
            // which is stricter than the plain slot buttons.
            return _skill._step == SkillStep.kReady && Hub.game_world.hero_entity.ap_gage >= BaseEntity.kMaxApGage;
        }

        public void OnPointerDown()
        {
            // A silence value of exactly 1 means not silenced. TrackerExecuter lowers it to 0.5
            // while a silence tracker is active and restores 1 when the last one ends.
            if (IsReady() && Hub.game_world.hero_entity.unusual_condition[(int)UnusualCondition.kSilence] == 1f)
            {
                Hub.game_world.hero_entity.ResetAutoSkill();
                Hub.game_world.active_skill_event = _skill;
            }
        }

        public void OnPointerUp()
        {
            // Release always clears the active skill event, even when the press was rejected.
            Hub.game_world.active_skill_event = null;
        }
    }
}
