/*
 * Battle scene setup. Start connects the virtual pad to the world's joystick direction, lays out
 * the skill buttons, starts the stage, builds skill icons from the hero's skill slots and then
 * tells the socket client it is ready. CreateSkillIcons runs after StartStage and returns without
 * building anything if there is no hero entity. Update turns the attack key or joypad button into
 * the world's attack flag, and SetArenaHud moves an assigned arena HUD under this scene.
 */
using UnityEngine;

namespace TorsaLio
{
    // 전투 장면: 조작(스킬 버튼, 패드)과 아레나 HUD 를 들고, 열리면 스테이지를 시작한다.
    public class IngameScene : BaseScene
    {
        [SerializeField] private ControlSkillSet _control_skill_set;
        [SerializeField] private VirtualPad _virtual_pad;
        [SerializeField] private GameObject _hud_root;
        [SerializeField] private Transform _arena_hud_parent;

        /// <summary>
        /// Fixed skill slot indices: slots below 4 are regular skills, 4 is super, 5 is boss and 6
        /// is the shift skill.
        /// </summary>
        private const int kSuperSkillSlot = 4;
        private const int kBossSkillSlot = 5;
        private const int kShiftSkillSlot = 6;

        private Arena1vs1Hud _arena1vs1_hud;

        public Arena1vs1Hud arena1vs1_hud
        {
            get { return _arena1vs1_hud; }
            set { _arena1vs1_hud = value; }
        }

        void Start()
        {
            if (_virtual_pad != null)
                _virtual_pad.event_delegate = OnPadEvent;

            SetControlType();
            Hub.game_world.StartStage();
            CreateSkillIcons();
            Hub.net_socket_client.ReadyForNetGame();
        }

        // 공격 키 (옵션의 키보드 키 또는 조이패드 버튼): 누르는 동안 공격한다.
        void Update()
        {
            GameOptionManager option = GameOptionManager.instance;
            KeyCode attack_key = option.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Attack);
            // Down and Up fire only on the frame of the change, so the flag stays true from press
            // until release.
            if (Input.GetKeyDown(attack_key) || option.GetJoypadDown(GameOptionManager.JoypadSkill.Attack))
                Hub.game_world.has_attack_event = true;
            if (Input.GetKeyUp(attack_key) || option.GetJoypadUp(GameOptionManager.JoypadSkill.Attack))
                Hub.game_world.has_attack_event = false;
        }

        private void OnPadEvent(Vector2 dir)
        {
            Hub.game_world.joystick_dir = dir;
        }

        // 스킬 버튼 배치 (고정 패드 설정)
        public void SetControlType()
        {
            if (_control_skill_set != null)
                _control_skill_set.SetControlType(Hub.game_world.fixed_control_pad);
        }

        // 영웅의 스킬 칸으로 스킬 버튼을 만든다: 칸 0~3, 슈퍼 4, 보스 5 (있을 때), 이동기는 칸 6 을 쓴다.
        private void CreateSkillIcons()
        {
            BaseEntity hero = Hub.game_world.hero_entity;
            if (_control_skill_set == null || hero == null)
                return;

            for (int slot = 0; slot < kSuperSkillSlot; ++slot)
                _control_skill_set.CreateUsedSkillIcon(slot, hero.skills[slot]);
            _control_skill_set.CreateSuperSkillIcon(kSuperSkillSlot, hero.skills[kSuperSkillSlot]);

            // The boss slot counts as empty when its _skill_data is null; its button area is then
            // hidden and no icon is made.
            bool has_boss_skill = hero.skills[kBossSkillSlot]._skill_data != null;
            _control_skill_set.BooSkillSetActive(has_boss_skill);
            if (has_boss_skill)
                _control_skill_set.CreateBossSkillIcon(kBossSkillSlot, hero.skills[kBossSkillSlot]);

            // The shift skill icon is given the virtual pad along with the slot 6 skill.
            _control_skill_set.CreateShiftSkillIcon(hero.skills[kShiftSkillSlot], _virtual_pad);
        }

        // 아레나 HUD 를 장면에 달고 보통 HUD 를 감춘다.
        public void SetArenaHud()
        {
            if (_arena1vs1_hud == null)
                return;

            // Falls back to this transform when no parent is assigned; false keeps the HUD's local
            // layout under the new parent.
            _arena1vs1_hud.transform.SetParent(_arena_hud_parent != null ? _arena_hud_parent : transform, false);
            if (_hud_root != null)
                _hud_root.SetActive(false);
        }
    }
}
