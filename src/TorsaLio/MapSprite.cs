/*
 * Gives a SpriteRenderer its own copy of a material, set up with a mask texture, depth, rate and
 * tint. [ExecuteInEditMode] makes Awake run in the editor too.
 */
using UnityEngine;

namespace TorsaLio
{
    [ExecuteInEditMode]
    public class MapSprite : MonoBehaviour
    {
        public Material _material;
        public Texture2D _texture2d;
        public Color _color;
        public float _depth;
        public float _rate;

        void Awake()
        {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();

            if (renderer != null)
            {
                // The values are written to the shared _material before it is copied. _depth is
                // clamped, so 1.4 becomes 1.
                _material.SetTexture("_MaskTex", _texture2d);
                _material.SetFloat("_iDepth", Mathf.Clamp(_depth, 0f, 1f));
                _material.SetFloat("_iRate", _rate);
                _material.SetColor("_AddColor", _color);

                renderer.material = Instantiate(_material);
            }
        }
    }
}
