/*
 * Keeps opened asset bundles in a static cache keyed by full path under bundle_folder and hands
 * out assets from them. Every load goes through GetBundle. It returns the cached bundle or opens
 * the file or folder on first use. For a missing path it returns null and logs one warning. Load
 * instantiates prefabs and can switch Text fonts for Thai through TextFontRefresh, while Load<T>
 * and LoadSprite return raw assets. Unload removes a path from both the cache and the missing set,
 * so the next load checks the disk again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 에셋 번들 로드: bundle_folder 의 번들(폴더 또는 압축 파일)을 열어 두고 그 안의 에셋을 꺼낸다.
    public static class AssetBundleManager
    {
        private const string kThaiFontPath = "font/NotoSerifThai-Bold";

        /// <summary>
        /// Null selects the default folder. Cache keys are full paths, so bundles already opened
        /// under an earlier folder stay cached under their old paths.
        /// </summary>
        private static string _bundle_folder = null;
        private static readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// Paths already warned about, so each missing bundle is logged once until Unload removes
        /// its path.
        /// </summary>
        private static readonly HashSet<string> _missing_bundles = new HashSet<string>();
        private static Font _thai_font = null;

        // 번들이 있는 폴더. 플레이어가 명령줄로 정한다 (기본: Application.dataPath/data/bundles).
        public static string bundle_folder
        {
            get { return _bundle_folder ?? Path.Combine(Application.dataPath, "data", "bundles"); }
            set { _bundle_folder = value; }
        }

        // 연 번들은 경로마다 한 번만 연다. 내려진(Unload) 번들은 다시 연다.
        private static AssetBundle GetBundle(string bundle_name)
        {
            string path = Path.Combine(bundle_folder, bundle_name);
            AssetBundle bundle;
            // A cached entry that compares null as a destroyed Unity object falls through, and the
            // bundle is opened again.
            if (_bundles.TryGetValue(path, out bundle) && bundle != null)
            {
                return bundle;
            }

            if (!File.Exists(path) && !Directory.Exists(path))
            {
                if (_missing_bundles.Add(path))
                {
                    UnityEngine.Debug.LogWarning("AssetBundleManager: no bundle " + path);
                }
                return null;
            }

            // A failed open is neither cached nor added to the missing set, so the next call tries
            // again with no warning here.
            bundle = AssetBundle.LoadFromFile(path);
            if (bundle != null)
            {
                _bundles[path] = bundle;
            }
            return bundle;
        }

        // 번들을 내린다 (다시 받은 번들은 다음 로드 때 새로 연다).
        public static void Unload(string bundle_name, bool unload_all_loaded_objects)
        {
            string path = Path.Combine(bundle_folder, bundle_name);
            AssetBundle bundle;
            if (_bundles.TryGetValue(path, out bundle) && bundle != null)
            {
                bundle.Unload(unload_all_loaded_objects);
            }
            // Both removals run even when nothing was cached, so unloading an unknown name only
            // clears these entries.
            _bundles.Remove(path);
            _missing_bundles.Remove(path);
        }

        // 프리팹은 인스턴스를 만들어 돌려준다 (parent 아래에; is_font_refresh 이면 글꼴도 맞춘다).
        // 다른 에셋은 그대로 돌려준다. 없으면 null.
        public static Object Load(string bundle_name, string asset_name, bool is_font_refresh = true, Transform parent = null)
        {
            AssetBundle bundle = GetBundle(bundle_name);
            // A missing bundle or asset gives null, which the prefab check below returns
            // unchanged.
            Object asset = bundle == null ? null : bundle.LoadAsset(asset_name);

            GameObject prefab = asset as GameObject;
            if (prefab == null)
            {
                return asset;
            }

            // The caller owns the returned instance. The prefab asset in the bundle is not
            // changed.
            GameObject go = Object.Instantiate(prefab, parent);
            if (is_font_refresh)
            {
                TextFontRefresh(go);
            }
            return go;
        }

        public static T Load<T>(string bundle_name, string asset_name) where T : Object
        {
            AssetBundle bundle = GetBundle(bundle_name);
            T asset = bundle == null ? null : bundle.LoadAsset<T>(asset_name);
            // Warns only when the bundle exists but lacks the asset, because GetBundle already
            // reported a missing bundle.
            if (asset == null && bundle != null)
            {
                UnityEngine.Debug.LogWarning("AssetBundleManager: no " + typeof(T).Name + " " + asset_name + " in " + bundle_name);
            }
            return asset;
        }

        // 그림 번들이 없으면 빈 자리표시 스프라이트.
        public static Sprite LoadSprite(string bundle_name, string sprite_name)
        {
            AssetBundle bundle = GetBundle(bundle_name);
            if (bundle != null)
            {
                // When the bundle is present but the sprite is absent this returns null, not the
                // placeholder.
                return bundle.LoadAsset<Sprite>(sprite_name);
            }
            // The placeholder is a 4x4 texture named after the sprite with its pivot at the
            // centre, so layouts still get a sprite when art is missing.
            return Sprite.Create(new Texture2D(4, 4) { name = sprite_name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        }

        // 태국어는 프리팹의 글꼴에 없는 글자를 쓰므로 태국어 글꼴로 바꾼다. 다른 언어는 프리팹의 글꼴 그대로.
        public static void TextFontRefresh(GameObject go)
        {
            if (go == null || LanguageManager.instance.GetCurrentLanguage() != LanguageType.kThai)
            {
                return;
            }

            // The Thai font is loaded from Resources on first use and reused after that.
            if (_thai_font == null)
            {
                _thai_font = Resources.Load<Font>(kThaiFontPath);
            }

            // true includes inactive children, so hidden labels are switched too.
            foreach (Text text in go.GetComponentsInChildren<Text>(true))
            {
                text.font = _thai_font;
            }
        }
    }
}
