/*
 * Composite behavior-tree nodes that combine the results of the children in _nodes, running each
 * child through _Execute with the tree. Inverter flips only its first child's success or failure.
 * The selectors stop at the first result that is not failure, and the sequences stop at the first
 * result that is not success. MemSelector and Sequence store the index of a running child in the
 * tree's per-node Blackboard so the next Tick resumes there. Their Open resets that index to 0;
 * without that reset, a later pass would skip the children before the stored index.
 */
namespace TorsaLio.BehaviorTree
{
    public class Inverter : Composite
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            // Only _nodes[0] is ticked, so at least one child is required and any further children
            // are ignored.
            NodeStates state = _nodes[0]._Execute(tree);
            // kRunning and every other state pass through unchanged; for example, a child
            // returning kSuccess makes this node return kFailure.
            if (state == NodeStates.kSuccess)
                state = NodeStates.kFailure;
            else if (state == NodeStates.kFailure)
                state = NodeStates.kSuccess;

            return state;
        }
    }

    public class Selector : Composite
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            // Starts again from child 0 on every tick, with no memory; with no children the result
            // is kFailure.
            for (int i = 0; i < _nodes.Count; i++)
            {
                NodeStates state = _nodes[i]._Execute(tree);
                if (state != NodeStates.kFailure)
                    return state;
            }

            return NodeStates.kFailure;
        }
    }

    public class MemSelector : Composite
    {
        public override void Open(BehaviorTree tree)
        {
            tree.GetBlackboard(this)._index = 0;
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            // Resumes at the stored index: if child 2 returned kRunning last tick, children 0 and
            // 1 are not ticked again.
            for (int i = blackboard._index; i < _nodes.Count; i++)
            {
                NodeStates state = _nodes[i]._Execute(tree);
                if (state != NodeStates.kFailure)
                {
                    // A kSuccess return leaves _index untouched, so only Open moves it back to 0.
                    if (state == NodeStates.kRunning)
                        blackboard._index = i;

                    return state;
                }
            }

            return NodeStates.kFailure;
        }
    }

    public class SingleSequence : Composite
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            // Stateless counterpart of Sequence: each tick starts at child 0, and an empty list
            // yields kSuccess.
            for (int i = 0; i < _nodes.Count; i++)
            {
                NodeStates state = _nodes[i]._Execute(tree);
                if (state != NodeStates.kSuccess)
                    return state;
            }

            return NodeStates.kSuccess;
        }
    }

    public class Sequence : Composite
    {
        public override void Open(BehaviorTree tree)
        {
            tree.GetBlackboard(this)._index = 0;
        }

        public override NodeStates Tick(BehaviorTree tree)
        {
            Blackboard blackboard = tree.GetBlackboard(this);
            for (int i = blackboard._index; i < _nodes.Count; i++)
            {
                NodeStates state = _nodes[i]._Execute(tree);
                // Mirrors MemSelector with the roles swapped: a kRunning child's index is stored,
                // while kFailure returns without changing _index.
                if (state != NodeStates.kSuccess)
                {
                    if (state == NodeStates.kRunning)
                        blackboard._index = i;

                    return state;
                }
            }

            return NodeStates.kSuccess;
        }
    }
}
