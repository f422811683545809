/*
 * Turns one 47-column row into a hero record, reading parts from left to right with a single
 * running index. Scalars, enum codes, floats and three fixed-length int arrays are filled in that
 * order, so the column layout is exactly the sequence of assignments in Load. Integers are parsed
 * with the current culture and floats with the invariant culture.
 */
namespace ExcelSheetData
{
    public class heroData
    {
        public int ID;
        public string Prefab;
        public string Name;
        public int ChangeJobLV;
        /// <summary>
        /// Arrays are created per instance by these initializers, and Load writes every slot, so
        /// their lengths must match the number of assignments: ChangeJob takes parts[4] and
        /// parts[5].
        /// </summary>
        public int[] ChangeJob = new int[2];
        public int PrevJob;
        public ClassType Class;
        public JobType Job;
        public PositionType Position;
        public SizeType Size;
        public int AiType;
        public int RecognitionAggro;
        public ShadowType Shadow;
        public float DamegeX;
        public float DamegeY;
        public float Balance;
        public int HpMax;
        public int HpRegen;
        public int MpMax;
        public int MpRegen;
        public int MpHitRegen;
        public int Attack;
        public int Spell;
        public int AttackDefense;
        public int SpellDefense;
        public float CriticalRate;
        public float MoveSpeed;
        public float MaxAttackRate;
        public int[] AttackSkill = new int[6];
        public int[] StatView = new int[6];
        public int[] Shift = new int[4];
        public string Description;
        public int Release;

        public static heroData Load(string[] parts)
        {
            int idx = 0;
            var ret = new heroData();
            // Any failing parse aborts the whole Load with an exception; no partial record is
            // returned.
            ret.ID = int.Parse(parts[idx++]);
            ret.Prefab = parts[idx++];
            ret.Name = parts[idx++];
            ret.ChangeJobLV = int.Parse(parts[idx++]);
            ret.ChangeJob[0] = int.Parse(parts[idx++]);
            ret.ChangeJob[1] = int.Parse(parts[idx++]);
            ret.PrevJob = int.Parse(parts[idx++]);
            // Four enum codes follow in parts[7] to parts[10]; the casts accept any integer, named
            // member or not.
            ret.Class = (ClassType)int.Parse(parts[idx++]);
            ret.Job = (JobType)int.Parse(parts[idx++]);
            ret.Position = (PositionType)int.Parse(parts[idx++]);
            ret.Size = (SizeType)int.Parse(parts[idx++]);
            ret.AiType = int.Parse(parts[idx++]);
            ret.RecognitionAggro = int.Parse(parts[idx++]);
            ret.Shadow = (ShadowType)int.Parse(parts[idx++]);
            // The invariant culture makes a cell such as 0.5 read as one half on every machine
            // locale, unlike the int.Parse calls, which use the current culture.
            ret.DamegeX = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.DamegeY = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.Balance = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.HpMax = int.Parse(parts[idx++]);
            ret.HpRegen = int.Parse(parts[idx++]);
            ret.MpMax = int.Parse(parts[idx++]);
            ret.MpRegen = int.Parse(parts[idx++]);
            ret.MpHitRegen = int.Parse(parts[idx++]);
            ret.Attack = int.Parse(parts[idx++]);
            ret.Spell = int.Parse(parts[idx++]);
            ret.AttackDefense = int.Parse(parts[idx++]);
            ret.SpellDefense = int.Parse(parts[idx++]);
            ret.CriticalRate = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.MoveSpeed = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.MaxAttackRate = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            // AttackSkill takes parts[29] to parts[34], StatView takes parts[35] to parts[40], and
            // Shift takes parts[41] to parts[44].
            ret.AttackSkill[0] = int.Parse(parts[idx++]);
            ret.AttackSkill[1] = int.Parse(parts[idx++]);
            ret.AttackSkill[2] = int.Parse(parts[idx++]);
            ret.AttackSkill[3] = int.Parse(parts[idx++]);
            ret.AttackSkill[4] = int.Parse(parts[idx++]);
            ret.AttackSkill[5] = int.Parse(parts[idx++]);
            ret.StatView[0] = int.Parse(parts[idx++]);
            ret.StatView[1] = int.Parse(parts[idx++]);
            ret.StatView[2] = int.Parse(parts[idx++]);
            ret.StatView[3] = int.Parse(parts[idx++]);
            ret.StatView[4] = int.Parse(parts[idx++]);
            ret.StatView[5] = int.Parse(parts[idx++]);
            ret.Shift[0] = int.Parse(parts[idx++]);
            ret.Shift[1] = int.Parse(parts[idx++]);
            ret.Shift[2] = int.Parse(parts[idx++]);
            ret.Shift[3] = int.Parse(parts[idx++]);
            // Description is parts[45] and Release is parts[46]; a row with fewer than 47 elements
            // throws IndexOutOfRangeException here or earlier, and any further elements are
            // ignored.
            ret.Description = parts[idx++];
            ret.Release = int.Parse(parts[idx++]);
            return ret;

        }
    }
}
