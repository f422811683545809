/*
 * Lazily loads one font from Resources and shares it across all instances through a static field.
 * The load happens on the first Start or GetFont call that finds the field empty. Only the kThai
 * type loads anything; for any other type the font stays null.
 */
using UnityEngine;

namespace TorsaLio
{
    public class ConstFontType : MonoBehaviour
    {
        /// <summary>
        /// Static field, so the first instance to load sets the font for every instance, whatever
        /// their _type.
        /// </summary>
        private static Font _font;
        public EFontType _type = EFontType.kThai;

        public enum EFontType
        {
            kThai,
        }

        void Start() 
        {
            if( _font == null)
            {
                LoadFont();
            }
        }

        void LoadFont()
        {
            if(_type == EFontType.kThai)
            {
                _font = Resources.Load("font/NotoSerifThai-Bold") as Font;
            }
        }

        public Font GetFont()
        { 
            if(_font == null)
            {
                LoadFont();
            }

            // This can still return null if the resource is missing or the type is not kThai.
            return _font;
        }
    }
}
