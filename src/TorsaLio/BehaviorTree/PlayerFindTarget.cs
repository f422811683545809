/*
 * Companion targeting node: while the owner's curve is playing it waits. Otherwise it takes the
 * aggro enemies inside the AI data's recognition range and skips immortal ones. It stores the
 * nearest enemy's id as the owner's target and succeeds, or fails if no enemy qualifies.
 */
using System.Collections.Generic;

namespace TorsaLio.BehaviorTree
{
    // 동료(플레이어 AI): 인식 범위 안에서 가장 가까운, 맞출 수 있는 적을 대상으로.
    public class PlayerFindTarget : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            if (owner.curve.IsPlaying())
                return NodeStates.kRunning;

            List<BaseEntity> enemies;
            Hub.game_world.GetAggroEnemies(owner, Hub.data_mgr.GetAIData(owner.ai).RecognitionRange, out enemies);

            BaseEntity target = null;
            float last_distance = float.MaxValue;
            for (int i = 0; i < enemies.Count; ++i)
            {
                if (enemies[i].is_immortal)
                    continue;

                float distance = (owner.position - enemies[i].position).magnitude;
                // The strict comparison keeps the earlier enemy in the list when two distances
                // tie.
                if (distance < last_distance)
                {
                    last_distance = distance;
                    target = enemies[i];
                }
            }

            if (target == null)
                return NodeStates.kFailure;

            owner._target_entity_id = target.entity_id;
            return NodeStates.kSuccess;
        }
    }
}
