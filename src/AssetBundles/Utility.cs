/*
 * Holds shared constants for patch download and asset bundle paths, plus helpers that work with
 * them. GetPlatformName maps the running platform to a fixed name. ReadVersion and ReadVersionDic
 * parse a line-based patch list into PatchData records. RefreshShader walks a loaded object tree
 * and swaps each material's shader for the one found under the same name. The methods share no
 * state, and each one works only on its arguments and Unity's runtime.
 */
using TorsaLio;
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;


namespace AssetBundles
{
    public class Utility
    {
        // CDN 주소
        public const string kCDNUrl = "https://cdn-game.example/";
    
        // CDN 상의 폴더명
        public const string kCDNFolderName = "soft";

        public const string kMergeListName = "merge_list.dat";

        public const string kVersionFileName = "version.dat";

        public const string kChangeFileName = "z_change_list.txt";

        public const string kChangeFileName_ = "z_change_list_.txt";

        public const string kAllFileName = "z_all_list.txt";

        public const string kCDNTypeVersion = "z_cdn_type.version";

        /// <summary>Asset Bundles 경로를 읽는 부분입니다.</summary>
        static public string kAssetMergeExportPath = "Assets/AssetBundlePath/Export";
        /// <summary>Asset Bundles 경로를 읽는 부분입니다. 운영버전에서 체크하는 곳입니다.</summary>
        static public string kAssetMergeExportPathToResources = "Assets/Resources/AssetBundlePath";
        /// <summary>Asset Bundles 경로를 읽는 부분입니다. 운영버전에서 체크하는 곳입니다. but 경로가 다른곳입니다.</summary>
        static public string kAssetMergeExportSubPathToResources = "Assets/Resources/AssetBundleSubPath";
        /// <summary>Asset Bundles Path </summary>
        static public string kAssetMergeExportPathToFileName = "AssetBundlePath.txt";
        static public string kAssetMergeRootPathFile0 = "Assets/AssetBundlePath/AssetBundlePath_Root_0.txt";
        static public string kAssetMergeRootPathFile1 = "Assets/AssetBundlePath/AssetBundlePath_Root_1.txt";
        static public string kAssetMergeRootPathFile2 = "Assets/AssetBundlePath/AssetBundlePath_Root_2.txt";

        /// <summary>Asset Bundles Folder</summary>
        public const string kAssetBundlesOutputPath = "AssetBundles";
        /// <summary>StreamingAssets folder</summary>
        public const string kStreamingAssetsPath = "StreamingAssets";
        /// <summary>Cache Folder</summary>
        public const string kCachePath = "cache/";
        /// <summary>
        /// This starts as null, and nothing in this class fills it.
        /// </summary>
        static public string[] kAssetBundlesConfigFilePathArray = null;

        public const string kZipExtention = ".zip";
        public const string kMagicMajorVersionPath = "/0";


        static public string GetPlatformName()
        {
            // Passes Application.platform through the mapping below, so in the editor or on any
            // unlisted platform the result is null, and callers building paths from it must handle
            // that.
            return GetPlatformForAssetBundles(Application.platform);
        }

