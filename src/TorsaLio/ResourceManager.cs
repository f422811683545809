/*
 * Loads assets from Resources by path, optionally keeping them in a static path-to-asset cache.
 * GameObject assets come back as new instances and other assets as the loaded object itself.
 * LoadByCache fills the cache without instantiating, so a later Load of the same path reuses that
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
    // Resources 폴더의 에셋 로드. 프리팹은 인스턴스를 만들어 돌려준다.
    // is_cache 이면 (또는 LoadByCache 로 미리 읽어 두면) 같은 경로를 다시 읽지 않는다.
    public class ResourceManager
    {
        private static ResourceManager _instance = null;
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static ResourceManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ResourceManager();
                }
                return _instance;
            }
        }

        public static Object Load(string path, bool is_cache = false)
        {
            Object resource = GetResource(path, is_cache);
            // Only prefabs are instantiated, so the cached prefab itself is never handed out and
            // each call yields a new copy.
            if (resource is GameObject)
            {
                return Object.Instantiate(resource);
            }
            return resource;
        }

        // 씬에 연결된 프리팹 참조의 인스턴스.
        public static Object Load(GameObject prefab)
        {
            return prefab == null ? null : Object.Instantiate(prefab);
        }

        public static void LoadByCache(string path)
        {
            GetResource(path, true);
        }

        private static Object GetResource(string path, bool is_cache)
        {
            Object resource;
            // A cached entry whose Unity object has been destroyed compares equal to null and is
            // loaded again; a failed load (null) is never cached.
            if (!_cache.TryGetValue(path, out resource) || resource == null)
            {
                resource = Resources.Load(path);
                if (is_cache && resource != null)
                {
                    _cache[path] = resource;
                }
            }
            return resource;
        }
    }
}
