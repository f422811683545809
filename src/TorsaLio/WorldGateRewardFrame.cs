/*
 * Builds one row of the weekly world ranking reward table. Create loads the row prefab, parents it
 * under the given transform and calls Init with one ranking row. Init shows a medal object for
 * ranks 1 to 3. For other rows it shows a rank range that starts one past the previous row's
 * StandardRanking, looked up by RankingID - 1. It then sets the reward icon from the item type and
 * the reward count.
 */
using UnityEngine;
using TorsaLio;
using TorsaLio.UserData;
using UnityEngine.UI;
using TorsaLio.GameServer;
using ExcelSheetData;

namespace TorsaLio
{
	/// <summary>
	/// 
	/// ワールドランキング報酬枠表示
	/// 
	/// </summary>
	public class WorldGateRewardFrame : MonoBehaviour 
	{
		// パス
		const string kBundlePath = "08_battle_field";
		// リソースパス
		private const string kResourcePath = "world_gate_reward";

		/// <summary>ランキング1位アイコン</summary>
		[SerializeField] private GameObject _ranking_1;
		/// <summary>ランキング2位アイコン</summary>
		[SerializeField] private GameObject _ranking_2;
		/// <summary>ランキング3位アイコン</summary>
		[SerializeField] private GameObject _ranking_3;
		/// <summary>ランキング情報</summary>
		[SerializeField] private Text _ranking_other;
		/// <summary>報酬アイコン</summary>
		[SerializeField] private Image _reward_icon;
		/// <summary>報酬個数</summary>
		[SerializeField] private Text _reward_num;


		// 作成.
		public static WorldGateRewardFrame Create(Transform parent, stage_worldgate_weekly_rankingData ranking_data)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;

			obj.transform.SetParent(parent, false);

			WorldGateRewardFrame data = obj.GetComponent<WorldGateRewardFrame>();

			data.Init(ranking_data);

			return data;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public void Init(stage_worldgate_weekly_rankingData ranking_data)
		{
			// All three medals are hidden first, so at most one of them ends up active.
			_ranking_1.SetActive(false);
			_ranking_2.SetActive(false);
			_ranking_3.SetActive(false);

			if(ranking_data.StandardRanking == 1)
			{
				_ranking_1.SetActive(ranking_data.StandardRanking == 1);
				_ranking_other.text = ranking_data.StandardRanking.ToString();
			}
			else if(ranking_data.StandardRanking == 2)
			{
				_ranking_2.SetActive(ranking_data.StandardRanking == 2);
				_ranking_other.text = ranking_data.StandardRanking.ToString();
			}
			else if(ranking_data.StandardRanking == 3)
			{
				_ranking_3.SetActive(ranking_data.StandardRanking == 3);
				_ranking_other.text = ranking_data.StandardRanking.ToString();
			}
			else
			{
				// The previous row must exist at RankingID - 1, because its StandardRanking gives
				// the lower bound of this row's range.
				stage_worldgate_weekly_rankingData before_ranking_data = Hub.data_mgr.GetWorldGateWeeklyRankingData(ranking_data.RankingID - 1);
				if(ranking_data.StandardRanking >= 0)
				{
					// With a previous bound of 10 and a StandardRanking of 50, this shows ranks 11
					// to 50, each formatted through the kTh text.
					_ranking_other.text = string.Format(Hub.GetLang(GlobalText.kTh), before_ranking_data.StandardRanking + 1) + " ~ " + string.Format(Hub.GetLang(GlobalText.kTh), ranking_data.StandardRanking);
				}
				else
				{
					// A negative StandardRanking marks an open-ended row, so only the lower bound
					// is shown, followed by " ~ ".
					_ranking_other.text = string.Format(Hub.GetLang(GlobalText.kTh), before_ranking_data.StandardRanking + 1) + " ~ ";
				}
			}

			itemData item_data = Hub.data_mgr.GetItemData(ranking_data.RewardItem);

			// アイコン画像
			_reward_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), AssetBundlePath.GetMoneyIconPath(item_data.ItemType));
			// The reward count is shown with an x prefix, so a RewardValue of 500 displays as
			// "x500".
			_reward_num.text = string.Format("x{0}", ranking_data.RewardValue);
		}
		 
	}

}