        /// <summary>
        /// Maps five player platforms to fixed names, and every other value, editor platforms
        /// included, yields null.
        /// </summary>
        static private string GetPlatformForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Fills listPatch from version text with one record per line, clearing it first so no
        /// earlier entries remain. Each line is version||file||crc||size with an optional fifth md5
        /// field, and lines with any other field count are skipped. For example,
        /// "3||ui.bundle||a1b2||5120" gives version 3, file ui.bundle, crc a1b2, size 5120 and an
        /// empty md5.
        /// </summary>
        static public void ReadVersion(List<PatchData> listPatch, string versionText)
        {
            listPatch.Clear();
            // Splitting on all three line endings with RemoveEmptyEntries means blank lines and
            // mixed endings add no records.
            string[] lines = versionText.Split(new string[] { "\n", "\r\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string text in lines)
            {
                string[] words = text.Split(new string[] { "||" }, StringSplitOptions.None);
                if (words.Length == 4)
                {
                    PatchData data = new PatchData();
                    // A TryParse failure leaves the field at 0 rather than rejecting the line, and
                    // the same holds for the size.
                    int.TryParse(words[0], out data._version);
                    data._file = words[1];
                    data._crc = words[2];
                    int.TryParse(words[3], out data._size);
                    // Four-field lines get an empty md5 so the field is never null.
                    data._md5 = "";
                    listPatch.Add(data);
                }
                else if (words.Length == 5)
                {
                    PatchData data = new PatchData();
                    int.TryParse(words[0], out data._version);
                    data._file = words[1];
                    data._crc = words[2];
                    int.TryParse(words[3], out data._size);
                    data._md5 = words[4];
                    listPatch.Add(data);
                }
            }
        }

        /// <summary>
        /// Parses the same way as ReadVersion, but records are keyed by file name. A file name
        /// repeated in the text makes Add throw ArgumentException, leaving the dictionary holding
        /// only the lines read before it.
        /// </summary>
        static public void ReadVersionDic(Dictionary<string, PatchData> dicPatchList, string versionText)
        {
            dicPatchList.Clear();
            string[] lines = versionText.Split(new string[] { "\n", "\r\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string text in lines)
            {
                string[] words = text.Split(new string[] { "||" }, StringSplitOptions.None);
                if (words.Length == 4)
                {
                    PatchData data = new PatchData();
                    int.TryParse(words[0], out data._version);
                    data._file = words[1];
                    data._crc = words[2];
                    int.TryParse(words[3], out data._size);
                    data._md5 = "";
                    dicPatchList.Add(data._file, data);
                }
                else if (words.Length == 5)
                {
                    PatchData data = new PatchData();
                    int.TryParse(words[0], out data._version);
                    data._file = words[1];
                    data._crc = words[2];
                    int.TryParse(words[3], out data._size);
                    data._md5 = words[4];
                    dicPatchList.Add(data._file, data);
                }
            }
        }

        /// <summary>
        /// For every component kind handled below, sets each material's shader to whatever
        /// Shader.Find returns for that shader's name, so the material keeps its look but points at
        /// the shader instance resolved in the current runtime. Inactive children are included
        /// because of the true argument. A material whose shader name Shader.Find cannot resolve
        /// keeps its current shader.
        /// </summary>
        static public void RefreshShader(GameObject go)
        {
            if (go == null) return;

            Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
            UnityEngine.UI.Image[] images;
            UnityEngine.UI.Text[] texts;
            Spine.Unity.SkeletonGraphic[] skeletonGraphics;

            // For an object with no renderers the array is empty and the loop below runs zero
            // times.
            if (renderers != null)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    // 현재 기보유중인 shader를 가져와서 동일한 이름의 shader로 다시 갱신.
                    Material[] sharedMaterials = renderers[i].sharedMaterials;
                    if (sharedMaterials != null)
                    {
                        for (int j = 0; j < sharedMaterials.Length; j++)
                        {
                            // Empty material slots and materials without a shader are skipped.
                            if (sharedMaterials[j] != null && sharedMaterials[j].shader != null)
                            {
                                Shader shader = Shader.Find(sharedMaterials[j].shader.name);
                                if (shader != null)
                                {
                                    // The shared material is changed in place, so every object
                                    // using that material sees the new shader, not only this
                                    // renderer.
                                    renderers[i].sharedMaterials[j].shader = shader;
                                }
                            }
                        }
                    }
                }
            }

            images = go.GetComponentsInChildren<UnityEngine.UI.Image>(true);
            if (images != null)
            {
                for (int i = 0; i < images.Length; i++)
                {
                    // 현재 기보유중인 shader를 가져와서 동일한 이름의 shader로 다시 갱신.
                    Material material = images[i].material;

                    if (material != null && material.shader != null)
                    {
                        Shader shader = Shader.Find(material.shader.name);
                        if (shader != null)
                        {
                            images[i].material.shader = shader;
                        }
                    }
                }
            }


            texts = go.GetComponentsInChildren<UnityEngine.UI.Text>(true);
            if (texts != null)
            {
                for (int i = 0; i < texts.Length; i++)
                {
                    // 현재 기보유중인 shader를 가져와서 동일한 이름의 shader로 다시 갱신.
                    Material material = texts[i].material;

                    if (material != null && material.shader != null)
                    {
                        Shader shader = Shader.Find(material.shader.name);
                        if (shader != null)
                        {
                            texts[i].material.shader = shader;
                        }
                    }
                }
            }

            // Spine SkeletonGraphic components are UI graphics too, so they are handled the same
            // way as Image and Text.
            skeletonGraphics = go.GetComponentsInChildren<Spine.Unity.SkeletonGraphic>(true);
            if (skeletonGraphics != null)
            {
                for (int i = 0; i < skeletonGraphics.Length; i++)
                {
                    // 현재 기보유중인 shader를 가져와서 동일한 이름의 shader로 다시 갱신.
                    Material material = skeletonGraphics[i].material;

                    if (material != null && material.shader != null)
                    {
                        Shader shader = Shader.Find(material.shader.name);
                        if (shader != null)
                        {
                            skeletonGraphics[i].material.shader = shader;
                        }
                    }
                }
            }


            // MapSprite exposes its material as the _material field, which is refreshed the same
            // way. This is the last kind handled, so other component types keep their shaders.
            MapSprite[] mapSprites = go.GetComponentsInChildren<MapSprite>(true);
            if (mapSprites != null)
            {
                for (int i = 0; i < mapSprites.Length; i++)
                {
                    // 현재 기보유중인 shader를 가져와서 동일한 이름의 shader로 다시 갱신.
                    var material = mapSprites[i]._material;

                    if (material != null && material.shader != null)
                    {
                        Shader shader = Shader.Find(material.shader.name);
                        if (shader != null)
                        {
                            mapSprites[i]._material.shader = shader;
                        }
                    }
                }
            }
        }

    }
}
