/*
 * Turns axis and keyboard input into a movement direction and notifies listeners only when it
 * changes. Update reads the raw axes, lets the configured keys override each component and
 * normalizes long diagonals. It then passes the result to SetDir, which stores it and invokes
 * event_delegate.
 */
using UnityEngine;

namespace TorsaLio
{
    // 이동 입력: 방향키(옵션의 키)와 패드 축을 읽어, 방향이 바뀌면 event_delegate 로 알린다.
    public class VirtualPad : MonoBehaviour
    {
        public delegate void OnPadEvent(Vector2 dir);

        public OnPadEvent event_delegate;

        private bool _is_active = true;
        private Vector2 _dir = Vector2.zero;

        // 입력을 받을지 (팝업 동안 끈다). 끄면 멈춘 방향을 알린다.
        public void Phase(bool is_active)
        {
            _is_active = is_active;
            if (!is_active)
                SetDir(Vector2.zero);
        }

        // 이동기(시프트) 방향: 0 제자리, 1 좌우, 2 위, 3 아래
        public int GetJoyStickDir()
        {
            if (_dir == Vector2.zero)
                return 0;
            // Ties count as horizontal, so a normalized diagonal such as (0.71, 0.71) returns 1.
            if (Mathf.Abs(_dir.x) >= Mathf.Abs(_dir.y))
                return 1;
            return (_dir.y > 0.0f) ? 2 : 3;
        }

        void Update()
        {
            if (!_is_active)
                return;

            GameOptionManager option = GameOptionManager.instance;
            Vector2 dir = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            if (Input.GetKey(option.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Left))) dir.x = -1.0f;
            if (Input.GetKey(option.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Right))) dir.x = 1.0f;
            if (Input.GetKey(option.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Up))) dir.y = 1.0f;
            if (Input.GetKey(option.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Down))) dir.y = -1.0f;

            // Only vectors longer than 1 are normalized, so (1, 1) becomes about (0.71, 0.71).
            // Partial axis values stay as read.
            SetDir(dir.sqrMagnitude > 1.0f ? dir.normalized : dir);
        }

        private void SetDir(Vector2 dir)
        {
            // An unchanged direction sends no event, so listeners hear once per change rather than
            // every frame.
            if (dir == _dir)
                return;

            _dir = dir;
            if (event_delegate != null)
                event_delegate(_dir);
        }
    }
}
