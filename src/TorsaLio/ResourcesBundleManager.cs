using System.IO;
using UnityEngine;

namespace TorsaLio
{
    // 게임과 함께 오는 번들(테이블)의 로드. 번들은 AssetBundleManager 가 연다.
    public class ResourcesBundleManager
    {
        private static ResourcesBundleManager _instance;
        public static ResourcesBundleManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ResourcesBundleManager();
                }
                return _instance;
            }
        }

        // 시작할 때 번들 폴더가 있는지 본다: 없으면 테이블을 읽을 수 없다.
        public void Init()
        {
            if (!Directory.Exists(AssetBundleManager.bundle_folder))
            {
                UnityEngine.Debug.LogError("ResourcesBundleManager: no bundle folder " + AssetBundleManager.bundle_folder);
            }
        }

        public T LoadAsset<T>(string bundle_name, string asset_name) where T : Object
        {
            return AssetBundleManager.Load<T>(bundle_name, asset_name);
        }
    }
}
