/*
 * Handles a boss part-break transition. When the owner reports a break phase above zero, Open
 * swaps the skeleton skin, plays the matching destroy animation and its event, spawns a boss piece
 * effect, advances the HUD boss gauge, clears aggro and may show a break message. Tick then waits
 * for the destroy animation's message. With no break phase, the flag makes Tick succeed at once.
 */
using TorsaLio.GameServer;
using UnityEngine;
using ExcelSheetData;
using Spine;

namespace TorsaLio.BehaviorTree
{
    public class ChangePhase : BaseNode
    {
        public override void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            int break_phase = tree.owner.PartBreakPhase();
            if (break_phase > 0)
            {
                monster_phaseData phaseData = tree.owner._phase_info._phaseData;
                // Skin names are the number one above the phase, so phase 1 selects skin "2".
                tree.owner.skeleton_obj.GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.SetSkin((break_phase + 1) + "");

                blackboard._animation_name = tree.owner.SetAnimation("2_destroy_0" + break_phase, false).Animation.Name;//false 파괴씬때는 true. 파괴연출시간이 늘기 때문에 false로 처리
                blackboard._index = 0;
                blackboard._flag = false;

                // The event is always looked up under "2_destroy_01", whatever the phase.
                string event_name = Hub.animation_event_mgr.GetAnimationEventName((tree.owner.skeleton_obj).name, "2_destroy_01");
                Hub.animation_event_mgr.PlayAnimationEvent(tree.owner.entity_id, event_name, tree.owner.position);

                Hub.single_effect_mgr.PlaySingleItem(MapObjectItem.kBossPiece, tree.owner.position);

                Hub.in_game_hud.NextStepBossGage();
                tree.owner.ClearAggro();

                // DestroyText is indexed from zero, so phase 1 reads entry 0; a value of zero or
                // less shows no message.
                if (phaseData.DestroyText[break_phase - 1] > 0)
                {
                    Hub.in_game_hud.PlayPartBreakMessage((int)phaseData.DestroyText[break_phase - 1], 2.0f);
                }
            }
            else
            {
                // No break phase: Tick succeeds on its first call without reading any messages.
                blackboard._flag = true;
            }
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            if (blackboard._flag == true)
            {
                return NodeStates.kSuccess;
            }

            MessageParams msg = null;
            int count = 0;
            while (tree.GetNextMessage(ref count, ref msg) == true)
            {
                if (msg._msg_type == MessageType.kAnimation)
                {
                    if (string.Equals(msg._animation_name, blackboard._animation_name) == true)
                    {
                        msg._processed = true;
                        return NodeStates.kSuccess;
                    }
                }
            }

            return NodeStates.kRunning;
        }
    };
}
