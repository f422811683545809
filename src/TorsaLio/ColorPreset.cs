/*
 * Keeps inspector-set colors for orb kinds, orb option levels and trans options. It returns them
 * either as Color values or as "#RRGGBBAA" hex strings, the form Unity rich-text color tags
 * accept. Lookups that miss return magenta as a visible fallback.
 */
using UnityEngine;

namespace TorsaLio
{
    public class ColorPreset : MonoBehaviour
    {
        [Header("Orb")]
        public Color[] _orb_kind_color;
        public Color[] _orb_option_level_color;

        [Header("TransOption")]
        public Color _trans_option_color;

        public Color GetOrbKindColor(int index)
        {
            // Indexes outside the array, including any index on an empty array, return magenta
            // instead of throwing.
            if (index >= 0 && index < _orb_kind_color.Length)
            {
                return _orb_kind_color[index];
            }

            return Color.magenta;
        }

        public string GetOrbKindColorHex(int index)
        {
            Color c = GetOrbKindColor(index);
            return ToRGBHex(c);
        }

        public Color GetOrbOptionLevelColor(int level)
        {
            // Levels are clamped into the array: with 5 entries, level 7 becomes 4 and level -2
            // becomes 0. With an empty array the index goes to -1 and then 0, fails the bounds
            // check and falls through to magenta.
            int index = level;
            
            if (index >= _orb_option_level_color.Length - 1)
            {
                index = _orb_option_level_color.Length - 1;
            }                

            if (index < 0)
            {
                index = 0;
            }

            if (index >= 0 && index < _orb_option_level_color.Length)
            {
                return _orb_option_level_color[index];
            }

            return Color.magenta;
        }

        public string GetOrbOptionLevelColorHex(int level)
        {
            Color c = GetOrbOptionLevelColor(level);
            return ToRGBHex(c);
        }

        public Color GetTransOptionColor()
        {
            return _trans_option_color;
        }

        public string GetTransOptionColorHex()
        {
            Color c = GetTransOptionColor();
            return ToRGBHex(c);
        }

        public string ToRGBHex(Color c)
        {
            // Alpha is written last. For example, (1, 0.5, 0, 1) becomes 255, 127, 0, 255, which
            // gives "#FF7F00FF".
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        private byte ToByte(float f)
        {
            f = Mathf.Clamp01(f);
            // Clamping first keeps out-of-range components from wrapping; the cast truncates, so
            // 0.5 gives 127 rather than 128.
            return (byte)(f * 255);
        }
    }
} //namespace TorsaLio
