/*
 * Runs an entity through an airborne hit and its recovery. Init starts the knock-up curve and the
 * airborne animation. Tick then waits in two phases tracked by the blackboard flag. While the flag
 * is false it waits for a curve-end message with no curve still playing, then starts the stand-up
 * animation and records its name. Once the flag is true it waits for the animation message naming
 * that stand-up clip and succeeds.
 */
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    public class AirHit : BaseNode
    {
        public override void Init(BehaviorTree tree, int behit_state, float force, float height, float stand_y_pos, int size_type)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            // False means the entity is still in the air; Tick relies on this to ignore animation
            // messages until it has landed.
            blackboard._flag = false;

            tree.owner.curve.PlayCurveAnimation((BeHitState)behit_state, force, height, stand_y_pos, (ExcelSheetData.SizeType)size_type);
            tree.owner.SetAnimation(AnimationIndex.kAirborne, false);
            tree.owner.behit_node_type = BehaviorNodeType.kAirHit;
        }

        public override void Open(BehaviorTree tree)
        {
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            MessageParams msg = null;
            int count = 0;
            while (tree.GetNextMessage(ref count, ref msg) == true)
            {
                MessageType msg_type = msg._msg_type;
                if (msg_type == MessageType.kAnimation)
                {
                    // Only the recorded stand-up clip ends the node; animation messages that
                    // arrive while the flag is false are skipped.
                    if (blackboard._flag == true && string.Equals(msg._animation_name, blackboard._animation_name) == true)
                    {
                        // In real-time PvP the owner's immortality ends once it has stood up;
                        // other modes leave it unchanged here.
                        if (Hub.game_world.game_mode == GameMode.kRealTimePvP)
                            tree.owner.StopImmortal();

                        msg._processed = true;
                        
                        return NodeStates.kSuccess;
                    }
                }
                else if (msg_type == MessageType.kCurveEnd)
                {
                    // The IsPlaying check keeps a curve-end message from ending the air phase
                    // while another curve is still running.
                    if (blackboard._flag == false && tree.owner.curve.IsPlaying() == false)
                    {
                        msg._processed = true;

                        blackboard._animation_name = tree.owner.SetAnimation(AnimationIndex.kStandUp, false).Animation.Name;
                        blackboard._flag = true;
                        // The hit node type returns to kNone as soon as standing up begins, not
                        // when the node later succeeds.
                        tree.owner.behit_node_type = BehaviorNodeType.kNone;
                    }
                }
            }

            return NodeStates.kRunning;
        }
    }
}
