/*
 * Runtime core of the behavior tree: pooled blackboards and messages, a tree holding a stack of
 * root nodes, the BaseNode run protocol and a few condition nodes. Each tick the tree runs only
 * the top node of _root. A node that returns anything but kRunning is popped, except the base at
 * index 0. Running nodes record themselves on an open path, and after each tick the tree compares
 * it with the previous path to close nodes that stopped running. Messages added between ticks are
 * seen by one tick, then returned to the pool.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace TorsaLio.BehaviorTree
{
    /// <summary>
    /// Static free list per closed generic type, so MessageParams and Blackboard each get their own
    /// queue. New creates a fresh object when the queue is empty. Free enqueues without clearing
    /// fields, so a reused object keeps its old values until its user overwrites them.
    /// </summary>
    public class ObjectPool<T> where T : new()
    {
        private const int kDefaultPoolSize = 100;

        private static Queue<T> _pool;

        public static void Init(int size)
        {
            _pool = new Queue<T>(size);
        }

        public static T New()
        {
            // Created lazily with room for 100 entries when Init was never called.
            if (null == _pool)
                _pool = new Queue<T>(kDefaultPoolSize);
            if (_pool.Count <= 0)
                return new T();

            return _pool.Dequeue();
        }

        public static void Free(T obj)
        {
            _pool.Enqueue(obj);
        }

    }

    public class MessageParams : ObjectPool<MessageParams>
    {
        public MessageType _msg_type;
        public bool _processed;

        public int _step;
        public string _animation_name;
    }

    public class Blackboard : ObjectPool<Blackboard>
    {
        public int _index;
        public string _animation_name;
        public Vector2 _pos;

        public bool _flag;
        public float _time;
        public float _duration;
        public float _action_time;
    }

    public class BehaviorTree
    {
        private BaseEntity _owner;

        /// <summary>
        /// Base node saved by SaveDefaultNode and the remote setters and restored by
        /// SetDefaultNode(); the other methods that replace the base leave it unchanged.
        /// </summary>
        private BaseNode _default_node;

        // flag
        private HashSet<BaseNode> _open_flags = new HashSet<BaseNode>();

        // keep nodes
        private List<BaseNode> _last_open_nodes = new List<BaseNode>();
        /// <summary>
        /// The two path lists are swapped after every tick, so the previous running path can be
        /// compared with the current one without allocating.
        /// </summary>
        private List<BaseNode> _curr_open_nodes = new List<BaseNode>();
        private List<MessageParams> _msgs = new List<MessageParams>();

        private Dictionary<BaseNode, Blackboard> _blackboard = new Dictionary<BaseNode, Blackboard>();
        /// <summary>
        /// Stack of nodes: index 0 is the base behavior, and the last entry is the node that runs.
        /// </summary>
        private List<BaseNode> _root = new List<BaseNode>();

        public BehaviorTree(BaseEntity owner)
        {
            _owner = owner;
        }

        public List<MessageParams> msgs
        {
            get { return _msgs; }
        }

        public BaseEntity owner
        {
            get { return _owner; }
        }

        public void AddNode(BaseNode new_node)
        {
            if (null != new_node)
                _root.Insert(_root.Count, new_node);
        }

        public void AddNode(BehaviorNodeType node_type)
        {
            BaseNode node = BehaviorNodeManager.GetNode(node_type);
            AddNode(node);
        }

        public void InsertNode(int index, BehaviorNodeType node_type)
        {
            BaseNode node = BehaviorNodeManager.GetNode(node_type);
            // Index may go up to Count: an existing slot is replaced, index == Count appends, and
            // larger values are ignored. E.g. with 2 nodes, index 1 replaces the top, 2 appends
            // and 3 does nothing.
            if (_root.Count >= index)
            {
                if (index < _root.Count)
                    _root.RemoveAt(index);
                _root.Insert(index, node);
            }
        }

        /// <summary>
        /// Pops every node above the base; index 0 stays.
        /// </summary>
        public void ClearNode()
        {
            while (_root.Count > 1)
            {
                _root.RemoveAt(_root.Count - 1);
            }
        }

        private void ClearRootNode()
        {
            while (_root.Count > 0)
            {
                _root.RemoveAt(_root.Count - 1);
            }
        }

        /// <summary>
        /// True when only the base node, or nothing, is left.
        /// </summary>
        public bool IsEmptyNode()
        {
            return _root.Count <= 1;
        }

        /// <summary>
        /// HashSet.Add returns false for a node that is already open, which is how _Open runs Open
        /// only once until the node is closed.
        /// </summary>
        public bool OpenFlag(BaseNode node)
        {
            return _open_flags.Add(node);
        }

        public bool CloseFlag(BaseNode node)
        {
            return _open_flags.Remove(node);
        }

        public void PushNode(BaseNode node)
        {
            _curr_open_nodes.Add(node);
        }

        public void PopNode()
        {
            _curr_open_nodes.RemoveAt(_curr_open_nodes.Count - 1);
        }

        public void SetStunNode()
        {
            ClearNode();
            BaseNode node = BehaviorNodeManager.GetNode(BehaviorNodeType.kStun);
            node.Init(this);
            AddNode(node);
        }

        /// <summary>
        /// Clears the nodes above the base, replaces the base with an initialized remote AI node
        /// and records it as the default.
        /// </summary>
        public void SetRemoteAINode(int ai = 0)
        {
            ClearNode();
            BaseNode node = BehaviorNodeManager.GetNode(BehaviorNodeType.kRemoteAI);
            node.Init(this, ai);

            if (_root.Count > 0)
            {
                _root.RemoveAt(0);
            }

            _root.Insert(0, node);
            _default_node = _root[0];
        }

        /// <summary>
        /// Same as SetRemoteAINode, but Init is not called on the node.
        /// </summary>
        public void SetRemoteControlNode()
        {
            ClearNode();
            BaseNode node = BehaviorNodeManager.GetNode(BehaviorNodeType.kRemoteControl);

            if (_root.Count > 0)
            {
                _root.RemoveAt(0);
            }

            _root.Insert(0, node);
            _default_node = _root[0];
        }

        /// <summary>
        /// Unlike the other remote setters, it keeps the nodes above the base.
        /// </summary>
        public void SetkRemoteMonorithNode()
        {
            BaseNode node = BehaviorNodeManager.GetNode(BehaviorNodeType.kRemoteMonorith);
            node.Init(this);

            if (_root.Count > 0)
            {
                _root.RemoveAt(0);
            }

            _root.Insert(0, node);
            _default_node = _root[0];
        }

        /// <summary>
        /// RemoveAt(0) throws on an empty list, so at least one root node is required. After
        /// ClearNode and the removal the list is empty, so Add puts the node at index 0.
        /// _default_node is not updated.
        /// </summary>
        public void ChangeAi(BehaviorNodeType type)
        {
            BaseNode node = BehaviorNodeManager.GetNode(type);
            ClearNode();
            _root.RemoveAt(0);
            _root.Add(node);
        }

        /// <summary>
        /// Requires a non-empty root list, because _root[0] is read after ClearNode.
        /// </summary>
        public void SaveDefaultNode()
        {
            ClearNode();
            _default_node = _root[0];
        }

        /// <summary>
        /// Puts the last saved default into the base slot; the nodes above it stay.
        /// </summary>
        public void SetDefaultNode()
        {
            if (_root.Count > 0)
            {
                _root.RemoveAt(0);
            }

            _root.Insert(0, _default_node);
        }

        public void SetFriendlyNode()
        {
            BaseNode node = BehaviorNodeManager.GetNode(BehaviorNodeType.kFriendly);
            if (null != node)
            {
                if (_root.Count > 0)
                {
                    _root.RemoveAt(0);
                }

                _root.Insert(0, node);
            }
        }

        public void SetDefaultNode(BehaviorNodeType node_type)
        {
            BaseNode node = BehaviorNodeManager.GetNode(node_type);
            if (null != node)
            {
                if (_root.Count > 0)
                {
                    _root.RemoveAt(0);
                }

                _root.Insert(0, node);
            }
        }

        public void SetDirection()
        {
            BaseNode node = BehaviorNodeManager.GetNode(BehaviorNodeType.kDirection);

            if (_root.Count > 0)
            {
                _root.RemoveAt(0);
            }

            _root.Insert(0, node);
        }

        /// <summary>
        /// One blackboard per node per tree, taken from the pool on first use; a node instance used
        /// by two trees gets a separate blackboard in each. Pooled blackboards keep old values, so
        /// nodes set the fields they need in Init or Open.
        /// </summary>
        public Blackboard GetBlackboard(BaseNode node)
        {
            if (!_blackboard.ContainsKey(node))
                _blackboard.Add(node, ObjectPool<Blackboard>.New());

            return _blackboard[node];
        }

        /// <summary>
        /// Empties the tree and returns all blackboards and pending messages to their pools;
        /// _default_node is kept.
        /// </summary>
        public void Initialize()
        {
            _root.Clear();
            _open_flags.Clear();
            _last_open_nodes.Clear();
            _curr_open_nodes.Clear();

            ClearMessage();
            var it = _blackboard.GetEnumerator();
            while (it.MoveNext())
            {
                ObjectPool<Blackboard>.Free(it.Current.Value);
            }

            _blackboard.Clear();
        }

        private void ClearMessage()
        {
            for (int i = 0; i < _msgs.Count; ++i)
            {
                ObjectPool<MessageParams>.Free(_msgs[i]);
            }

            _msgs.Clear();
        }

        public void Tick()
        {
            // need to clear every tick
            _curr_open_nodes.Clear();

            if (0 == _root.Count)
                return;

            // Only the top node runs; the nodes below it wait until it is popped.
            var status = _root[_root.Count - 1]._Execute(this);

            // Messages are freed right after this single run, handled or not, so each message is
            // seen by one tick only.
            ClearMessage();

            // diff closes
            int index = Math.Min(_last_open_nodes.Count, _curr_open_nodes.Count);

            // Finds the first depth at which the old and new running paths differ; every old node
            // from there on is closed, deepest first. E.g. last [A,B,C] and current [A,D] give
            // index 1, closing C then B. Last [A,B] and current [A,B,C] give index 2 and close
            // nothing. CloseFlag skips nodes already closed in _Execute.
            for (int i = 0; i < Math.Min(_last_open_nodes.Count, _curr_open_nodes.Count); ++i)
            {
                if (_last_open_nodes[i] != _curr_open_nodes[i])
                {
                    index = i;
                    break;
                }
            }

            for (int i = _last_open_nodes.Count - 1; i >= index; --i)
            {
                _last_open_nodes[i]._Close(this);
            }

            // swap last_open_nodes and curr_open_nodes
            List<BaseNode> tmp = _last_open_nodes;
            _last_open_nodes = _curr_open_nodes;
            _curr_open_nodes = tmp;

            // A finished top node is popped, but the base at index 0 never is.
            if (NodeStates.kRunning != status && _root.Count > 1)
            {
                _root.RemoveAt(_root.Count - 1);
            }

        }


        /// <summary>
        /// _processed is reset because a pooled message may still carry true from an earlier use.
        /// </summary>
        public void AddMessage(MessageParams msg)
        {
            msg._processed = false;
            _msgs.Add(msg);
        }

        /// <summary>
        /// Scans from idx for the next unprocessed message and leaves idx just past it, so callers
        /// start at 0 and loop until false. Messages marked processed are skipped by later scans in
        /// the same tick.
        /// </summary>
        public bool GetNextMessage(ref int idx, ref MessageParams msg)
        {
            while (idx < _msgs.Count)
            {
                if (!_msgs[idx]._processed)
                {
                    msg = _msgs[idx++];
                    return true;
                }

                ++idx;
            }

            return false;
        }
    }

    /// <summary>
    /// The Init overloads are no-ops. Each node overrides the one matching its arguments and is
    /// initialized by whoever creates or pushes it, never by _Execute.
    /// </summary>
    public abstract class BaseNode
    {
        public virtual void Init(BehaviorTree tree)
        {
        }

        public virtual void Init(BehaviorTree tree, int animation_index)
        {
        }

        public virtual void Init(BehaviorTree tree, int target_id, float duration)
        {
        }

        public virtual void Init(BehaviorTree tree, string animation_name, bool loop, float duration)
        {
        }

        public virtual void Init(BehaviorTree tree, Vector2 pos, bool walking)
        {
        }

        public virtual void Init(BehaviorTree tree, int behit_state, float force, float height, float stand_y_pos, int size_type)
        {
        }

        public virtual void Open(BehaviorTree tree)
        {
        }

        public virtual NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kRunning;
        }

        public virtual void Close(BehaviorTree tree)
        {
        }

        private void _Enter(BehaviorTree tree)
        {
            tree.PushNode(this);
        }

        private void _Open(BehaviorTree tree)
        {
            if (tree.OpenFlag(this))
            {
                Open(tree);
            }
        }

        public void _Close(BehaviorTree tree)
        {
            if (tree.CloseFlag(this))
            {
                Close(tree);
            }
        }

        private void _Exit(BehaviorTree tree)
        {
        }

        /// <summary>
        /// Per run: put the node on the open path, call Open if it is not already open, then Tick.
        /// On any result but kRunning, Close is called and the node leaves the path, so the path
        /// holds only nodes still running.
        /// </summary>
        public NodeStates _Execute(BehaviorTree tree)
        {
            _Enter(tree);
            _Open(tree);
            NodeStates result = Tick(tree);

            if (NodeStates.kRunning != result)
            {
                _Close(tree);
                tree.PopNode();
            }

            _Exit(tree);
            return result;
        }
    }

    /// <summary>
    /// Holds child nodes in the order they were added, for use by derived composites.
    /// </summary>
    public abstract class Composite : BaseNode
    {
        protected List<BaseNode> _nodes = new List<BaseNode>();

        public void AddNode(BaseNode node)
        {
            _nodes.Add(node);
        }
    }

    public class HasMoveEvent : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            if (Hub.game_world.joystick_dir == UnityEngine.Vector2.zero)
            {
                return NodeStates.kFailure;
            }
            return NodeStates.kSuccess;
        }
    }

    public class IsDirection : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            if (Hub.game_world.is_direction)
                return NodeStates.kSuccess;
            return NodeStates.kFailure;
        }
    }

    /// <summary>
    /// A queued skill event in kReady is tried first, then a pending attack input. Succeeds when
    /// the queued skill becomes the owner's activated skill or when SetDefaultSkill(false) returns
    /// true.
    /// </summary>
    public class HasSkillEvent : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            if (null != Hub.game_world.active_skill_event && Hub.game_world.active_skill_event._step == SkillStep.kReady)
            {
                tree.owner.SetActiveSkill(Hub.game_world.active_skill_event);
                if (null != tree.owner.activated_skill)
                    return NodeStates.kSuccess;
            }

            if (Hub.game_world.has_attack_event && tree.owner.SetDefaultSkill(false))
            {
                return NodeStates.kSuccess;
            }

            return NodeStates.kFailure;
        }
    }

    /// <summary>
    /// Succeeds only while a skill is active and neither cancel flag is set.
    /// </summary>
    public class IsSkillCast : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            if (null == tree.owner.activated_skill || tree.owner.can_normal_motion_cancel || tree.owner.can_skill_motion_cancel)
            {
                return NodeStates.kFailure;
            }
            else
            {
                return NodeStates.kSuccess;
            }
        }
    }

    public class IsAuto : BaseNode
    {
        public override NodeStates Tick(BehaviorTree tree)
        {
            return NodeStates.kFailure;
        }

    }

}
