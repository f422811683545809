// Stand-in for UnityEngine.Canvas and the sorting-layer and layer-name look-ups the UI code makes
// (SortingLayer, LayerMask), plus TextAnchor. Nothing is drawn; the canvas keeps its sorting settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get => SortingLayer.NameToID(sortingLayerName); set => sortingLayerName = SortingLayer.IDToName(value); }
    }

    // There is no project settings file: "Default" is layer 0 and each other name gets the next id when first named.
    public struct SortingLayer
    {
        static readonly List<string> _names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            int i = _names.IndexOf(name);
            if (i < 0) { _names.Add(name); i = _names.Count - 1; }
            return i;
        }
        public static string IDToName(int id) => id >= 0 && id < _names.Count ? _names[id] : null;
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the project's own layers come from a settings file that does not exist here.
        static readonly string[] _builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static string LayerToName(int layer) => layer >= 0 && layer < _builtin.Length ? _builtin[layer] : "";
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(_builtin, layerName);
    }
}
