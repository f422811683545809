/*
 * Checks two parts of patching: reading the patch list, and the full language-change path from a
 * local HTTP server to reloaded tables. The first test feeds Utility.ReadVersion raw text and
 * checks the parsed PatchData fields. The second test builds a zip of the English table files with
 * one item renamed and serves it from an HttpListener on a free port. It then points
 * AssetBundleManager and PatchManager at a temporary bundle folder and that server. It runs frames
 * until the login scene becomes current, then checks the renamed item. The finally block puts the
 * shared statics and English tables back for later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AssetBundles;
using SecurityData;
using TorsaLio;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The patch: the list that names each bundle with its version, CRC, size and optional MD5; a downloaded bundle.
    [Collection("PlayerLoop")]
    public class AssetBundleTests
    {
        [Fact]
        public void PatchListReadsFourAndFiveFieldLinesAndSkipsOthers()
        {
            var list = new List<PatchData>();
            // The first line ends in \r\n and has four fields, so it has no MD5; the second has
            // five. "broken line" has no || separators and must be dropped, which leaves a count
            // of 2.
            Utility.ReadVersion(list, "3||table_data_eng||abc||1200\r\n4||00_common||def||99||md5x\nbroken line\n");
            Assert.Equal(2, list.Count);
            Assert.Equal(3, list[0]._version);
            Assert.Equal("table_data_eng", list[0]._file);
            Assert.Equal(1200, list[0]._size);
            Assert.Equal("", list[0]._md5);
            Assert.Equal("md5x", list[1]._md5);
        }

        // OptionPopup's language change: the new language's table bundle comes from the CDN (a zip of the tables, here one
        // with item 10000 renamed) over the shipped folder (a link to the English one, as data/ ships it), the popup reloads
        // the tables from it and goes back to the login scene. The English files stay.
        [Fact]
        public void LanguageChangeDownloadsTheTableBundleOverTheShippedFolderAndReloadsTheTables()
        {
            Hub hub = GameSetup.StartHub();
            string english = Path.Combine(GameSetup.Repo, "data", "bundles", "table_data_eng");
            string bundles = Path.Combine(Application.persistentDataPath, "bundles");
            Directory.CreateDirectory(bundles);
            // The Korean bundle path starts as a link to the English folder. The final asserts
            // require a file at that path after the download, while the English item.txt still
            // exists, so the download must not write through the link.
            Directory.CreateSymbolicLink(Path.Combine(bundles, "table_data_kor"), english);

            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (string file in Directory.GetFiles(english))
                {
                    string text = File.ReadAllText(file);
                    if (Path.GetFileName(file) == "item.txt")
                        text = SecurityManager.instance.EncryptString(SecurityManager.instance.DecryptString(text).Replace("10000\ticon_10000\t\tRuby\t", "10000\ticon_10000\t\t루비\t"));
                    using (var writer = new StreamWriter(archive.CreateEntry(Path.GetFileName(file)).Open()))
                        writer.Write(text);
                }
            var cdn = new Dictionary<string, byte[]> {
                ["/soft/Windows/version.dat"] = Encoding.UTF8.GetBytes("2||table_data_kor||0||" + zip.Length + "\n"),
                ["/soft/Windows/table_data_kor"] = zip.ToArray() };
            string url = "http://127.0.0.1:" + GameSetup.FreePort() + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    // Each request is answered with the bytes stored under its URL path; the loop
                    // exits once listener.Stop in the finally block ends listening.
                    context.Response.OutputStream.Write(cdn[context.Request.Url.AbsolutePath]);
                    context.Response.Close();
                }
            });

            GameSetup.Set(hub, "_scene_mgr", SceneManager.instance);
            GameSetup.Set(SceneManager.instance, "_header_ui", new GameObject("header").AddComponent<HeaderUI>());
            Transform root = null;
            // Builds one object per part of the scene path, each under the previous one, so the
            // title object ends up under the last part.
            foreach (string name in HierarchyPath.kScene.Split('/'))
            {
                Transform child = new GameObject(name).transform;
                child.SetParent(root, false);
                root = child;
            }
            var title = new GameObject(AssetBundlePath.kTitle);
            title.transform.SetParent(root, false);
            // The title object starts inactive, and its BaseScene is the scene the loop below
            // waits to become current.
            title.SetActive(false);
            BaseScene login = title.AddComponent<BaseScene>();
            var popup = new GameObject("pop_option");
            popup.SetActive(false);
            popup.AddComponent<OptionPopup>();

            AssetBundleManager.bundle_folder = bundles;
            PatchManager.cdn_url = url;
            // Clears the cached PatchManager through reflection so the instance used below is not
            // one left by an earlier test with other settings.
            GameSetup.Set(typeof(PatchManager), "_instance", null);
            try
            {
                // what the popup runs once the change is confirmed
                LanguageManager.instance.SetCurrentLanguage(LanguageType.kKor);
                LanguageManager.instance.Save();
                PatchManager.instance.StartLoadAssetBundles(popup, new[] { AssetBundlePath.GetTableDataBundlePath() }, null, false);
                // The download runs on a background task, so frames are stepped with 5 ms pauses.
                // The limit of 2000 frames bounds the wait at about 10 s of sleep before the
                // assert reports a failure.
                for (int i = 0; i < 2000 && SceneManager.instance.current_scene != login; ++i)
                {
                    PlayerLoop.RunFrame();
                    Thread.Sleep(5);
                }
                Assert.Same(login, SceneManager.instance.current_scene);
                Assert.Equal("루비", DataManager.instance.GetItemData(10000).Name);
                Assert.True(File.Exists(Path.Combine(bundles, "table_data_kor")));
                Assert.True(File.Exists(Path.Combine(english, "item.txt")));
            }
            finally
            {
                // Restores English and reloads every table, because DataManager and the other
                // singletons are shared with the other tests in the PlayerLoop collection.
                listener.Stop();
                PatchManager.cdn_url = null;
                AssetBundleManager.bundle_folder = null;
                LanguageManager.instance.SetCurrentLanguage(LanguageType.kEng);
                DataManager.instance.ClearDataAll();
                DataManager.instance.LoadDataAll();
                PlayerLoop.Reset();
            }
        }
    }
}
