/*
 * Declares a MonoBehaviour popup component whose only member is an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;
using DG.Tweening;

namespace TorsaLio
{
	public class GameOverPopup : MonoBehaviour
	{
		public GameOverPopup()
		{
		}
	}
}
