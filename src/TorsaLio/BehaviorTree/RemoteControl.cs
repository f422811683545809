/*
 * Each tick hands a remotely controlled entity to one of two movement nodes, chosen by its
 * category, and always reports running. A dead entity is left alone but still reports running.
 */
namespace TorsaLio.BehaviorTree
{
    // 원격 개체: 네트워크로 받은 이동을 따른다 (영웅은 RemoteMoveControl, 그 밖은 RemoteMonsterMoveControl).
    public class RemoteControl : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            BaseEntity owner = tree.owner;
            if (owner.is_death)
                return NodeStates.kRunning;

            // The hero, player-friendly, player-hostile and NPC-player categories all use the hero
            // mover; any other category uses the monster mover.
            bool is_hero = owner.category == EntityCategory.kHero || owner.category == EntityCategory.kPlayerFriendly ||
                           owner.category == EntityCategory.kPlayerHostile || owner.category == EntityCategory.kNpcPlayer;
            BehaviorNodeManager.GetNode(is_hero ? BehaviorNodeType.kRemoteMoveControl : BehaviorNodeType.kRemoteMonsterMoveControl)._Execute(tree);
            return NodeStates.kRunning;
        }
    }
}
