/*
 * Each frame pushes a multiply color and a transparency value into the _Color and _Transparency
 * properties of every shared material on this object's Renderer; Start sets them to white and 1.
 */
using UnityEngine;
using System;

namespace TorsaLio
{
	public class SkeletonRenderExtend : MonoBehaviour
	{
		float _transparency;
		Color _multiply_color;

		

		float _hit_time;

		Transform _transform;
		Transform trans { get { if (this._transform == null) this._transform = gameObject.transform; return this._transform; } }

		void Start()
		{
			this._transparency = 1.0f;
			this._multiply_color = Color.white;

			
			this._hit_time = 0.0f;
		}

		void Update()
		{
			try
			{
				Material[] materials;
				// Shared materials are the assets themselves, so every renderer using them changes
				// too; any exception, such as a missing Renderer, is swallowed.
				materials = trans.GetComponent<Renderer>().sharedMaterials;
				for (int i = 0; i < materials.Length; i++)
				{
					materials[i].SetColor("_Color", this._multiply_color);
					materials[i].SetFloat("_Transparency", this._transparency);
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
}
