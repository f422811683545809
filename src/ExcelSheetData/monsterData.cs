using System;
using UnityEngine;

namespace ExcelSheetData
{
    public class monsterData
    {
        //ID;IllustFileName;BundleName;File;UIScale;UIposX;UIposY;Spinedata;SpinedataSkin;Name;Scale;EffectScale;Type;PhaseID;Category;AttackType;Size;AiType;RecognitionAggro;Shadow;DamegeX;DamegeY;MoveSpeed;MaxDamageRate;BurnResist;SilenceResist;PoisoningResist;BleedingResist;StunResist;FrostbiteResist;SlowResist;FearResist;CaptiveResist;BehitResist;NormalKnockdownResist;NormalUpperResist;KnockbackResist;KnockdownResist;UpperResist;AirhitResist;Realease

        public int ID;
        public string IllustFileName;
        public string BundleName;
        public string File;
        public float UIScale;
        public float UIposX;
        public float UIposY;
        public string Spinedata;
        public string SpinedataSkin;
        public string Name;
        public float Scale;
        public float EffectScale;
        public string Type;
        public int PhaseID;
        public int Category;
        public int AttackType;
        public SizeType Size;
        public int AiType;
        public int RecognitionAggro;
        public ShadowType Shadow;
        public float DamegeX;
        public float DamegeY;
        public float MoveSpeed;
        public float MaxDamageRate;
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
        public int Realease;


        public static monsterData Load(string[] parts)
        {
            int index = 0;

            return new monsterData()
            {
                ID = int.Parse(parts[index++]),
                IllustFileName = parts[index++],
                BundleName = parts[index++],
                File = parts[index++],
                UIScale = float.Parse(parts[index++]),
                UIposX = float.Parse(parts[index++]),
                UIposY = float.Parse(parts[index++]),
                Spinedata = parts[index++],
                SpinedataSkin = parts[index++],
                Name = parts[index++],
                Scale = float.Parse(parts[index++]),
                EffectScale = float.Parse(parts[index++]),
                Type = parts[index++],
                PhaseID = int.Parse(parts[index++]),
                Category = int.Parse(parts[index++]),
                AttackType = int.Parse(parts[index++]),
                Size = (SizeType)int.Parse(parts[index++]),
                AiType = int.Parse(parts[index++]),
                RecognitionAggro = int.Parse(parts[index++]),
                Shadow = (ShadowType)int.Parse(parts[index++]),
                DamegeX = float.Parse(parts[index++]),
                DamegeY = float.Parse(parts[index++]),
                MoveSpeed = float.Parse(parts[index++]),
                MaxDamageRate = float.Parse(parts[index++]),
                BurnResist = float.Parse(parts[index++]),
                SilenceResist = float.Parse(parts[index++]),
                PoisoningResist = float.Parse(parts[index++]),
                BleedingResist = float.Parse(parts[index++]),
                StunResist = float.Parse(parts[index++]),
                FrostbiteResist = float.Parse(parts[index++]),
                SlowResist = float.Parse(parts[index++]),
                FearResist = float.Parse(parts[index++]),
                CaptiveResist = float.Parse(parts[index++]),
                BehitResist = float.Parse(parts[index++]),
                NormalKnockdownResist = float.Parse(parts[index++]),
                NormalUpperResist = float.Parse(parts[index++]),
                KnockbackResist = float.Parse(parts[index++]),
                KnockdownResist = float.Parse(parts[index++]),
                UpperResist = float.Parse(parts[index++]),
                AirhitResist = float.Parse(parts[index++]),
                Realease = int.Parse(parts[index++]),
            };
        }
    }
}
