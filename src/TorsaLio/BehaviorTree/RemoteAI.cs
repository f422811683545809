namespace TorsaLio.BehaviorTree
{
    // 슈퍼 피어: 원격 개체의 AI 를 이 클라이언트가 돌린다. (0: 보스, 1: 몬스터, 2: 적 함정, 3: 적 오브젝트)
    public class RemoteAI : BaseNode
    {
        public override void Init(BehaviorTree tree, int animation_index)
        {
            tree.GetBlackboard(this)._index = animation_index;
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            int ai = tree.GetBlackboard(this)._index;
            BehaviorNodeType node_type = (ai == 2 || ai == 3) ? BehaviorNodeType.kFixedObject : BehaviorNodeType.kDefaultMonster;
            BehaviorNodeManager.GetNode(node_type)._Execute(tree);
            return NodeStates.kRunning;
        }
    }
}
