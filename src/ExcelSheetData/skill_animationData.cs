/*
 * Builds a skill_animationData from one split row: an integer ID followed by eight string cells
 * naming animations, effects and a bundle, stored verbatim in header order. Only the ID is parsed,
 * so an empty text cell becomes an empty string, while a short row throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

namespace ExcelSheetData
{
    public class skill_animationData
    {
        //ID;CastingAni;CastingEffect;ActionAni;ActionEffect;ProjectileEffectAni;BehitEffectAni;CriEffect;BundleName

        public int ID;
        public string CastingAni;
        public string CastingEffect;
        public string ActionAni;
        public string ActionEffect;
        public string ProjectileEffectAni;
        public string BehitEffectAni;
        public string CriEffect;
        public string BundleName;

        public static skill_animationData Load(string[] parts)
        {
            int index = 0;

            return new skill_animationData()
            {
                ID = int.Parse(parts[index++]),
                CastingAni = parts[index++],
                CastingEffect = parts[index++],
                ActionAni = parts[index++],
                ActionEffect = parts[index++],
                ProjectileEffectAni = parts[index++],
                BehitEffectAni = parts[index++],
                CriEffect = parts[index++],
                BundleName = parts[index++],
            };
        }
    }
}
