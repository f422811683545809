/*
 * Every frame, tints the Spine skeleton on this object with the entry of _spine_color picked by
 * the blind-color option, so the option value must be a valid index into that array.
 */
using Spine.Unity;
using UnityEngine;

namespace TorsaLio
{
	public class OptionSpineColor : MonoBehaviour
	{
		[SerializeField]
		private Color[] _spine_color = new Color[2];

		private void Update()
		{
			SkeletonAnimation component = base.gameObject.GetComponent<SkeletonAnimation>();
			if (component != null)
			{
				component.Skeleton.SetColor(_spine_color[GameOptionManager.instance._option_data._blind_color]);
			}
		}
	}
}
