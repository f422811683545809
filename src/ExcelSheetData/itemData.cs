/*
 * Builds one item record from a 30-column row, reading strictly left to right: identifiers and
 * file names, three enum codes, model and option IDs, six floats, a category code and trailing
 * scalars.
 */
namespace ExcelSheetData
{
    public class itemData
    {
        public int ID;
        public string File;
        public string TransFile;
        public string Name;
        public ClassType Class;
        public ItemType ItemType;
        public ItemGradeType ItemGrade;
        public int ModelID;
        public int TransModelID;
        /// <summary>
        /// Both arrays are allocated per instance here and filled completely by Load: TransOptionID
        /// from parts[9] and parts[10], and OptionID from parts[18] through parts[25].
        /// </summary>
        public int[] TransOptionID = new int[2];
        public int Sell;
        public float HpMaxLV;
        public float MpMaxLV;
        public float AttackPowLV;
        public float SpellPowLV;
        public float AttackDefenseLV;
        public float SpellDefenseLV;
        public int[] OptionID = new int[8];
        public Category Category;
        public int Stack;
        public string Description;
        public int Release;

        public static itemData Load(string[] parts)
        {
            int idx = 0;
            var ret = new itemData();
            ret.ID = int.Parse(parts[idx++]);
            ret.File = parts[idx++];
            ret.TransFile = parts[idx++];
            ret.Name = parts[idx++];
            // parts[4] to parts[6] are enum codes; casting accepts integers with no named member.
            ret.Class = (ClassType)int.Parse(parts[idx++]);
            ret.ItemType = (ItemType)int.Parse(parts[idx++]);
            ret.ItemGrade = (ItemGradeType)int.Parse(parts[idx++]);
            ret.ModelID = int.Parse(parts[idx++]);
            ret.TransModelID = int.Parse(parts[idx++]);
            ret.TransOptionID[0] = int.Parse(parts[idx++]);
            ret.TransOptionID[1] = int.Parse(parts[idx++]);
            ret.Sell = int.Parse(parts[idx++]);
            // parts[12] through parts[17] are parsed with the invariant culture, so a decimal
            // point reads the same on every locale; the int columns use the current culture.
            ret.HpMaxLV = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.MpMaxLV = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.AttackPowLV = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.SpellPowLV = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.AttackDefenseLV = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.SpellDefenseLV = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.OptionID[0] = int.Parse(parts[idx++]);
            ret.OptionID[1] = int.Parse(parts[idx++]);
            ret.OptionID[2] = int.Parse(parts[idx++]);
            ret.OptionID[3] = int.Parse(parts[idx++]);
            ret.OptionID[4] = int.Parse(parts[idx++]);
            ret.OptionID[5] = int.Parse(parts[idx++]);
            ret.OptionID[6] = int.Parse(parts[idx++]);
            ret.OptionID[7] = int.Parse(parts[idx++]);
            // Category is parts[26]; Stack, Description and Release follow in parts[27] to
            // parts[29].
            ret.Category = (Category)int.Parse(parts[idx++]);
            ret.Stack = int.Parse(parts[idx++]);
            ret.Description = parts[idx++];
            // A shorter array throws IndexOutOfRangeException at the first missing column and no
            // record is returned; extra columns are ignored.
            ret.Release = int.Parse(parts[idx++]);
            return ret;

        }
    }
}
