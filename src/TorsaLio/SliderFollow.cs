/*
 * Makes _follow trail _target downward: each frame it drops by _speed per second but never below
 * the target, and it jumps straight to the target whenever the target is equal or higher. Init
 * snaps the two together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 뒤따라 줄어드는 게이지: 목표 게이지보다 크면 천천히 따라 내려간다.
    public class SliderFollow : MonoBehaviour
    {
        [SerializeField] private Slider _target;
        [SerializeField] private Slider _follow;
        [SerializeField] private float _speed = 0.5f;

        public void Init()
        {
            _follow.value = _target.value;
        }

        void Update()
        {
            if (_follow.value > _target.value)
                _follow.value = Mathf.Max(_target.value, _follow.value - _speed * Time.deltaTime);
            else
                _follow.value = _target.value;
        }
    }
}
