/*
 * Moves a cursor transform with the Horizontal and Vertical input axes. Its icon shows while there
 * is input and hides after an idle countdown. On the back-quote key, it sends pointer click events
 * to every 2D collider its ray hits. Update runs the countdown first, then moves and clamps the
 * cursor, then calls CheckGazeButton. Clicks fire only while the icon is visible.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TorsaLio
{
    public class VirtualMouse : MonoBehaviour
    {
        public float _speed = 100;
        public GameObject _icon;
        private float _dist = 20;
        private Ray _ray;
        private RaycastHit2D[] _hit_all;
        private RaycastHit2D _hit;
        private Transform _cursor;
        private float _active_time;
        /// <summary>
        /// The countdown is refilled on each frame with input, and it drains only while the icon is
        /// visible and input is idle. With 3 seconds at 60 fps, the icon hides after about 180 idle
        /// frames.
        /// </summary>
        private float _active_time_max = 3;

        void Start()
        {
            _cursor = GetComponent<Transform>();
            _icon.SetActive(false);
        }

        void Update()
        {
            float horizontal = Input.GetAxisRaw("Horizontal");
            float vertical = Input.GetAxisRaw("Vertical");

            if (Mathf.Abs(horizontal) > float.Epsilon || Mathf.Abs(vertical) > float.Epsilon)
            {
                _active_time = _active_time_max;
                if (_icon.activeSelf == false) _icon.SetActive(true);
            }
            else
            {
                if (_icon.activeSelf)
                {
                    _active_time -= Time.deltaTime;
                    if (_active_time <= 0)
                    {
                        _active_time = 0;
                        _icon.SetActive(false);
                    }
                }
            }

            // 가상 마우스가 화면 밖으로 나가지 않게.
            var target_pos = _cursor.localPosition + new Vector3(horizontal, vertical) * Time.deltaTime * _speed;
            // Bounds are plus or minus half the screen size in local units. Screen.width / 2 is
            // integer division, so on a screen 1921 pixels wide the limit is 960.
            if (target_pos.x > Screen.width / 2) target_pos.x = Screen.width / 2;
            if (target_pos.x < -Screen.width / 2) target_pos.x = -Screen.width / 2;
            if (target_pos.y > Screen.height / 2) target_pos.y = Screen.height / 2;
            if (target_pos.y < -Screen.height / 2) target_pos.y = -Screen.height / 2;
            _cursor.localPosition = target_pos;

            // 가상마우스 위치에서 레이를 쏨.
            _ray = new Ray(_cursor.position - _cursor.forward * (_dist * 0.5f), _cursor.forward * _dist);

            CheckGazeButton();
        }

        private void CheckGazeButton()
        {
            if (Input.GetKeyDown(KeyCode.BackQuote) && _icon.activeSelf)
            {
                // 클릭 이벤트 처리 시 필요한 정보
                PointerEventData pointer = new PointerEventData(EventSystem.current);

                // TorsaLio Hub 에서 생성한 충돌체 모두를 체크.
                _hit_all = Physics2D.RaycastAll(_cursor.position - _cursor.forward * (_dist * 0.5f), _cursor.forward * _dist);
                foreach (var hit in _hit_all)
                {
                    _hit = hit;
                    // A RaycastHit2D converts to true only when it hit a collider. Every hit gets
                    // the same PointerEventData, so overlapping targets all receive the click.
                    if (_hit)
                    {
                        if (_hit.transform != null)
                        {
                            ExecuteEvents.Execute(_hit.transform.gameObject, pointer, ExecuteEvents.pointerClickHandler);
                        }
                    }
                }
            }
        }
    }
}
