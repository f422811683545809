using TorsaLio.GameServer;
using TorsaLio.GameServer.Data;
using UnityEngine;

namespace TorsaLio
{
	public class BoosterItemNode : MonoBehaviour
	{
		[SerializeField]
		private GameObject _selected_object;
	}
}
