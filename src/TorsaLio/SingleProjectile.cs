/*
 * Moves a skill projectile along a curve and applies hits to the enemies its collision box
 * touches, limited by a penetration count. Init reads the skill and caster into SingleData,
 * attaches the first effect object, picks the collision box and starts the curve. Proc then
 * advances the curve each frame and returns false once the curve reports no change or the
 * penetration budget is spent. Exit removes attached effects and plays the matching end animation.
 * DamagePassStep decides whether a counted hit also deals damage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
	public class DamagePassStep
	{
		public const int kAttack = 0;
		public const int kPass = 1;
	}

	public class SingleProjectile : SingleBase
	{
		public override void Init( SingleData data )
		{
			data._skill_id = data._skill._skill_data.ID;
			// The budget is one more than the sheet value, so PenetrationNum 2 allows 3 targets. A
			// sheet value of -1 gives 0, which switches to pass mode with a budget of one target.
			data._penetration_num = data._skill._skill_data.PenetrationNum + 1;
			
			data._step = DamagePassStep.kAttack;
			if ( data._penetration_num == 0 )
			{
				data._step = DamagePassStep.kPass;
				data._penetration_num = 1;
			}

			var caster_entity = Hub.game_world.FindEntity( data._entity_id );
			if ( caster_entity != null )
			{
				data._level = caster_entity.level;
				data._dir = caster_entity.GetDir();
				data._scale = caster_entity.skeleton_obj.transform.localScale.y;
				data._stand_y = caster_entity.position.y;

				data._entity_category = caster_entity.category;
				data._stat.CopyFrom( caster_entity.final_stat );
			}

			ExcelSheetData.skill_animationData animation;
			if ( caster_entity == null )
			{
				// Without a caster nothing below runs, so no effect, collision box or curve is set
				// up.
				return;
			}
			animation = Hub.data_mgr.GetSkillAnimationData( data._skill_id, caster_entity.skin );

			AnimationEventData ani_event_data = AnimationEventManager.instance.GetAnimationEventData( animation.ProjectileEffectAni );
			// 이펙트 생성, 출돌체...
			if ( ani_event_data._effect_data_list.Count > 0 )
			{
                EffectData effect_data = ani_event_data._effect_data_list[ 0 ];
				GameObject effect_object = AnimationEventManager.instance.GetEffectObject( effect_data._name );
				
				EffectObject ef = effect_object.GetComponent<EffectObject>();
				ef.InitEffectObject( null, effect_data, data._entity_id, data._dir, data._scale, 1.0f, 1.0f, Vector3.zero );
				effect_object.transform.SetParent( data._transform, false );

				data._skeleton_animation = effect_object.GetComponent<Spine.Unity.SkeletonAnimation>();

				data._skeleton_animation.GetComponent<Spine.Unity.SkeletonAnimation>().loop = true;
				ef.Play();
			}

			for ( int i = 0; i < ani_event_data._event_data_list.Count; i++ )
			{
				// If no collision event exists, _event_data is left on the last list entry and
				// _collision stays unset, so Proc never checks hits.
				data._event_data = ani_event_data._event_data_list[ i ];

				if ( data._event_data._event_kind == AnimationEventKind.kCollision )
				{
					data._collision = data._event_data._collision;
					break;
				}
			}

			data._curve.PlayProjectileAnimation( data._skill._skill_data.Trajectory, data._skill._skill_data.ProjectileSpeed, data._skill._skill_data.RangeMax, data._height );
		}

		public override bool Proc( SingleData data, float delta_time )
		{
			bool change = data._curve.SampleUpdate();

			// The curve's horizontal step is mirrored by the facing captured in Init.
			Vector3 dist = new Vector3( data._curve.move.x * data._dir, data._curve.move.y );

			data._transform.position += dist;

			if ( data._collision != null )
			{
				var caster_entity = Hub.game_world.FindEntity( data._entity_id );
				if ( caster_entity == null )
				{
					// When the caster has vanished, hit checks stop but the projectile keeps
					// flying.
					return change;
				}
				var collision_rect = data._collision.GetRect( data._transform.position, data._dir );

				List<BaseEntity> entitys;
				Hub.game_world.GetProjectileHittingEnemies( caster_entity, data._skill, collision_rect, data._stand_y, out entitys );

				ExcelSheetData.skill_animationData animation;
				animation = Hub.data_mgr.GetSkillAnimationData( data._skill_id, caster_entity.skin );

				if ( entitys != null )
				{
					float damage = 0;
					float critical_damage = 0;
					int critical = 0;
					ExcelSheetData.SkillType type = ExcelSheetData.SkillType.kNone;

					// 타겟에 상관없이 옵션을 가져옴
					SpecialOption.GetValue( data._skill, data._stat, ref damage, ref critical_damage, ref critical, ref type, null );

					// Base values are fetched once per frame and restored for every target,
					// because CalculateDamage rewrites them by ref.
					float pure_damage = damage;
					float pure_critical_damage = critical_damage;

					bool is_critical = false;

					// 적 체크
					for ( int i = 0; i < entitys.Count; i++ )
					{
						damage = pure_damage;
						critical_damage = pure_critical_damage;

						Calculater.CalculateDamage( caster_entity, entitys[ i ], type, critical, ref damage, ref critical_damage, ref is_critical );

						// 밀림 방향을 계산
						float my_dir = Calculater.CalculateDirection( data._transform.position, data._dir, entitys[ i ], collision_rect, data._event_data );

						// 적 이펙트...
						if ( data._step == DamagePassStep.kAttack )
						{
							entitys[ i ].Damage( caster_entity, damage, critical_damage, is_critical, (BeHitState)data._event_data._condition_change, data._event_data._distance, data._event_data._height, my_dir, data._skill );

							string ani_name = is_critical == true ? animation.CriEffect : animation.BehitEffectAni;
							Hub.animation_event_mgr.PlayAnimationSingleEvent( entitys[ i ].entity_id, ani_name, entitys[ i ].bone_trans_array[ 3 ].position, data._skill, data._dir * -1, data._stand_y );
						}

						// Every target counts against the budget, in pass mode too. Example: a
						// budget of 3 with two enemies this frame leaves 1; a third enemy later
						// brings it to 0 and stops the loop.
						data._penetration_num -= 1;
						if ( data._penetration_num <= 0 )
						{	// 관통 타격만 가능
							break;
						}
					}

					if ( data._penetration_num <= 0 )
					{
						// Spending the budget ends the projectile regardless of what the curve
						// reported.
						change = false;
					}
				}
			}
			
			return change;
		}
		
		public override void Exit( SingleData data )
		{
            // The loop relies on each EffectObject.Destroy call taking the child out of
            // data._transform; otherwise childCount would not drop.
            while ( data._transform.childCount > 0 )
			{
				data._transform.GetChild( 0 ).GetComponent<EffectObject>().Destroy();
			}

			var caster_entity = Hub.game_world.FindEntity( data._entity_id );
			if ( caster_entity == null )
			{
				return;
			}

			ExcelSheetData.skill_animationData animation_data;
			animation_data = Hub.data_mgr.GetSkillAnimationData( data._skill_id, caster_entity.skin );

            // The end effect's name is the projectile effect name with "_end" appended, and it
            // plays at the projectile's last position.
            Hub.animation_event_mgr.PlayAnimationSingleEvent( data._entity_id, animation_data.ProjectileEffectAni + "_end", data._transform.position, data._skill, data._dir, data._stand_y );
        }
	}
}
