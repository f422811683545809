/*
 * Holds one sprite's name, rectangle and pivot parsed from a meta line.
 */
using UnityEngine;

namespace AssetBundles
{
    public class SpriteMetaData
    {
        public string _name;
        public Rect _rect;
        public int _alignment;
        public Vector2 _pivot;
        public Vector4 _border;
    }
}
