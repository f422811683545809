/*
 * Sets the text of a name-tag label, optionally moving its canvas onto a given layer and, in
 * SetFashionFriendNameTag, forcing that canvas's sort order. Each method does nothing if no label
 * is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class HudNameTag : MonoBehaviour
    {
        [SerializeField] private Text _name_tag;

        public void SetNameTag(string tag)
        {
            if(null != _name_tag)
            {
                _name_tag.text = tag;
            }
        }

        public void SetUINameTag(string tag, int layer)
        {
            if(null != _name_tag)
            {
                _name_tag.canvas.gameObject.layer = layer;
                _name_tag.text = tag;
            }
        }
        
        public void SetFashionFriendNameTag(string tag, int layer)
        {
            if(null != _name_tag)
            {
                _name_tag.canvas.overrideSorting = true;
                _name_tag.canvas.gameObject.layer = layer;
                // The sorting layer is looked up by the name of the given object layer, and the
                // order is layer + 1, e.g. layer 8 gives order 9.
                _name_tag.canvas.sortingLayerID = SortingLayer.NameToID(LayerMask.LayerToName(layer));
                _name_tag.canvas.sortingOrder = layer + 1;
                _name_tag.text = tag;
            }
        }
    }
}
