using UnityEngine;

namespace TorsaLio
{
    // 아레나 대기 장면: 상대를 찾는 동안의 연출을 멈출 수 있다.
    public class ArenaScene : BaseScene
    {
        [SerializeField] private GameObject _matching_object;
        [SerializeField] private Spine.Unity.SkeletonAnimation _hero_animation;

        public void StopMatchingHero()
        {
            if (_matching_object != null)
                _matching_object.SetActive(false);
            if (_hero_animation != null)
                _hero_animation.state.SetAnimation(0, AnimationName.IndexToString(AnimationIndex.kIdle), true);
        }
    }
}
