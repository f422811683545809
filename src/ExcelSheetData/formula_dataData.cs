namespace ExcelSheetData
{
    public class formula_dataData
    {
        public int ID;
        public float[] Static = new float[4];
        public float ActorGrow;
        public float ReactorGrow;
        public float DefenseRateMin;
        public float DefenseRateMax;

        public static formula_dataData Load(string[] parts)
        {
            int idx = 0;
            var ret = new formula_dataData();
            ret.ID = int.Parse(parts[idx++]);
            ret.Static[0] = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.Static[1] = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.Static[2] = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.Static[3] = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.ActorGrow = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.ReactorGrow = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.DefenseRateMin = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.DefenseRateMax = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            return ret;
        }
    }
}
