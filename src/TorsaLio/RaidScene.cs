/*
 * Raid selection screen. On start it attaches itself as a stub to the game proxy and asks the
 * server to enter raid mode. It builds one row for each released raid group, and each group click
 * fills in the boss, clear times, hero roster and rewards. Raid-group refresh requests wait in a
 * queue and go out one at a time from Update. The kRequestRaidGroup reply clears _current_message
 * so the next request can be sent. Every room button first passes the inventory checks in
 * EnterRaidRoom, then stores the selected group and stage on the hero before entering or
 * matchmaking.
 */
using BMCommon;
using TorsaLio.GameServer;
using ExcelSheetData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;
using Hero = TorsaLio.UserData.Hero;

namespace TorsaLio
{
    public class RaidScene : BaseScene, GameServer.Stub
    {
        /// <summary>
        /// Seeded from the hero's saved _raid_group_id in Start and replaced by each accepted group
        /// click. While it is 0, the room buttons do nothing.
        /// </summary>
        int _select_raid_group;
        /// <summary>
        /// StartRaidStageID of the selected group. While it is 0, the room buttons do nothing.
        /// </summary>
        int _select_raid_stage;
        [SerializeField]
        Transform _raid_group_list_content;
        /// <summary>
        /// Rebuilt by RaidSetting from the raid list data. Only groups with Release &gt; 0 get a
        /// row, in the order the data manager yields them.
        /// </summary>
        List<RaidGroupList> _raid_group_list_frame = new List<RaidGroupList>();
        List<RaidList> _raid_list_frame = new List<RaidList>();
        [SerializeField]
        Text _raid_name;
        [SerializeField]
        Text _raid_boss_name;
        [SerializeField]
        Transform _raid_monster_icon;
        [SerializeField]
        Text _raid_single_clear_time_text;
        [SerializeField]
        Text _raid_multi_clear_time_text;
        [SerializeField]
        Text _raid_need_stage_level;
        [SerializeField]
        Text _raid_hero_level;
        [SerializeField]
        Transform _reward_pstone_icon;
        /// <summary>
        /// Five reward slots, indexed 0 to 4 by OnClickRaidGroupBtn. The list must hold at least
        /// five entries.
        /// </summary>
        [SerializeField]
        List<Transform> _reward_main_icon_transform = new List<Transform>();

        /// <summary>
        /// One icon per hero type from Hub.data_mgr.GetHeroList, matched by position, so the array
        /// must be at least as long as that table.
        /// </summary>
        public RaidHeroIcon[] _raid_hero_icon_array;

        List<string> _bundle_list = new List<string>();
        bool _bundle_loaded = true;
        [SerializeField]
        GameObject _new_inventory_item;

        GameObject _monster_object;

        /// <summary>
        /// Stage data for the selected group's starting stage, later passed to the boss info popup.
        /// It is null until a group click gets past the chapter gate.
        /// </summary>
        private ExcelSheetData.stage_raidData _raid_info;



        private void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);

            // Registers this scene so server replies reach ProcessReceivedMessage. OnDestroy
            // detaches it.
            Hub.game_proxy.AttachStub(this);

            // The kEnterRaid reply calls RaidSetting again with the server's raid stage and group
            // lists.
            Hub.game_proxy.EnterRaid();

            if (Hub.user._selected_hero.IsHaveNewEquipmentItem() || Hub.user._selected_hero.IsHaveNewPetItem())
            {
                RefreshInventoryNewMark(true);
            }
            else
            {
                RefreshInventoryNewMark(false);
            }

            _select_raid_group = Hub.user._selected_hero._raid_group_id;

            Hub.sound_mgr.PlayBGM("10020_bgm_stage_selection");
            // Drops any queued or outstanding group request before the list is rebuilt.
            InitRequestRaidGroup();
            RaidSetting();

