/*
 * Runs a healing zone placed at data._position. After a start delay taken from the effect's
 * collision event, it restores HP or MP once per second to targets inside both its collision box
 * and a vertical band, until ObjectTime runs out. Init fills the timers, collision box and band
 * only when the caster is found.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
	public class SingleTimeZone : SingleBase
	{
		public override void Init( SingleData data )
		{
			var entity = Hub.game_world.FindEntity( data._entity_id );

			if( entity != null )
			{
				data._skill_id = data._skill._skill_data.ID;
				data._dir = entity.GetDir();
				data._scale = entity.skeleton_obj.transform.localScale.y;

				data._process_timer = data._skill._skill_data.ObjectTime;
				data._per_second = 1;

				data._entity_category = entity.category;
				data._stat.CopyFrom( entity.final_stat );

				// The band is centred on the zone's own position, not the caster's. Targets count
				// when their y lies strictly within ±Ydepth of it.
				data._stand_y = data._position.y;
				data._height = data._skill._skill_data.Ydepth;

				data._step = 0;
				
				ExcelSheetData.skill_animationData animation_data;
				animation_data = Hub.data_mgr.GetSkillAnimationData( data._skill_id, entity.skin );

				AnimationEventData ani_event_data = AnimationEventManager.instance.GetAnimationEventData( animation_data.ProjectileEffectAni );

				Hub.animation_event_mgr.PlayAnimationSingleEvent( data._entity_id, animation_data.ProjectileEffectAni, data._position, data._skill, data._dir, data._stand_y );

				for ( int i = 0; i < ani_event_data._event_data_list.Count; i++ )
				{
					data._event_data = ani_event_data._event_data_list[ i ];

					if ( data._event_data._event_kind == AnimationEventKind.kCollision )
					{
						data._collision = data._event_data._collision;
						// The collision event's frame value replaces ObjectTime here and serves as
						// the delay counted down in step 0; ObjectTime is reloaded when step 1
						// starts.
						data._process_timer = data._event_data._frame;

						break;
					}
				}
			}
		}

		public override bool Proc( SingleData data, float delta_time )
		{
			int step = data._step;
			switch( step )
			{
				case 0:
					data._process_timer -= delta_time;
					if ( data._process_timer <= 0 )
					{
						data._process_timer = data._skill._skill_data.ObjectTime;
						data._step = 1;
					}
					break;
				case 1:
					data._process_timer -= delta_time;
					// _per_second starts at 1, so the first heal lands one second after step 1
					// begins.
					data._per_second -= delta_time;

					for( int i = 0; i < data._skill._skill_data.OptionID.Length; i++ )
					{
						ExcelSheetData.option_listData option_data = Hub.data_mgr.GetOptionListData( data._skill._skill_data.OptionID[ i ] );
						
						if( option_data != null )
						{
							if( data._per_second <= 0 )
							{
								List<BaseEntity> entities;
								Hub.game_world.GetTargetEntities( data._entity_id, option_data.TargetType, out entities );

								float height = data._height;
								float min = data._stand_y - height;
								float max = data._stand_y + height;

								for( int ent = 0; ent < entities.Count; ent++ )
								{
									var entity = entities[ ent ];
									if( ( entity != null ) && ( entity.is_death == false ) )
									{
										var hit_pos = entity.GetRootBonePosition();
										var hit_area = entity.damage_area;
										
										// damage_area holds half-extents, so the rect is centred
										// on the root bone. An area of (0.5, 1) at (3, 2) spans x
										// 2.5 to 3.5 and y 1 to 3.
										Rect hit_area_rect = new Rect( hit_pos.x - hit_area.x, hit_pos.y - hit_area.y, hit_area.x * 2, hit_area.y * 2 );

										if( ( min < entity.position.y ) && ( max > entity.position.y ) )
										{
											// The zone's rect is always built with facing 1, not
											// with the caster's _dir.
											if( data._collision.GetRect( data._position, 1f ).Overlaps( hit_area_rect ) == true )
											{
												TrackerLine line;
												StatType stat;
												float target_value;
												float value;

												SpecialOption.GetOptionType( 0, entity.final_stat, data._skill._skill_data.OptionID[ i ], out line, out stat, out target_value, out value );

												if( stat == StatType.kHpRegen )
												{
													int heal = (int)( option_data.OptionTypeParam[ 0 ] );
													Hub.in_game_hud.PlayHealNum( entity.entity_id, heal );
													entity.PlusHp( heal );
												}
												else if( stat == StatType.kHpRegenPerMaxHpPerSec )
												{
													// The heal scales with max HP and is truncated to
													// int: 800 max HP with a param of 0.5 heals 400.
													int heal = (int)( entity.final_stat.GetMaxHp() * option_data.OptionTypeParam[ 0 ] );
													Hub.in_game_hud.PlayHealNum( entity.entity_id, heal );
													entity.PlusHp( heal );
												}
												else if( stat == StatType.kMpRegenRate )
												{
													int heal = (int)( option_data.OptionTypeParam[ 0 ] );
													entity.PlusMp( heal );
												}
												else if( stat == StatType.kMpRegenPerMaxMpPerSec )
												{
													int heal = (int)( entity.final_stat.GetMaxMp() * option_data.OptionTypeParam[ 0 ] );
													entity.PlusMp( heal );
												}
											}
										}
									}
								}
							}
						}
					}

					if( data._per_second <= 0 )
					{
						// Adding rather than resetting keeps the overshoot, so -0.02 becomes 0.98
						// and ticks stay one second apart on average.
						data._per_second += 1;
					}

					if( data._process_timer <= 0 )
					{
						// Ends the zone once ObjectTime has elapsed; a tick due in the same frame
						// is applied first.
						return false;
					}

					break;
			}
			
			return true;
		}

		public override void Exit( SingleData data )
		{
		}
	}
}
