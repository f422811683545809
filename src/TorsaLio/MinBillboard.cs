/*
 * Turns the object every frame, in edit mode too, to face the same way as the assigned camera, and
 * does nothing while no camera is set.
 */
using UnityEngine;

namespace TorsaLio
{
	[ExecuteInEditMode]
	public class MinBillboard : MonoBehaviour
	{
		public Camera _camera;

		private void Start()
		{
		}

		private void Update()
		{
			if (_camera != null)
			{
				base.transform.LookAt(base.transform.position + _camera.transform.rotation * Vector3.forward, _camera.transform.rotation * Vector3.up);
			}
		}
	}
}
