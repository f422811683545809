/*
 * Reads an eight-column row whose first column is a position code and whose remaining seven
 * columns are floats, all parsed with the invariant culture.
 */
namespace ExcelSheetData
{
    public class hero_growthData
    {
        public PositionType Position;
        public float Balance;
        public float HpMax;
        public float MpMax;
        public float Attack;
        public float Spell;
        public float AttackDefense;
        public float SpellDefense;

        public static hero_growthData Load(string[] parts)
        {
            int idx = 0;
            var ret = new hero_growthData();
            // parts[0] is cast to PositionType without checking that it names a member.
            ret.Position = (PositionType)int.Parse(parts[idx++]);
            // parts[1] through parts[7] fill Balance to SpellDefense in field order; with the
            // invariant culture a cell of 1.25 yields 1.25 whatever the machine's locale.
            ret.Balance = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.HpMax = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.MpMax = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.Attack = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.Spell = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.AttackDefense = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.SpellDefense = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            return ret;

        }
    }
}
