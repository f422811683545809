namespace ExcelSheetData
{
    public class stage_worldgateData
    {
        public int ID;

        public static stage_worldgateData Load(string[] parts)
        {
            int idx = 0;
            var ret = new stage_worldgateData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
