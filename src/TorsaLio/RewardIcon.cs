/*
 * Holds serialized references for a reward box with two layouts, grouped in the Inspector under
 * Item and Other. The Item layout has a frame with an image plus count and level texts; the Other
 * layout has a frame with an icon image and a count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class RewardIcon : MonoBehaviour
	{
		const string kRewardBoxBundlePath = "91_etc";
		const string kResourcePath = "reward_box";

		[SerializeField] private Image _back_image;
		
		[Header("Item")]
		[SerializeField] private GameObject _item_icon_frame;
		[SerializeField] private Image _item_image;
		[SerializeField] private Text _item_num;
		[SerializeField] private Text _item_level;
		
		[Header("Other")]
		[SerializeField] private GameObject _other_icon_frame;
		[SerializeField] private Image _icon_image;
		[SerializeField] private Text _icon_num;
	}
}
