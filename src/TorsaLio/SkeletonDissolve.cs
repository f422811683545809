/*
 * Controls how a Spine skeleton is drawn: a tint and transparency pushed through a
 * MaterialPropertyBlock, a brief hit flash, and a dissolve fade that swaps the renderer's shader
 * and lowers its dissolve power over time. Init sets the skeleton and colors, and SetDissolve
 * starts the fade. SkeletonRender must be called every frame to advance both the flash and the
 * fade.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System;

namespace TorsaLio
{
	public class SkeletonDissolve : MonoBehaviour
	{
		const float kHitScreenTime = 0.06f;
		const float kHitScreenDepth = 0.6f;

		public float _dissolve_speed = 0.2f;

		public Spine.Unity.SkeletonAnimation _skeleton_animation;
		public Shader _dissolve_shader;

		public Texture2D _dissolve_pattern;
		public Color _dissolve_emission_color;

		float _slice_amount;
		bool _dissolve;

		float _gray_depth;
		Color _multiply_color = Color.white;
		public float _transparency = 1;

		float _add_color_depth;
		Color _add_color = Color.white;
		float _hit_time;
		
		/// <summary>
		/// Set by Init; when true, SetDissolve does nothing.
		/// </summary>
		bool _pass;

		Transform _transform;
		MaterialPropertyBlock _property_block;

		public bool dissolve { get { return _dissolve; } }
		public Color multiply_color { set { _multiply_color = value; } }

		/// <summary>
		/// These getters fill their backing fields on first use: the transform, a shader found by
		/// name, and a pattern texture loaded through ResourceManager.
		/// </summary>
		Transform trans { get { if( _transform == null ) { _transform = this.gameObject.transform; } return _transform; } }
		public Shader dissolve_shader { get { if( _dissolve_shader == null ) { _dissolve_shader = Shader.Find( "Spine/SkeletonMobileDissolve" ); } return _dissolve_shader; } }
		public Texture2D dissolve_pattern { get { if( _dissolve_pattern == null ) { _dissolve_pattern = ResourceManager.Load( ResourcePath.GetDissolvePatternPath(), false ) as Texture2D; } return _dissolve_pattern; } }

		public void Init( Spine.Unity.SkeletonAnimation skeleton_animation, Color mood_color, bool is_pass )
		{
			this._skeleton_animation = skeleton_animation;

			this._slice_amount = 0;
			this._dissolve = false;

			this._multiply_color = mood_color;
			this._dissolve_emission_color = new Color( 0.4f, 0.03137255f, 0.03137255f );

			this._pass = is_pass;

			this._add_color = new Color( 0.9f, 0.8f, 0.9f, 1f );
		}

		public void SetDissolve()
		{
			if ( this._pass == true )
			{
				return;
			}

			this._slice_amount = 0;
			this._dissolve = true;

			var mats = this.trans.GetComponent<Renderer>().materials;
			for ( int i = 0; i < mats.Length; i++ )
			{
				mats[ i ].shader = this.dissolve_shader;
				mats[ i ].SetColor( "_DissolveEmissionColor", this._dissolve_emission_color );
				mats[ i ].SetFloat( "_DissolveEmissionThickness", -0.05f );
				mats[ i ].SetTexture( "_DissolveTex", this.dissolve_pattern );
				// A random offset between 1 and 10 on each axis varies the dissolve pattern from
				// object to object.
				mats[ i ].SetTextureOffset( "_DissolveTex", new Vector2( UnityEngine.Random.Range( 1f, 10f ), UnityEngine.Random.Range( 1f, 10f ) ) );
			}
		}

		public void SetDissolveEmissionColor( Color c )
		{
			this._dissolve_emission_color = c;
		}

		public void SetGrayColor( float depth )
		{
			this._gray_depth = depth;
		}

		public void SetTransparency( float depth )
		{
			this._transparency = depth;
		}

		public void BeHit()
		{
			// The flash lasts 0.06 seconds, counted down across SkeletonRender calls.
			this._hit_time = kHitScreenTime;
		}
		
		public void SkeletonRender()
		{
			try
			{
				this._add_color_depth = 0f;

				if ( this._hit_time > 0 )
				{
					this._hit_time -= Time.deltaTime;

					this._skeleton_animation.Skeleton.SetColor( this._add_color );

					if ( this._hit_time <= 0 )
					{
						// Restores the normal color on the frame the flash expires.
						this._skeleton_animation.Skeleton.SetColor( Color.white );
					}
				}

				var skeleton_renderer = this.trans.GetComponent<Renderer>();
				if ( this._property_block == null )
				{
					this._property_block = new MaterialPropertyBlock();
				}
				// Reading the current block first keeps properties set elsewhere, while _Color and
				// _Transparency are overwritten.
				skeleton_renderer.GetPropertyBlock( this._property_block );
				this._property_block.SetColor( "_Color", this._multiply_color );
				this._property_block.SetFloat( "_Transparency", this._transparency );
				skeleton_renderer.SetPropertyBlock( this._property_block );

				Dissolve();

			}
			catch ( System.Exception )
			{
			}
		}

		void Dissolve()
		{
			if ( this._dissolve == true )
			{
				this._slice_amount -= Time.deltaTime * _dissolve_speed;

				bool false_count = false;
				var mats = this.trans.GetComponent<Renderer>().sharedMaterials;
				for ( int i = 0; i < mats.Length; i++ )
				{
					// Power is 0.65 + sin(0.9) * slice, which is about 0.65 - 0.78 * elapsed *
					// speed. It falls to 0.2 once the slice reaches about -0.57, which at the
					// default speed of 0.2 takes about 2.9 seconds.
					mats[ i ].SetFloat( "_DissolvePower", ( ( 0.5f + 0.15f ) + Mathf.Sin( 0.9f ) * this._slice_amount ) );

					if ( mats[ i ].GetFloat( "_DissolvePower" ) > 0.2f )
					{
						false_count = true;
					}
				}

				// Dissolving stops once every material's power is at or below 0.2.
				_dissolve = false_count;
			}
		}
	}
}
