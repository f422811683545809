/*
 * Fires a skill's projectile effect as a one-shot animation event and finishes immediately, since
 * Proc returns false on its first call. With a live caster the event carries the caster's facing
 * and ground height. Otherwise the plain event variant is played at data._position.
 */
using UnityEngine;

namespace TorsaLio
{
	public class SingleNormal : SingleBase
	{
		public override void Init( SingleData data )
		{
			var caster_entity = Hub.game_world.FindEntity( data._entity_id );

			ExcelSheetData.skill_animationData animation_data;
			animation_data = Hub.data_mgr.GetSkillAnimationData( data._skill._skill_data.ID, caster_entity != null ? caster_entity.skin : default );

			if ( caster_entity != null )
			{
				data._dir = caster_entity.GetDir();
				data._stand_y = caster_entity.position.y;

				Hub.animation_event_mgr.PlayAnimationSingleEvent( data._entity_id, animation_data.ProjectileEffectAni, data._position, data._skill, data._dir, data._stand_y );
			}
			else
			{
				Hub.animation_event_mgr.PlayAnimationEvent( data._entity_id, animation_data.ProjectileEffectAni, data._position, data._skill );
			}
		}

		public override bool Proc( SingleData data, float delta_time )
		{
			return false;
		}

		public override void Exit( SingleData data )
		{
		}
	}
}
