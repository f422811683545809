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
            ret.RecognitionRange = float.Parse(parts[idx++]);
            ret.HangAroundMin = float.Parse(parts[idx++]);
            ret.HangAroundMax = float.Parse(parts[idx++]);
            ret.IdleRate = float.Parse(parts[idx++]);
            ret.IdleTimeMin = float.Parse(parts[idx++]);
            ret.IdleTimeMax = float.Parse(parts[idx++]);
            return ret;
        }
    }
}
