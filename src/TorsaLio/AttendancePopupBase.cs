/*
 * Shared logic for attendance popups. A subclass's Open loads the prefab under the popup canvas
 * through Load and calls Init. Init sets the title, draws the day slots and pushes the close
 * action onto EscapeManager. Start, which runs after Init, attaches the popup as a server message
 * stub and asks the subclass to request the reward when one is due. ProcessReceivedMessage handles
 * only the configured response id; on success it updates the user and inventory, shows a toast and
 * redraws the days without the today mark.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 출석 보상 팝업의 바탕: 출석한 날까지 도장을 찍고, 오늘 보상이 있으면 받는다.
    public abstract class AttendancePopupBase : MonoBehaviour, GameServer.Stub
    {
        private const string kBundlePath = "03_town";

        [SerializeField] private Text _title_text;
        [SerializeField] private Text _count_text;
        /// <summary>
        /// The three day arrays are indexed together up to _day_text.Length, so both mark arrays
        /// must be at least that long.
        /// </summary>
        [SerializeField] protected Text[] _day_text;
        [SerializeField] private GameObject[] _day_check_mark;
        [SerializeField] private GameObject[] _day_today_mark;

        private int _attendance_count;
        private bool _is_new_reward;
        private ExcelSheetData.GlobalText _reward_title;
        private RmiID _reward_rmi_id;

        private EscapeManager _escape_manager { get; set; }
        /// <summary>
        /// True while this popup's close is on the EscapeManager stack. It decides whether closing
        /// goes through the stack or destroys the popup directly.
        /// </summary>
        private bool _is_escape_close_apply { get; set; }

        // 보상 받기 요청 (응답은 Init 의 reward_rmi_id), 보상이 있는 날 수
        protected abstract void RequestReward();
        protected abstract int GetDayMax();

        protected static T Load<T>(string resource_path) where T : AttendancePopupBase
        {
            GameObject go = AssetBundleManager.Load(kBundlePath, resource_path, false) as GameObject;
            go.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            return go.GetComponent<T>();
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            Hub.game_proxy.AttachStub(this);

            // The request is sent only after AttachStub, so this popup is already listening for
            // the reply.
            if (_is_new_reward)
                RequestReward();
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
            if (_is_escape_close_apply)
                EscapeManager.instance.Pop();
        }

        // reward_title: 보상 알림의 첫 줄
        protected void Init(int attendance_count, bool is_new_reward, ExcelSheetData.GlobalText title, ExcelSheetData.GlobalText reward_title, RmiID reward_rmi_id)
        {
            _attendance_count = attendance_count;
            _is_new_reward = is_new_reward;
            _reward_title = reward_title;
            _reward_rmi_id = reward_rmi_id;

            _title_text.text = Hub.GetLang(title);
            RefreshDay(GetDayMax());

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
                // Days at or past day_max are hidden and never checked, even when attendance_count
                // is larger.
                _day_check_mark[i].SetActive(is_day && i < _attendance_count);
                // The today mark sits on the last attended day, e.g. attendance_count 3 marks
                // index 2, shown as day 3. It disappears once a successful reply sets
                // _is_new_reward to false.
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
            // The flag is cleared first so OnDestroy does not pop the escape stack again for this
            // close.
            _is_escape_close_apply = false;
            RunClose();
        }

        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            // Any other response id is left unhandled here.
            if (msg.rmi_id != _reward_rmi_id)
                return false;

            if (msg.error_code != Error.kSuccess)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
                // An error still counts as handled, and _is_new_reward stays true.
                return true;
            }

            _is_new_reward = false;
            Hub.user.SetUserInfo(msg.cmd_result.user, true);
            Hub.user._selected_hero.ChangeInventory(msg.cmd_result.item_inventory);
            // A success without a reward item still updates the user data and the days but shows
            // no toast.
            if (msg.cmd_result.reward != null)
            {
                ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(msg.cmd_result.reward.data_id);
                ToastPopup.Open(string.Format("{0}\n<color=#ffa200>{1} x {2:n0}</color>", Hub.GetLang(_reward_title), item_data.Name, msg.cmd_result.reward.num));
            }
            RefreshDay(GetDayMax());
            return true;
        }
    }
}
