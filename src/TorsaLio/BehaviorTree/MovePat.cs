/*
 * Behavior node that keeps a pet near its master hero. Each tick it finds the hero whose pet id
 * matches the pet's entity id and aims at a point one unit back along that hero's GetDir. Within
 * 1.5 units it idles and faces the way the master faces; otherwise it runs toward the point. Every
 * path of Tick returns running.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    // 서번트: 주인 영웅의 등 뒤를 따라다닌다.
    public class MovePat : BaseNode
    {
        private const float kFollowingRange = 1.5f;
        private const float kBackOffset = 1.0f;

        private static BaseEntity FindMaster(BaseEntity pet)
        {
            System.Collections.Generic.List<BaseEntity> entities;
            Hub.game_world.GetEntities(EntityCategory.kHero, out entities);
            for (int i = 0; i < entities.Count; ++i)
            {
                if (entities[i]._pet_id == pet.entity_id)
                    return entities[i];
            }
            // If no hero's pet id matches this pet, the world's hero_entity is used as master.
            return Hub.game_world.hero_entity;
        }

        public override void Open(BehaviorTree tree)
        {
            tree.owner.SetAnimation(AnimationIndex.kIdle, true);
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            BaseEntity master = FindMaster(owner);
            if (master == null || master.is_death)
                return NodeStates.kRunning;

            Vector2 dest = master.position;
            dest.x -= master.GetDir() * kBackOffset;

            Vector2 diff = dest - owner.position;
            if (diff.magnitude < kFollowingRange)
            {
                // The animation is only set when it differs from the last one, so a looping idle
                // or run isn't restarted every tick.
                if (owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                    owner.SetAnimation(AnimationIndex.kIdle, true);

                owner.LookDir(master.IsRight());
                return NodeStates.kRunning;
            }

            if (owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kMoveFast))
                owner.SetAnimation(AnimationIndex.kMoveFast, true);

            owner.heading = diff.normalized;
            owner.LookDir(diff.x > 0.0f);
            return NodeStates.kRunning;
        }
    }
}
