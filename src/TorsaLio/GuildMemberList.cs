/*
 * Builds one row of a guild member ranking from a member record and its position, and passes taps
 * to a callback the caller supplies. Create loads and parents the row, stores the callback and
 * runs Init. Init uses the position both as the shown rank and to pick a medal for the top three.
 * It also highlights the selected hero's row, looks up the class name in the sheet data and shows
 * a crown for the guild master.
 */
namespace TorsaLio
{
    using GameServer;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuildMemberList : MonoBehaviour
    {
        public delegate void OnClickEvent(GuildMemberList guild_member_list);

        private const string kSlotBoxBundlePath = "03_town";
        private const string kResourcePath = "list_guild_member";

        [SerializeField]
        GameObject _my_back;

        [SerializeField]
        Text _guild_member_ranking;

        [SerializeField]
        Text _guild_member_score;

        [SerializeField]
        Text _guild_member_level;

        [SerializeField]
        Text _guild_member_nickname;

        [SerializeField]
        Text _guild_member_guildclass;

        [SerializeField]
        Image _guild_member_icon;

        [SerializeField]
        GameObject  _king_image;

        [SerializeField]
        GameObject _ranking_1_image;

        [SerializeField]
        GameObject _ranking_2_image;

        [SerializeField]
        GameObject _ranking_3_image;

        /// <summary>
        /// Stored so that the tapped row can be read back through GetGuildMemberInfo.
        /// </summary>
        GuildMember _guild_member_info;
        OnClickEvent _click_delegate;

        public GuildMember GetGuildMemberInfo()
        {
            return _guild_member_info;
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);

            AssetBundleManager.TextFontRefresh(gameObject);
        }

        public static GuildMemberList Create(Transform parent, int member_number, GuildMember guild_member_info, OnClickEvent click_delegate)
        {
            GameObject instance = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;
            instance.transform.SetParent(parent, false);

            GuildMemberList guild_member = instance.GetComponent<GuildMemberList>();
            guild_member._click_delegate = click_delegate;
            guild_member.Init(member_number, guild_member_info);

            return guild_member;
        }

        void Init(int member_number, GuildMember guild_member_info)
        {
            _guild_member_info = guild_member_info;

            // Medals are reset first, so a row shows at most one. Positions other than 1, 2 and 3,
            // including 0 or negative values, show none.
            _ranking_1_image.SetActive(false);
            _ranking_2_image.SetActive(false);
            _ranking_3_image.SetActive(false);

            if (member_number == 1)
            {
                _ranking_1_image.SetActive(true);
            }
            else if (member_number == 2)
            {
                _ranking_2_image.SetActive(true);
            }
            else if (member_number == 3)
            {
                _ranking_3_image.SetActive(true);
            }

            // The background shows only when the member's hero_id equals the selected hero's ID.
            _my_back.SetActive(guild_member_info.hero_id == Hub.user._selected_hero._hero_id);
            _guild_member_ranking.text = string.Format("{0}", member_number);

            // The class enum is cast to int so it can be used as the sheet key.
            ExcelSheetData.guild_memberData guild_class = Hub.data_mgr.GetGuildMemberData((int)guild_member_info.guild_class);
            _guild_member_level.text = string.Format("Lv.{0}", guild_member_info.hero_level);
            _guild_member_nickname.text = string.Format("{0}", guild_member_info.nickname);
            // "#,0.#" adds group separators and keeps at most one decimal, e.g. 12345.67 shows as
            // "12,345.7".
            _guild_member_score.text = string.Format("{0:#,0.#}", guild_member_info.score);
            // The class name is wrapped in parentheses.
            _guild_member_guildclass.text = string.Format("({0})", guild_class.Name);
            _guild_member_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroFaceIconBundlePath(), AssetBundlePath.GetHeroFaceIconPath(guild_member_info.hero_class));

            // Only kMaster gets the crown. The crown is set in both branches, so the asset's saved
            // state never carries over.
            if (guild_member_info.guild_class == ExcelSheetData.GuildClassType.kMaster)
            {
                _king_image.SetActive(true);
            }
            else
            {
                _king_image.SetActive(false);
            }
        }

        public void OnClickGuildUserInfo()
        {
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }
    }
}
