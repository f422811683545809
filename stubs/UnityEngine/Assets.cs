// Stand-in for Unity's asset loading: TextAsset, Resources (files under Application.dataPath/Resources)
// and AssetBundle (a zip archive or a folder of named files). Art that a load asks for is a blank
// placeholder; a prefab (GameObject) is an engine scene and loads as null, as Unity does for a missing asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset(byte[] bytes, string name) { _bytes = bytes; this.name = name; }
        public string text => Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF');
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    internal static class AssetFactory
    {
        static readonly string[] _extensions = { "", ".txt", ".bytes", ".json", ".csv", ".xml", ".tsv" };

        // Finds "name" among the keys, with or without an extension, ignoring case.
        internal static string Match(IEnumerable<string> keys, string name)
        {
            string n = name.Replace('\\', '/').ToLowerInvariant();
            var list = keys.ToList();
            foreach (string ext in _extensions)
            {
                string k = list.FirstOrDefault(x => x.ToLowerInvariant() == n + ext || Path.GetFileName(x).ToLowerInvariant() == n + ext);
                if (k != null) return k;
            }
            return list.FirstOrDefault(x => Path.GetFileNameWithoutExtension(x).ToLowerInvariant() == Path.GetFileNameWithoutExtension(n));
        }

        // Makes an object of the type asked for from a file's bytes (bytes may be null when only art is asked for).
        internal static Object Make(Type type, string name, byte[] bytes)
        {
            string shortName = Path.GetFileNameWithoutExtension(name);
            if (type == typeof(TextAsset) || (type == typeof(Object) && bytes != null)) return bytes == null ? null : new TextAsset(bytes, shortName);
            if (type == typeof(Sprite)) return Sprite.Create(Texture2D.Blank(shortName), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Texture2D.Blank(shortName);
            if (type == typeof(AudioClip)) return new AudioClip { name = shortName };
            if (type == typeof(Font)) return new Font(shortName);
            if (type == typeof(Material)) return new Material((Shader)null) { name = shortName };
            // A ScriptableObject comes back as a fresh instance with default fields, and no stored
            // data is read into it, unlike Unity, which loads the asset's saved values.
            if (typeof(ScriptableObject).IsAssignableFrom(type)) { var so = ScriptableObject.CreateInstance(type); so.name = shortName; return so; }
            return null;
        }
    }

    public static class Resources
    {
        public static string root => Path.Combine(Application.dataPath, "Resources");

        static string FindFile(string path)
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string hit = AssetFactory.Match(Directory.GetFiles(dir).Select(Path.GetFileName), Path.GetFileName(path));
            return hit == null ? null : Path.Combine(dir, hit);
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            string f = FindFile(path);
            // A missing file gives null only for text, generic or prefab loads; any other type
            // still gets a blank placeholder, unlike Unity, whose Resources.Load returns null for
            // any missing asset.
            if (f == null && (type == typeof(TextAsset) || type == typeof(Object) || type == typeof(GameObject))) return null;
            return AssetFactory.Make(type, path, f == null ? null : File.ReadAllBytes(f));
        }
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> _loaded = new List<AssetBundle>();
        readonly Dictionary<string, byte[]> _entries = new Dictionary<string, byte[]>();

        AssetBundle(string name) { this.name = name; }

        static AssetBundle Open(string name, Func<Stream> open, string folder)
        {
            var b = new AssetBundle(name);
            if (folder != null)
            {
                foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    b._entries[Path.GetRelativePath(folder, f).Replace('\\', '/')] = File.ReadAllBytes(f);
            }
            else
            {
                try
                {
                    using (Stream s = open())
                    using (var zip = new ZipArchive(s, ZipArchiveMode.Read))
                        foreach (ZipArchiveEntry e in zip.Entries)
                        {
                            if (e.FullName.EndsWith("/")) continue;
                            using (var ms = new MemoryStream()) { using (Stream es = e.Open()) es.CopyTo(ms); b._entries[e.FullName] = ms.ToArray(); }
                        }
                }
                catch (InvalidDataException) { Debug.LogError("Failed to read data for the AssetBundle '" + name + "'."); return null; }
            }
            _loaded.Add(b);
            return b;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path)) return Open(Path.GetFileName(path), null, path);
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return Open(Path.GetFileName(path), () => File.OpenRead(path), null);
        }
        public Object LoadAsset(string assetName) => LoadAsset(assetName, typeof(Object));
        public T LoadAsset<T>(string assetName) where T : Object => (T)LoadAsset(assetName, typeof(T));
        public Object LoadAsset(string assetName, Type type)
        {
            string key = AssetFactory.Match(_entries.Keys, assetName);
            // As in Resources.Load, a missing entry of an art type still yields a blank
            // placeholder here, where Unity returns null.
            if (key == null && (type == typeof(TextAsset) || type == typeof(Object) || type == typeof(GameObject))) return null;
            return AssetFactory.Make(type, assetName, key == null ? null : _entries[key]);
        }
        /// <summary>
        /// unloadAllLoadedObjects is ignored, so objects already loaded stay alive, unlike Unity,
        /// which destroys them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { _loaded.Remove(this); _entries.Clear(); _destroyed = true; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
