using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	/// <summary>
	/// 따까리 클래스.
	/// </summary>
	public class UServantIcon : OnClickEvent
	{
		/// <summary>
		/// Click forwarding comes from OnClickEvent; these fields add the HP bar and icon.
		/// </summary>
		public Slider _servant_hp;
		public Image _servant_icon;
	}
}
