/*
 * Keeps a Unity-side stock of premade GameObjects, each carrying a BaseEntity, in a stack under a
 * child root named "entity". Init deactivates the pool's own GameObject, builds that root, and
 * fills the stack with the count set in the Inspector. The static instance property finds the
 * scene object named "ObjectPool" on first use and caches its component. The stack is created only
 * in Init, so Init must run before anything uses it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
    public class ObjectPool : MonoBehaviour
    {
        [System.Serializable]
        public struct Pool
        {
            [HideInInspector] public string _name;
            [HideInInspector] public Transform _transform;
            public int _init_count;
            [HideInInspector] public Stack<GameObject> _pool;
        }

        private static ObjectPool _instance;
        private Transform _transform;
        [SerializeField] Pool _entity_pool;

        public static ObjectPool instance
        {
            get
            {
                // The lookup runs again on every access for as long as no object named
                // "ObjectPool" exists, and the property returns null in that case.
                if(_instance == null)
                {
                    GameObject obj = GameObject.Find("ObjectPool");

                    if(obj != null)
                        _instance = obj.GetComponent<ObjectPool>();
                }
                
                return _instance;
            }
        }

        public void Init()
        {
            _transform = transform;
            // Deactivating this object makes every child parented below it inactive in the
            // hierarchy, so pooled objects stay hidden without being disabled one by one.
            gameObject.SetActive(false);

            _entity_pool._name = "entity";
            GameObject root = new GameObject(_entity_pool._name);
            _entity_pool._transform = root.transform;
            _entity_pool._transform.SetParent(_transform);
            _entity_pool._pool = new Stack<GameObject>();
            // A zero or negative _init_count leaves the stack empty.
            for(int i = 0; i < _entity_pool._init_count; i++)
            {
                root = new GameObject();
                BaseEntity entity = root.AddComponent<BaseEntity>();
                entity.transform = root.transform;
                entity.transform.SetParent(_entity_pool._transform);
                _entity_pool._pool.Push(root);
            }
        }
    }
}
