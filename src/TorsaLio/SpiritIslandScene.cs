/*
 * Drives the spirit island selection screen: it shows which islands are open, which stages of the
 * chosen island are unlocked, and the countdown to the next island refresh. Start registers the
 * scene with the game proxy as a message stub and then calls Init. Init resets every island to a
 * greyed, hidden state, then reveals the islands listed in the hero's open group and selects one
 * through OnClickIsland. OnClickIsland rebuilds the stage panel and stores the chosen island's
 * DungeonID, which OnClickLevel later reads. When the refresh time runs out, Update asks the
 * server to re-enter the mode, and ProcessReceivedMessage applies the reply to the hero and calls
 * Init again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TorsaLio.GameServer;

namespace TorsaLio
{
    /// <summary>
    /// Implementing Stub lets the game proxy pass server replies to ProcessReceivedMessage while
    /// the scene is attached.
    /// </summary>
    public class SpiritIslandScene : BaseScene, Stub
    {
        
        [SerializeField]
        UnityEngine.GameObject _map_select_frame;

        /// <summary>
        /// The island arrays share the index of the list from GetSpiritIslandListData, so that list
        /// must not hold more entries than these arrays.
        /// </summary>
        [SerializeField]
        private Text[] _island_name = new Text[5];
        
        [SerializeField]
        private Text[] _island_time = new Text[5];
        
        [SerializeField]
        private GameObject[] _island_active = new GameObject[5];
        
        [SerializeField]
        private GameObject[] _island_view_img = new GameObject[5];
        
        [SerializeField]
        private GameObject[] _island_time_object = new GameObject[5];
        
        [SerializeField]
        private GameObject[] _island_collider = new GameObject[5];
        
        /// <summary>
        /// The stage arrays are indexed by a stage's position within the selected island, so an
        /// island may have at most as many stages as these arrays.
        /// </summary>
        [SerializeField]
        private Text[] _stage_name = new Text[4];
        
        [SerializeField]
        private Text[] _stage_btn_text = new Text[4];
        
        [SerializeField]
        private GameObject[] _stage_lock_obj = new GameObject[4];
        
        [SerializeField]
        private Transform[] _stage_monster_img = new Transform[4];

        [SerializeField]
        UnityEngine.GameObject _level_low_pop;

        /// <summary>
        /// This holds the DungeonID of the selected island, not a stage ID; OnClickLevel uses it to
        /// fetch that island's stages.
        /// </summary>
        [SerializeField]
        int _select_stage_id;

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
            // The stub is attached before Init so the scene can receive replies to requests made
            // from here on.
            Hub.game_proxy.AttachStub(this);
            Init();
            Hub.sound_mgr.PlayBGM("10020_bgm_stage_selection", true);
        }

        void Update()
        {
            EscapeManager.instance.UpdateSceneBackKey();

            // While refresh time remains, the same countdown text is written to every island each
            // frame.
            if ((float)Utill.GetDDayTimeSpan(Hub.user._selected_hero._spirit_island_refresh_time).TotalSeconds > 0)
            {
                for (int i = 0; i < _island_time.Length; i++)
                {
                    _island_time[i].text = Utill.ConvertMailTimeString((float)Utill.GetDDayTimeSpan(Hub.user._selected_hero._spirit_island_refresh_time).TotalSeconds);
                }
                
            }
            else
            {
                // Once the countdown reaches zero, re-entry is requested; the reply reaches
                // ProcessReceivedMessage, which rebuilds the screen.
                Hub.game_proxy.EnterSpiritIslandMode();
            }
        }
        
        void OnDestroy()
        {
            // Detaching stops the proxy from passing messages to a destroyed scene.
            Hub.game_proxy.DetachStub(this);
        }

        void Init()
        {
            
            // 개방된 해역 정보 가져오기
            int openGroup = Hub.user._selected_hero._spirit_island_open_group_id;
            List<ExcelSheetData.stage_spiritisland_openData> _openList = Hub.data_mgr.GetSpiritIslandOpenData(openGroup);

            List<ExcelSheetData.stage_spiritisland_listData>  _stageData = Hub.data_mgr.GetSpiritIslandListData();
            for (int i = 0; i < _stageData.Count; i++)
            {
                _island_view_img[i].SetActive(false);
                _island_time_object[i].SetActive(false);
                _island_collider[i].SetActive(false);
                // Closed islands keep their name, shown in a grey color tag.
                _island_name[i].text = string.Format("<color=#67737c>{0}</color>", _stageData[i].Name);
            }

   
                
        // Tracks the lowest index of an open island and is the default selection when no island
        // was chosen before.
        int firstIdx = -1;
            for (int i = 0; i < _stageData.Count; ++i)
            {
                for (int j = 0; j < _openList.Count; j++)
                {
                    // An island counts as open when its starting stage ID appears in the open
                    // group's stage list.
                    if (_stageData[i].StartDungeonStageID == _openList[j].StageID)
                    {
                        _island_view_img[i].SetActive(true);
                        _island_time_object[i].SetActive(true);
                        _island_collider[i].SetActive(true);
                        _island_name[i].text = _stageData[i].Name;
                        if (firstIdx == -1) firstIdx = i;
                    }
                }
            
                _island_time[i].text = Utill.ConvertMailTimeString((float)Utill.GetDDayTimeSpan(Hub.user._selected_hero._spirit_island_refresh_time).TotalSeconds);
            }

            if (Hub.user._selected_hero._select_spirit_island_index > 0)
            {
                // Only the last digit of the stored index is used, and it is one-based: a stored
                // 23 gives 3, which selects slot 2.
                int slot = Hub.user._selected_hero._select_spirit_island_index % 10;
                OnClickIsland(slot-1);
            }
            else
            {
                OnClickIsland(firstIdx);
            }
            
            
        }

        void OnClickIsland(int slot = 0)
        {
            // Clear Object
            for (int i = 0; i < _stage_monster_img.Length; i++)
            {
                // Unity's Destroy takes effect at the end of the frame, so childCount stays fixed
                // while this loop runs.
                for (int j = 0; j < _stage_monster_img[i].childCount; j++)
                {
                    Destroy(_stage_monster_img[i].GetChild(j).gameObject);
                }
                
            }
            
            // Change Active Sprite
            List<ExcelSheetData.stage_spiritisland_listData>  _stageData = Hub.data_mgr.GetSpiritIslandListData();
            for (int i = 0; i < _stageData.Count; i++)
            {
                // Only the clicked island shows its active highlight.
                if (i == slot)
                {
                    _island_active[i].SetActive(true);
                }
                else
                {
                    _island_active[i].SetActive(false);
                }
            }

            
            
            
            
            
            _select_stage_id = _stageData[slot].DungeonID;
            Hub.user._selected_hero.SelectSpiritIsland(_select_stage_id);



            List<ExcelSheetData.stage_spiritislandData> stageData = Hub.data_mgr.GetSpiritIslandStageList(_select_stage_id);
            SpiritIslandStageInventory Inventory = Hub.user._selected_hero._spirit_island_stage_inventory;

            
             // Every stage starts locked and is unlocked below only if the inventory holds its ID.
             for (int i = 0; i < stageData.Count; i++)
            {
                _stage_lock_obj[i].SetActive(true);
                
            }
             
             for (int i = 0; i < stageData.Count; i++)
             {
                 // The icon uses the last entry of MonsterID and MonsterAutoLV; for MonsterID {a,
                 // b, c} it shows c.
                 MonsterIcon.Create(_stage_monster_img[i],stageData[i].MonsterID[stageData[i].MonsterID.Length-1], stageData[i].MonsterAutoLV[stageData[i].MonsterAutoLV.Length - 1]);
                                  
                 for (int j = 0; j < Inventory.spirit_island_stage_list.Count; j++)
                 {
                     if (Inventory.spirit_island_stage_list[j].data_id == stageData[i].ID)
                     {
                         _stage_lock_obj[i].SetActive(false);
                     }

                     // This runs inside the inventory loop, so stage names are written only when
                     // the inventory has at least one entry.
                     _stage_name[i].text = stageData[i].Name;

                 }
             }

             
             

        }

        // 스테이지 진입
        public void OnClickLevel(int num)
        {
            
            
            // The num argument is a stage position within the selected island, matching the stage
            // arrays.
            List<ExcelSheetData.stage_spiritislandData> stageData = Hub.data_mgr.GetSpiritIslandStageList(_select_stage_id); 
            
            
            SpiritIslandStageInventory Inventory = Hub.user._selected_hero._spirit_island_stage_inventory;
            bool check = false;
            for (int i = 0; i < Inventory.spirit_island_stage_list.Count; i++)
            {
                if (Inventory.spirit_island_stage_list[i].data_id == stageData[num].ID)
                {
                    check = true;
                }
            }

            // A stage can be entered only if its ID is in the inventory; otherwise the
            // level-too-low popup opens.
            if (check)
            {
                Hub.user._selected_hero.SelectSpiritIslandStage(stageData[num].ID);
                Hub.scene_mgr.ChangeScene(SceneIndex.kSpiritIslandStage);
            }
            else
            {
                _level_low_pop.SetActive(true);
            }
        }

        public void OnCloseLowPopup()
        {
            _level_low_pop.SetActive(false);
        }
        


        #region Network
        public bool ProcessReceivedMessage(ResponseMessage msg)
        {
            // Any non-zero error code opens an error popup and counts as handled.
            if ((int)msg.error_code != 0)
            {
                NoticePopup.OpenError((int)msg.error_code, msg.error_msg);
                return true;
            }
            
            switch (msg.rmi_id)
            {
                case RmiID.kEnterSpiritIslandMode:
                {
                    // The reply's open group, refresh time, stage inventory, hero lists and hero
                    // data are applied before Init redraws the screen with them.
                    Hub.user._selected_hero.EnterSpiritIsland(msg.cmd_result.open_group_id, msg.cmd_result.refresh_time, msg.cmd_result.spirit_island_stage_inventory);
                    Hub.user._selected_hero.EnterSpiritIslandHeroInfo(msg.cmd_result.battle_hero_list, msg.cmd_result.team_setting_id_list);
                    Hub.user._selected_hero.Init(msg.cmd_result.hero);
                    Init();
                }
                    return true;
            }

            // Other message IDs return false to report that this scene did not handle them.
            return false;
        }
        #endregion
        
    }
}
