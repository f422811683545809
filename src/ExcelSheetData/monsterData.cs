/*
 * Converts one split row of the monster sheet into a monsterData record holding art, layout, AI,
 * movement and per-status resistance values. Load walks the 41 cells in the header's order with
 * one running index, since C# evaluates object-initializer assignments top to bottom; inserting or
 * reordering a field without changing the sheet shifts every later value. Fractional cells go
 * through float.Parse with the invariant culture, so a value such as 1.25 reads the same under any
 * device locale.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace ExcelSheetData
{
    public class monsterData
    {
        //ID;IllustFileName;BundleName;File;UIScale;UIposX;UIposY;Spinedata;SpinedataSkin;Name;Scale;EffectScale;Type;PhaseID;Category;AttackType;Size;AiType;RecognitionAggro;Shadow;DamegeX;DamegeY;MoveSpeed;MaxDamageRate;BurnResist;SilenceResist;PoisoningResist;BleedingResist;StunResist;FrostbiteResist;SlowResist;FearResist;CaptiveResist;BehitResist;NormalKnockdownResist;NormalUpperResist;KnockbackResist;KnockdownResist;UpperResist;AirhitResist;Realease

        public int ID;
        /// <summary>
        /// IllustFileName, BundleName, File, Spinedata and SpinedataSkin are kept as raw cell text
        /// with no trimming or lookup.
        /// </summary>
        public string IllustFileName;
        public string BundleName;
        public string File;
        /// <summary>
        /// UI scale and position come from cells 4 to 6 and must be decimal numbers written with a
        /// dot.
        /// </summary>
        public float UIScale;
        public float UIposX;
        public float UIposY;
        public string Spinedata;
        public string SpinedataSkin;
        public string Name;
        public float Scale;
        public float EffectScale;
        /// <summary>
        /// Type is stored as plain text, unlike Size and Shadow, which are cast to enums.
        /// </summary>
        public string Type;
        public int PhaseID;
        public int Category;
        public int AttackType;
        /// <summary>
        /// Cast from the integer in cell 16; the cast does not check that the value is a defined
        /// member, and the same holds for Shadow in cell 19.
        /// </summary>
        public SizeType Size;
        public int AiType;
        public int RecognitionAggro;
        public ShadowType Shadow;
        /// <summary>
        /// DamegeX and DamegeY are read as floats from cells 20 and 21.
        /// </summary>
        public float DamegeX;
        public float DamegeY;
        public float MoveSpeed;
        public float MaxDamageRate;
        /// <summary>
        /// The sixteen resist values, BurnResist through AirhitResist, occupy cells 24 to 39 in
        /// exactly this order; each is a float, so an integer cell such as 0 parses fine while an
        /// empty cell throws FormatException.
        /// </summary>
        public float BurnResist;
        public float SilenceResist;
        public float PoisoningResist;
        public float BleedingResist;
        public float StunResist;
        public float FrostbiteResist;
        public float SlowResist;
        public float FearResist;
        public float CaptiveResist;
        public float BehitResist;
        public float NormalKnockdownResist;
        public float NormalUpperResist;
        public float KnockbackResist;
        public float KnockdownResist;
        public float UpperResist;
        public float AirhitResist;
        /// <summary>
        /// Last column, cell 40; a row with fewer than 41 cells makes Load throw
        /// IndexOutOfRangeException here or earlier.
        /// </summary>
        public int Realease;


        /// <summary>
        /// Expects parts already split into cells; anything after cell 40 is never read.
        /// </summary>
        public static monsterData Load(string[] parts)
        {
            int index = 0;

            return new monsterData()
            {
                ID = int.Parse(parts[index++]),
                IllustFileName = parts[index++],
                BundleName = parts[index++],
                File = parts[index++],
                UIScale = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                UIposX = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                UIposY = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                Spinedata = parts[index++],
                SpinedataSkin = parts[index++],
                Name = parts[index++],
                Scale = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                EffectScale = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                Type = parts[index++],
                PhaseID = int.Parse(parts[index++]),
                Category = int.Parse(parts[index++]),
                AttackType = int.Parse(parts[index++]),
                Size = (SizeType)int.Parse(parts[index++]),
                AiType = int.Parse(parts[index++]),
                RecognitionAggro = int.Parse(parts[index++]),
                Shadow = (ShadowType)int.Parse(parts[index++]),
                DamegeX = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                DamegeY = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                MoveSpeed = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                MaxDamageRate = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                BurnResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                SilenceResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                PoisoningResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                BleedingResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                StunResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                FrostbiteResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                SlowResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                FearResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                CaptiveResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                BehitResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                NormalKnockdownResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                NormalUpperResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                KnockbackResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                KnockdownResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                UpperResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                AirhitResist = float.Parse(parts[index++], CultureInfo.InvariantCulture),
                Realease = int.Parse(parts[index++]),
            };
        }
    }
}
