/*
 * Event variant of the attendance popup. Open stores the event id before calling Init, because
 * Init calls GetDayMax, which reads the id. RequestReward sends the event reward request.
 * GetDayMax shows every day slot when the event's reward data exists and none otherwise.
 */
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 이벤트 출석 보상 팝업: 출석한 날까지 도장을 찍고, 오늘 보상이 있으면 받는다.
    public class AttendanceEventPopup : AttendancePopupBase
    {
        private const string kResourcePath = "pop_attendance_event";

        private int _event_attendance_id;

        public static void Open(int event_attendance_id, int attendance_count, bool is_new_reward)
        {
            AttendanceEventPopup popup = Load<AttendanceEventPopup>(kResourcePath);
            popup._event_attendance_id = event_attendance_id;
            popup.Init(attendance_count, is_new_reward,
                ExcelSheetData.GlobalText.kEventAttendanceReward, ExcelSheetData.GlobalText.kEventAttendanceReward, RmiID.kGetEventAttendanceReward);
        }

        protected override void RequestReward()
        {
            Hub.game_proxy.GetEventAttendanceReward();
        }

        protected override int GetDayMax()
        {
            return Hub.data_mgr.GetEvenetAttendanceRewardData(_event_attendance_id) != null ? _day_text.Length : 0;
        }
    }
}
