/*
 * Waits in idle for a random pause. Open rolls against the AI data's IdleRate and, on a hit, picks
 * a duration between IdleTimeMin and IdleTimeMax. Tick keeps the idle loop playing and succeeds
 * once the duration runs out, so a missed roll succeeds on the first tick.
 */
using UnityEngine;
using ExcelSheetData;

namespace TorsaLio.BehaviorTree
{
    public class Delay : BaseNode
    {
       public override void Open(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            blackboard._flag = false;
            blackboard._duration = 0.0f;

            AIData ai_data = Hub.data_mgr.GetAIData(tree.owner.ai);
            float f = Random.Range(0.0f, 1.0f);
            if (ai_data.IdleRate > f)
            {
                blackboard._duration = Random.Range(ai_data.IdleTimeMin, ai_data.IdleTimeMax);
            }
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);

            // Compares against the last animation name, so idle restarts only when something else
            // is playing.
            if (tree.owner.last_animation_name != AnimationName.IndexToString(AnimationIndex.kIdle))
            {
                tree.owner.SetAnimation(AnimationIndex.kIdle, true);
            }

            blackboard._duration -= Time.deltaTime;
            if (blackboard._duration <= 0.0f)
            {
                return NodeStates.kSuccess;
            }

            return NodeStates.kRunning;
        }
    }
}
