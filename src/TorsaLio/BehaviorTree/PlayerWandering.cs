/*
 * Keeps the owner near the hero while it has no enemies. Each Tick asks the game world for the
 * owner's enemies. With none, it idles within 5 units of a living hero, runs toward the hero when
 * farther away, and returns kRunning. It returns kSuccess as soon as any enemy is found.
 */
using Spine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    public class PlayerWandering : BaseNode
    {
        private const float kFollowingRange = 5f;

        override public void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
        }

        override public NodeStates Tick(BehaviorTree tree)
        {
            List<BaseEntity> enemies;

            Hub.game_world.GetEnemies(tree.owner, out enemies);

            if (enemies.Count == 0)
            {
                BaseEntity hero_entity = Hub.game_world.hero_entity;
                // When the hero is dead, the owner's heading and animation are left unchanged, but
                // the node still reports kRunning.
                if (!hero_entity.is_death)
                {
                    Vector2 distance = hero_entity.position - tree.owner.position;
                    if (distance.magnitude < kFollowingRange)
                    {
                        // Comparing against the last animation name means SetAnimation is called
                        // only when the animation changes, not on every tick.
                        if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
                        {
                            tree.owner.SetAnimation(AnimationIndex.kIdle, true);
                        }

                        tree.owner.heading = Vector2.zero;
                    }
                    else
                    {
                        if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kMoveFast))
                        {
                            tree.owner.SetAnimation(AnimationIndex.kMoveFast, true);
                        }

                        tree.owner.heading = distance.normalized;
                        tree.owner.LookDir(tree.owner.heading.x > 0);
                    }
                }

                return NodeStates.kRunning;
            }

            return NodeStates.kSuccess;
        }
    }
}
