/*
 * Shows the result of a quick clear. Open loads and parents the prefab, calls Init, then pushes a
 * close handler on the escape manager and returns the popup. Init fills the title and button
 * labels, shows hero experience and buff multipliers when experience was gained, and groups
 * rewards into one gold node plus merged stone nodes before creating reward rows from the
 * template. The two repeat buttons invoke the caller's callbacks; their lock icons copy the
 * caller's lock objects, and their counts turn red when the owned consumable cannot cover 1 or 5
 * uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class MopupResultPopup : MonoBehaviour
	{
		const string kBundlePath = "98_popup";
		const string kResourcePath = "pop_mop_up_result";

		[SerializeField]
		private Text _title_text;

		[Header("Exp")]
		[SerializeField]
		private GameObject _exp_root;
		[SerializeField]
		private Text _exp_level_text;
		[SerializeField]
		private Slider _exp_slider;
		[SerializeField]
		private Text _exp_percent_text;
		[SerializeField]
		private Text _exp_get_text;
		[SerializeField]
		private GameObject _gold_buff_root;
		[SerializeField]
		private Text _gold_buff_text;
		[SerializeField]
		private GameObject _exp_buff_root;
		[SerializeField]
		private Text _exp_buff_text;

		[Header("Reward")]
		[SerializeField]
		private ScrollRect _reward_list_scrollrect;
		[SerializeField]
		private Transform _reward_content;
		[SerializeField]
		private GameObject _reward_node_prefab;

		[Header("Button")]
		[SerializeField]
		private Text _mop_up_name_1;
		[SerializeField]
		private Text _mop_up_name_2;
		[SerializeField]
		private Text _mop_up_count_1;
		[SerializeField]
		private Text _mop_up_count_2;

		[SerializeField]
		private GameObject _mop_up_lock_1;
		[SerializeField]
		private GameObject _mop_up_lock_2;

		/// <summary>
		/// The consumable id counted for the repeat buttons. The two counts below are the uses each
		/// button needs.
		/// </summary>
		const int _mopup_consumable_id = 20501;
		const int _mopup1_count = 1;
		const int _mopup2_count = 5;

		System.Action _action_mopup1;
		System.Action _action_mopup2;

		EscapeManager _escape_manager { get; set; }
		bool _is_escape_close_apply { get; set; }

		public static MopupResultPopup Open(int clear_ticket_num, int clear_reward_hero_exp, List<GameServer.Reward> reward_list, List<int> buff_data_id_list, System.Action action_mopup1, System.Action action_mopup2, GameObject mop_up_lock_1, GameObject mop_up_lock_2)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;

			obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

			MopupResultPopup popup = obj.GetComponent<MopupResultPopup>();
			popup.Init(clear_ticket_num, clear_reward_hero_exp, reward_list, buff_data_id_list, action_mopup1, action_mopup2, mop_up_lock_1, mop_up_lock_2);
			// The escape handler is pushed here after Init rather than inside Init; OnDestroy pops
			// it while the flag is set.
			popup._is_escape_close_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeClose);

			return popup;
		}

		private void Init(int clear_ticket_num, int clear_reward_hero_exp, List<GameServer.Reward> reward_list, List<int> buff_data_id_list, System.Action action_mopup1, System.Action action_mopup2, GameObject mop_up_lock_1, GameObject mop_up_lock_2)
		{
			// The localized title is a format string that receives the ticket count.
			_title_text.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kTitleQuickClearResult), clear_ticket_num);

			_mop_up_name_1.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kButtonQuickClear), _mopup1_count);
			_mop_up_name_2.text = string.Format(Hub.GetLang(ExcelSheetData.GlobalText.kButtonQuickClear), _mopup2_count);

			_action_mopup1 = action_mopup1;
			_action_mopup2 = action_mopup2;

			// The whole experience section is hidden when no experience was gained, including the
			// buff badges.
			if (clear_reward_hero_exp > 0)
			{
				_exp_root.SetActive(true);

				_exp_get_text.text = string.Format("+{0:n0} EXP", clear_reward_hero_exp);

				ExcelSheetData.hero_expData hero_data = Hub.data_mgr.GetHeroExpData();
				UserData.Hero hero = Hub.user._selected_hero;

				_exp_level_text.text = string.Format("Lv.{0}", hero._level);

				float exp_ratio = 0f;
				// At max level the bar is full. Otherwise the ratio is current experience over the
				// table entry at level minus one; for example, level 3 with 150 exp and
				// NextLevelExp[2] of 600 gives 0.25, shown as "25%".
				if (hero._level == Hub.data_mgr.GetGlobalData().HeroMaxLv)
				{
					exp_ratio = 1f;
				}
				else
				{
					exp_ratio = (float)hero._exp / hero_data.NextLevelExp[hero._level - 1];
				}
				_exp_slider.value = exp_ratio;

				// The cast truncates, so a ratio of 0.999 shows 99%.
				_exp_percent_text.text = string.Format("{0}%", (int)(exp_ratio * 100f));

				// Multipliers start at 1 and multiply across all buffs. For example, gold factors
				// 2 and 3 give x6. Each factor is cast to int first, so 1.5 counts as 1.
				int buff_gold = 1;
				int buff_exp = 1;
				for (int i = 0; i < buff_data_id_list.Count; i++)
				{
					ExcelSheetData.store_buffData buff_data = Hub.data_mgr.GetStoreBuffData(buff_data_id_list[i]);
					buff_gold *= (int)buff_data.ClearGold;
					buff_exp *= (int)buff_data.ClearExp;
				}

				// A badge shows only when the product is above 1, so buffs that all yield 1 hide
				// it.
				if (buff_gold > 1)
				{
					_gold_buff_root.SetActive(true);
					_gold_buff_text.text = string.Format("x{0}", buff_gold);
				}
				else
				{
					_gold_buff_root.SetActive(false);
				}

				if (buff_exp > 1)
				{
					_exp_buff_root.SetActive(true);
					_exp_buff_text.text = string.Format("x{0}", buff_exp);
				}
				else
				{
					_exp_buff_root.SetActive(false);
				}
			}
			else
			{
				_exp_root.SetActive(false);
			}

			// Rewards of type 1 are split by item type: gold is summed into one total, stones are
			// merged by data_id, and other items are kept as they are. Type 4 rewards are merged
			// into the same stone dictionary, and every other type is kept.
			Dictionary<int, GameServer.Reward> pstone_reward_dic = new Dictionary<int, GameServer.Reward>();
			List<GameServer.Reward> reward_list2 = new List<GameServer.Reward>();
			int ga_gold_sum = 0;

			for (int i = 0; i < reward_list.Count; i++)
			{
				if (reward_list[i].reward_type == 1)
				{
					ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(reward_list[i].data_id);
					if (item_data.ItemType == ExcelSheetData.ItemType.kGold)
					{
						ga_gold_sum += reward_list[i].num;
					}
					else if (item_data.ItemType == ExcelSheetData.ItemType.kPstone)
					{
						if (pstone_reward_dic.ContainsKey(reward_list[i].data_id))
						{
							// Adds onto the Reward object first stored for this id, which is also
							// the entry in reward_list. For example, stone rewards of 3 and 2 with
							// the same id become one entry of 5.
							pstone_reward_dic[reward_list[i].data_id].num += reward_list[i].num;
						}
						else
						{
							pstone_reward_dic.Add(reward_list[i].data_id, reward_list[i]);
						}
					}
					else
					{
						reward_list2.Add(reward_list[i]);
					}
				}
				else if (reward_list[i].reward_type == 4)
				{
					if (pstone_reward_dic.ContainsKey(reward_list[i].data_id))
					{
						pstone_reward_dic[reward_list[i].data_id].num += reward_list[i].num;
					}
					else
					{
						pstone_reward_dic.Add(reward_list[i].data_id, reward_list[i]);
					}
				}
				else
				{
					reward_list2.Add(reward_list[i]);
				}
			}

			// Merged stones are appended after the non-stone rewards.
			foreach (KeyValuePair<int, GameServer.Reward> kv in pstone_reward_dic)
			{
				reward_list2.Add(kv.Value);
			}

			// The gold node is created before the other rows, so it comes first.
			if (ga_gold_sum > 0)
			{
				GameObject tmpobj2 = Instantiate(_reward_node_prefab);
				// The template is deactivated in Start, so each clone is activated explicitly.
				tmpobj2.SetActive(true);
				tmpobj2.GetComponent<MopupResultNode>().SettingRewardGold(_reward_content, ga_gold_sum);
			}

			for (int i = 0; i < reward_list2.Count; i++)
			{
				GameObject tmpobj = Instantiate(_reward_node_prefab);
				tmpobj.SetActive(true);
				tmpobj.GetComponent<MopupResultNode>().SettingReward(_reward_content, reward_list2[i]);
			}

			// The lock icons copy the activeSelf state of the lock objects passed in by the
			// caller.
			_mop_up_lock_1.SetActive(mop_up_lock_1.activeSelf);
			_mop_up_lock_2.SetActive(mop_up_lock_2.activeSelf);

			long my_count = Hub.user._selected_hero.GetConsumableItemCount(_mopup_consumable_id);
			// For example, owning 3 makes the 1-use count white and the 5-use count red.
			if (my_count < _mopup1_count)
			{
				_mop_up_count_1.color = Color.red;
			}
			else
			{
				_mop_up_count_1.color = Color.white;
			}

			if (my_count < _mopup2_count)
			{
				_mop_up_count_2.color = Color.red;
			}
			else
			{
				_mop_up_count_2.color = Color.white;
			}

			StartCoroutine(ScrollInitSet());
		}

		IEnumerator ScrollInitSet()
		{
			// Waits briefly so the top position is set after the rows added in Init are in the
			// content.
			yield return new WaitForSeconds(0.15f);

			_reward_list_scrollrect.verticalNormalizedPosition = 1f;
		}

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			// Hides the row template, which stays in the scene only to be cloned.
			_reward_node_prefab.SetActive(false);
		}

		public void OnClickMopup1()
		{
			// The callbacks may be null. The popup stays open after a repeat.
			_action_mopup1?.Invoke();
		}

		public void OnClickMopup2()
		{
			_action_mopup2?.Invoke();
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
			// Clearing the flag keeps OnDestroy from popping the handler again.
			_is_escape_close_apply = false;
			RunClose();
		}

		void OnDestroy()
		{
			if (_is_escape_close_apply)
				EscapeManager.instance.Pop();
		}
	}
}
