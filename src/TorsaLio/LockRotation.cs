/*
 * Keeps its object, reparented under a fixed UI path, at an entity's position on each late update,
 * and destroys the object once the entity is null or dead. Nothing moves until SetEntity has been
 * called.
 */
using UnityEngine;

namespace TorsaLio
{
	public class LockRotation : MonoBehaviour
	{
		private BaseEntity _entity;

		private bool _is_view;

		public void SetEntity(BaseEntity entity)
		{
			_entity = entity;
			_is_view = true;
			GameObject gameObject = GameObject.Find("UI/Canvas/max_size_guide/Canvas/Decal");
			base.gameObject.transform.SetParent(gameObject.transform);
		}

		private void LateUpdate()
		{
			if (_is_view)
			{
				if (_entity != null && !_entity.is_death)
				{
					// The entity's y is written to z as well.
					base.gameObject.transform.position = new Vector3(_entity.position.x, _entity.position.y, _entity.position.y);
					return;
				}
				_is_view = false;
				Object.Destroy(base.gameObject);
			}
		}
	}
}
