namespace ExcelSheetData
{
    public class AIData
    {
        public int ID;
        public float RecognitionRange;
        public float HangAroundMin;
        public float HangAroundMax;
        public float IdleRate;
        public float IdleTimeMin;
        public float IdleTimeMax;

        public static AIData Load(string[] parts)
        {
            int idx = 0;
            var ret = new AIData();
            ret.ID = int.Parse(parts[idx++]);
            ret.RecognitionRange = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.HangAroundMin = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.HangAroundMax = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.IdleRate = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.IdleTimeMin = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            ret.IdleTimeMax = float.Parse(parts[idx++], System.Globalization.CultureInfo.InvariantCulture);
            return ret;
        }
    }
}
