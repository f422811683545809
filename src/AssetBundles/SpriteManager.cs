/*
 * Keeps sprites cut from atlas textures in memory, keyed first by atlas asset name and then by
 * sprite name, behind one shared instance. LoadSprites pulls an atlas texture and its meta text
 * asset through PatchManager, builds one Sprite per valid meta line, stores the set, and then asks
 * PatchManager to drop both cached assets. GetSprite reads only from that store, so an atlas must
 * be loaded before any lookup, and UnLoad removes one atlas or all of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace AssetBundles
{
    public class SpriteManager
    {
        static SpriteManager _instance = default(SpriteManager);
        public static SpriteManager instance
        {
            get
            {
                // The instance is created on first access, and later reads return the same object.
                return _instance ?? (_instance = new SpriteManager());
            }
        }

        Dictionary<string, Dictionary<string, Sprite>> _dic_sprites = new Dictionary<string, Dictionary<string, Sprite>>();

        public void LoadSprites(string asset_bundle_name, string atlas_asset_name)
        {
            // The cache key is the atlas name alone, so a second call with the same atlas name but
            // a different bundle returns without loading anything.
            if (_dic_sprites.ContainsKey(atlas_asset_name))
            {
                return;
            }

            string path = atlas_asset_name + "_meta";

            Texture2D tex = PatchManager.instance.LoadAsset(asset_bundle_name, atlas_asset_name) as Texture2D;
            TextAsset text_asset = PatchManager.instance.LoadAsset(asset_bundle_name, path) as TextAsset;

            Dictionary<string, Sprite> target_sprites = new Dictionary<string, Sprite>();

            string[] lines = text_asset.text.Split(new string[] { "\n", "\r\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string text in lines)
            {
                // A usable line has exactly 12 fields split on "||", and any other line is
                // skipped. A field that fails to parse leaves its value at 0.
                string[] words = text.Split(new string[] { "||" }, StringSplitOptions.None);
                if (words.Length == 12)
                {
                    SpriteMetaData data = new SpriteMetaData();
                    data._name = words[0];
                    float x;
                    float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                    float y;
                    float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                    float w;
                    float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out w);
                    float h;
                    float.TryParse(words[4], NumberStyles.Float, CultureInfo.InvariantCulture, out h);
                    data._rect.Set(x, y, w, h);
                    // Sprite.Create reads the pivot relative to the rect, so 0.5, 0.5 is the
                    // centre of the sprite.
                    float.TryParse(words[6], NumberStyles.Float, CultureInfo.InvariantCulture, out data._pivot.x);
                    float.TryParse(words[7], NumberStyles.Float, CultureInfo.InvariantCulture, out data._pivot.y);
                    Sprite sprite = Sprite.Create(tex, data._rect, data._pivot);
                    // A repeated sprite name makes Add throw, and the atlas is then not stored.
                    target_sprites.Add(data._name, sprite);
                }
            }

            _dic_sprites.Add(atlas_asset_name, target_sprites);

            PatchManager.instance.RemoveCache(asset_bundle_name, atlas_asset_name);
            PatchManager.instance.RemoveCache(asset_bundle_name, path);
        }

        public void UnLoad(string atlas_asset_name)
        {
            // This throws KeyNotFoundException if the atlas was never loaded.
            _dic_sprites[atlas_asset_name].Clear();
            _dic_sprites.Remove(atlas_asset_name);
        }

        public void UnLoad()
        {
            _dic_sprites.Clear();
        }

        public Sprite GetSprite(string atlas_name, string sprite_name)
        {
            return _dic_sprites[atlas_name][sprite_name];
        }
    }
}
