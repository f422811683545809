namespace ExcelSheetData
{
    public class attendance_rewardData
    {
        public int ID;

        public static attendance_rewardData Load(string[] parts)
        {
            int idx = 0;
            var ret = new attendance_rewardData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
