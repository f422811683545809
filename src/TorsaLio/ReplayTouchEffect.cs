/*
 * Each call to Replay restarts the Spine skeleton's "animation" clip on track 0 and plays it once
 * without looping.
 */
using UnityEngine;
using Spine.Unity;

namespace TorsaLio
{
    public class ReplayTouchEffect : MonoBehaviour
    {
        [SerializeField] private SkeletonAnimation _skeleton_animation;
        public void Replay()
        {
            _skeleton_animation.state.SetAnimation(0, "animation", false);
        }
    }
}
