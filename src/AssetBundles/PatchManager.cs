using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundles
{
    // 패치: CDN 의 패치 목록 (version.dat) 과 번들을 내려받아 번들 폴더 (TorsaLio.AssetBundleManager.bundle_folder) 에 둔다.
    // 번들을 여는 일은 TorsaLio.AssetBundleManager 가 한다. 다 되면 받는 쪽에 OnLoadAssetBundleComplete(번들 이름),
    // OnLoadAssetBundleAllComplete(내려받은 수) 를 보내고 complete 를 부른다.
    public class PatchManager : MonoBehaviour
    {
        public class DownloadInfo
        {
            public int _cur_download_index;
            public int _download_max;
        }

        const string kHierarchyPath = "PatchManager";
        const string kVersionPrefsKey = "patch_version_";

        // CDN 주소 (설정: 이 기계를 가리킨다). 비어 있으면 내려받지 않고 번들 폴더에 있는 번들을 쓴다.
        public static string cdn_url = null;

        static PatchManager _instance;

        public static PatchManager instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = GameObject.Find(kHierarchyPath);
                    if (go == null)
                    {
                        go = new GameObject(kHierarchyPath);
                    }
                    _instance = go.AddComponent<PatchManager>();
                }
                return _instance;
            }
        }

        public Dictionary<string, PatchData> _dic_patch_list = new Dictionary<string, PatchData>();
        public DownloadInfo download_info = new DownloadInfo();

        Dictionary<string, Object> _asset_cache = new Dictionary<string, Object>();
        bool _is_patch_list_loaded = false;

        // isAllDownload: 받아 둔 번들이 패치 목록의 버전과 같아도 다시 받는다.
        public void StartLoadAssetBundles(GameObject receiver, string[] asset_bundle_names, Action complete, bool isAllDownload = true)
        {
            StartCoroutine(LoadAssetBundles(receiver, asset_bundle_names, complete, isAllDownload));
        }

        IEnumerator LoadAssetBundles(GameObject receiver, string[] asset_bundle_names, Action complete, bool isAllDownload)
        {
            if (!_is_patch_list_loaded)
            {
                yield return LoadPatchList();
            }

            download_info._download_max = asset_bundle_names.Length;
            int download_count = 0;
            for (int i = 0; i < asset_bundle_names.Length; ++i)
            {
                download_info._cur_download_index = i;
                string bundle_name = asset_bundle_names[i];

                PatchData patch;
                if (_dic_patch_list.TryGetValue(bundle_name, out patch) && (isAllDownload || !IsDownloaded(bundle_name, patch)))
                {
                    WWW www = new WWW(GetCDNPath(patch._file));
                    yield return www;

                    if (!string.IsNullOrEmpty(www.error))
                    {
                        UnityEngine.Debug.LogError("PatchManager: " + www.url + " " + www.error);
                    }
                    else if (SaveBundle(bundle_name, patch, www.bytes))
                    {
                        ++download_count;
                    }
                }

                if (receiver != null)
                {
                    receiver.SendMessage("OnLoadAssetBundleComplete", bundle_name);
                }
            }
            download_info._cur_download_index = asset_bundle_names.Length;

            if (receiver != null)
            {
                receiver.SendMessage("OnLoadAssetBundleAllComplete", download_count);
            }
            if (complete != null)
            {
                complete();
            }
        }

        IEnumerator LoadPatchList()
        {
            if (string.IsNullOrEmpty(cdn_url))
            {
                _is_patch_list_loaded = true;
                yield break;
            }

            WWW www = new WWW(GetCDNPath(Utility.kVersionFileName));
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                Utility.ReadVersionDic(_dic_patch_list, www.text);
                _is_patch_list_loaded = true;
            }
            else
            {
                UnityEngine.Debug.LogError("PatchManager: " + www.url + " " + www.error);
            }
        }

        string GetCDNPath(string file)
        {
            return cdn_url.TrimEnd('/') + "/" + Utility.kCDNFolderName + "/" + Utility.GetPlatformName() + "/" + file;
        }

        bool IsDownloaded(string bundle_name, PatchData patch)
        {
            return File.Exists(Path.Combine(TorsaLio.AssetBundleManager.bundle_folder, patch._file))
                && PlayerPrefs.GetInt(kVersionPrefsKey + bundle_name, -1) == patch._version;
        }

        bool SaveBundle(string bundle_name, PatchData patch, byte[] bytes)
        {
            UnLoad(bundle_name, true);
            try
            {
                string path = Path.Combine(TorsaLio.AssetBundleManager.bundle_folder, patch._file);
                Directory.CreateDirectory(TorsaLio.AssetBundleManager.bundle_folder);
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true); // 폴더로 온 번들은 받은 번들 파일로 바꾼다
                }
                File.WriteAllBytes(path, bytes);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                UnityEngine.Debug.LogError("PatchManager: " + e.Message);
                return false;
            }
            PlayerPrefs.SetInt(kVersionPrefsKey + bundle_name, patch._version);
            return true;
        }

        public Object LoadAsset(string asset_bundle_name, string asset_name)
        {
            string key = asset_bundle_name + "/" + asset_name;
            Object asset;
            if (!_asset_cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = TorsaLio.AssetBundleManager.Load<Object>(asset_bundle_name, asset_name);
                _asset_cache[key] = asset;
            }
            return asset;
        }

        public void RemoveCache(string asset_bundle_name, string asset_name)
        {
            _asset_cache.Remove(asset_bundle_name + "/" + asset_name);
        }

        public void UnLoad(string asset_bundle_name, bool unload_all)
        {
            string prefix = asset_bundle_name + "/";
            foreach (string key in new List<string>(_asset_cache.Keys))
            {
                if (key.StartsWith(prefix))
                {
                    _asset_cache.Remove(key);
                }
            }
            TorsaLio.AssetBundleManager.Unload(asset_bundle_name, unload_all);
        }

        public void UnLoadAssetBundles(string[] asset_bundle_names, bool unloadAllLoadedObjects)
        {
            for (int i = 0; i < asset_bundle_names.Length; ++i)
            {
                UnLoad(asset_bundle_names[i], unloadAllLoadedObjects);
            }
        }
    }
}
