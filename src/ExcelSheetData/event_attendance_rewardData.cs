namespace ExcelSheetData
{
    public class event_attendance_rewardData
    {
        public int ID;

        public static event_attendance_rewardData Load(string[] parts)
        {
            int idx = 0;
            var ret = new event_attendance_rewardData();
            ret.ID = int.Parse(parts[idx++]);
            return ret;
        }
    }
}
