/*
 * Drives a spawned map item through a fixed sequence: it plays an appear animation, idles for one
 * second, switches on its trail and move loop, then flies toward the hero and destroys itself on
 * arrival. All progress lives in the passed SingleData (_step, _process_timer,
 * _skeleton_animation), so Init must run before Proc. Proc keeps returning true until step 4.
 */
using UnityEngine;
using Spine;

namespace TorsaLio
{
	public class SingleItem : SingleBase
	{
		public override void Init( SingleData data )
		{
			GameObject item = AssetBundleManager.Load( AssetBundlePath.GetMapObjectItemPath( ( MapObjectItem )data._index ), AssetBundlePath.GetMapObjectItemPath( ( MapObjectItem )data._index ), false ) as GameObject;
			item.transform.SetParent( data._transform, false );

			data._skeleton_animation = item.GetComponent<Spine.Unity.SkeletonAnimation>();

			TrackEntry honey_ani = data._skeleton_animation.state.SetAnimation( 0, AnimationName.IndexToString( AnimationIndex.kAppear ), false );
			// Step 0 waits exactly as long as the appear clip, so the idle loop starts when that
			// clip finishes.
			data._process_timer = honey_ani.Animation.Duration;
			data._step = 0;
		}

		public override bool Proc( SingleData data, float delta_time )
		{
			data._process_timer -= delta_time;
			switch( data._step )
			{
				case 0:
					if ( data._process_timer <= 0 )
					{
						data._skeleton_animation.state.SetAnimation( 0, AnimationName.IndexToString( AnimationIndex.kIdle ), true );
						data._process_timer = 1f;

						data._step = 1;
					}
					break;
				case 1:	// 빛무리와 함께 이동
					if ( data._process_timer <= 0 )
					{
						// Expects the trail object under the first child of data._transform, where
						// Init placed the loaded item.
						Transform change_area = data._transform.GetChild( 0 ).Find( "trail" );
						change_area.gameObject.SetActive( true );

						data._skeleton_animation.state.SetAnimation( 0, AnimationName.IndexToString( AnimationIndex.kMove ), true );

						data._step = 2;
					}
					break;
				case 2: // 주인공을 따라감
					// The chase aims at a point 2 units above the hero, not at the hero's position
					// itself.
					Vector2 target = Hub.game_world.hero_entity.position;
					target.y += 2f;

					Vector2 hero_dir = new Vector2( target.x - data._transform.position.x, target.y - data._transform.position.y );
					Vector2 move = hero_dir.normalized * 6f;

					data._transform.localScale = new Vector3( hero_dir.x > 0 ? 1f : -1f, 1f, 1f );

					// Speed is 6 units per second, scaled by 10 per frame. When the target is
					// closer than 6 units, the step is cut to the remaining distance: 1.2 units
					// away gives a move length of 1.2.
					if ( hero_dir.magnitude < move.magnitude )
					{	// 도달하면...

						move = hero_dir.normalized * hero_dir.magnitude;
					}

					Vector2 p = data._transform.position;
					p += move * Time.deltaTime * 10;

					data._transform.position = new Vector3( p.x, p.y, p.y );

					// Because move is clamped to the remaining distance, this ends the chase once
					// the item is within 1.4 units of the target point.
					if ( move.magnitude < 1.4f )
					{
						data._step = 3;
					}
					break;
				case 3:
					Object.Destroy( data._skeleton_animation.gameObject );
					data._step = 4;
					break;
				case 4:
					return false;
			}

			return true;
		}

		public override void Exit( SingleData data )
		{
			if ( data._skeleton_animation != null )
			{
				if ( data._skeleton_animation.gameObject != null )
				{
					Object.Destroy( data._skeleton_animation.gameObject );
				}
			}
			// Forcing step 4 makes any later Proc call return false at once.
			data._step = 4;
		}
	}
}
