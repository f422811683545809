/*
 * Builds one row of the arena weekly ranking reward list. Create instantiates the row prefab from
 * the asset bundle under a parent, then Init looks up the ranking row for the rank and fills in
 * the icon, the name and the point condition. The tab value decides what the right side shows: tab
 * 0 shows the reward item icon and count, and any other tab shows the weekly reset point with the
 * item slot hidden. A rank with no table row hides the whole row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 투기장 주간 랭킹 보상 안내 한줄
    public class Arena_rewardIcon : MonoBehaviour
    {
        private const string kBundlePath = "09_arena";
        private const string kResourcePath = "arena_reward_icon";

        [SerializeField] private Image _rank_icon;
        [SerializeField] private Text _rank_name_text;
        [SerializeField] private Text _condition_text;
        [SerializeField] private Transform _reward_icon_transform;
        [SerializeField] private Text _reward_value_text;

        // rank: 랭킹 단계, tab 0: 주간 보상, 1: 시즌 초기화 점수
        public static Arena_rewardIcon Create(Transform parent, int rank, int tab)
        {
            // Passing false skips TextFontRefresh, so the row keeps its prefab fonts even in Thai.
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            // worldPositionStays false keeps the prefab's local layout under the list parent.
            obj.transform.SetParent(parent, false);

            Arena_rewardIcon icon = obj.GetComponent<Arena_rewardIcon>();
            icon.Init(rank, tab);

            return icon;
        }

        void Init(int rank, int tab)
        {
            ExcelSheetData.stage_arena_weekly_rankingData ranking_data = Hub.data_mgr.GetArenaWeeklyRankingData(rank);
            if (ranking_data == null)
            {
                gameObject.SetActive(false);
                return;
            }

            _rank_icon.sprite = AssetBundleManager.LoadSprite("09_arena", ranking_data.File);
            _rank_name_text.text = ranking_data.Name;
            // When RankingMin is above zero the rank bound is added in parentheses, e.g.
            // StandardPoint 1500 and RankingMin 100 give "1,500 ~ (100)"; otherwise the text is
            // only "1,500 ~", with grouping from the current culture.
            if (ranking_data.RankingMin > 0)
                _condition_text.text = string.Format("{0:n0} ~ ({1:n0})", ranking_data.StandardPoint, ranking_data.RankingMin);
            else
                _condition_text.text = string.Format("{0:n0} ~", ranking_data.StandardPoint);

            // Only 0 takes this branch; 1 and every other value show the reset point.
            if (tab == 0)
            {
                _reward_icon_transform.gameObject.SetActive(true);
                // A new item icon is created under the reward slot on each Init, with its new-item
                // mark turned off.
                ItemIcon.Create(_reward_icon_transform, ranking_data.RewardItem, null, false, false, false).SetActiveNewThumbnail(false);
                _reward_value_text.text = string.Format("x{0:n0}", ranking_data.RewardValue);
            }
            else
            {
                _reward_icon_transform.gameObject.SetActive(false);
                _reward_value_text.text = ranking_data.WeeklyResetPoint.ToString("n0");
            }
        }
    }
}
