/*
 * One raid stage row. Create loads the prefab, runs Init and only then sets the click delegate.
 * Init finds the hero's progress entry for the stage's RaidID and shows rewards and the boss info
 * button only when the reached challenge stage is at or past this stage's ID. It also fills in the
 * boss portrait, the recommended and own battle power, and the challenge level. OnClick repeats
 * the progress check and shows a toast instead of calling the delegate when the stage is not
 * reached. SetSelectMark swaps the highlight with the main collider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using TorsaLio;
using TorsaLio.UserData;

namespace TorsaLio
{
	public class RaidList : MonoBehaviour
	{
		const string kSlotBoxBundlePath = "04_raid";
		const string kResourcePath = "raid_list";

        public delegate void OnClickEvent(RaidList raid_click);
        public delegate void OnClickRaidStageEvent(RaidList raid_click);


        [SerializeField] private Text _raid_name;		    //레이드 이름
        [SerializeField] private Text _raid_level;          //레이드 레벨
        [SerializeField] private List<Transform> _reward_main_icon_transform = new List<Transform>();	
		[SerializeField] private Transform _monster_icon;   //레이드 보스 몬스터 아이콘

		[SerializeField] private Text _recommend_power_value;	//추천전투력
		[SerializeField] private Text _charactor_power_value;	//캐릭터 전투력
		[SerializeField] private Text _challenge_level_value;	//도전 가능레벨

		[SerializeField] private GameObject _reward_object;	    //보상 오브젝트
		[SerializeField] private GameObject _lock_object;	    //잠금 오브젝트
		[SerializeField] private GameObject _select_mark;		//선택표시 배경
		[SerializeField] private GameObject _time_title;		//남은시간 타이틀 오브젝트                
		[SerializeField] private Text _time_value_text;			//남은시간 1시간제한 시간

		[SerializeField] private GameObject _main_collider_object;
		[SerializeField] private GameObject _raid_boss_info_btn;	//보스 정보 버튼

		OnClickEvent _click_delegate;

		/// <summary>
		/// Kept from Init for OnClick, OnClickRaidBossInfo and GetStageRaidData.
		/// </summary>
		private ExcelSheetData.stage_raidData _stage_raid_data;
		/// <summary>
		/// The hero's entry whose raid_data_id matches this stage's RaidID. The loop does not
		/// break, so if several match, the last one wins.
		/// </summary>
		private GameServer.RaidStage _stage_info;
		void Start()
		{
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

        public ExcelSheetData.stage_raidData GetStageRaidData()
        {
            return _stage_raid_data;
        }

		public static RaidList Create(Transform parent, ExcelSheetData.stage_raidData raid_stage_data, RaidList.OnClickEvent click_delegate)
		{
			var go = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
			go.transform.SetParent(parent, false);
			var comp = go.GetComponent<RaidList>();
			comp.Init(raid_stage_data);
			// Init does not use the delegate, so assigning it afterwards is enough.
			comp._click_delegate = click_delegate;
			return comp;
		}

		void Init(ExcelSheetData.stage_raidData raid_stage_data)
		{
			_stage_raid_data = raid_stage_data;

			List<GameServer.RaidStage> raid_stage_list = Hub.user._selected_hero._raid_stage_list;
			for (int i = 0; i < raid_stage_list.Count; i++)
			{
				if (raid_stage_data.RaidID == raid_stage_list[i].raid_data_id)
				{
					_stage_info = raid_stage_list[i];
				}
			}
			
			_raid_name.text = raid_stage_data.Name;
			// GroupLevel is shown plus one, so GroupLevel 0 displays as level 1.
			_raid_level.text = Utill.GetLevelColorText(raid_stage_data.GroupLevel + 1);

			// A stage counts as reached when challenge_stage_data_id is at or above this stage's
			// ID. For example, a challenge value of 1005 against ID 1003 shows rewards, while 1002
			// shows the lock.
			if (_stage_info.challenge_stage_data_id >= raid_stage_data.ID)
			{
				_reward_object.SetActive(true);
				_lock_object.SetActive(false);
				_charactor_power_value.gameObject.SetActive(true);
				_raid_boss_info_btn.SetActive(true);

				ExcelSheetData.stage_raid_rewardData item_data = Hub.data_mgr.GetRaidStageRewardData(raid_stage_data.ID);

                // Exactly three reward slots are read, so the reward arrays and
                // _reward_main_icon_transform each need at least three entries.
                for (int i = 0; i < 3; i++)
                {
                    int id = item_data.RewardInfoID[i];

                    if (item_data.RewardInfoType[i] == ExcelSheetData.RewardType.kItem_Equip)
                    {
                        // Equipment rewards are remapped to the hero's class: the class value
                        // times 10000000 plus the ID's last seven digits. For example, class 2 and
                        // ID 10000123 give 20000123.
                        id = (int)Hub.data_mgr.GetHeroData(Hub.user._selected_hero._data_id).Class * 10000000 + id % 10000000;
                    }

                    ItemIcon obj = ItemIcon.Create(_reward_main_icon_transform[i], id, this.OnClickRewardItem,
                        false, false, false, item_data.DropLevel, item_data.RewardInfoGrade[i]);

                    obj.SetActiveEquipThumbnail(false);
                    obj.SetActiveLockThumbnail(false);
                }
			}
			else
			{
				_reward_object.SetActive(false);
				_lock_object.SetActive(true);
				_charactor_power_value.gameObject.SetActive(false);
				_raid_boss_info_btn.SetActive(false);
			}

			//몬스터 초상화
			MonsterIcon.Create(_monster_icon, raid_stage_data.MonsterID[raid_stage_data.MonsterID.Length - 1], raid_stage_data.MonsterLV[raid_stage_data.MonsterLV.Length - 1], null, false);

            //추천 전투력
			float recommended_power = raid_stage_data.StageLV * 11f;

			// 내 전투력
			float myself_power = Hub.user._selected_hero.GetBattlePower();

			// recommended_power is StageLV times 11, formatted with n0 (group separators, no
			// decimals). For example, StageLV 120 shows as 1,320.
			_recommend_power_value.text = string.Format("<color=white>{0}</color>   {1}", Hub.GetLang(ExcelSheetData.GlobalText.kRecommendBattlePower), recommended_power.ToString("n0"));
			// This text is always filled, even though locked rows hide it. It compares recommended
			// power with the hero's own battle power, passing -550 as the last argument.
			_charactor_power_value.text = string.Format("<color=white>{0}</color>   {1}", Hub.GetLang(ExcelSheetData.GlobalText.kHeroBattlePower), Utill.GetRecommendedHeroPowerText(recommended_power, myself_power, -550));

			// The challenge level turns red while the hero's level is below ChallengeLV. At or
			// above it, the text is plain.
			if (Hub.user._selected_hero._level < raid_stage_data.ChallengeLV)
			{
				_challenge_level_value.text = string.Format("<color=red>{0} : Lv{1}</color>", Hub.GetLang(ExcelSheetData.GlobalText.kChallengeLV), raid_stage_data.ChallengeLV);
			}
			else
			{
				_challenge_level_value.text = string.Format("{0} : Lv{1}", Hub.GetLang(ExcelSheetData.GlobalText.kChallengeLV), raid_stage_data.ChallengeLV);
			} 
		}

		void OnClickRewardItem(ItemIcon item_icon)
		{
			ItemDetailInfoAllPopup.OpenTooltip(item_icon, item_icon.transform, null);
		}

		public void OnClick()
		{
			// Uses the same rule as Init: a stage past the hero's reached challenge stage only
			// shows a toast and never reaches the delegate.
			if (_stage_info.challenge_stage_data_id < _stage_raid_data.ID)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kBeforeLevelClearDesc));
				return;
			}

			if (_click_delegate != null)
				_click_delegate(this);
		}

		public void OnClickRaidBossInfo()
		{
			RaidBossInfoPopup.Create(_stage_raid_data);
		}

		/// <summary>
		/// Selecting disables the main collider and deselecting enables it again, so the two always
		/// stay opposite.
		/// </summary>
		public void SetSelectMark(bool flag)
		{
			_select_mark.SetActive(flag);

			_main_collider_object.SetActive(!flag);
		}
	}
}
