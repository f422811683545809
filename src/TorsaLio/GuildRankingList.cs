/*
 * Builds and fills one row of a guild ranking list. Create loads the row prefab from an asset
 * bundle, parents it, stores the click callback and then calls Init, which records the ranking
 * entry and writes its rank, score, name, emblem icon, top-three badge and own-guild highlight.
 * Start later hands the object to the game world and refreshes its fonts. OnClickGuildUserInfo
 * passes the row back to whoever supplied the callback, which can read the entry through
 * GetGuildRankingInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    public class GuildRankingList : MonoBehaviour
    {
        const string kSlotBoxBundlePath = "03_town";
        const string kResourcePath = "list_guild_ranking";

        [SerializeField] GameObject _my_back;
        [SerializeField] Text _guild_ranking_ranking;
        [SerializeField] Text _guild_ranking_score;
        [SerializeField] Text _guild_ranking_guild_name;
        [SerializeField] Image _guild_ranking_guild_icon;

		/// <summary>
		/// Rank badges, of which Init shows at most one, and only for ranks 1 to 3.
		/// </summary>
		[SerializeField] GameObject _ranking_1_image;
		[SerializeField] GameObject _ranking_2_image;
		[SerializeField] GameObject _ranking_3_image;

		GuildRanking _guild_ranking_info;
        public GuildRanking GetGuildRankingInfo() { return _guild_ranking_info; }

        public delegate void OnClickEvent(GuildRankingList guild_ranking_list);
        OnClickEvent _click_delegate;

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            AssetBundleManager.TextFontRefresh(gameObject);
        }

        public static GuildRankingList Create(Transform parent, GuildRanking guild_ranking_info, OnClickEvent click_delegate)
        {
            var bundle_path = kSlotBoxBundlePath;
            var respath = kResourcePath;
            var prefab = AssetBundleManager.Load(bundle_path, respath, false);
            var go = prefab as GameObject;
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent instead of preserving its world placement, so the row lays out as designed
            // inside the list.
            go.transform.SetParent(parent, false);

            var ret = go.GetComponent<GuildRankingList>();
            // The delegate is stored before Init runs and may be null; OnClickGuildUserInfo checks
            // for that before calling it.
            ret._click_delegate = click_delegate;
			ret.Init(guild_ranking_info);

            return ret;
        }

        void Init(GuildRanking guild_ranking_info)
        {
            _guild_ranking_info = guild_ranking_info;

			// All three badges are cleared first so that a rank of 0, or of 4 and above, shows
			// none. For example, rank 2 ends with only the second badge active.
			_ranking_1_image.SetActive(false);
			_ranking_2_image.SetActive(false);
			_ranking_3_image.SetActive(false);

			if (guild_ranking_info.ranking == 1)
			{
				_ranking_1_image.SetActive(true);
			}
			else if (guild_ranking_info.ranking == 2)
			{
				_ranking_2_image.SetActive(true);
			}
			else if (guild_ranking_info.ranking == 3)
			{
				_ranking_3_image.SetActive(true);
			}

			// Highlights the row when the entry's guild id equals the guild id of the player's
			// selected hero.
			_my_back.SetActive(guild_ranking_info.guild_emblem.guild_id == Hub.user._selected_hero._my_guild_info.guild_id ? true : false);

            _guild_ranking_ranking.text = string.Format("{0}", guild_ranking_info.ranking);
            _guild_ranking_score.text = string.Format("{0}", guild_ranking_info.score);
            _guild_ranking_guild_name.text = string.Format("{0}", guild_ranking_info.guild_emblem.guild_name);

            var guild_icon = Hub.data_mgr.GetGuildIconData(guild_ranking_info.guild_emblem.icon);
            _guild_ranking_guild_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildSmallIconBundlePath(), guild_icon.IconFile);
        }

        public void OnClickGuildUserInfo()
        {
            if (_click_delegate != null)
                _click_delegate(this);
        }      
    }
}
