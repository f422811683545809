/*
 * Runs the arcade selection screen. Start attaches the scene as a message stub and asks the proxy
 * to enter the arcade. The kEnterArcade response stores the groups on the selected hero and builds
 * the group list through ArcadeSetting. Choosing a group in OnClickArcadeBtn loads its stage,
 * monsters and rewards, and records _select_arcade_group and _select_arcade_stage, which the
 * room-entry handlers later pass to the net client. Per-group refresh requests wait in a queue,
 * and Update sends them one at a time, only while the proxy is idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BMCommon;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.Network;

namespace TorsaLio
{
    public class ArcadeScene : BaseScene, GameServer.Stub
    {
        /// <summary>
        /// Parent for the generated ArcadeList rows.
        /// </summary>
        [SerializeField] private Transform _arcade_group_list_content;

        [SerializeField] private GameObject _new_inventory_item;

        [SerializeField] private Text _arcade_name;
        /// <summary>
        /// Five slots each for monster icons and reward icons.
        /// </summary>
        [SerializeField] private Transform[] _monster_icon_transform = new Transform[5];
        [SerializeField] private Transform[] _reward_main_icon_transform = new Transform[5];

        private List<ArcadeList> _arcade_list_frame = new List<ArcadeList>();
        private List<string> _bundle_list = new List<string>();

        private List<GameServer.ArcadeGroup> _arcade_group_list_data = new List<GameServer.ArcadeGroup>();
        private List<GameServer.ArcadeStage> _arcade_stage_list_data = new List<GameServer.ArcadeStage>();

        private ExcelSheetData.stage_arcade_listData _stage_arcade_list_info;
        private ExcelSheetData.stage_arcadeData _stage_arcade_info;

        private int _select_arcade_group = 0;
        private int _select_arcade_stage = 0;

        private Queue<RequestArcadeGroupMessage> _request_arcade_group_queue = new Queue<RequestArcadeGroupMessage>();

        /// <summary>
        /// Assigned once and not read anywhere in this scene.
        /// </summary>
        private bool _bundle_loaded = true;

        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
            Hub.game_proxy.AttachStub(this);
            // The reply arrives as kEnterArcade in ProcessReceivedMessage, which builds the list.
            Hub.game_proxy.EnterArcade();

            if (Hub.user._selected_hero.IsHaveNewEquipmentItem() == true || Hub.user._selected_hero.IsHaveNewPetItem() == true)
            {
                RefreshInventoryNewMark(true);
            }
            else
            {
                RefreshInventoryNewMark(false);
            }

            // Starts from the hero's stored group so that ArcadeSetting can reselect it.
            _select_arcade_group = Hub.user._selected_hero._arcade_group_id;

            Hub.sound_mgr.PlayBGM("10020_bgm_stage_selection", true);

            InitRequestArcadeGroup();
        }

        private void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();

            // Keeps at most one group request outstanding. A new one is dequeued only when the
            // proxy is idle and no request is pending. _current_message is cleared when
            // kRequestArcadeGroup comes back.
            if (Hub.game_proxy.IsWaiting() == false)
            {
                if (_current_message == null && _request_arcade_group_queue.Count > 0)
                {
                    _current_message = _request_arcade_group_queue.Dequeue();
                    if (_current_message != null)
                    {
                        Hub.game_proxy.RequestArcadeGroup(_current_message._data_id);
                    }
                }
            }
        }

        /// <summary>
        /// Links a queued group request to the ArcadeList row that asked for it, so the reply can
        /// restart that row's timer.
        /// </summary>
        public class RequestArcadeGroupMessage
        {
            public ArcadeList _arcade_group_list;
            public int _data_id;
        }

        private RequestArcadeGroupMessage _current_message;

        private void InitRequestArcadeGroup()
        {
            _request_arcade_group_queue.Clear();
            _current_message = null;
        }

        /// <summary>
        /// Queues a group refresh. Update sends it later, once earlier requests have been answered.
        /// </summary>
        public void EnqueueRequestArcadeGroup(ArcadeList request_arcade_group_list, int data_id)
        {
            RequestArcadeGroupMessage message = new RequestArcadeGroupMessage();
            message._arcade_group_list = request_arcade_group_list;
            message._data_id = data_id;
            _request_arcade_group_queue.Enqueue(message);
        }

        private void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        /// <summary>
        /// Rebuilds the group rows from _arcade_group_list_data, then selects one of them. If
        /// _select_arcade_group is positive, the row with that arcade_data_id is selected;
        /// otherwise the first row is.
        /// </summary>
        public void ArcadeSetting()
        {
            // Destroy is deferred to the end of the frame, so indexing children while iterating
            // stays valid.
            for (int i = 0; i < _arcade_group_list_content.childCount; i++)
            {
                Destroy(_arcade_group_list_content.GetChild(i).gameObject);
            }

            for (int i = 0; i < _arcade_group_list_data.Count; i++)
            {
                ExcelSheetData.stage_arcade_listData sal = Hub.data_mgr.GetArcadeListData(_arcade_group_list_data[i].arcade_data_id);
                _arcade_list_frame.Add(ArcadeList.Create(_arcade_group_list_content, _arcade_group_list_data[i], sal, OnClickArcadeBtn));
            }

            if (_select_arcade_group > 0)
            {
                for (int i = 0; i < _arcade_list_frame.Count; i++)
                {
                    if (_arcade_list_frame[i].GetArcadeGroup().arcade_data_id == _select_arcade_group)
                    {
                        OnClickArcadeBtn(_arcade_list_frame[i]);
                    }
                }
            }
            else
            {
                OnClickArcadeBtn(_arcade_list_frame[0]);
            }
        }

        /// <summary>
        /// Marks only the clicked row as selected, matching rows by ArcadeID, then redraws the boss
        /// panel for that group. Stage data is looked up by the group's ArcadeID, and reward data
        /// by that stage's ID.
        /// </summary>
        private void OnClickArcadeBtn(ArcadeList arcade_list_info)
        {
            for (int i = 0; i < _arcade_list_frame.Count; i++)
            {
                if (_arcade_list_frame[i].GetArcadeGroupData().ArcadeID == arcade_list_info.GetArcadeGroupData().ArcadeID)
                {
                    _arcade_list_frame[i].SelectMark(true);
                }
                else
                {
                    _arcade_list_frame[i].SelectMark(false);
                }
            }

            for (int i = 0; i < _monster_icon_transform.Length; i++)
            {
                for (int j = 0; j < _monster_icon_transform[i].childCount; j++)
                {
                    Destroy(_monster_icon_transform[i].GetChild(j).gameObject);
                }
            }

            _arcade_name.text = arcade_list_info.GetArcadeGroupData().Name;
            _stage_arcade_list_info = arcade_list_info.GetArcadeGroupData();
            ExcelSheetData.stage_arcadeData sali = _stage_arcade_info = Hub.data_mgr.GetArcadeStageData(arcade_list_info.GetArcadeGroupData().ArcadeID);
            ExcelSheetData.stage_arcade_rewardData sar = Hub.data_mgr.GetArcadeStageRewardData(sali.ID);

            // These two values are what the room-entry handlers store on the hero and send.
            _select_arcade_group = _stage_arcade_list_info.ArcadeID;
            _select_arcade_stage = _stage_arcade_info.ID;

            // Monster icons are packed to the front, skipping IDs of 0 or below. The remaining
            // slots get empty icons. For example, MonsterID {101, 0, 103} fills slots 0 and 1 and
            // leaves slot 2 empty.
            int count = 0;
            for (int i = 0; i < sali.MonsterID.Length; i++)
            {
                if (sali.MonsterID[i] > 0)
                {
                    MonsterIcon.Create(_monster_icon_transform[count], sali.MonsterID[i], sali.MonsterLV[i]);
                    _monster_icon_transform[count].gameObject.SetActive(true);
                    count++;
                }
            }
            for (int i = 0; i < sali.MonsterID.Length - count; i++)
            {
                MonsterIcon.EmptyCreate(_monster_icon_transform[count + i], null);
            }

            // Shows up to five rewards. Slots beyond the reward list are hidden.
            for (int i = 0; i < 5; i++)
            {
                if (i < sar.RewardInfoID.Length)
                {
                    int item_id = sar.RewardInfoID[i];
                    if (sar.RewardInfoType[i] == ExcelSheetData.RewardType.kItem_Equip)
                    {
                        // Equipment rewards are rebased to the hero's class. The class times
                        // 10,000,000 replaces the ID's top digits. For example, class 2 and ID
                        // 11000123 give 20000000 + 1000123 = 21000123.
                        item_id = (int)Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id).Class * 10000000 + item_id % 10000000;
                    }
                    ItemIcon item_icon = ItemIcon.Create(_reward_main_icon_transform[i], item_id, OnClickRewardItem, false, false, false, sar.DropLevel, sar.RewardInfoGrade[i]);
                    item_icon.SetActiveEquipThumbnail(false);
                    item_icon.SetActiveLockThumbnail(false);
                    _reward_main_icon_transform[i].gameObject.SetActive(true);
                }
                else
                {
                    _reward_main_icon_transform[i].gameObject.SetActive(false);
                }

            }
        }
        private void OnClickRewardItem(ItemIcon item_icon)
        {
            ItemDetailInfoAllPopup.OpenTooltip(item_icon, item_icon.transform);
        }

        public void OnClickArcadeRoomMakePopup()
        {
            RaidRoomMakePopup.OpenArcadePopup(OnClickRoomInit);
        }

        public void OnClickSkill()
        {
            Hub.scene_mgr.ChangeScene(SceneIndex.kSkill);
        }
        public void OnClickEquipment()
        {
            Hub.scene_mgr.ChangeScene(SceneIndex.kInventory);
        }

        public void RefreshInventoryNewMark(bool is_new)
        {
            _new_inventory_item.SetActive(is_new);
        }

        public void OnClickArcadeBossInfo()
        {
            RaidBossInfoPopup.Create(_stage_arcade_info);
        }

        /// <summary>
        /// All three entry paths run the EnterArcadeRoom checks and switch the net client to arcade
        /// mode. They differ in enter type and lobby menu. The create and quick paths also store
        /// the selection on the hero, and pass -1 where the reserve path passes the typed room
        /// number.
        /// </summary>
        public void OnClickRoomMake()
        {
            if (EnterArcadeRoom() == false) return;

            Hub.net_socket_client.SetMode(NetMode.kArcade);
            Hub.user._selected_hero.SelectArcadeGroupID(_select_arcade_group);
            Hub.user._selected_hero.SelectArcadeStage(_select_arcade_stage);
            Hub.net_socket_client.CreateArcadeRoom(RaidEnterType.kCreateEnter, RaidLobbyMenu.CreateRoom, -1, _select_arcade_stage);
        }

        /// <summary>
        /// Joins a room by the number typed into the popup. Passing true to EnterArcadeRoom skips
        /// the level and schedule checks.
        /// </summary>
        public void OnClickRoomInit(RaidRoomMakePopup room_init)
        {
            if (EnterArcadeRoom(true) == false) return;

            if (room_init._room_number.text.Length == 0)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kInformation), Hub.GetLang(ExcelSheetData.GlobalText.kGuideEnterRoomNumber));
                return;
            }

            try
            {
                // Parsed as a double and then cast to long, so a fractional entry such as "123.9"
                // becomes 123. Text that cannot be parsed throws, and is reported as an incorrect
                // value.
                long number = (long)Convert.ToDouble(room_init._room_number.text);
                Hub.net_socket_client.SetMode(NetMode.kArcade);
                Hub.net_socket_client.CreateArcadeRoom(RaidEnterType.kReserveEnter, RaidLobbyMenu.None, number);
            }
            catch (Exception)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kInformation), Hub.GetLang(ExcelSheetData.GlobalText.kAlertIncorrectValue));
            }
        }

        public void OnClickArcadeRoom()
        {
            if (EnterArcadeRoom() == false) return;

            Hub.net_socket_client.SetMode(NetMode.kArcade);
            Hub.user._selected_hero.SelectArcadeGroupID(_select_arcade_group);
            Hub.user._selected_hero.SelectArcadeStage(_select_arcade_stage);
            Hub.net_socket_client.CreateArcadeRoom(RaidEnterType.kQuickEnter, RaidLobbyMenu.QuickStart, -1, _select_arcade_stage);
        }

        /// <summary>
        /// Checks run in a fixed order: energy, then the equipment, pet and consumable inventories.
        /// The first failure shows its notice and returns false.
        /// </summary>
        private bool EnterArcadeRoom(bool init_number_room = false)
        {
            TorsaLio.UserData.Hero hero = Hub.user._selected_hero;
            if (hero._arcade_energy <= 0)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kShortEnterKey));
                return false;
            }
            if (hero.IsInventoryFull() == true)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kShortEquipInven));
                return false;
            }
            if (hero.IsPetInventoryFull() == true)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kShortServantInven));
                return false;
            }
            if (hero.IsConsumableInventoryFull() == true)
            {
                NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kShortConsumableInven));
                return false;
            }

            if (init_number_room == false)
            {
                // This stage-data lookup uses the group ID, whereas OnClickArcadeBtn looks stage
                // data up by ArcadeID.
                ExcelSheetData.stage_arcadeData info = Hub.data_mgr.GetArcadeStageData(_select_arcade_group);
                if (hero._level < info.ChallengeLV)
                {
                    NoticePopup.OpenError(Hub.GetLang(ExcelSheetData.GlobalText.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kNeedMoreLevel));
                    return false;
                }

                GameServer.ArcadeGroup select_arcade_info = new ArcadeGroup();
                // The last group whose arcade_data_id matches wins. If none matches, a default
                // ArcadeGroup is used.
                for (int i = 0; i < Hub.user._selected_hero._arcade_group_list.Count; ++i)
                {
                    if (Hub.user._selected_hero._arcade_group_list[i].arcade_data_id == _select_arcade_group)
                    {
                        select_arcade_info = Hub.user._selected_hero._arcade_group_list[i];
                    }
                }

                TimeSpan ts = Utill.GetDDayTimeSpan(select_arcade_info.arcade_plan_start_time);
                float total_time = (float)ts.TotalSeconds;
                // A positive span from the plan start time blocks entry with a fixed toast
                // message.
                if (total_time > 0.0f)
                {
                    ToastPopup.Open("해당 던전은 정해진 시간에만 입장할 수 있습니다.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Error responses open an error popup and are reported as handled. Unlisted rmi_ids return
        /// false.
        /// </summary>
        public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
        {
            if (msg.error_code != CommonError.kOK)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
                return true;
            }
            switch (msg.rmi_id)
            {
                case RmiID.kEnterArcade:
                    // Repeat battle is switched off on every kEnterArcade response, including the
                    // maintenance one.
                    Hub.game_world.is_repeat_battle = false;
                    if (msg.cmd_result.is_maintenance == true)
                    {
                        // During maintenance, closing the popup sends the player back to the
                        // challenge map.
                        NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), Hub.GetLang(ExcelSheetData.GlobalText.kNoticeRaidServerout),
                            () => { Hub.scene_mgr.BackScene(SceneIndex.kChallengeMap); });
                    }
                    else                          ///일반적  조인
                    {
                        // The hero's arcade lists are updated before being copied into this scene.
                        // ArcadeSetting then reads the copies.
                        Hub.user._selected_hero.EnterArcadeStage(msg.cmd_result.arcade_stage_list, msg.cmd_result.arcade_group_list);
                        Hub.user._selected_hero._multi_player_session_key = msg.cmd_result.multi_player_session_key;
                        Hub.user._selected_hero.Init(msg.cmd_result.hero);
                        // Stores the arcade entry server address and port sent in the reply.
                        Hub.net_socket_client.EntrySetting(msg.cmd_result.arcade_entry_server_ip, msg.cmd_result.arcade_entry_server_port);
                        _arcade_group_list_data = Hub.user._selected_hero._arcade_group_list;
                        _arcade_stage_list_data = Hub.user._selected_hero._arcade_stage_list;
                        ArcadeSetting();
                    }
                    return true;

                case RmiID.kRequestArcadeGroup:
                    // Replies to the request that Update sent. The row that asked restarts its
                    // timer, and clearing _current_message lets Update send the next queued
                    // request.
                    Hub.user._selected_hero.ResetArcadeGroup(msg.cmd_result.arcade_group);
                    _current_message._arcade_group_list.StartTimeTick();
                    _current_message = null;
                    return true;

                default:
                    return false;
            }
        }
    }
}
