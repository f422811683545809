/*
 * Daily attendance variant of the attendance popup. Open initialises the base with the daily
 * title, the reward text and the response id. RequestReward sends the daily reward request, and
 * GetDayMax uses the number of daily reward rows.
 */
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 출석 보상 팝업: 출석한 날까지 도장을 찍고, 오늘 보상이 있으면 받는다.
    public class AttendancePopup : AttendancePopupBase
    {
        private const string kResourcePath = "pop_attendance";

        public static void Open(int attendance_count, bool is_new_reward)
        {
            Load<AttendancePopup>(kResourcePath).Init(attendance_count, is_new_reward,
                ExcelSheetData.GlobalText.kAttendance, ExcelSheetData.GlobalText.kAttendanceDailyReward, RmiID.kGetAttendanceReward);
        }

        protected override void RequestReward()
        {
            Hub.game_proxy.GetAttendanceReward();
        }

        protected override int GetDayMax()
        {
            return Hub.data_mgr.GetAttendanceRewardData().Count;
        }
    }
}
