/*
 * Declares a MonoBehaviour that has no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class ManyItemSalePopup : MonoBehaviour
	{
	}
}
