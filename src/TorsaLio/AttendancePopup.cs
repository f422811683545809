using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 출석 보상 팝업: 출석한 날까지 도장을 찍고, 오늘 보상이 있으면 받는다.
    public class AttendancePopup : MonoBehaviour, GameServer.Stub
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_attendance";

        [SerializeField] private Text _title_text;
        [SerializeField] private Text _count_text;
        [SerializeField] private Text[] _day_text;
        [SerializeField] private GameObject[] _day_check_mark;
        [SerializeField] private GameObject[] _day_today_mark;

        private int _attendance_count;
        private bool _is_new_reward;

        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }

        public static void Open(int attendance_count, bool is_new_reward)
        {
            GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            AttendancePopup popup = go.GetComponent<AttendancePopup>();
            popup.Init(attendance_count, is_new_reward);
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            Hub.game_proxy.AttachStub(this);

            if (_is_new_reward)
                Hub.game_proxy.GetAttendanceReward();
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
            if (_is_escape_close_apply)
                EscapeManager.instance.Pop();
        }

        void Init(int attendance_count, bool is_new_reward)
        {
            _attendance_count = attendance_count;
            _is_new_reward = is_new_reward;

            _title_text.text = Hub.GetLang(ExcelSheetData.GlobalText.kAttendance);
            RefreshDay(Hub.data_mgr.GetAttendanceRewardData().Count);

            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);
        }

        // 출석한 날에 도장, 오늘(보상 받을 날)은 표시
        void RefreshDay(int day_max)
        {
            _count_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kAttendanceCount), _attendance_count);
            for (int i = 0; i < _day_text.Length; i++)
            {
                bool is_day = i < day_max;
                _day_text[i].gameObject.SetActive(is_day);
                _day_text[i].text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kDayCount), i + 1);
                _day_check_mark[i].SetActive(is_day && i < _attendance_count);
                _day_today_mark[i].SetActive(is_day && _is_new_reward && i == _attendance_count - 1);
            }
        }

        public void OnClickClose()
        {
            if (_is_escape_close_apply)
                EscapeManager.instance.Run();
            else
                RunClose();
        }

        void RunClose()
        {
            Destroy(gameObject);
        }

        void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            if (msg.rmi_id != RmiID.kGetAttendanceReward)
                return false;

            if (msg.error_code != Error.kSuccess)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                return true;
            }

            _is_new_reward = false;
            Hub.user.SetUserInfo(msg.cmd_result.user, true);
            Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);
            if (msg.cmd_result.reward != null)
            {
                ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(msg.cmd_result.reward.data_id);
                ToastPopup.Open(string.Format("{0}\n<color=#ffa200>{1} x {2:n0}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kAttendanceDailyReward), item_data.Name, msg.cmd_result.reward.num));
            }
            RefreshDay(Hub.data_mgr.GetAttendanceRewardData().Count);
            return true;
        }
    }
}
