/*
 * Plays an entity's death. Init reports the kill to the game world, keeps an airborne body on a
 * bounce curve or plays the die animation on the ground, and clears the tracker executer. Tick
 * always returns running. For categories other than hero, player-friendly, player-hostile,
 * friendly and NPC player, Tick waits until the curve stops and the track 0 clip completes, starts
 * the dissolve, and frees the entity once the dissolve reports it has finished. The listed
 * categories are never freed here.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    public class Death : BaseNode
    {
        public override void Init(BehaviorTree tree, int behit_state, float force, float height, float stand_y_pos, int size_type)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            // Stays false until the dissolve has been started.
            blackboard._flag = false;

            Hub.game_world.AchieveMonsterClear(tree.owner);

            // Only an entity already on an air curve gets a new curve with the hit parameters; a
            // grounded one plays kDie in place.
            if(tree.owner.curve.IsAirPlaying() == true)
            {
                tree.owner.curve.PlayCurveAnimation((BeHitState)behit_state, force, height, stand_y_pos, (ExcelSheetData.SizeType)size_type);

                blackboard._animation_name = tree.owner.SetAnimation(AnimationIndex.kAirborneBounce, false).Animation.Name;
            }
            else
            {
                blackboard._animation_name = tree.owner.SetAnimation(AnimationIndex.kDie, false).Animation.Name;
            }

            tree.owner.tracker_executer.Clear();
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            if(tree.owner.category != EntityCategory.kHero)
            {
                if (tree.owner.category != EntityCategory.kPlayerFriendly &&
                    tree.owner.category != EntityCategory.kPlayerHostile &&
                    tree.owner.category != EntityCategory.kFriendly &&
                    tree.owner.category != EntityCategory.kNpcPlayer)
                {
                    // A true flag means the dissolve is running; freeing waits until dissolve
                    // turns false.
                    if (blackboard._flag == true)
                    {
                        if (tree.owner.skeleton_dissolve.dissolve == false)
                        {
                            Hub.game_world.FreeBaseEntity(tree.owner.entity_id);
                        }
                    }
                    else
                    {
                        if (tree.owner.curve.IsPlaying() == false)
                        {
                            // Checks the current entry on track 0 of the Spine animation state, so
                            // the dissolve waits for the death clip to finish.
                            if (tree.owner.skeleton_animation.state.GetCurrent(0).IsComplete == true)
                            {
                                blackboard._flag = true;
                                tree.owner.skeleton_dissolve.SetDissolve();
                            }
                        }
                    }
                }
            }

            return NodeStates.kRunning;
        }
    }
}
