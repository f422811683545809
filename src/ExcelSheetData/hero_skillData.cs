/*
 * Parses one fourteen-column row into a skill record, mixing strings kept as given, integers, two
 * enum casts and one invariant-culture float.
 */
namespace ExcelSheetData
{
    public class hero_skillData
    {
        public int ID;
        public string File;
        public string Name;
        public ClassType Class;
        /// <summary>
        /// Load fills all three slots from parts[4], parts[5] and parts[6], so the length must stay
        /// three to match.
        /// </summary>
        public int[] Job = new int[3];
        public SkillType SkillType;
        public int RuneSlot;
        public int OpenLV;
        public int SkillView;
        public string Description;
        public float Balance;
        public int Release;

        public static hero_skillData Load(string[] parts)
        {
            int idx = 0;
            var ret = new hero_skillData();
            ret.ID = int.Parse(parts[idx++]);
            ret.File = parts[idx++];
            ret.Name = parts[idx++];
            ret.Class = (ClassType)int.Parse(parts[idx++]);
            ret.Job[0] = int.Parse(parts[idx++]);
            ret.Job[1] = int.Parse(parts[idx++]);
            ret.Job[2] = int.Parse(parts[idx++]);
            // After the Job columns, parts[7] through parts[13] supply SkillType, three integers,
            // Description, Balance and Release.
            ret.SkillType = (SkillType)int.Parse(parts[idx++]);
            ret.RuneSlot = int.Parse(parts[idx++]);
            ret.OpenLV = int.Parse(parts[idx++]);
            ret.SkillView = int.Parse(parts[idx++]);
            ret.Description = parts[idx++];
            ret.Balance = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.Release = int.Parse(parts[idx++]);
            return ret;

        }
    }
}
