/*
 * Forces Spine SkeletonAnimations into a posed state at once by advancing their animation state by
 * zero time, applying it to the skeleton and computing bone world transforms, so positions are
 * valid before the component's own update runs. The GameObject overload includes inactive
 * children.
 */
using UnityEngine;

using Spine.Unity;

namespace TorsaLio
{
	public class SkeletonAnimationExtend
	{
		public static void InitSkeletonAnimation(GameObject obj)
		{
			SkeletonAnimation[] skeleton_animations = obj.GetComponentsInChildren<SkeletonAnimation>(true);
			for (int i = 0;i < skeleton_animations.Length;i++)
			{
				skeleton_animations[i].AnimationState.Update(0f);
				skeleton_animations[i].AnimationState.Apply(skeleton_animations[i].Skeleton);
				skeleton_animations[i].Skeleton.UpdateWorldTransform();
			}
		}
		public static void InitSkeletonAnimation(SkeletonAnimation skeleton_animation)
		{
			if(skeleton_animation != null)
			{
				skeleton_animation.AnimationState.Update(0f);
				skeleton_animation.AnimationState.Apply(skeleton_animation.Skeleton);
				skeleton_animation.Skeleton.UpdateWorldTransform();
			}
		}
	}
}
