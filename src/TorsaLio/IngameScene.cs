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
            Hub.net_socket_client.ReadyForNetGame();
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

        // 아레나 HUD 를 장면에 달고 보통 HUD 를 감춘다.
        public void SetArenaHud()
        {
            if (_arena1vs1_hud == null)
                return;

            _arena1vs1_hud.transform.SetParent(_arena_hud_parent != null ? _arena_hud_parent : transform, false);
            if (_hud_root != null)
                _hud_root.SetActive(false);
        }
    }
}