            // Finds the row index of the saved group, and the last match wins. If no row matches,
            // the list stays scrolled to the top.
            int scroll_pos = 0;
            for (int i = 0; i < _raid_group_list_frame.Count; i++)
            {
                if (_raid_group_list_frame[i].GetRaidGroupData().RaidID == _select_raid_group)
                {
                    scroll_pos = i;
                }
            }


            // Rows are 103 units apart, and the offset is clamped to (Count − 4) × 103. Example
            // with 10 rows: index 2 gives 0, index 5 gives 515, and index 8 is clamped to 6 × 103
            // = 618.
            if (scroll_pos >= 0 && scroll_pos <= 3)
            {
                _raid_group_list_content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            }
            else if(_raid_group_list_frame.Count > 4 && scroll_pos >= _raid_group_list_frame.Count - 4)
            {
                _raid_group_list_content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, (_raid_group_list_frame.Count - 4) * 103);
            }
            else
            {
                _raid_group_list_content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, scroll_pos * 103);
            }
        }

        void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();

            // A request is sent only when the proxy is idle and no earlier request is waiting for
            // its reply, so at most one RequestRaidGroup is in flight.
            if (Hub.game_proxy.IsWaiting() == false && _current_message == null && _request_raid_group_queue.Count > 0)
            {
                _current_message = _request_raid_group_queue.Dequeue();
                if (_current_message != null)
                {
                    Hub.game_proxy.RequestRaidGroup(_current_message._data_id);
                }
            }
        }

        void OnDestroy()
        {
            Hub.game_proxy.DetachStub(this);
        }

        void InitRequestRaidGroup()
        {
            _request_raid_group_queue.Clear();
            _current_message = null;
        }

        public class RequestRaidGroupMessage
        {
            public RaidGroupList _raid_group_list;
            public int _data_id;
        }

        Queue<RequestRaidGroupMessage> _request_raid_group_queue = new Queue<RequestRaidGroupMessage>();



        /// <summary>
        /// Only queues the request. Update sends it later, once the previous one has been answered.
        /// </summary>
        public void EnqueueRequestRaidGroup(RaidGroupList request_raid_group_list, int data_id)
        {
            RequestRaidGroupMessage msg = new RequestRaidGroupMessage();
            msg._raid_group_list = request_raid_group_list;
            msg._data_id = data_id;
            _request_raid_group_queue.Enqueue(msg);
        }

        /// <summary>
        /// Reloaded from LocalData in RaidSetting and on every group click. OnClickRoomMake
        /// requires the selected group to be in it, while the other room buttons only require it to
        /// be non-empty.
        /// </summary>
        List<int> _opened_raid_group_list;

        public void RaidSetting()
        {
            _opened_raid_group_list = LocalData.GetRaidStageList();

            // Unity's Destroy takes effect at the end of the frame, so childCount and the indices
            // stay stable during this loop.
            for (int i = 0; i < _raid_group_list_content.childCount; i++)
            {
                Destroy(_raid_group_list_content.GetChild(i).gameObject);
            }

            _raid_group_list_frame.Clear();

            foreach (var raid_group_list_data in Hub.data_mgr.GetRaidListData())
            {
                ExcelSheetData.stage_raid_listData stage_raid_group_list_data = Hub.data_mgr.GetRaidListData(raid_group_list_data.Key);

                if (stage_raid_group_list_data.Release > 0)
                    _raid_group_list_frame.Add(RaidGroupList.Create(_raid_group_list_content, stage_raid_group_list_data, OnClickRaidGroupBtn));
            }


            bool group_select = false;

            // Every row whose RaidID matches is clicked. If the click is rejected by the chapter
            // gate, group_select is still true, so the first-row fallback does not run.
            for (int i = 0; i < _raid_group_list_frame.Count; i++)
            {
                if (_raid_group_list_frame[i].GetRaidGroupData().RaidID == _select_raid_group)
                {
                    group_select = true;
                    OnClickRaidGroupBtn(_raid_group_list_frame[i]);
                }
            }

            if (group_select == false && _raid_group_list_frame.Count > 0)
            {
                OnClickRaidGroupBtn(_raid_group_list_frame[0]);
            }
        }

        private void OnClickRaidGroupBtn(RaidGroupList raid_group_data)
        {
            _opened_raid_group_list = LocalData.GetRaidStageList();

            // The last opened stage id encodes chapter × 100 + stage. A stage below 9 means the
            // previous chapter is the last one counted. Example: 305 gives chapter 2 and 309 gives
            // chapter 3. Groups whose OpenChapter is higher are ignored without changing the
            // selection.
            int last_stage_data_id = Hub.user._selected_hero._last_opened_stage_data_id_list[0];
            int last_chapter_id = last_stage_data_id / 100;

            if ((last_stage_data_id % 100) < 9)
            {
                last_chapter_id--;
            }

            if (raid_group_data.GetRaidGroupData().OpenChapter > last_chapter_id)
            {
                return;
            }

            // Removes the previous boss icon before a new one is created further down.
            for (int i = 0; i < _raid_monster_icon.childCount; i++)
            {
                Destroy(_raid_monster_icon.GetChild(i).gameObject);
            }

            for (int i = 0; i < _raid_group_list_frame.Count; i++)
            {
                if(_raid_group_list_frame[i].GetRaidGroupData().RaidID == raid_group_data.GetRaidGroupData().RaidID)
                {
                    _raid_group_list_frame[i].SelectMark(true);
                }
                else
                {
                    _raid_group_list_frame[i].SelectMark(false);           
                }
            }

            // Clear times are keyed by the start stage id as a string. A group with no entry shows
            // 00:00 for both modes.
            Dictionary<string, RaidClearTime> clear_data_dic = LocalData._hero_save_data._clear_raid_time_data;

            if (clear_data_dic.ContainsKey(raid_group_data.GetRaidGroupData().StartRaidStageID.ToString()))
            {
                _raid_single_clear_time_text.text = Utill.ConvertTimeString(LocalData._hero_save_data._clear_raid_time_data[raid_group_data.GetRaidGroupData().StartRaidStageID.ToString()].Single_Raid_Clear_Time);
                _raid_multi_clear_time_text.text = Utill.ConvertTimeString(LocalData._hero_save_data._clear_raid_time_data[raid_group_data.GetRaidGroupData().StartRaidStageID.ToString()].Multi_Raid_Clear_Time);
            }
            else
            {
                _raid_single_clear_time_text.text = "00:00";
                _raid_multi_clear_time_text.text = "00:00";
            }



            if (LocalData._hero_save_data._raid_enter_hero_data == null)
            {
                LocalData._hero_save_data._raid_enter_hero_data = new Dictionary<string, RaidEnterHeroData>();
            }

            Dictionary<string, RaidEnterHeroData> raid_enter_heroes_dic = LocalData._hero_save_data._raid_enter_hero_data;

            // The list stored in the save data is assigned by reference, so changes made through
            // _raid_enter_hero_data_id_list change the saved entry.
            if (raid_enter_heroes_dic.ContainsKey(raid_group_data.GetRaidGroupData().StartRaidStageID.ToString()))
            {
                List<int> enter_heroes = LocalData._hero_save_data._raid_enter_hero_data[raid_group_data.GetRaidGroupData().StartRaidStageID.ToString()].Raid_Enter_Hero_List;

                _raid_enter_hero_data_id_list = enter_heroes;
            }
            else
            {
                // Creates an empty entry in the save data so that later selections for this group
                // have somewhere to be stored.
                RaidEnterHeroData enter_hero_data = new RaidEnterHeroData();
                enter_hero_data.Raid_Enter_Hero_List = new List<int>();
                raid_enter_heroes_dic.Add(raid_group_data.GetRaidGroupData().StartRaidStageID.ToString(), enter_hero_data);

                _raid_enter_hero_data_id_list = enter_hero_data.Raid_Enter_Hero_List;
            }
           
            // Collects the ids and nicknames of heroes in _simple_heroes. A repeated data_id would
            // make the dictionary Add throw.
            List<int> hired_hero_data_id_list = new List<int>();
            Dictionary<int, string> nickname_dic = new Dictionary<int, string>();

            for (int i = 0; i < User.instance._simple_heroes.Count; i++)
            {
                hired_hero_data_id_list.Add(User.instance._simple_heroes[i].data_id);
                nickname_dic.Add(User.instance._simple_heroes[i].data_id, User.instance._simple_heroes[i].nickname);
            }

            // Every hero type in the data table takes icon slot i, whether or not the user has it.
            List<int> select_hero_data_id_list = new List<int>(Hub.data_mgr.GetHeroList().Keys);
            
            for (int i = 0; i<select_hero_data_id_list.Count; i++)
            {
                RaidHeroIcon icon = _raid_hero_icon_array[i];
                int data_id = select_hero_data_id_list[i];

                string nickname = nickname_dic.ContainsKey(data_id) ? nickname_dic[data_id] : string.Empty;

                // Each icon receives its index, its id, whether it is the current hero, whether it
                // is hired, whether it is already entered, its nickname, and the shared entry list
                // itself.
                icon.Set(i, data_id, User.instance._selected_hero._data_id == data_id, hired_hero_data_id_list.Contains(data_id), 
                    _raid_enter_hero_data_id_list.Contains(data_id), nickname, _raid_enter_hero_data_id_list);
            }

            _raid_info = Hub.data_mgr.GetRaidStageData(raid_group_data.GetRaidGroupData().StartRaidStageID);

            _raid_need_stage_level.text = string.Format("{0}", _raid_info.StageLV);
            _raid_hero_level.text = string.Format("{0}", LocalData._hero_save_data._hero.level);
            _raid_name.text = _raid_info.Name;

            // The boss is the last entry of MonsterID, shown at the last level in MonsterLV. Both
            // arrays must be non-empty.
            ExcelSheetData.monsterData torsalio = Hub.data_mgr.GetMonsterData(_raid_info.MonsterID[_raid_info.MonsterID.Length - 1]);

            _raid_boss_name.text = torsalio.Name;
            MonsterIcon.Create(_raid_monster_icon, _raid_info.MonsterID[_raid_info.MonsterID.Length - 1], _raid_info.MonsterLV[_raid_info.MonsterLV.Length - 1], null, false);
            _select_raid_group = raid_group_data.GetRaidGroupData().RaidID;
            _select_raid_stage = raid_group_data.GetRaidGroupData().StartRaidStageID;

            ExcelSheetData.stage_raid_rewardData reward_data = Hub.data_mgr.GetRaidStageRewardData(_raid_info.ID);

            for (int i = 0; i < 5; ++i)
            {
                int item_id = reward_data.RewardInfoID[i];

                if (reward_data.RewardInfoType[i] == RewardType.kItem_Equip)
                {
                    // Equipment rewards are re-keyed to the selected hero's class: class ×
                    // 10,000,000 plus the id's lower seven digits. Example: class 2 and id
                    // 15000123 give 20000000 + 5000123 = 25000123.
                    item_id = ((int)Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id).Class) * 10000000 + (item_id%10000000);
                }

                // A slot whose id is 0 or less is hidden.
                if (item_id > 0)
                {
                    ItemIcon icon = ItemIcon.Create(_reward_main_icon_transform[i], item_id, OnClickRewardItem, false, false, false, reward_data.DropLevel, reward_data.RewardInfoGrade[i]);
                    icon.SetActiveEquipThumbnail(false);
                    icon.SetActiveLockThumbnail(false);

                    _reward_main_icon_transform[i].gameObject.SetActive(true);
                }
                else
                {
                    _reward_main_icon_transform[i].gameObject.SetActive(false);
                }           
            }

            // This extra icon shows reward_data.Pstone as its count.
            ItemIcon.Create(_reward_pstone_icon, 20401, OnClickRewardItem, false, false, false, 1).SetCount(reward_data.Pstone);
        }

        public void OnClickRaidBossInfo()
        {
            RaidBossInfoPopup.Create(_raid_info);
        }

        private void OnClickRaidBtn(RaidList raid_data)
        {
        }



        private void OnClickRewardItem(ItemIcon item_icon)
        {
            ItemDetailInfoAllPopup.OpenTooltip(item_icon, item_icon.transform, null);
        }



        public void OnClickRaidRoomMakePopup()
        {
            RaidRoomMakePopup.Open(OnClickRoomInit);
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

        public void OnClickRoomInit(RaidRoomMakePopup room_init)
        {
            if (EnterRaidRoom(true) == false)
                return;

            if (room_init._room_number.text.Length == 0)
            {
                NoticePopup.OpenError(Hub.GetLang(GlobalText.kInformation), Hub.GetLang(GlobalText.kGuideEnterRoomNumber), null);
                return;
            }

            try
            {
                long number = (long)System.Convert.ToDouble(room_init._room_number.text);
                Hub.net_socket_client.CreateRaidRoom(Network.RaidEnterType.kReserveEnter, RaidLobbyMenu.None, number, -1);
                // room info is requested only when CreateRaidRoom has left a room_dto behind.
                if (Hub.net_socket_client.room_dto != null)
                {
                    Hub.net_socket_client.lobby_client.RequestRaidInfoAboutRoomNumber_Steam(Hub.net_socket_client.room_dto._room_number);
                }
            }
            catch (System.Exception)
            {
                NoticePopup.OpenError(
                    Hub.GetLang(GlobalText.kInformation),
                    Hub.GetLang(GlobalText.kAlertIncorrectValue),
                    null);
            }
        }

        /// <summary>
        /// Solo path. It rebuilds the friend hero data from the heroes entered for this group,
        /// saves the selection, and moves straight to the raid field.
        /// </summary>
        public void OnClickRoomMake()
        {
            if (EnterRaidRoom() == false)
                return;

            if (_opened_raid_group_list.Contains(_select_raid_group) == false)
            {
                return;
            }

            if (_select_raid_group == 0 || _select_raid_stage == 0)
            {
                return;
            }

            // Cleared first so that only heroes entered for the current group are carried into the
            // field.
            Hub.game_world._friend_hero_save_data_dic.Clear();

            for (int i = 0; i < User.instance._simple_heroes.Count; i++)
            {
                long user_hero_id = User.instance._simple_heroes[i].hero_id;
                int data_id = User.instance._simple_heroes[i].data_id;
               
                if (_raid_enter_hero_data_id_list.Contains(data_id) == true)
                {
                    HeroSaveData hero_data = LocalData.GetHero(user_hero_id, data_id);
                    Hub.game_world._friend_hero_save_data_dic.Add(data_id, hero_data);
                }
            }

            Hub.user._selected_hero.SelectRaidGroupID(_select_raid_group);
            Hub.user._selected_hero.SelectRaidStage(_select_raid_stage);

            GameWorld.instance.GoToRaidField(_select_raid_stage);
        }

        /// <summary>
        /// Quick-enter matchmaking for the selected stage. Nothing is sent when there is no lobby
        /// client, but the selection is still saved.
        /// </summary>
        public void OnClickRaidRoom()
        {
            if (EnterRaidRoom() == false)
                return;

            if (_opened_raid_group_list.Count <= 0)       
            {
                return;
            }

            if (_select_raid_group == 0 || _select_raid_stage == 0)
            {
                return;
            }

            Hub.user._selected_hero.SelectRaidGroupID(_select_raid_group);
            Hub.user._selected_hero.SelectRaidStage(_select_raid_stage);

            if (Hub.net_socket_client.lobby_client != null)
            {
                Hub.net_socket_client.CreateRaidRoom(Network.RaidEnterType.kQuickEnter, RaidLobbyMenu.QuickStart, -1, 
                    _select_raid_stage);
                Hub.net_socket_client.lobby_client.RequestRaidInfo_Steam();
            }
        }


        /// <summary>
        /// Same flow as OnClickRaidRoom, but uses the random quick-enter type.
        /// </summary>
        public void OnClickRaidRandomInit()
        {
            if (EnterRaidRoom() == false)
                return;

            if (_opened_raid_group_list.Count <= 0)
            {
                return;
            }

            if (_select_raid_group == 0 || _select_raid_stage == 0)
            {
                return;
            }

            Hub.user._selected_hero.SelectRaidGroupID(_select_raid_group);
            Hub.user._selected_hero.SelectRaidStage(_select_raid_stage);

            if (Hub.net_socket_client.lobby_client != null)
            {
                Hub.net_socket_client.CreateRaidRoom(Network.RaidEnterType.kRandomQuickEnter, RaidLobbyMenu.QuickStart, -1,
                    _select_raid_stage);
                Hub.net_socket_client.lobby_client.RequestRaidInfo_Steam();
            }
        }

        /// <summary>
        /// Only requests the room list. Unlike the other buttons it does not check or store the
        /// selected group and stage.
        /// </summary>
        public void OnClickRaidFriendWith()
        {
            if (EnterRaidRoom() == false)
                return;

            if (_opened_raid_group_list.Count <= 0)
            {
                return;
            }

            if (Hub.net_socket_client.lobby_client != null)
            {
                Hub.net_socket_client.lobby_client.RequestRoomList_Steam();
            }
        }

        /// <summary>
        /// Checks the equipment, pet and consumable inventories in that order. The first full one
        /// shows its notice and returns false.
        /// </summary>
        bool EnterRaidRoom(bool init_number_room = false)
        {
            Hero hero = Hub.user._selected_hero;

            if (hero.IsInventoryFull())
            {
                NoticePopup.OpenError(Hub.GetLang(GlobalText.kNotice), Hub.GetLang(GlobalText.kShortEquipInven));
                return false;
            }

            if (hero.IsPetInventoryFull())
            {
                NoticePopup.OpenError(Hub.GetLang(GlobalText.kNotice), Hub.GetLang(GlobalText.kShortServantInven));
                return false;
            }

            if (hero.IsConsumableInventoryFull())
            {
                NoticePopup.OpenError(Hub.GetLang(GlobalText.kNotice), Hub.GetLang(GlobalText.kShortConsumableInven));
                return false;
            }

            return true;
        }

        List<int> _raid_enter_hero_data_id_list = new List<int>();


        /// <summary>
        /// The request waiting for its reply. Null means Update may send the next queued one.
        /// </summary>
        RequestRaidGroupMessage _current_message = null;

        /// <summary>
        /// An error reply shows a notice and counts as handled. Returns false for RMI ids this
        /// scene does not handle.
        /// </summary>
        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            if (msg.error_code != GameServer.ErrorCode.kNone)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
                return true;
            }

            switch (msg.rmi_id)
            {
                case RmiID.kEnterRaid:
                    Hub.user._selected_hero.EnterRaidStage(msg.cmd_result.raid_stage_list, msg.cmd_result.raid_group_list);
                    Hub.net_socket_client.EntrySetting(msg.cmd_result.raid_entry_server_ip, msg.cmd_result.raid_entry_server_port);
                    Hub.net_socket_client.SetMode(Network.NetMode.kRaid);
                    RaidSetting();
                    break;
                case RmiID.kRequestRaidGroup:

                    Hub.user._selected_hero.ResetRaidGroup(msg.cmd_result.raid_group);

                    // Assumes the reply answers _current_message. Clearing it lets Update send the
                    // next queued request.
                    _current_message._raid_group_list.StartTimeTick();
                    _current_message = null;

                    return true;
                default:
                    return false;
            }

            return true;
        }
    }
}
