/*
 * Unity component holding one serialized reference to a selected-state object.
 */
using TorsaLio.GameServer;
using UnityEngine;

namespace TorsaLio
{
	public class BoosterItemNode : MonoBehaviour
	{
		[SerializeField]
		private GameObject _selected_object;
	}
}
